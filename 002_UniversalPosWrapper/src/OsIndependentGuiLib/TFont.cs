/*
 * Lists the selectable fonts: default or non-proportional.
 */
namespace OsIndependentGuiLib;

public class TFont
{
    public enum PossibleFonts
    {
        Default,
        NonProportional
    }
}
