/*
 * Represents one selectable theme read from a themeentry XML element: an Id, the ThemeName it
 * refers to, and the DisplayString shown in the list. As a list item it shows DisplayString,
 * always uses the theme-entry colours with no override, and keys by Id.
 */
using TCoreLib;
using UniversalPosReloaded;
using System.Xml;

namespace UniversalPosWrapper
{
    public class ThemeSelectionEntryClass : StammdatumBaseClass, IListViewItem
    {
        public const string TagNameString = "themeselection";

        public int Id { get; set; }
        public string ThemeName { get; set; } = "";
        public string DisplayString { get; set; } = "";

        #region SortCriteria
        /// <summary>
        /// Shared by all instances. GetKeyValueBySortCriteria below does not read it, so changing
        /// it leaves the sort order by Id.
        /// </summary>
        public static PossibleDataSorting ActualSorting = PossibleDataSorting.Id;
        #endregion SortCriteria

        #region ctors
        public ThemeSelectionEntryClass()
        {
        }

        public ThemeSelectionEntryClass(XmlNode Node)
            : base(Node)
        {
        }

        /// <summary>
        /// Stores the arguments as given, so null arguments replace the empty-string initialisers
        /// with null.
        /// </summary>
        public ThemeSelectionEntryClass(int id, string themename, string displaystring)
        {
            Id = id;
            ThemeName = themename;
            DisplayString = displaystring;
        }
        #endregion ctors

        #region BaseFunction
        /// <summary>
        /// The shown text comes from the display attribute and the theme name from themename.
        /// Missing attributes give 0 and empty strings.
        /// </summary>
        public override void FillFromNode(XmlNode Node)
        {
            Id = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "id", 0);
            ThemeName = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "themename", "");
            DisplayString = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "display", "");
        }
        #endregion BaseFunction

        #region IListViewItem
        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new ThemeSelectionEntryClass(SourceNode);
        }

        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.themeentryback;
        }

        public string GetDisplayString()
        {
            return DisplayString;
        }

        public int GetId()
        {
            return Id;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.ThemeSelectionEntry;
        }

        public override string GetKeyValue()
        {
            return TConvertClass.IntToString(Id);
        }

        /// <summary>
        /// Returns the same value as GetKeyValue, so the key and the sort key are always equal.
        /// </summary>
        public override string GetKeyValueBySortCriteria()
        {
            return TConvertClass.IntToString(Id);
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.themeentrytext;
        }

        public override void InitStringConstansts()
        {
            StringConstansts.ParentNoteTag = "themeselection";
            StringConstansts.ChildNoteTag = "themeentry";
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
