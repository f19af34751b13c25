/*
 * Holds the server's verdict on one voucher code: its State, whether it was Accepted, a text to
 * show, and optional issue date and amount strings. FillFromNode maps the voucherinfo XML
 * attributes, and the Code serves as both key and sort key.
 */
using System.Xml;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class VoucherInfoClass : StammdatumBaseClass
    {
        public string Code = "";   // Key
        public bool Accepted;      // true, when voucheritem.ArticleList.Count>0
        /// <summary>
        /// Undefined (-1) is the fallback for a missing or unconvertible state. The other members
        /// count up from 0, so the last one is 4.
        /// </summary>
        public enum PossibleState
        {
            Undefined=-1,

            NochNichtEingeloest = 0,
            Eingelöst,
            Einloesbar,
            NochNichtBezahlt,
            BereitsEingelöst
        }
        public PossibleState State = PossibleState.Undefined;
        public string DisplayText = "";  // special text or readable text
                                         // "Der Gutschein ist bereits eingelöst."
                                         // oder "1234567890 noch nicht eingeloest"
                                         // oder "1234567890 bereits eingeloest"
                                         // oder "1234567890 nicht im Haus eingeloest"
                                         // oder "gesperrt", "noch nicht bezahlt", "ungueltig", "abgelaufen"
        public string DateOfIsuue = "";  // when empty dont display it
        public string AmountString = ""; // when empty dont display it

        public VoucherInfoClass()
        {
        }

        public VoucherInfoClass(XmlNode Node)
            : base(Node)
        {
        }

        /// <summary>
        /// Stores every value as passed, with no conversion or check of the state.
        /// </summary>
        public VoucherInfoClass(string code, PossibleState state, bool accepted, string displaytext, string dateofissue, string amountstring)
        {
            Code = code;
            State = state;
            Accepted = accepted;
            DisplayText = displaytext;
            DateOfIsuue = dateofissue;
            AmountString = amountstring;
        }

		#region BaseFunctions
		public override void FillFromNode(System.Xml.XmlNode Node)
		{
			Code = XmlHelper.GetStringAttribute(Node, "code", "");
			// Reads the state attribute as an integer, with -1 when it is missing.
			// TConvertClass.ToEnum then turns it into PossibleState, with Undefined as the
			// fallback.
			State = TCoreLib.TConvertClass.ToEnum<PossibleState>(XmlHelper.GetIntAttribute(Node, "state", (int)(PossibleState.Undefined)), PossibleState.Undefined); 
			// Only an explicit 0 clears Accepted. A missing attribute, 1, or any other number such
			// as 2 sets it true. The parameterless constructor differs: there Accepted stays
			// false.
			int tempbool = XmlHelper.GetIntAttribute(Node, "accepted", 1);   // when field is empty accepted is on
			if (tempbool == 0)
			{
				Accepted = false;
			}
			else
			{
				Accepted = true;
			}
			DisplayText = XmlHelper.GetStringAttribute(Node, "display", "");
			DateOfIsuue = XmlHelper.GetStringAttribute(Node, "dateofissue", "");
			AmountString = XmlHelper.GetStringAttribute(Node, "amount", "");
		}

        public override string GetKeyValue()
		{
			return Code;
		}

		public override string GetKeyValueBySortCriteria()
		{
			return GetKeyValue();
		}

		public override void InitStringConstansts()
		{
			StringConstansts.ParentNoteTag = "voucherinfos";
			StringConstansts.ChildNoteTag = "voucherinfo";
			StringConstansts.ChildAlternateNoteTag = "";
		}

		#endregion BaseFunctions
	}
}
