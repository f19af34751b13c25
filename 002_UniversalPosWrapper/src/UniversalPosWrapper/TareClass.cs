/*
 * Represents a tare entry as an id and a text label that can be read from XML and shown in a list
 * view. Instances come from either the id/text constructor or an XML node: FillFromNode reads the
 * "id" and "name" attributes, and CreateFromNode builds a new instance from a node. The static
 * ActualSorting setting is shared by every instance and decides whether GetKeyValueBySortCriteria
 * keys by id or by text.
 */
using System;
using System.Xml;
using UniversalPosReloaded;
using TCoreLib;

namespace UniversalPosWrapper
{
    public class TareClass : StammdatumBaseClass, IListViewItem
    {
        #region Properties

        public int Id;
        /// <summary>
        /// Has no initializer, so it stays null after the parameterless constructor until it is
        /// assigned or filled from a node.
        /// </summary>
        public string Text;

        #endregion

        #region Constructors

        public TareClass()
            : base()
        {
        }

        /// <summary>
        /// Passes the node to the base constructor; the node's "id" and "name" attributes are read
        /// by the FillFromNode override.
        /// </summary>
        public TareClass(XmlNode Node)
            : base(Node)
        {
        }

        public TareClass(int id, string text)
            : base()
        {
            Id = id;
            Text = text;
        }

        #endregion
     
        public override void FillFromNode(XmlNode Node)
        {
            Id = XmlHelper.GetIntAttribute(Node, "id", 0);
            // The XML attribute is named "name", but its value is stored in Text.
            Text = XmlHelper.GetStringAttribute(Node, "name", "");
        }

        /// <summary>
        /// Static and shared by every tare, so changing it changes the sort key of all instances at
        /// once.
        /// </summary>
        public static PossibleDataSorting ActualSorting = PossibleDataSorting.Id;

        public override void InitStringConstansts()
        {
            // Sets the element names the base class works with: "tares" for the parent element and
            // "tare" for each child, with no alternate child name.
            StringConstansts.ParentNoteTag = "tares";
            StringConstansts.ChildNoteTag = "tare";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        public override string ToString()
        {
            // For Id 3 and Text "Box" this gives "ID: 3 Text:Box", with no space after the second
            // colon.
            return "ID: " + Convert.ToString(Id) + " Text:" + Text;
        }

        #region IListViewItem Member

        public int GetId()
        {
            return Id;
        }

        public string GetDisplayString()
        {
            return Text;
        }

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new TareClass(SourceNode);
        }

        public override string GetKeyValue()
        {
            return TConvertClass.IntToString(Id);
        }

        public override string GetKeyValueBySortCriteria()
        {
            // Name sorting returns the raw text, and the default branch falls back to the id just
            // like the Id case.
            switch (ActualSorting)
            {
                case PossibleDataSorting.Id:
                    return TConvertClass.IntToString(Id);                    
                case PossibleDataSorting.Name:
                    return Text;
                default:
                    return TConvertClass.IntToString(Id);
            }
        }

        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.tareback;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.taretext;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.Tare;
        }

        /// <summary>
        /// Returns an empty string, as does OverRuleForeColor.
        /// </summary>
        public string OverRuleBackColor()
        {
            return "";
        }

        public string OverRuleForeColor()
        {
            return "";
        }

        #endregion

    }
}
