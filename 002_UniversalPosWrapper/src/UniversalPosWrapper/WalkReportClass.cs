/*
 * Represents a report the user can pick, together with its saved configurations. FillFromNode
 * reads the report's id and name, then walks the whole element subtree and turns every
 * configuration element, at any depth, into a WalkReportConfigurationClass stamped with this
 * report's Id. Sorting follows the shared ActualSorting setting, by Id or Name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UniversalPosReloaded;
using Newtonsoft.Json;

using TCoreLib;

namespace UniversalPosWrapper
{
    public class WalkReportClass : StammdatumBaseClass, IListViewItem
    {
        #region SortCriteria
        /// <summary>
        /// Static and separate from WalkReportConfigurationClass.ActualSorting, so reports and
        /// configurations can be sorted differently.
        /// </summary>
        public static PossibleDataSorting ActualSorting = PossibleDataSorting.Id;
        #endregion SortCriteria

        public int Id;
        public string Name;
        private List<WalkReportConfigurationClass> m_ConfigurationList;

        /// <summary>
        /// Created on first access, so it is never null when read.
        /// </summary>
        public List<WalkReportConfigurationClass> ConfigurationList
        {
            get
            {
                if (m_ConfigurationList == null)
                {
                    m_ConfigurationList = new List<WalkReportConfigurationClass>();
                }
                return m_ConfigurationList;
            }
        }

        #region ctors
        public WalkReportClass()
        {
        }

        public WalkReportClass(XmlNode Node)
            : base(Node)
        {
        }

        /// <summary>
        /// Copies the references from liste into this report's own list and leaves those entries'
        /// ParentReportId unchanged. A null liste throws.
        /// </summary>
        public WalkReportClass(int id, string text, List<WalkReportConfigurationClass> liste)
        {
            Id = id;
            Name = text;
            ConfigurationList.Clear();
            foreach (WalkReportConfigurationClass tmpconfig in liste)
            {
                ConfigurationList.Add(tmpconfig);
            }
        }
        #endregion ctors


        #region BaseFunction
        /// <summary>
        /// Recurses into the children before checking the node itself. Nested configuration
        /// elements are therefore added before the one that encloses them, and siblings keep
        /// document order. The starting report node is checked too, but it is added only if it is
        /// itself named configuration.
        /// </summary>
        private void AddChildConfigurationNodes(XmlNode Node)
        {
            foreach (XmlNode childnode in Node.ChildNodes)
            {
                AddChildConfigurationNodes(childnode);
            }
            if (Node.Name == "configuration")
            {
                WalkReportConfigurationClass config = new WalkReportConfigurationClass(Node);
                config.ParentReportId = this.Id;   // in order to select the right report when a config is selected
                ConfigurationList.Add(config);
            }
        }

        /// <summary>
        /// Id must be read before AddChildConfigurationNodes runs, because each configuration
        /// copies this.Id: for report id 7, every configuration gets ParentReportId 7. Clearing
        /// first stops a repeated fill from doubling the list.
        /// </summary>
        public override void FillFromNode(XmlNode Node)
        {
            Id = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "id", 0);
            Name = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "name", "");
            ConfigurationList.Clear();
            AddChildConfigurationNodes(Node);
        }

        public override void InitStringConstansts()
        {
            StringConstansts.GetListCommand = "getreportslist";
            StringConstansts.ParentNoteTag = "reports";
            StringConstansts.ChildNoteTag = "report";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        /// <summary>
        /// Each loop pass appends one configuration on a new line, indented by five spaces. With
        /// two configurations the header has no leading spaces and is followed by the first and
        /// second configuration lines.
        /// </summary>
        public override string ToString()
        {
            string outstring = "ID: " + Convert.ToString(Id) + " Name:" + Name + " Configurations:" + Convert.ToString(ConfigurationList.Count);
            foreach (WalkReportConfigurationClass config in ConfigurationList)
            {
                outstring = outstring + "\n     " + config.ToString();
            }
            return outstring;
        }
        #endregion BaseFunction

        #region StammdatumBaseClass
        public override string GetKeyValue()
        {
            return TConvertClass.IntToString(Id);
        }

        /// <summary>
        /// Any setting other than Id or Name falls back to Id.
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

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new WalkReportClass(SourceNode);
        }
        #endregion IListViewItem

        #region propersityDisplay
        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.walkreportback;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.walkreporttext;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.WalkReport;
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
