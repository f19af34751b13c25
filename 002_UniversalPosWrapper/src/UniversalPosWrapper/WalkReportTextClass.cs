/*
 * A read-only list entry that holds one line of walk report text together with its id. It returns
 * that line as its display string, reports its item type as WalkReportText, and supplies fixed
 * walk report color identifiers for its background and text.
 */
using System;
using System.Xml;

namespace UniversalPosWrapper
{
    public class WalkReportTextClass : IListViewItem
    {
        public int ContentId;
        public string ContentLine = "";

        public WalkReportTextClass(int id, string line)
        {
            ContentId = id;
            ContentLine = line;
        }

        /// <summary>
        /// Always throws NotSupportedException, so instances can only be built through the
        /// constructor.
        /// </summary>
        public IListViewItem CreateFromNode(System.Xml.XmlNode SourceNode)
        {
            throw new System.NotSupportedException();
        }

        public string GetDisplayString()
        {
            return ContentLine;
        }

        public int GetId()
        {
            return ContentId;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.WalkReportText;
        }

        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.walkreporttextback;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.walkreporttexttext;
        }

        /// <summary>
        /// Returns an empty string here, and OverRuleForeColor does the same.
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
