/*
 * Describes which slot a named button runs and for which click types. The values come either from
 * an XML element's name, slot and direction attributes or from constructor arguments. A recognised
 * direction narrows the mapping to one click type; an unknown direction, or none, leaves all five.
 * DictKey gives a case-insensitive key for the button name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TCoreLib;

namespace OsIndependentGuiLib
{
    public class ButtonSlotMappingDefintion
    {
        /// <summary>
        /// Defaults and attribute names for the XML form; the default direction "All" starts with a
        /// letter SetDirection does not know, so it yields all click types.
        /// </summary>
        static string NameDefaultValue = "";
        static string SlotDefaultValue = "";
        static string DirectionDefaultValue = "All";
        static string NameString = "name";
        static string SlotString = "slot";
        static string DirectionString = "direction";
        public static string ButtonSlotMappingString = "buttonslotmapping";


        public string ButtonName = NameDefaultValue;
        public string SlotToExecute = SlotDefaultValue;

        private List<OsIndependentButton.PossibleClickType> m_StrokeList;
        /// <summary>
        /// Filled lazily with all five click types, so a mapping made with the empty constructor
        /// answers to every click until a list is set.
        /// </summary>
        public List<OsIndependentButton.PossibleClickType> StrokeList
        {
            get
            {
                if (m_StrokeList == null)
                {
                    m_StrokeList = GenerateAllStrokes();
                }

                return m_StrokeList;
            }
            set
            {
                m_StrokeList = value;
            }
        }
        private void SetDirection(string direction)
        {
            bool Success = true;
            OsIndependentButton.PossibleClickType NewItem = OsIndependentButton.PossibleClickType.NormalClick;
            // Only the first letter of the lower-cased direction counts, so "Left" and "l" both
            // map to StrokeLeft, and "n" and "c" both mean a normal click; a direction of length
            // zero makes Substring throw.
            switch (direction.ToLower().Substring(0, 1))
            {
                case "l": NewItem = OsIndependentButton.PossibleClickType.StrokeLeft; break;
                case "r": NewItem = OsIndependentButton.PossibleClickType.StrokeRight; break;
                case "u": NewItem = OsIndependentButton.PossibleClickType.StrokeUp; break;
                case "d": NewItem = OsIndependentButton.PossibleClickType.StrokeDown; break;
                case "n":
                case "c": NewItem = OsIndependentButton.PossibleClickType.NormalClick; break;
                default: Success = false; break;

            }
            if (Success == false)
            {
                StrokeList = GenerateAllStrokes();
            }
            else
            {
                // Clear goes through the getter, which may first create the full list, so the list
                // always ends up holding exactly the one chosen click type.
                StrokeList.Clear();
                StrokeList.Add(NewItem);
            }
        }
        /// <summary>
        /// Two mappings whose names differ only in case give the same key.
        /// </summary>
        public string DictKey()
        {
            return ButtonName.ToLower();
        }
        public ButtonSlotMappingDefintion()
        {
        }
        public ButtonSlotMappingDefintion(string buttonname, string slottoexecute)
        {
            ButtonName = buttonname;
            SlotToExecute = slottoexecute;
            StrokeList = GenerateAllStrokes();
        }
        public ButtonSlotMappingDefintion(string buttonname, string slottoexecute, OsIndependentButton.PossibleClickType singlestroke)
        {
            ButtonName = buttonname;
            SlotToExecute = slottoexecute;
            StrokeList = new List<OsIndependentButton.PossibleClickType>();
            StrokeList.Add(singlestroke);
        }
        public ButtonSlotMappingDefintion(XmlDocument Doc, XmlNode Node)
        {
            ButtonName = TXmlNode.GetAttribute(Doc, Node, NameString, NameDefaultValue);
            SlotToExecute = TXmlNode.GetAttribute(Doc, Node, SlotString, SlotDefaultValue);
            string Direction = TXmlNode.GetAttribute(Doc, Node, DirectionString, DirectionDefaultValue);

            SetDirection(Direction);

        }
        private List<OsIndependentButton.PossibleClickType> GenerateAllStrokes()
        {
            var RetList = new List<OsIndependentButton.PossibleClickType>();
            RetList.Add(OsIndependentButton.PossibleClickType.NormalClick);
            RetList.Add(OsIndependentButton.PossibleClickType.StrokeLeft);
            RetList.Add(OsIndependentButton.PossibleClickType.StrokeRight);
            RetList.Add(OsIndependentButton.PossibleClickType.StrokeUp);
            RetList.Add(OsIndependentButton.PossibleClickType.StrokeDown);
            return RetList;
        }
    }
}
