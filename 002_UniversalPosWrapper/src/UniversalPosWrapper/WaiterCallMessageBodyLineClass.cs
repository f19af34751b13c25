/*
 * One line of a waiter-call message body, used as a list item that shows its Text and keys by Id.
 * It can be read from a waitercallmessagebodyline element, but WaiterCallMessageClass also builds
 * these lines directly and numbers them itself.
 */
using System.Xml;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class WaiterCallMessageBodyLineClass : StammdatumBaseClass, IListViewItem
    {
        /// <summary>
        /// When produced by WaiterCallMessageClass.GetContentList, Id is the line's position within
        /// one message, counting from 1.
        /// </summary>
        public int Id { get; set;}
        public string Text { get; set; } = "";

        #region ctors
        public WaiterCallMessageBodyLineClass()
        {
        }

        public WaiterCallMessageBodyLineClass(XmlNode SourceNode)
            : base(SourceNode)
        {
        }
        #endregion ctors

        #region IListViewItem
        /// <summary>
        /// Builds a new line from the node rather than refilling this instance.
        /// </summary>
        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new WaiterCallMessageBodyLineClass(SourceNode);
        }

        /// <summary>
        /// Text comes from the name attribute, not from a text attribute. A missing id gives 0.
        /// </summary>
        public override void FillFromNode(XmlNode Node)
        {
            Id = XmlHelper.GetIntAttribute(Node, "id", 0);
            Text = XmlHelper.GetStringAttribute(Node, "name", "");
        }

        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.waitercallmessagebodylineback;
        }

        /// <summary>
        /// Lines are shown as their raw Text, so an empty line in the message shows as an empty
        /// entry.
        /// </summary>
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
            return PossystemWrapperClass.PossibleItemType.WaiterCallMessageBodyLine;
        }

        public override string GetKeyValue()
        {
            return TCoreLib.TConvertClass.IntToString(Id);
        }

        public override string GetKeyValueBySortCriteria()
        {
            return TCoreLib.TConvertClass.IntToString(Id);
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.waitercallmessagebodylinetext;
        }

        public override void InitStringConstansts()
        {
            StringConstansts.ParentNoteTag = "waitercallmessagebody";
            StringConstansts.ChildNoteTag = "waitercallmessagebodyline";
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
        #endregion IListViewItem
    }
}
