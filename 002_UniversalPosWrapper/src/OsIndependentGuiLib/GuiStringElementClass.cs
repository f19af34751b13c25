/*
 * Turns a layout text such as "Label:n6" into a display string. Init splits off what follows the
 * last colon into a type letter and a format, then sets GuiString, SourceDataType, FormatString
 * and FormatLength. EvalueString only reads these, so Init must run first. EvalueString looks the
 * key up in the engine's GUI variables, converts the value by its type and fits it to a fixed
 * width. A positive FormatLength left-aligns the result and a negative one right-aligns it.
 */
using System;

namespace OsIndependentGuiLib
{
    public class GuiStringElementClass
    {
        #region SourceDataType

        /// <summary>
        /// Stays Zeichenkette until Init decides otherwise. Init never sets RawZeichenkette; only a
        /// direct assignment does, and that makes EvalueString skip the variable lookup.
        /// </summary>
        public PossibleSourceDataType SourceDataType = PossibleSourceDataType.Zeichenkette;
        /// <summary>
        /// Target width for EvalueString. Zero means no fitting, and the sign chooses the alignment
        /// and which end is cut.
        /// </summary>
        public int FormatLength;

        public void Init(string SourceString)
        {
            if ((SourceString.Contains(":"))) //Format anhand Doppelpunkt auslesen
            {
                FormatLength = 0;
                // LastIndexOf lets the key itself contain colons: "a:b:n6" gives GuiString "a:b",
                // type letter 'n' and FormatString "6". DoppelPunktPos points one past the colon,
                // so the key excludes it.
                int DoppelPunktPos = SourceString.LastIndexOf(":") + 1;
                GuiString = SourceString.Substring(0, DoppelPunktPos - 1);
                // A colon at the very end leaves no type letter, so the type stays Zeichenkette
                // and the format is empty.
                SourceDataType = DoppelPunktPos < SourceString.Length ? CharToPossibleSourceDataType(SourceString.Substring(DoppelPunktPos, 1)) : PossibleSourceDataType.Zeichenkette;
                FormatString = DoppelPunktPos < SourceString.Length ? SourceString.Substring(DoppelPunktPos + 1) : "";

                if (SourceDataType == PossibleSourceDataType.Zeichenkette)
                {
                    // For text the whole format part is the width, e.g. "Name:s10" takes
                    // FormatLength from "10".
                    FormatLength = TCoreLib.TConvertClass.StringToInt(FormatString);
                }

                if (SourceDataType == PossibleSourceDataType.GanzeZahl)
                {
                    // Integers use the number as width and "0" as the numeric format, so 1234
                    // prints as "1234" without group separators.
                    FormatLength = TCoreLib.TConvertClass.StringToInt(FormatString);
                    FormatString = "0";
                }

                if (SourceDataType == PossibleSourceDataType.BoolWert)
                {
                    // Booleans get no width. FormatString keeps the text after the type letter,
                    // which EvalueString may split at a dot.
                    FormatLength = 0;
                }

                if (SourceDataType == PossibleSourceDataType.KommaZahl)
                {
                    // If these give 5 and 2, FormatString becomes "0.00" and FormatLength is 5 + 1
                    // + 2 = 8, counting the separator. With -5 and 2 it becomes -8, so the sign
                    // and the right alignment are kept.
                    int Davor = TCoreLib.TConvertClass.VorKommaValue(FormatString);
                    int Dahinter = TCoreLib.TConvertClass.NachKommaValue(FormatString);

                    // With no decimals the empty format makes float.ToString use its general
                    // format, and Davor alone is the width.
                    if (Dahinter == 0)
                    {
                        FormatString = "";
                        FormatLength = Davor;
                    }
                    else
                    {
                        string DashinterBlank = "";
                        DashinterBlank = DashinterBlank.PadLeft(Dahinter, '0');
                        FormatString = "0." + DashinterBlank;
                        FormatLength = 0;
                        if (Davor > 0)      FormatLength = Davor + 1 + Dahinter;
                        if (Davor < 0)  FormatLength = Davor - 1 - Dahinter;
                    }
                }
            }
            else
            {
                // Without a colon the whole text is the key, shown as plain text at its natural
                // width.
                FormatString = "{0}";
                FormatLength = 0;
                GuiString = SourceString;
                SourceDataType = PossibleSourceDataType.Zeichenkette;
            }
        }

        /// <summary>
        /// Only the first character counts, in any case: 's' text, 't' and 'd' Datum, 'n'
        /// GanzeZahl, 'f' KommaZahl, 'b' BoolWert, anything else text. Uhrzeit and RawZeichenkette
        /// are never returned.
        /// </summary>
        public static PossibleSourceDataType CharToPossibleSourceDataType(string ch)
        {
            string chsmaller = ch.ToLower();
            PossibleSourceDataType DatenTyp = PossibleSourceDataType.Zeichenkette;
            switch (chsmaller[0])
            {
                case 's':
                    DatenTyp = PossibleSourceDataType.Zeichenkette;
                    break;
                case 't':
                    DatenTyp = PossibleSourceDataType.Datum;
                    break;
                case 'd':
                    DatenTyp = PossibleSourceDataType.Datum;
                    break;
                case 'n':
                    DatenTyp = PossibleSourceDataType.GanzeZahl;
                    break;
                case 'f':
                    DatenTyp = PossibleSourceDataType.KommaZahl;
                    break;
                case 'b':
                    DatenTyp = PossibleSourceDataType.BoolWert;
                    break;
                default:
                    DatenTyp = PossibleSourceDataType.Zeichenkette;
                    break;
            }

            return DatenTyp;
        }

        #endregion SourceDataType

        public string GuiString = "";

        public string FormatString = "";

        public string EvalueString()
        {
            string Result;
            DateTime DTime;
            int IntValue;
            float FloatValue;
            bool BoolValue;
            string KeyValueAsString = GuiString;

            if (SourceDataType != PossibleSourceDataType.RawZeichenkette)
            {
                // GuiString is treated as a key; what is shown is the value stored under it in the
                // global GUI variables.
                KeyValueAsString = OsIndependentMainEngine.GlobEngine.GuiVariables.GetValue(KeyValueAsString);
                switch (SourceDataType)
                {
                    case PossibleSourceDataType.Zeichenkette:
                        Result = KeyValueAsString;
                        break;
                    // FormatString goes straight to DateTime.ToString, so the text after the type
                    // letter is a .NET date format.
                    case PossibleSourceDataType.Datum:
                        DTime = TCoreLib.TConvertClass.StringToDateTime(KeyValueAsString);
                        Result = DTime.ToString(FormatString);
                        break;
                    case PossibleSourceDataType.Uhrzeit:
                        DTime = TCoreLib.TConvertClass.StringToDateTime(KeyValueAsString);
                        Result = DTime.ToString(FormatString);
                        break;
                    case PossibleSourceDataType.GanzeZahl:
                        IntValue = TCoreLib.TConvertClass.StringToInt(KeyValueAsString);
                        Result = IntValue.ToString(FormatString);
                        break;
                    case PossibleSourceDataType.KommaZahl:
                        FloatValue = TCoreLib.TConvertClass.StringToFloat(KeyValueAsString);
                        Result = FloatValue.ToString(FormatString);
                        break;
                    case PossibleSourceDataType.BoolWert:
                        BoolValue = TCoreLib.TConvertClass.StringToBool(KeyValueAsString);
                        // With a dot in the format, e.g. "Ja.Nein" from "Paid:bJa.Nein",
                        // VorKomma's part is shown for true and NachKomma's for false. Otherwise
                        // BoolToString decides.
                        if (FormatString.Contains("."))
                        {
                            if (BoolValue)
                            {
                                Result = TCoreLib.TConvertClass.VorKomma(FormatString);
                            }
                            else
                            {
                                Result = TCoreLib.TConvertClass.NachKomma(FormatString);
                            }
                        }
                        else
                        {
                            Result = TCoreLib.TConvertClass.BoolToString(BoolValue);
                        }

                        break;
                    default:
                        Result = KeyValueAsString;
                        break;
                }
            }
            else
            {
                Result = KeyValueAsString;
            }

            // With FormatLength 4, "123456" becomes "3456" (the end is kept) and "12" becomes "12
            // ". With -4 they become "1234" (the start is kept) and "  12".
            if (FormatLength != 0)
            {
                int Betrag = Math.Abs(FormatLength);
                if (Result.Length > Betrag)
                {
                    if (FormatLength < 0)
                    {
                        Result = Result.Substring(0, Betrag);
                    }
                    else
                    {
                        Result = Result.Substring(Result.Length - Betrag);
                    }
                }

                if (Result.Length < Betrag)
                {
                    if (FormatLength > 0)
                    {
                        while (Result.Length < Betrag)
                        {
                            Result = Result + " ";
                        }
                    }
                    else
                    {
                        while (Result.Length < Betrag)
                        {
                            Result = " " + Result;
                        }
                    }
                }
            }

            return Result;
        }

        #region enums

        public enum PossibleSourceDataType
        {
            RawZeichenkette,
            Zeichenkette,
            GanzeZahl,
            KommaZahl,
            Datum,
            BoolWert,
            Uhrzeit
        }

        #endregion enums
    }
}
