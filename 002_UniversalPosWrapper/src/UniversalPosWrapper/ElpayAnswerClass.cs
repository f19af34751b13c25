/*
 * Holds the result of a card payment: error codes and texts, card type, trace and receipt numbers,
 * and receipt pages as lists of lines. Receipts are built by calling AddNewBeleg to open a page
 * and then WriteZeile, WriteNormalLine, WriteCenterLine, WriteBetrag or LeerZeile, which all
 * append to the last page. Writing before any page exists indexes position -1 and throws.
 * ToAnswerString renders a ';'-separated summary, or the original EPay answer's CSV text when one
 * is attached.
 */
using TCoreLib;
using System;
using System.Collections.Generic;

namespace UniversalPosWrapper
{
    [Serializable]
    public class ElpayAnswerClass
    {
        /// <summary>
        /// Markers wrapped around a line to print it bold; WriteBetrag also writes the same text as
        /// literals.
        /// </summary>
        private const string Fett = "<fett>";
        private const string FettAus = "<fettaus>";

        public int FehlerCode1 = 0;
        public int FehlerCode2 = 0;
        public String FehlerText1 = "";
        public String FehlerText2 = "";
        public String KartenArt = "";
        public EPay.Models.EPayPosAnswerClass OriginalEpayAnswer = null;
        public string TraceNr = "";

        public int BelegNr;

        public int TransactionAmount;

        /// <summary>
        /// Created on first access, so Belegdaten never returns null.
        /// </summary>
        private List<List<string>> m_Belegdaten = null;
        public List<List<string>> Belegdaten
        {
            get
            {
                if (m_Belegdaten == null)
                {
                    m_Belegdaten = new List<List<string>>();
                }
                return m_Belegdaten;
            }
        }

        public ElpayActionClass.PossibleAction BelegAction = ElpayActionClass.PossibleAction.undefined;

        public string PrinterId = "";
        private string Delimiter = ";";

        //Löst KartenSub Typ bei Visa Belegen auf
        private Dictionary<string, int> m_KartenSubTypeDict = null;

        /// <summary>
        /// The print width in characters used by the layout helpers below.
        /// </summary>
        private int m_DruckBreite = 38;

        public ElpayAnswerClass()
        {
        }

        /// <summary>
        /// Copies every page into a new list, so later changes to the caller's lists do not alter
        /// this receipt. A null argument clears all existing pages.
        /// </summary>
        public void FillBeleg(List<List<string>> belegdaten)
        {

            if (belegdaten != null)
            {
                Belegdaten.Clear(); ;
                foreach (List<string> page in belegdaten)
                {
                    List<string> elem = new List<string>();
                    foreach (string line in page)
                    {
                        elem.Add(line);
                    }
                    Belegdaten.Add(elem);
                }
            }
            else
            {
                Belegdaten.Clear();
            }
        }



        /// <summary>
        /// TransactionAmount, BelegAction and PrinterId are not set here and keep their defaults.
        /// </summary>
        public ElpayAnswerClass(int fehlercode1
        , int fehlercode2
        , string fehlertext1
        , string fehlertext2
        , string kartenart
        , int belegnr
        , string tracenr
        , List<List<string>> belegdaten
        , EPay.Models.EPayPosAnswerClass originalEpayAnswer
        )
        {
            FehlerCode1 = fehlercode1;
            FehlerCode2 = fehlercode2;
            FehlerText1 = fehlertext1;
            FehlerText2 = fehlertext2;
            OriginalEpayAnswer = originalEpayAnswer;
            KartenArt = kartenart;
            BelegNr = belegnr;
            TraceNr = tracenr;
            FillBeleg(belegdaten);

        }

        private Dictionary<string, int> KartenSubTypeDict
        {
            get
            {
                if (m_KartenSubTypeDict == null)
                {
                    m_KartenSubTypeDict = new Dictionary<string, int>();
                }
                return m_KartenSubTypeDict;
            }
        }
        /// <summary>
        /// Returns 0 for any card type without a stored subtype.
        /// </summary>
        public int GetKartenSubTyp(string str)
        {

            if (KartenSubTypeDict.ContainsKey(str))
            {
                return KartenSubTypeDict[str];
            }
            return 0;
        }

        /// <summary>
        /// Adds a new entry or overwrites an existing one for the same card type.
        /// </summary>
        public void SetKartenSubTyp(string str, int value)
        {

            if (KartenSubTypeDict.ContainsKey(str))
            {
                KartenSubTypeDict[str] = value;

            }
            else
            {
                KartenSubTypeDict.Add(str, value);
            }
        }

        /// <summary>
        /// Without an original answer, the fields come out in this order: FehlerCode1, TraceNr,
        /// FehlerCode2, FehlerText1, FehlerText2, KartenArt, the subtype, and TraceNr again. For
        /// codes 0 and 0, trace "42", empty texts and card "VISA" with no subtype, the result is
        /// "0;42;0;;;VISA;0;42".
        /// </summary>
        public string ToAnswerString()
        {
            var result = "";
            if (OriginalEpayAnswer != null)
            {
                result = OriginalEpayAnswer.ToOldCsvFileContent();
            }
            else
            {
                result = TConvertClass.IntToString(FehlerCode1) + this.Delimiter
                + TraceNr + this.Delimiter
                + TConvertClass.IntToString(FehlerCode2) + this.Delimiter
                + FehlerText1;
                result = result + this.Delimiter + FehlerText2 + this.Delimiter + KartenArt + this.Delimiter + TConvertClass.IntToString(GetKartenSubTyp(KartenArt)) + this.Delimiter + TraceNr;

            }
            return result;
        }

        /// <summary>
        /// Index of the last page, or -1 when none exists.
        /// </summary>
        private int CurrentBelegId => Belegdaten.Count - 1;
        public void AddNewBeleg()
        {
            Belegdaten.Add(new List<string>());
        }

        private void AppendLine(string line)
        {
            Belegdaten[CurrentBelegId].Add(line);
        }

        /// <summary>
        /// A zero amount writes nothing. For 1250, 1250/100 gives 12 and 1250%100 gives 50, which
        /// produces "12.50", left-filled with '*' to 9 characters as "****12.50". For EUR, the two
        /// lines become "&lt;fett&gt;Betrag:****12.50&lt;fettaus&gt;" and
        /// "&lt;fett&gt;Amount:*****Euro&lt;fettaus&gt;". Other currencies use "Total :" and the
        /// currency code left-padded with '*' to 10 characters.
        /// </summary>
        public void WriteBetrag(int betrag, string CurrencyString)
        {
            if (betrag != 0)
            {
                string output = "";
                string outAmt;

                outAmt = TConvertClass.IntToString(betrag / 100) + "." + TConvertClass.FillNumber(betrag % 100, 2);
                outAmt = TConvertClass.FillText(outAmt, 9, '*', TConvertClass.FillStyle.FillLeft);
                if (CurrencyString == "EUR")
                {
                    outAmt = "<fett>" + "Betrag:" + outAmt + "<fettaus>";
                    output = Fett + "Amount:*****" + "Euro" + FettAus;
                }
                else
                {
                    outAmt = "<fett>" + "Total :" + outAmt + "<fettaus>";
                    string cur = CurrencyString;
                    while (cur.Length < 10)
                    {
                        cur = "*" + cur;
                    }
                    output = Fett + "Amount:" + cur + FettAus;
                }
                AppendLine(outAmt);
                AppendLine(output);

            }

        }

        public int Druckbreite
        {
            get { return m_DruckBreite; }
            set { m_DruckBreite = value; }
        }

        /// <summary>
        /// With width 38, FirstLen is 17 and SecondLen is 20; with the separating space they sum
        /// back to 38.
        /// </summary>
        public int FirstLen => (Druckbreite / 2) - 2;
        public int SecondLen => Druckbreite - FirstLen - 1;
        public void WriteZeile(string txt, bool fett)
        {
            string output;
            if (fett == true)
            {
                output = Fett + txt + FettAus;
            }
            else
            {
                output = txt;
            }
            AppendLine(output);
        }

        public void LeerZeile()
        {
            WriteZeile("", false);
        }

        /// <summary>
        /// Two-column layout: txt1 is filled on the right to FirstLen, txt2 is filled on the left
        /// to SecondLen, and one space sits between them. A null or empty txt2 prints txt1 alone.
        /// </summary>
        public void WriteNormalLine(string txt1, string txt2, bool fett)
        {
            if ((txt2 != null) && (txt2.Length > 0))
            {
                string output = TConvertClass.FillText(txt1, FirstLen, ' ', TConvertClass.FillStyle.FillRight) + " " + TConvertClass.FillText(txt2, SecondLen, ' ', TConvertClass.FillStyle.FillLeft);
                WriteZeile(output, fett);
            }
            else
            {
                WriteZeile(txt1, fett);
            }

        }

        /// <summary>
        /// Bold text is centered within half the width. With width 38, "TOTAL" gives (38-5)/2 = 16
        /// leading spaces, or (19-5)/2 = 7 when bold. Text as wide as the width or wider is left
        /// unchanged, and no trailing spaces are added.
        /// </summary>
        public void WriteCenterLine(string txt1, bool fett)
        {

            string output;
            int breite = Druckbreite;
            if (fett == true)
            {
                breite = Druckbreite / 2;
            }

            var len = (breite - txt1.Length) / 2;
            if (len > 0)
            {
                output = TConvertClass.FillText(txt1, len + txt1.Length, ' ', TConvertClass.FillStyle.FillLeft);
            }
            else
            {
                output = txt1;
            }
            WriteZeile(output, fett);
        }

    }
}
