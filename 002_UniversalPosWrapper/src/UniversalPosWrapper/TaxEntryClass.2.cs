/*
 * Represents a tax entry made of an id, a name, a display string and a long amount, loaded from
 * XML or built from explicit values, and shown in a list view. FillFromNode reads the "id",
 * "name", "display" and "amount" attributes into the properties, and CreateFromNode wraps a node
 * in a new instance. The list text is the display string brought to a width of 15 and followed by
 * the name. Both key methods return the id as a string, so these entries are keyed by id alone.
 */
using System.Xml;
using UniversalPosReloaded;
using TCoreLib;

namespace UniversalPosWrapper
{
    public class TaxEntryClass : StammdatumBaseClass, IListViewItem 
    {
        private int m_Id;
        private string m_Name = "";
        private string m_DisplayString = "";
        /// <summary>
        /// Held as a long and read with GetLongAttribute rather than the int reader used for the
        /// id.
        /// </summary>
        private long m_Amount;

        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string DisplayString
        {
            get { return m_DisplayString; }
            set { m_DisplayString = value; }
        }

        public long Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }

        /// <summary>
        /// Has no explicit base call, so the base class's parameterless constructor runs before the
        /// four properties are assigned.
        /// </summary>
        public TaxEntryClass(int id, string name, string displaystring, long amount)
        {
            Id = id;
            Name = name;
            DisplayString = displaystring;
            Amount = amount;
        }

        /// <summary>
        /// Hands the node to the base constructor; the attributes themselves are read by the
        /// FillFromNode override below.
        /// </summary>
        public TaxEntryClass(XmlNode Node) : base(Node)
        {
        }

        #region IListViewItem Member

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new TaxEntryClass(SourceNode);
        }

        public string GetDisplayString()
        {
            // DisplayString goes to FillText with width 15, a space filler and FillLeft; a single
            // space and then Name follow, so the names line up after a 15-character column.
            return TConvertClass.FillText(DisplayString, 15, ' ', TConvertClass.FillStyle.FillLeft) + " " +
                    Name;
        }

        public int GetId()
        {
            return Id;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.TaxEntry;
        }

        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.taxentryback;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.taxentrytext;
        }

        #endregion

        /// <summary>
        /// Unlike TareClass, this reads an extra "display" attribute and a long "amount" attribute.
        /// </summary>
        public override void FillFromNode(XmlNode Node)
        {
            Id = XmlHelper.GetIntAttribute(Node, "id", 0);
            Name = XmlHelper.GetStringAttribute(Node, "name", "");
            DisplayString = XmlHelper.GetStringAttribute(Node, "display", "");
            Amount = XmlHelper.GetLongAttribute(Node, "amount", 0);
        }

        public override void InitStringConstansts()
        {
            // Parent and child element names are "taxes" and "tax", and there is no alternate
            // child name.
            StringConstansts.ParentNoteTag = "taxes";
            StringConstansts.ChildNoteTag = "tax";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        public override string GetKeyValue()
        {
            return TConvertClass.IntToString(Id);
        }

        public override string GetKeyValueBySortCriteria()
        {
            // There is no sorting setting here, so the sort key is always the id.
            return TConvertClass.IntToString(Id);
        }

        /// <summary>
        /// Both override methods return an empty string.
        /// </summary>
        public string OverRuleBackColor()
        {
            return "";
        }

        public string OverRuleForeColor()
        {
            return "";
        }

    }
}
