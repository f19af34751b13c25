/*
 * Wraps a single line of help text with an id so it can appear as an entry in a list view. It is
 * built from code through its constructor, has no XML form, and always reports the fixed help text
 * colour slots without overrides.
 */
using System;
using System.Xml;

namespace UniversalPosWrapper
{
    public class HelpTextTextClass : IListViewItem
    {
        public int      ContentId;
        public string   ContentLine = "";

        public HelpTextTextClass(int id, string line)
        {
            ContentId       = id;
            ContentLine     = line;
        }

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            // This item has no node representation, so creating it through the interface throws;
            // instances must come from the constructor.
            throw new NotSupportedException();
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
            return PossystemWrapperClass.PossibleItemType.HelpTextText;
        }

        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.helptextback;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.helptexttext;
        }

        public string OverRuleBackColor()
        {
            // Both overrides return an empty string, unlike the family group, which returns its
            // stored button colours.
            return "";
        }

        public string OverRuleForeColor()
        {
            return "";
        }

    }
}
