/*
 * Holds the text values of a card payment, such as card, terminal and authorization fields, kept
 * for a receipt or table. All of them are strings that start empty rather than null.
 * InitDefaultValues clears an existing instance back to those same empty values so it can be
 * reused.
 */
namespace EPayModels
{
    public class SaveTableValueBaseClass
    {
        public string TransactionDateString { get; set; } = "";
        public string TransactionTimeString { get; set; } = "";
        public string MaskedPan { get; set; } = "";
        public string PanSeq { get; set; } = "";
        public string PrefName { get; set; } = "";
        public string CardType { get; set; } = "";
        public string PaymentMethod { get; set; } = "";
        public string PaymentVariant { get; set; } = "";
        public string InputMode { get; set; } = "";
        public string AID { get; set; } = "";
        public string MID { get; set; } = "";
        public string TID { get; set; } = "";
        public string PTID { get; set; } = "";
        public string AuthCode { get; set; } = "";
        public string Tender { get; set; } = "";
        public string TransactionType { get; set; } = "";
        public string Reference { get; set; } = "";
        
        public string StateString { get; set; } = "";

        /// <summary>
        /// Assigns every property in place and never replaces the reference, so the ref only
        /// requires callers to pass an assignable variable. A null argument throws
        /// NullReferenceException at the first assignment.
        /// </summary>
        public static void InitDefaultValues(ref SaveTableValueBaseClass saveTableValue )
        {
            saveTableValue.TransactionDateString = "";
            saveTableValue.TransactionTimeString = "";
            saveTableValue.MaskedPan = "";
            saveTableValue.PanSeq = "";
            saveTableValue.PrefName = "";
            saveTableValue.CardType = "";
            saveTableValue.PaymentMethod = "";
            saveTableValue.PaymentVariant = "";
            saveTableValue.InputMode = "";
            saveTableValue.AID = "";
            saveTableValue.MID = "";
            saveTableValue.TID = "";
            saveTableValue.PTID = "";
            saveTableValue.AuthCode = "";
            saveTableValue.Tender = "";
            saveTableValue.TransactionType = "";
            saveTableValue.Reference = "";
            saveTableValue.StateString = "";
        }

    }
}
