/*
 * Holds a mapping from a list name, optionally narrowed by an item type, to a slot builder name,
 * plus the click gestures (NormalClick, StrokeLeft, StrokeRight) it applies to. Instances are
 * built in code or from an XML node. The node's direction attribute narrows StrokeList to one
 * gesture or leaves all three. DictKey gives the lowercased list name used as a lookup key.
 */
using System.Collections.Generic;
using System.Xml;
using static OsIndependentGuiLib.OsIndependentListView;
using TCoreLib;

namespace OsIndependentGuiLib
{
    public class ListSlotMappingDefinition
    {
        private static string NameDefaultValue = "";
        private static string ItemTypeDefaultValue = "";
        private static string SlotBuilderDefaultValue = "";
        private static string DirectionDefaultValue = "All";

        private static string NameString = "name";
        private static string SlotBuilderString = "slotbuilder";
        private static string DirectionString = "direction";
        private static string ItemTypeString = "itemtype";
        public static string ListSlotMappingString = "listslotmapping";

        /// <summary>
        /// Created on demand by the StrokeList getter, so readers never get null, even after
        /// StrokeList has been set to null.
        /// </summary>
        private List<PossibleClickType> m_StrokeList;

        public string ListName = NameDefaultValue;
        public string SlotBuilderToExecute = SlotBuilderDefaultValue;
        public string ItemType = ItemTypeDefaultValue;

        public ListSlotMappingDefinition()
        {
        }

        /// <summary>
        /// Without a gesture the mapping covers all three gestures and has no item type.
        /// </summary>
        public ListSlotMappingDefinition(string buttonname, string slottoexecute)
        {
            ListName = buttonname;
            SlotBuilderToExecute = slottoexecute;
            StrokeList = GenerateAllStrokes();
            ItemType = ItemTypeDefaultValue;
        }

        public ListSlotMappingDefinition(string buttonname, string slottoexecute, PossibleClickType singlestroke, string itemtype)
        {
            ListName = buttonname;
            SlotBuilderToExecute = slottoexecute;
            StrokeList = new List<PossibleClickType>();
            StrokeList.Add(singlestroke);
            ItemType = itemtype;
        }

        public ListSlotMappingDefinition(XmlDocument Doc, XmlNode Node)
        {
            ListName = TXmlNode.GetAttribute(Doc, Node, NameString, NameDefaultValue);
            SlotBuilderToExecute = TXmlNode.GetAttribute(Doc, Node, SlotBuilderString, SlotBuilderDefaultValue);
            ItemType = TXmlNode.GetAttribute(Doc, Node, ItemTypeString, ItemTypeDefaultValue);
            // A missing direction defaults to "All". Its first letter 'a' matches no case, so all
            // gestures apply.
            string lDirections = TXmlNode.GetAttribute(Doc, Node, DirectionString, DirectionDefaultValue);

            SetDirection(lDirections);
        }

        /// <summary>
        /// Only the first letter counts, in any case: "left", "Right", "normal" and "click" each
        /// pick one gesture. Any other text, such as "All" or "both", resets StrokeList to all
        /// three.
        /// </summary>
        private void SetDirection(string direction)
        {
            bool lParse = true;
            PossibleClickType singleStroke = PossibleClickType.NormalClick;
            switch (direction.ToLower().Substring(0, 1))
            {
                case "l":
                    singleStroke = PossibleClickType.StrokeLeft;
                    break;
                case "r":
                    singleStroke = PossibleClickType.StrokeRight;
                    break;
                case "n": //Normal
                case "c": //Click
                    singleStroke = PossibleClickType.NormalClick;
                    break;
                default:
                    lParse = false;
                    break;
            }

            if (lParse == false)
            {
                StrokeList = GenerateAllStrokes();
                return;
            }

            // The getter has already created the full list if the field was null, so Clear
            // followed by Add leaves exactly the one chosen gesture.
            StrokeList.Clear();
            StrokeList.Add(singleStroke);
        }

        private List<PossibleClickType> GenerateAllStrokes()
        {
            List<PossibleClickType> result = new List<PossibleClickType>();
            result.Add(PossibleClickType.NormalClick);
            result.Add(PossibleClickType.StrokeLeft);
            result.Add(PossibleClickType.StrokeRight);

            return result;
        }

        public List<PossibleClickType> StrokeList
        {
            get
            {
                if (m_StrokeList == null)
                {
                    m_StrokeList = GenerateAllStrokes();
                }

                return m_StrokeList;
            }
            set { m_StrokeList = value; }
        }

        /// <summary>
        /// Lowercasing makes "Tables" and "tables" produce the same key, so list names match
        /// regardless of case.
        /// </summary>
        public string DictKey()
        {
            return ListName.ToLower();
        }
    }
}
