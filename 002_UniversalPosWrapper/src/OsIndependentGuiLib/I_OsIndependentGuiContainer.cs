/*
 * Container exposing its grid width and height and its X and Y resolution.
 */
namespace OsIndependentGuiLib
{
    public interface I_OsIndependentGuiContainer
    {
        float GridWidth { get; }
        float GridHeight { get; }

        float GetXRes();
        float GetYRes();
    }
}
