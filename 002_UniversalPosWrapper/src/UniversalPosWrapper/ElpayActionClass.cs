/*
 * Describes a card-payment request: action, card type, track data, amounts, trace and receipt
 * numbers, receipt copy counts, printer settings, merchant credentials and receipt header and
 * footer text. The string constructor fills it from "KEY=value" lines. FillFromNode is empty, so
 * building it from an XML node yields only the defaults. Header and footer fields hold several
 * receipt lines separated by '|', and the merchant variants fall back to the customer text when
 * empty.
 */
using System;
using System.Collections.Generic;
using UniversalPosReloaded;
using TCoreLib;
using System.Xml;

namespace UniversalPosWrapper
{

    [Serializable]
    public class ElpayActionClass : StammdatumBaseClass
    {

        /// <summary>
        /// undefined is the fallback when an AKTION value does not match a member.
        /// </summary>
        public enum PossibleAction
        {
            PAY,
            VOID,
            TIP,
            TURNOVER,
            DIAGNOSE,
            undefined
        }

        public enum PossibleType
        {
            CARDDATA,
            undefined
        };

        public PossibleAction Action = PossibleAction.undefined;
        public PossibleType Typ = PossibleType.undefined;

        public String Track1, Track2, Track3;
        public int Amount;

        public String TraceNr = "";
        /// <summary>
        /// Receives the part after the ':' of a TRACE value and is cleared when no ':' is present.
        /// </summary>
        public String TraceNr2 = "";

        public int BelegNr;

        public int TipAmount;

        /// <summary>
        /// Copy counts default to one copy each for merchant and customer, on success and on error.
        /// </summary>
        public int MerchantCopies = 1;
        public int CustomerCopies = 1;

        public int MerchantErrorCopies = 1;
        public int CustomerErrorCopies = 1;

        /// <summary>
        /// The default of 38 matches the default print width of ElpayAnswerClass.
        /// </summary>
        public int PrinterWidth = 38;
        public String PrinterId = "";

        public int PayformId;

        public String MerchantIdentifier = "";
        public String MerchantSecret = "";
        public String MerchantBranch = "";
        public String ProviderMode = "Test";

        public string PayworksCurrency = "EUR";

        public string HeaderLine = "";
        public string FooterLine = "";

        public string HeaderLineMerchant = "";
        public string FooterLineMerchant = "";

        public bool MerchantCopiesFirst;

        /// <summary>
        /// Not created here; it stays null until a caller assigns it.
        /// </summary>
        public Dictionary<string, int> PayformMappingDict;

        public int Id = 1;

        public ElpayActionClass()
        {
        }

        public ElpayActionClass(string data)
        {
            FillFromDataString(data);
        }

        /// <summary>
        /// Lines are split only on "\r\n", with empty lines dropped, so data using bare "\n"
        /// arrives as one line. The key is taken with VorKomma at "=" and upper-cased, making keys
        /// case-insensitive: "betrag=1250" sets Amount.
        /// </summary>
        private void FillFromDataString(string data)
        {
            //***We need to convert from the EPay Dll Data format

            string[] lines = data.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (lines != null)
            {
                foreach (string line in lines)
                {
                    string key = TConvertClass.VorKomma(line, "=").ToUpper();
                    string value = TConvertClass.NachKomma(line, "=");

                    switch (key)
                    {
                        // PAN and SPUR1 both write Track1, so whichever line comes later wins.
                        case "PAN":
                            Track1 = value;
                            break;
                        case "AKTION":
                            Action = TConvertClass.ToEnum<PossibleAction>(value, PossibleAction.undefined);
                            break;
                        case "BETRAG":
                            Amount = TConvertClass.StringToInt(value);
                            break;
                        case "TIP":
                            TipAmount = TConvertClass.StringToInt(value);
                            break;
                        case "TYP":
                            Typ = TConvertClass.ToEnum<PossibleType>(value, PossibleType.undefined);
                            break;
                        case "SPUR1":
                            Track1 = value;
                            break;
                        case "SPUR2":
                            Track2 = value;
                            break;
                        case "SPUR3":
                            Track3 = value;
                            break;
                        case "PAYFORMID":
                            PayformId = TConvertClass.StringToInt(value);
                            break;
                        case "BELEG":
                            BelegNr = TConvertClass.StringToInt(value);
                            break;
                        // A value with ':' is split with VorKomma and NachKomma into TraceNr and
                        // TraceNr2. A value like "123" goes wholly to TraceNr and clears TraceNr2.
                        case "TRACE":
                            const string delimiter = ":";

                            if (value.Contains(delimiter))
                            {
                                TraceNr = TConvertClass.VorKomma(value, delimiter);
                                TraceNr2 = TConvertClass.NachKomma(value, delimiter);
                            }
                            else
                            {
                                TraceNr = value;
                                TraceNr2 = "";
                            }
                            break;
                        // Unknown keys are ignored without error.
                        default:
                            break;
                    }

                }
            }

        }




        #region StammdatumBase

        public override void FillFromNode(XmlNode Node)
        {
        }

        public override String GetKeyValue()
        {
            return TCoreLib.TConvertClass.IntToString(Id);
        }

        public override string GetKeyValueBySortCriteria()
        {
            return TCoreLib.TConvertClass.IntToString(Id);
        }

        /// <summary>
        /// No list command is set, and both tags are "parameters".
        /// </summary>
        public override void InitStringConstansts()
        {
            StringConstansts.GetListCommand = "";
            StringConstansts.ParentNoteTag = "parameters";
            StringConstansts.ChildNoteTag = "parameters";
            StringConstansts.ChildAlternateNoteTag = "";
        }
        #endregion

        /// <summary>
        /// An empty HeaderLine gives a one-element array holding an empty string, not an empty
        /// array.
        /// </summary>
        public string[] GetHeaderLines()
        {
            return HeaderLine.Split('|');
        }

        public string[] GetFooterLines()
        {
            return FooterLine.Split('|');
        }

        /// <summary>
        /// The customer header is used when no merchant header is set. "A|B" yields two lines, "A"
        /// and "B".
        /// </summary>
        public string[] GetHeaderLinesMerchant()
        {
            return HeaderLineMerchant.Length == 0 ? HeaderLine.Split('|') : HeaderLineMerchant.Split('|');
        }
        public string[] GetFooterLinesMerchant()
        {
            return FooterLineMerchant.Length == 0 ? FooterLine.Split('|') : FooterLineMerchant.Split('|');
        }
    }
}
