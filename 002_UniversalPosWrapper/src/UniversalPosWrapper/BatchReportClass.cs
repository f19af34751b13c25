/*
 * Holds one batch report entry (id, name, description) read from report elements under reports,
 * which are fetched with getbatchreportlist. It shows up as a list item with fixed batch-report
 * colours and no per-item colour overrides. Its sort key follows the static ActualSorting.
 */
using System;
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;
using static UniversalPosWrapper.ColorDefintionClass;
using static UniversalPosWrapper.PossystemWrapperClass;


namespace UniversalPosWrapper
{
    /// <summary>
    /// Diese Klasse enthält die Daten eines Batch-Reports
    /// </summary>
    public class BatchReportClass : StammdatumBaseClass, IListViewItem
    {
        public int Id; // "id"
        public string Name; // "name"
        public string Description; // "description"

        /// <summary>
        /// Shared by all instances. There is no Prio option, so any value other than Name sorts by
        /// id.
        /// </summary>
        public static PossibleDataSorting ActualSorting = PossibleDataSorting.Id;

        public BatchReportClass()
        {
        }

        public BatchReportClass(XmlNode Node) : base(Node)
        {

        }

        public BatchReportClass(int id, string text, string description)
        {
            Id = id;
            Name = text;
            Description = description;
        }

        public override void FillFromNode(XmlNode Node)
        {
            // Missing attributes give id 0 and empty strings.
            Id = XmlHelper.GetIntAttribute(Node, "id", 0);
            Name = XmlHelper.GetStringAttribute(Node, "name", "");
            Description = XmlHelper.GetStringAttribute(Node, "description", "");
        }

        public override void InitStringConstansts()
        {
            StringConstansts.GetListCommand = "getbatchreportlist";
            StringConstansts.ParentNoteTag = "reports";
            StringConstansts.ChildNoteTag = "report";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        public override string ToString()
        {
            return
                "ID: " + Convert.ToString(Id) +
                " Text:" + Name +
                " Description:" + Convert.ToString(Description);
        }

        public override string GetKeyValue()
        {
            return TConvertClass.IntToString(Id);
        }

        public override string GetKeyValueBySortCriteria()
        {
            string key;
            switch (ActualSorting)
            {
                case PossibleDataSorting.Id:
                    key = TConvertClass.IntToString(Id);
                    break;
                case PossibleDataSorting.Name:
                    key = Name;
                    break;
                default:
                    key = TConvertClass.IntToString(Id);
                    break;
            }
            return key;
        }

        public int GetId()
        {
            return Id;
        }

        public string GetDisplayString()
        {
            // For Id 5, Name "Daily" and Description "Totals" this gives "5 Daily,Totals".
            return TConvertClass.IntToString(Id) + " " + Name + "," + Description;
        }

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new BatchReportClass(SourceNode);
        }

        public PossibleColor GetBackColor()
        {
            return PossibleColor.batchreportback;
        }

        public PossibleColor GetTextColor()
        {
            return PossibleColor.batchreporttext;
        }

        public PossibleItemType GetItemType()
        {
            return PossibleItemType.BatchReport;
        }

        public string OverRuleBackColor()
        {
            // Returns empty strings instead of colours, unlike ArticleClass, which passes on its
            // btbackcol and btforecol values.
            return "";
        }

        public string OverRuleForeColor()
        {
            return "";
        }
    }
}
