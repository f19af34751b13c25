/*
 * Parses a text-wrap setting of the form "mode;index" into a wrap mode and a numeric index.
 */
using System;

namespace UniversalPosReloaded
{
  public class TextWrapInfoClass
  {
    public enum PossibleWrapping
    {
      Undefined = -1,
      NoWrapping = 0,
      WrappingFirstSpace = 1,
      WrapAfterPosition = 2
    }
    public PossibleWrapping WrapPosition = PossibleWrapping.Undefined;
    public int WrapIndex = 0;

    /// <summary>
    /// Without ';' the whole string is the mode and the index is 0; "2;15" gives WrapAfterPosition
    /// with WrapIndex 15. ToEnum is given Undefined as its fallback for the mode.
    /// </summary>
    public TextWrapInfoClass(string Content)
    {
      var wrapping = "0";
      var index = "0";
      if(Content.Contains(";"))
      {
        wrapping = TCoreLib.TConvertClass.VorKomma(Content, ";");
        index = TCoreLib.TConvertClass.NachKomma(Content, ";");
      }
      else
      {
        wrapping = Content;
        index = "0";
      }

      var tmpint = TCoreLib.TConvertClass.StringToInt(wrapping);
      WrapPosition = TCoreLib.TConvertClass.ToEnum<PossibleWrapping>(tmpint, PossibleWrapping.Undefined);
      WrapIndex = TCoreLib.TConvertClass.StringToInt(index);

    }

  }
}
