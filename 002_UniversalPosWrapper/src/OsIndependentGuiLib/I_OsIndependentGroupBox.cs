/*
 * Empty marker interface for a group box; it declares no members.
 */
namespace OsIndependentGuiLib
{
    public interface I_OsIndependentGroupBox
    {
    }
}
