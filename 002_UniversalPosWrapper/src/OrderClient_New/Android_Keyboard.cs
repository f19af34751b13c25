/*
 * Maps Android key names to the text or special-key name the keyboard logic expects; any name not
 * listed is returned unchanged.
 */
namespace OrderClient_New
{
  public class Android_Keyboard : OsIndependentGuiLib.OsIndependentKeyboard
  {
    public override string KeyboardKeyMap(string Input)
    {
      string result = "";
      switch (Input)
      {
        case ("Minus"):
          {
            result = "-";
            break;
          }
        case ("RightBracket"):
          {
            // RightBracket yields an asterisk, not a bracket character.
            result = "*";
            break;
          }
        case ("Space"):
          {
            result = " ";
            break;
          }
        case ("Period"):
          {
            result = ".";
            break;
          }
        case ("Comma"):
          {
            result = ",";
            break;
          }
        // Del, Back and ForwardDel all map to Backspace, and both shift keys map to Shift, so
        // callers cannot tell these keys apart.
        case ("Del"):
          {
            result = SonderTasten.Backspace.ToString();
            break;
          }
        case ("ShiftRight"):
          {
            result = SonderTasten.Shift.ToString();
            break;
          }
        case ("ShiftLeft"):
          {
            result = SonderTasten.Shift.ToString();
            break;
          }
        case ("Back"):
          {
            result = SonderTasten.Backspace.ToString();
            break;
          }
        case ("ForwardDel"):
          {
            result = SonderTasten.Backspace.ToString();
            break;
          }
        case ("DpadLeft"):
          {
            result = SonderTasten.Left.ToString();
            break;
          }
        case ("DpadRight"):
          {
            result = SonderTasten.Right.ToString();
            break;
          }
        case ("DpadUp"):
          {
            result = SonderTasten.Up.ToString();
            break;
          }
        case ("DpadDown"):
          {
            result = SonderTasten.Down.ToString();
            break;
          }
        case ("Enter"):
          {
            result = SonderTasten.Return.ToString();
            break;
          }
        default:
          {
            // Unlisted names, such as single characters, pass through as they are; a null input
            // also lands here and returns null.
            result = Input;
            break;
          }
      }
      return result;
    }
  }
}
