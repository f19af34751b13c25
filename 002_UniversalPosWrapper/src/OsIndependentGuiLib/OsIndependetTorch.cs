/*
 * Abstract torch control: subclasses switch the torch through SetTorchState, with a public
 * TorchState flag alongside.
 */
namespace OsIndependentGuiLib
{
    public abstract class OsIndependetTorch
    {
        public bool TorchState;

        public abstract void SetTorchState(bool TurnoItOn);
    }
}
