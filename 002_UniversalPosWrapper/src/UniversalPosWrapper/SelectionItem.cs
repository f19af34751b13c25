/*
 * A generic list entry with an id and a text, read from item elements inside an items element. It
 * shows and sorts by Text, is keyed by Id and uses fixed select-item colours. Unlike the other
 * list items in this code, it has no ActualSorting switch.
 */
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class SelectionItem : StammdatumBaseClass, IListViewItem
    {
        public int Id;
        public string Text;

        public SelectionItem()
        {

        }

        /// <summary>
        /// The base constructor receives the node; nothing is set here.
        /// </summary>
        public SelectionItem(XmlNode Node) : base(Node)
        {
        }

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new SelectionItem(SourceNode);
        }

        /// <summary>
        /// Missing attributes give id 0 and an empty text.
        /// </summary>
        public override void FillFromNode(System.Xml.XmlNode Node)
        {
            Id = XmlHelper.GetIntAttribute(Node, "id", 0);
            Text = XmlHelper.GetStringAttribute(Node, "text", "");
        }

        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.selectitemback;
        }

        public string GetDisplayString()
        {
            return Text;
        }

        public int GetId()
        {
            return Id;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.SelectItem;
        }

        /// <summary>
        /// The key and the sort key differ: the key is the id string, while sorting uses Text, so
        /// items sort by their text but are identified by their number.
        /// </summary>
        public override string GetKeyValue()
        {
            return TConvertClass.IntToString(Id);
        }

        public override string GetKeyValueBySortCriteria()
        {
            return Text;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.selectitemtext;
        }

        public override void InitStringConstansts()
        {
            // A marker text is stored instead of a list command.
            StringConstansts.GetListCommand = "notimplementedforselectionitem";
            StringConstansts.ParentNoteTag = "items";
            StringConstansts.ChildNoteTag = "item";
            StringConstansts.ChildAlternateNoteTag = "";
        }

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
