/*
 * Describes one POS request: an action, an amount with tip, card track or manual card data, and
 * receipt, table and id values. It has two encodings. The JSON form serializes the enums as their
 * names through string wrapper properties. The older form is a line-based KEY=value text.
 * ToOldPosRequestFileContent writes that text with amounts in integer cents, and
 * FillFromOldPosRequestFileContent parses it back key by key, letting printer text continue over
 * lines that hold no '='. The overload that also takes a file name first sets TerminalNummer from
 * the file name, because the parser has no case for a terminal key.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using TCoreLib;

namespace EPay.Models
{
    [Serializable]
    public class EPayPosRequestClass
    {
        [JsonProperty("epay_transaction")]
        public string EpayTransaction { get; set; } = "";
        [JsonProperty("terminal_id")]
        public int TerminalNummer { get; set; } = 0;
        /// <summary>
        /// Action and Typ are kept out of the JSON directly. They travel as their enum names
        /// through ActionString and TypString, and a name that does not parse is read back as
        /// Undefined.
        /// </summary>
        [JsonIgnore]
        public PossibleAction Action { get; set; } = PossibleAction.Undefined;
        [JsonProperty("action")]
        public string ActionString { get => Action.ToString(); set => Action = TConvertClass.ToEnum<PossibleAction>(value, PossibleAction.Undefined); }
        /// <summary>
        /// A new instance has Typ CardData, but an unknown "mediumtyp" string read from JSON or old
        /// text falls back to Undefined instead.
        /// </summary>
        [JsonIgnore]
        public PossibleTyp Typ { get; set; } = PossibleTyp.CardData;
        [JsonProperty("mediumtyp")]
        public string TypString { get => Typ.ToString(); set => Typ = TConvertClass.ToEnum<PossibleTyp>(value, PossibleTyp.Undefined); }
        [JsonProperty("amount")]
        public double Amount { get; set; } = 0;
        [JsonProperty("currency")]
        public string Currency { get; set; } = "";
        [JsonProperty("track1")]
        public string Spur1 { get; set; } = "";
        [JsonProperty("track2")]
        public string Spur2 { get; set; } = "";
        [JsonProperty("track3")]
        public string Spur3 { get; set; } = "";
        [JsonProperty("payform_id")]
        public int PayformId { get; set; } = 0;
        [JsonProperty("manual_pan")]
        public string PAN { get; set; } = "";
        [JsonProperty("manual_valid_until")]
        public string Verfalldatum { get; set; } = "";
        /// <summary>
        /// Tip is a public field rather than a property, and the attribute still serializes it as
        /// "tip_amount". Like Amount, it is in currency units; the old text format stores it in
        /// cents.
        /// </summary>
        [JsonProperty("tip_amount")]
        public double Tip;
        [JsonProperty("trace")]
        public string Trace { get; set; } = "";
        [JsonProperty("beleg")]
        public string Beleg { get; set; } = "";
        [JsonProperty("printertext")]
        public string PrinterText { get; set; } = "";
        [JsonProperty("tablenumber")]
        public int TableNumber {get; set;} = 0;
        [JsonProperty("partynumber")]
        public int PartyNumber { get; set; } = 0;
        [JsonProperty("guid")]
        public string Guid { get; set; } = "";
        [JsonProperty("numeric_id")]
        public int NumericUniqueID { get;  set; } = 0;


        /// <summary>
        /// File-name prefixes. ExtractTerminalNummerFromFilename tries "el" before "e", because "e"
        /// is also the first letter of "el".
        /// </summary>
        public const string RequestHeaderFileStart = "el";
        public const string RequestHeaderFileStart2 = "e";
        public const string NewRequestHeaderFileStart = "requestT";
        public const string NewResponseHeaderFileStart = "ResponseT";
        public enum PossibleAction
        {
            Undefined,
            PAY,
            VOID,
            TIP,
            REFUND,
            REPRINT,
            TURNOVER,
            READUID,
            DIAGNOSE,
            STATUSPAY,
            ABORT
        };
        public enum PossibleTyp
        {
            Undefined,
            CardData,
            Manual
        };


        #region Old Pos Request File Content


        /// <summary>
        /// Converts integer cents to currency units, e.g. 1250 becomes 12.5.
        /// </summary>
        private double CentToAmount(int cent)
        {
            return ((double)cent) / 100;
        }
        /// <summary>
        /// Converts currency units back to cents and rounds to the nearest cent, e.g. 12.5 becomes
        /// 1250. Rounding absorbs tiny floating-point errors such as 12.499999 × 100. Math.Round's
        /// default is to-even at exact halves.
        /// </summary>
        private int DoubleAmountToInt(double amount)
        {
            return (int)(Math.Round(amount * 100));
        }
        /// <summary>
        /// Matches keys case-insensitively and ignores any key it does not know. BETRAG and TIP
        /// come in as cents and are stored as currency units, and an unknown enum name becomes
        /// Undefined.
        /// </summary>
        private void EvalueEntryFromOldRequestFormat(string key, string value)
        {
            switch (key.ToLower())
            {
                case "aktion":
                    Action = TConvertClass.ToEnum<PossibleAction>(value, PossibleAction.Undefined);
                    break;
                case "betrag":
                    Amount = CentToAmount(TConvertClass.StringToInt(value));
                    break;
                case "epaytransaction":
                    EpayTransaction = value;
                    break;
                case "typ":
                    Typ = TConvertClass.ToEnum<PossibleTyp>(value, PossibleTyp.Undefined);
                    break;
                case "currency":
                    Currency = value;
                    break;
                case "spur1":
                    Spur1 = value;
                    break;
                case "spur2":
                    Spur2 = value;
                    break;
                case "spur3":
                    Spur3 = value;
                    break;
                case "payformid":
                    PayformId = TConvertClass.StringToInt(value);
                    break;
                case "pan":
                    PAN = value;
                    break;
                case "verfalldatum":
                    Verfalldatum = value;
                    break;
                case "tip":
                    Tip = CentToAmount(TConvertClass.StringToInt(value));
                    break;
                case "trace":
                    Trace = value;
                    break;
                case "beleg":
                    Beleg = value;
                    break;
                case "printertext":
                    PrinterText = value;
                    break;
                case "table":
                    TableNumber = TConvertClass.StringToInt(value);
                    break;
                case "party":
                    PartyNumber = TConvertClass.StringToInt(value);
                    break;
                case "guid":
                    Guid = value;
                    break;
                case "numericuniqueid":
                    NumericUniqueID = TConvertClass.StringToInt(value);
                    break;
            }
        }
        /// <summary>
        /// Puts CRLF only between entries, so the text has no trailing line break and the first
        /// entry has none in front.
        /// </summary>
        private void AppendOneLine(ref string Content, string attrib, string value)
        {
            if (Content != "")
            {
                Content += "\r\n";
            }
            Content += $"{attrib}={value}";
        }
        /// <summary>
        /// Integer values are formatted with TConvertClass.IntToString so they read back through
        /// StringToInt.
        /// </summary>
        private void AppendOneLine(ref string Content, string attrib, int value)
        {
            AppendOneLine(ref Content, attrib, TConvertClass.IntToString(value));
        }

        /// <summary>
        /// Writes every field as KEY=value in a fixed order, with amounts as integer cents.
        /// Currency is not written, and TERMINALNUMMER is written but the parser has no case for
        /// it. A printer text containing line breaks spans several lines, which
        /// CheckMultiLineEntriesFromOldRequestFormat joins back together.
        /// </summary>
        public string ToOldPosRequestFileContent()
        {
            string Content = "";
            AppendOneLine(ref Content, "AKTION", Action.ToString());
            AppendOneLine(ref Content, "BETRAG", DoubleAmountToInt(Amount));
            AppendOneLine(ref Content, "TERMINALNUMMER", TerminalNummer);
            AppendOneLine(ref Content, "EPAYTRANSACTION", EpayTransaction);
            AppendOneLine(ref Content, "TYP", Typ.ToString());
            AppendOneLine(ref Content, "SPUR1", Spur1);
            AppendOneLine(ref Content, "SPUR2", Spur2);
            AppendOneLine(ref Content, "SPUR3", Spur3);
            AppendOneLine(ref Content, "PAYFORMID", PayformId);
            AppendOneLine(ref Content, "PAN", PAN);
            AppendOneLine(ref Content, "VERFALLDATUM", Verfalldatum);
            AppendOneLine(ref Content, "TIP", DoubleAmountToInt(Tip));
            AppendOneLine(ref Content, "PRINTERTEXT", PrinterText);
            AppendOneLine(ref Content, "GUID", Guid);
            AppendOneLine(ref Content, "NUMERICUNIQUEID", NumericUniqueID);
            AppendOneLine(ref Content, "BELEG", Beleg);
            AppendOneLine(ref Content, "TRACE", Trace);
            AppendOneLine(ref Content, "TABLE", TConvertClass.IntToString(TableNumber));
            AppendOneLine(ref Content, "PARTY", TConvertClass.IntToString(PartyNumber));


            return Content;
        }

        /// <summary>
        /// After a "printertext" line, the lines that follow are appended to PrinterText, each
        /// preceded by "\n", until a line contains '=' or the array ends. Index is a copy, so the
        /// caller's loop still visits those continuation lines itself.
        /// </summary>
        private void CheckMultiLineEntriesFromOldRequestFormat(string[] InputArr, int Index, string key)
        {
            if (key.ToLower() == "printertext")
            {
                bool Ende = false;
                while (!Ende)
                {
                    Index++;
                    if (Index >= InputArr.Length)
                    {
                        Ende = true;
                        break;
                    }
                    string part = InputArr[Index];
                    if (part.Contains("="))
                    {
                        Ende = true;
                        break;
                    }

                    PrinterText += "\n";
                    PrinterText += part;
                }
            }
        }
        /// <summary>
        /// Drops every CR and splits on LF, so both CRLF and LF input give the same lines. Each
        /// line is split at '=' into a key and a value.
        /// </summary>
        public void FillFromOldPosRequestFileContent(string OldRequestString)
        {
            OldRequestString = OldRequestString.Replace("\r", "");
            string[] InputArr = OldRequestString.Split('\n');
            int Index = 0;
            foreach (var one in InputArr)
            {
                string key = TConvertClass.VorKomma(one, "=");
                string value = TConvertClass.NachKomma(one, "=");
                // This order is required: the assignment sets PrinterText to the first line's
                // value, and only then are the continuation lines appended. Reversing the two
                // calls would overwrite the appended text.
                EvalueEntryFromOldRequestFormat(key, value);
                CheckMultiLineEntriesFromOldRequestFormat(InputArr, Index, key);
                Index += 1;
            }
        }
        /// <summary>
        /// Removes the directory and everything from ".anf" on. It then tries the text after "el_",
        /// then after "el", then after "e", and keeps the first nonzero number; if none parses, the
        /// result is 0.
        /// </summary>
        int ExtractTerminalNummerFromFilename(string FileName)
        {
            int TerminalNummer = 0;
            string name = TFile.FileNameWithoutDirectory(FileName);
            string temp;
            temp = TConvertClass.VorKomma(name, ".anf");
            if (TerminalNummer == 0) { TerminalNummer = TConvertClass.StringToInt(TConvertClass.NachKomma(temp, "el_")); }

            if (TerminalNummer==0) { TerminalNummer = TConvertClass.StringToInt(TConvertClass.NachKomma(temp, RequestHeaderFileStart)); }
            if (TerminalNummer == 0) { TerminalNummer = TConvertClass.StringToInt(TConvertClass.NachKomma(temp, RequestHeaderFileStart2)); }
            return TerminalNummer;
        }
        /// <summary>
        /// Sets TerminalNummer from the file name before parsing, since the content itself never
        /// sets it.
        /// </summary>
        public void FillFromOldPosRequestFileContent(string FileName, string OldRequestString)
        {
            this.TerminalNummer = ExtractTerminalNummerFromFilename( FileName);
            FillFromOldPosRequestFileContent(OldRequestString);

        }

        #endregion

    }
}
