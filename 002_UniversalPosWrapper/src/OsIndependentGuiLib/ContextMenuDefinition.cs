/*
 * Describes a context menu read from XML: the node's name and title attributes, plus one menu
 * entry per line of the node's inner text. ContextMenuItem parses each line into comma-separated
 * fields. Lines that do not yield both a display text and a slot are dropped, and the kept entries
 * get consecutive ids starting at 0. ContextMenuItem also implements IListViewItem, reporting
 * fixed context-menu colors, its id, and a display string with '|' turned into line breaks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;


using UniversalPosWrapper;
using TCoreLib;

namespace OsIndependentGuiLib
{
    public class ContextMenuDefinition
    {
        public static string TagName = "contextmenu";

        private static string ContextMenuNameDefaultValue = "";
        private static string ContextMenuTitleDefaultValue = "";

        private static string NameString = "name";
        private static string TitleString = "title";

        /// <summary>
        /// Created lazily by ContextMenuItems, so it stays null until first read unless a list is
        /// passed to the constructor.
        /// </summary>
        private  List<ContextMenuItem> m_ContextMenuItems;

        public List<ContextMenuItem> ContextMenuItems
        {
            get
            {
                if (m_ContextMenuItems == null)
                {
                    m_ContextMenuItems = new List<ContextMenuItem>();
                }
                return m_ContextMenuItems;
            }
        }

        public string ContextMenuTitle = ContextMenuTitleDefaultValue;
        public string ContextMenuName = ContextMenuNameDefaultValue;

        public ContextMenuDefinition()
        {
        }

        /// <summary>
        /// Stores the caller's list object itself, so later changes to that list show up in
        /// ContextMenuItems. A null list is replaced by an empty one on first read.
        /// </summary>
        public ContextMenuDefinition(string contextmenuname, string contextmenutitle, List<ContextMenuItem> contextmenuitems)
        {
            ContextMenuName = contextmenuname;
            m_ContextMenuItems = contextmenuitems;
            ContextMenuTitle = contextmenutitle;
        }


        public ContextMenuDefinition(XmlDocument Doc, XmlNode Node)
        {
            ContextMenuName = TXmlNode.GetAttribute(Doc, Node, NameString, ContextMenuNameDefaultValue);
            ContextMenuTitle = TXmlNode.GetAttribute(Doc, Node, TitleString, ContextMenuTitleDefaultValue);

            // load menu items from node text

            string[] MenuItemList = Node.InnerText.Split(new Char[] { '\n' });

            // i counts only kept entries, so ids have no gaps. For example, the lines
            // "Edit,SlotEdit", "" and "Delete,SlotDel" give ids 0 and 1.
            int i = 0;

            foreach (string contenet in MenuItemList)
            {
                ContextMenuItem Item = new ContextMenuItem(i, contenet);
                // An item built from a line without a display text or a slot keeps the empty
                // default DisplayString, and that is how invalid lines are recognised here.
                if (Item.DisplayString.Length > 0)
                {
                    ContextMenuItems.Add(Item);
                    i = i + 1;
                }
            }
        }
    }

    public class ContextMenuItem : IListViewItem
    {
        private static string SlotToExecuteDefaultValue = "";
        private static string DisplayStringDefaultValue = "";
        private static string ListItemTypeDefaultValue = "";
        private static string NeededAuthorisationDefaultValue = "";
        private static bool NoItemIdDefaultValue = false;
        private static int IdDefaultValue = 0;

        public int Id = IdDefaultValue;
        public string ListItemType = ListItemTypeDefaultValue;
        public string SlotToExecute = SlotToExecuteDefaultValue;
        public string DisplayString = DisplayStringDefaultValue;
        public string NeededAuthorisation = NeededAuthorisationDefaultValue;
        public bool NoItemId = NoItemIdDefaultValue;

        public ContextMenuItem()
        {
        }

        public ContextMenuItem(int id, string displaystring, string slottoexecute, string listitemtype, string neededauthorisation, bool noitemid)
        {
            Id = id;
            ListItemType = listitemtype;
            DisplayString = displaystring;
            SlotToExecute = slottoexecute;
            NeededAuthorisation = neededauthorisation;
            NoItemId = noitemid;
        }

        /// <summary>
        /// Splits EntryLine on commas into display text, slot, list item type, needed authorisation
        /// and a no-item-id flag. Missing trailing fields stay empty or false, and fields after the
        /// fifth are ignored. Each field is trimmed, which also removes a trailing carriage return
        /// left by the newline split.
        /// </summary>
        public ContextMenuItem(int id, string EntryLine)
        {
            string lDisplayString = "";
            string lSlotToExecute = "";
            string lListItemType = "";
            string lNeededAutorisation = "";
            bool lNoItemId = false;

            List<string> helplist = new List<string>(EntryLine.Split(new Char[] { ',' }));

            if (helplist.Count > 0) { lDisplayString = helplist[0].Trim(); }

            if (helplist.Count > 1) { lSlotToExecute = helplist[1].Trim(); }

            if (helplist.Count > 2) { lListItemType = helplist[2].Trim(); }

            if (helplist.Count > 3) { lNeededAutorisation = helplist[3].Trim(); }

            if (helplist.Count > 4) 
            {
                string helpstring = helplist[4].Trim();
                // The flag is set when TConvertClass reads the field as true, or when the field is
                // "noitemid" in any letter case.
                lNoItemId = (TConvertClass.StringToBool(helpstring, false) || (helpstring.ToLower() == "noitemid"));
            }

            // Translation variables are replaced before the validity check, so a display text that
            // translates to empty makes the item invalid. Parsing requires
            // OsIndependentMainEngine.GlobEngine and its theme to be set.
            lDisplayString = OsIndependentMainEngine.GlobEngine.GetTheme().ReplaceTranslationVariables(lDisplayString);

            // check if strings are not empty, if Item is valid

            if ((lDisplayString.Length > 0) && (lSlotToExecute.Length > 0)) // valid item
            {
                // Fields are assigned only for a valid line; otherwise all keep their defaults,
                // including Id 0.
                Id = id;
                DisplayString = lDisplayString;
                SlotToExecute = lSlotToExecute;
                ListItemType = lListItemType;
                NeededAuthorisation = lNeededAutorisation;
                NoItemId = lNoItemId;
            }
        }

        public int GetId()
        {
            return Id;
        }

        public string GetDisplayString()
        {
            // '|' is the line-break marker, the same one that CreateButtonDataSource.WrapText
            // inserts.
            return DisplayString.Replace("|", "\n");
        }

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return null;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.contextmenutext;
        }

        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.contextmenuback;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return UniversalPosWrapper.PossystemWrapperClass.PossibleItemType.ContextMenuItem;
        }

        /// <summary>
        /// An empty string means no override; CreateButtonDataSource checks for "" when deciding
        /// whether to inherit a parent's color.
        /// </summary>
        public string OverRuleBackColor() { return ""; }

        public string OverRuleForeColor() { return ""; }
    }
}
