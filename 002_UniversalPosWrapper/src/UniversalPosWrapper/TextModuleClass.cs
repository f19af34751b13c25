/*
 * Describes one text snippet read from a textmodule XML element: its numeric Id, display Text,
 * Prio and Name. As a list item it shows Text, keys and sorts by Id, and always uses the
 * text-module colours with no colour override.
 */
using System;
using System.Xml;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class TextModuleClass : StammdatumBaseClass, IListViewItem
    {
        public string Name;
        public int Id = 0;
        public int Prio = 0;
        public string Text;

        // enumeration for all available text modules
        public enum PossibleTextModules
        {
            /// <summary>
            /// Values run in order from memotext at 0, so voidreason is 6 and rescuereason is 7.
            /// Inserting a member in the middle renumbers every member after it.
            /// </summary>
            memotext=0,
            freetext,
            guestadress,
            searcharticle,
            tablename,
            voucherinfo,
            voidreason,
            rescuereason
        }

        public TextModuleClass()
        {
        }

        public TextModuleClass(XmlNode Node)
            : base(Node)
        {
        }

        /// <summary>
        /// Sets Id, Text, Prio and Name as given. The parameterless constructor instead leaves Text
        /// and Name null.
        /// </summary>
        public TextModuleClass(int id, string text, int prio, string name)
        {
            Id = id;
            Text = text;
            Prio = prio;
            Name = name;
        }

		#region BaseFunctions
		public override void InitStringConstansts()
		{
			StringConstansts.ParentNoteTag = "textmodules";
			StringConstansts.ChildNoteTag = "textmodule";
			StringConstansts.ChildAlternateNoteTag = "";
		}

		/// <summary>
		/// A missing id or prio attribute becomes 0, and a missing text or name becomes an empty
		/// string.
		/// </summary>
		public override void FillFromNode(XmlNode Node)
		{
			Id = XmlHelper.GetIntAttribute(Node, "id", 0);
			Text = XmlHelper.GetStringAttribute(Node, "text", "");
			Name = XmlHelper.GetStringAttribute(Node, "name", "");
			Prio = XmlHelper.GetIntAttribute(Node, "prio", 0);
		}

		public override string ToString()
		{
			return "Id: " + Convert.ToString(Id) + " Text:" + Text + " Prio:" + Convert.ToString(Prio) + " Name:" + Name;
		}
		#endregion BaseFunctions

		#region IListViewItem
		public int GetId()
		{
			return Id;
		}

		/// <summary>
		/// The list shows the snippet's Text, not its Name.
		/// </summary>
		public string GetDisplayString()
		{
			return Text;
		}

		public IListViewItem CreateFromNode(XmlNode SourceNode)
		{
			return new TextModuleClass(SourceNode);
		}
		#endregion IListViewItem

		#region StammdatumBaseClass
		/// <summary>
		/// The key and the sort key are the same Id string, so Prio plays no part in sorting.
		/// </summary>
		public override string GetKeyValue()
		{
			return TCoreLib.TConvertClass.IntToString(Id);
		}

		public override string GetKeyValueBySortCriteria()
		{
			return TCoreLib.TConvertClass.IntToString(Id);
		}
		#endregion StammdatumBaseClass

		#region propersityDisplay
		public ColorDefintionClass.PossibleColor GetBackColor()
		{
			return ColorDefintionClass.PossibleColor.textmoduleback;
		}

		public ColorDefintionClass.PossibleColor GetTextColor()
		{
			return ColorDefintionClass.PossibleColor.textmoduletext;
		}

		public PossystemWrapperClass.PossibleItemType GetItemType()
		{
			return PossystemWrapperClass.PossibleItemType.TextModule;
		}
		public string OverRuleBackColor()
		{
			return "";
		}
		public string OverRuleForeColor()
		{
			return "";
		}
		#endregion propersityDisplay
	}
}
