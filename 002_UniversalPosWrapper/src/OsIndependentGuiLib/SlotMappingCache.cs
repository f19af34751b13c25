/*
 * Holds configuration-driven mappings in four TCache stores, each created on first use. Two stores
 * keep lists of slot mapping definitions per list or button; the other two keep one macro or
 * context menu definition per key. The Insert methods build each definition from an XML node and
 * store it under its key. The Search methods look up by lower-cased name. List and button entries
 * accumulate, so several definitions can share one key, while macros and context menus are stored
 * one per key via SetItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Xml;
using TCoreLib;
namespace OsIndependentGuiLib
{
    public class SlotMappingCache
    {
       
        private TCache<List<ListSlotMappingDefinition>> m_ListSlotCache;

        /// <summary>
        /// Created on first access; the other three cache properties follow the same pattern.
        /// </summary>
        private TCache<List<ListSlotMappingDefinition>> ListSlotCache
        {
            get
            {
                if (m_ListSlotCache == null)
                {
                    m_ListSlotCache = new TCache<List<ListSlotMappingDefinition>>();
                }
                return m_ListSlotCache;
            }

        }


        private TCache<List<ButtonSlotMappingDefintion>> m_ButtonSlotCache;
        private TCache<List<ButtonSlotMappingDefintion>> ButtonSlotCache
        {
            get
            {
                if (m_ButtonSlotCache == null)
                {
                    m_ButtonSlotCache = new TCache<List<ButtonSlotMappingDefintion>>();
                }
                return m_ButtonSlotCache;
            }

        }



        private TCache<MacroDefintion> m_MacroCache;
        private TCache<MacroDefintion> MacroCache
        {
            get
            {
                if (m_MacroCache == null)
                {
                    m_MacroCache = new TCache<MacroDefintion>();
                }
                return m_MacroCache;
            }

        }



        private TCache <ContextMenuDefinition> m_ContextMenuCache;
        private TCache <ContextMenuDefinition> ContextMenuCache
        {
            get
            {
                if (m_ContextMenuCache == null)
                {
                    m_ContextMenuCache = new TCache<ContextMenuDefinition>();
                }
                return m_ContextMenuCache;
            }

        }


        /// <summary>
        /// A null GetItem result means the key has no list yet, so an empty list is stored before
        /// the add. Later definitions with the same DictKey append in insertion order, which
        /// decides the match in SearchListSlotBuilderName.
        /// </summary>
        public void InsertListSlotCache(XmlDocument Doc, XmlNode Node)
        {
            ListSlotMappingDefinition NewListClick = new ListSlotMappingDefinition(Doc, Node);
            //create new list if not exists
            if (ListSlotCache.GetItem(NewListClick.DictKey()) == null)
            {
                ListSlotCache.SetItem(NewListClick.DictKey(),new List<ListSlotMappingDefinition>());
            }
            ListSlotCache.GetItem(NewListClick.DictKey()).Add(NewListClick);            
        }

        public void InsertButtonSlotCache (ButtonSlotMappingDefintion NewEntry)
        {            
            //create new list if not exists
            if (ButtonSlotCache.GetItem(NewEntry.DictKey()) == null)
            {
                ButtonSlotCache.SetItem(NewEntry.DictKey(), new List<ButtonSlotMappingDefintion>());
            }
            ButtonSlotCache.GetItem(NewEntry.DictKey()).Add(NewEntry);
        }

        public void InsertButtonSlotCache(XmlDocument Doc, XmlNode Node)
        {
            ButtonSlotMappingDefintion NewEntry = new ButtonSlotMappingDefintion(Doc, Node);
            InsertButtonSlotCache(NewEntry);            
        }

        public void InsertMacroCache(XmlDocument Doc, XmlNode Node)
        {
            MacroDefintion NewMacro = new MacroDefintion(Doc, Node);
            // The key is the lower-cased macro name, matching the lower-casing in SearchMacro.
            MacroCache.SetItem(NewMacro.MacroName.ToLower(), NewMacro);
        }

        public void InsertContextMenuCache(XmlDocument Doc, XmlNode Node)
        {
            ContextMenuDefinition NewContextMenu = new ContextMenuDefinition(Doc, Node);
            ContextMenuCache.SetItem(NewContextMenu.ContextMenuName.ToLower(), NewContextMenu);
        }

        public MacroDefintion SearchMacro(string macroname)
        {
            return MacroCache.GetItem(macroname.ToLower()); 
        }

        public ContextMenuDefinition SearchContextMenu(string contextmenuname)
        {
            return ContextMenuCache.GetItem(contextmenuname.ToLower());            
        } 

        /// <summary>
        /// Starts from a miss text and overwrites it for each matching definition, so when several
        /// match, the last one inserted wins. A definition matches if its StrokeList contains
        /// ClickType and its ItemType is blank or equal to ItemType, ignoring case and surrounding
        /// spaces. A blank ItemType therefore matches every item type.
        /// </summary>
        public string SearchListSlotBuilderName(string ListName, string ItemType, OsIndependentListView.PossibleClickType ClickType)
        {
            string SlotToExec = "NoSlotDefinedForList" + "@" + ListName + ".ClickType." + ClickType.ToString()+".ItemType."+ItemType;

            // Looked up by ListName.ToLower(), so a hit needs DictKey to yield the lower-cased
            // list name.
            if (ListSlotCache.GetItem(ListName.ToLower()) != null)
            {
                foreach (ListSlotMappingDefinition item in ListSlotCache.GetItem(ListName.ToLower()))
                {
                    if (item.StrokeList.Contains(ClickType))
                    {
                        if ((item.ItemType.ToLower().Trim() == "") || (item.ItemType.ToLower().Trim() == ItemType.ToLower().Trim()))
                        {
                            SlotToExec = item.SlotBuilderToExecute;
                        }
                    }

                }
            }

            return SlotToExec;
        }
        

        /// <summary>
        /// Uses the same last-match rule with no item type check; the miss text starts with
        /// "NoSlotDefinedForButton", which MapButtonClickToSlot tests for.
        /// </summary>
        public string SearchButtonSlot(string ButtonName, OsIndependentButton.PossibleClickType ClickType)
        {
            string SlotToExec = "NoSlotDefinedForButton" + "@" + ButtonName + ".ClickType."+ClickType.ToString();

            if (ButtonSlotCache.GetItem(ButtonName.ToLower()) != null)
            {
                foreach (ButtonSlotMappingDefintion item in ButtonSlotCache.GetItem(ButtonName.ToLower()))
                {
                    if (item.StrokeList.Contains(ClickType))
                    {
                        SlotToExec = item.SlotToExecute;
                    }
                }
            }

            return SlotToExec;
        }


    }
}
