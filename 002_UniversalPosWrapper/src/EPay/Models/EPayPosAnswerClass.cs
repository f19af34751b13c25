/*
 * Holds the result of one POS card transaction: error codes and texts, card and receipt data,
 * receipt lines, and a key/value table of saved transaction values. The JSON names come from the
 * attributes, and a second, semicolon-based line format is written by ToOldCsvFileContent and read
 * back field by field by CreateFromOldCsvFileContent. FillEpayError fills a failure answer, and
 * FillEpayPosAnswer copies a save-table record into the key/value table through AddToSaveValue.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using TCoreLib;
using EPayModels;

namespace EPay.Models
{
    [Serializable]
    public class EPayPosAnswerClass
    {
        /// <summary>
        /// The defaults of -1 and "Not initalized yet" mark fields that no result has filled in;
        /// CreateFromOldCsvFileContent keeps them for any column the input lacks.
        /// </summary>
        [JsonProperty("error_number")]
        public int ErrorNumber { get; set; } = -1;
        [JsonProperty("error_text")]
        public string ErrorText { get; set; } = "Not initalized yet";
        [JsonProperty("error_detail_number")]
        public int ErrorDetailNumber { get; set; } = -1;
        [JsonProperty("error_detail_text")]
        public string ErrorDetailText { get; set; } = "Not initalized yet";
        [JsonProperty("card_id")]
        public string CardId { get; set; } = "Not initalized yet";
        [JsonProperty("card_type")]
        public string CardType { get; set; } = "Not initalized yet";
        [JsonProperty("receipt_number")]
        public string ReceiptNumber { get; set; } = "Not initalized yet";
        [JsonProperty("trace_number")]
        public string TraceNumber { get; set; } = "Not initalized yet";
        /// <summary>
        /// The receipt lists and the save table are get-only and start empty, so callers add to the
        /// existing instances instead of replacing them.
        /// </summary>
        [JsonProperty("printer_receipts")]
        public List<string> Receipts { get; } = new List<string>();
        [JsonProperty("merchant_receipts")]
        public List<string> MerchantReceipts { get; } = new List<string>();
        [JsonProperty("tip")]
        public string Tip { get; set; } = "Not initalized yet";
        [JsonProperty("card_number")]
        public string CardNumber { get; set; } = "Not initalized yet";
        [JsonProperty("save_entry_values")]
        public Dictionary<string, string> SaveTableEntryValues { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Adds or overwrites: a key that is already present gets the new value, so duplicate keys
        /// never throw. A null key makes the dictionary throw.
        /// </summary>
        public void AddToSaveValue(string key, string value)
        {
            if (SaveTableEntryValues.ContainsKey(key))
            {
                SaveTableEntryValues[key] = value;
            }
            else
            {
                SaveTableEntryValues.Add(key, value);
            }
        }
        /// <summary>
        /// Writes ten semicolon-separated fields ending in CRLF, with ReceiptNumber second and
        /// ErrorDetailNumber third. No field is escaped, so text values must not contain ';', or
        /// the reader assigns the later fields to the wrong properties.
        /// </summary>
        public string ToOldCsvFileContent()
        {
            string Content = $"{TConvertClass.IntToString(ErrorNumber)};{ReceiptNumber};{TConvertClass.IntToString(ErrorDetailNumber)};{ErrorText};{ErrorDetailText};{CardType};{CardId};{TraceNumber};{Tip};{CardNumber}\r\n";
            return Content;
        }
        /// <summary>
        /// Reads the columns by position in the same order the writer uses, and only fills a
        /// property if its column exists. For example, "0;123;0;OK" gives ErrorNumber 0,
        /// ReceiptNumber "123", ErrorDetailNumber 0 and ErrorText "OK", and every later field keeps
        /// its default. A null content throws.
        /// </summary>
        public static EPayPosAnswerClass CreateFromOldCsvFileContent(string content)
        {
            EPayPosAnswerClass ret = new EPayPosAnswerClass();

            var splitted = content.Split(';').ToList();
            if (splitted.Count >= 1) { ret.ErrorNumber = TConvertClass.StringToInt(splitted[0]); }
            if (splitted.Count >= 2) { ret.ReceiptNumber = splitted[1]; }
            if (splitted.Count >= 3) { ret.ErrorDetailNumber = TConvertClass.StringToInt(splitted[2]); }
            if (splitted.Count >= 4) { ret.ErrorText = splitted[3]; }
            if (splitted.Count >= 5) { ret.ErrorDetailText = splitted[4]; }
            if (splitted.Count >= 6) { ret.CardType = splitted[5]; }
            if (splitted.Count >= 7) { ret.CardId = splitted[6]; }
            if (splitted.Count >= 8) { ret.TraceNumber = splitted[7]; }
            if (splitted.Count >= 9) { ret.Tip = splitted[8]; }
            // Only the last column can carry the CRLF that ToOldCsvFileContent appends, so it is
            // stripped only here.
            if (splitted.Count >= 10) { ret.CardNumber = splitted[9].Replace("\r\n",""); }

            return ret;
        }
        /// <summary>
        /// A single code and text fill both the main and the detail pair, so readers of either pair
        /// see the same failure.
        /// </summary>
        public void FillEpayError(int errornum, string errortext)
        {
            ErrorNumber = errornum;
            ErrorDetailNumber = errornum;
            ErrorText = errortext;
            ErrorDetailText = errortext;
        }
        /// <summary>
        /// Copies 18 values from the save-table record under fixed lowercase keys. Through
        /// AddToSaveValue, calling it again overwrites those keys instead of failing.
        /// </summary>
        public static void FillEpayPosAnswer(SaveTableValueBaseClass saveTableValue, ref EPayPosAnswerClass Answer)
        {
            Answer.AddToSaveValue("transactiondate", saveTableValue.TransactionDateString);
            Answer.AddToSaveValue("transactiontime", saveTableValue.TransactionTimeString);
            Answer.AddToSaveValue("maskedpan", saveTableValue.MaskedPan);
            Answer.AddToSaveValue("panseq", saveTableValue.PanSeq);
            Answer.AddToSaveValue("prefname", saveTableValue.PrefName);
            Answer.AddToSaveValue("cardtype", saveTableValue.CardType);
            Answer.AddToSaveValue("paymentmethod", saveTableValue.PaymentMethod);
            Answer.AddToSaveValue("paymentvariant", saveTableValue.PaymentVariant);
            Answer.AddToSaveValue("inputmode", saveTableValue.InputMode);
            Answer.AddToSaveValue("aid", saveTableValue.AID);
            Answer.AddToSaveValue("mid", saveTableValue.MID);
            Answer.AddToSaveValue("tid", saveTableValue.TID);
            Answer.AddToSaveValue("ptid", saveTableValue.PTID);
            Answer.AddToSaveValue("authcode", saveTableValue.AuthCode);
            Answer.AddToSaveValue("tender", saveTableValue.Tender);
            Answer.AddToSaveValue("transactiontype", saveTableValue.TransactionType);
            Answer.AddToSaveValue("reference", saveTableValue.Reference);
            Answer.AddToSaveValue("state", saveTableValue.StateString);
        }
    }
}
