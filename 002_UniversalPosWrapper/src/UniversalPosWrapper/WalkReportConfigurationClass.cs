/*
 * Describes one saved configuration of a report: its Id, Name, a Favorite flag and the Id of the
 * report it belongs to. FillFromNode reads only id, name and favorite from a configuration
 * element. ParentReportId is not in the XML; WalkReportClass sets it afterwards so a selected
 * configuration can lead back to its report. Keys use the configuration Id alone.
 */
using System;
using System.Xml;
using UniversalPosReloaded;

using TCoreLib;

namespace UniversalPosWrapper
{
    public class WalkReportConfigurationClass : StammdatumBaseClass, IListViewItem
    {
        #region SortCriteria
        public static PossibleDataSorting ActualSorting = PossibleDataSorting.Id;
        #endregion SortCriteria

        /// <summary>
        /// Stays 0 unless the owning report sets it or the four-argument constructor is used.
        /// </summary>
        public int ParentReportId;
        public int Id;
        public string Name;
        /// <summary>
        /// Read with GetBooleanAttribute; false when the attribute is missing.
        /// </summary>
        public bool Favorite;

        #region ctors
        public WalkReportConfigurationClass()
        {
        }

        public WalkReportConfigurationClass(XmlNode Node)
            : base(Node)
        {
        }

        public WalkReportConfigurationClass(int parentreportid, int id, string text, bool favorite)
        {
            ParentReportId = parentreportid;
            Id = id;
            Name = text;
            Favorite = favorite;
        }
        #endregion ctors

        #region BaseFunction
        /// <summary>
        /// Does not touch ParentReportId, so refilling an instance keeps the report it was linked
        /// to.
        /// </summary>
        public override void FillFromNode(XmlNode Node)
        {
            Id = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "id", 0);
            Name = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "name", "");
            Favorite = XmlHelper.GetBooleanAttribute(Node, "favorite", false);
        }

        public override void InitStringConstansts()
        {
            StringConstansts.GetListCommand = "xxx";    // walkreportconfigurations
            StringConstansts.ParentNoteTag = "configurations";
            StringConstansts.ChildNoteTag = "configuration";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        public override string ToString()
        {
            return "ParentReportId: " + Convert.ToString(ParentReportId) + "ID: " + Convert.ToString(Id) + " Name:" + Name + " Favorite:" + Convert.ToString(Favorite);
        }
        #endregion BaseFunction

        #region StammdatumBaseClass
        /// <summary>
        /// ParentReportId is not part of the key, so configurations of two reports that share an id
        /// give the same key.
        /// </summary>
        public override string GetKeyValue()
        {
            return TConvertClass.IntToString(Id);
        }

        /// <summary>
        /// Uses this class's own static ActualSorting. Name sorting returns Name as is, and any
        /// other value falls back to Id.
        /// </summary>
        public override string GetKeyValueBySortCriteria()
        {
            string keyvalue;
            switch (ActualSorting)
            {
                case (PossibleDataSorting.Id):
                    keyvalue = TCoreLib.TConvertClass.IntToString(Id);
                    break;
                case (PossibleDataSorting.Name):
                    keyvalue = Name;
                    break;
                default:
                    keyvalue = TCoreLib.TConvertClass.IntToString(Id);
                    break;
            }
            return keyvalue;
        }
        #endregion StammdatumBaseClass

        #region IListViewItem
        public int GetId()
        {
            return Id;
        }

        public string GetDisplayString()
        {
            return Name;
        }

        /// <summary>
        /// Returns a new configuration with ParentReportId still 0; the caller must link it to its
        /// report.
        /// </summary>
        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new WalkReportConfigurationClass(SourceNode);
        }
        #endregion IListViewItem

        #region propersityDisplay
        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.walkreportconfigurationback;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.walkreportconfigurationtext;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.WalkReportConfiguration;
        }
        public string OverRuleBackColor()
        {
            return "";
        }
        public string OverRuleForeColor()
        {
            return "";
        }
        #endregion propersityDisplay
    }
}
