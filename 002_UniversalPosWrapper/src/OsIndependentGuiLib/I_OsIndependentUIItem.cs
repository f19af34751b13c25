/*
 * Empty marker interface for UI items; it declares no members.
 */
namespace OsIndependentGuiLib
{
    public interface I_OsIndependentUIItem
    {
    }
}
