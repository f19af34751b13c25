/*
 * Represents one printer configuration from the getprinterlist reply: an id, a name and whether it
 * is a reporting printer. It fills itself from a printerconfiguration element and shows its Name
 * in list views with the fixed printer-configuration colours. It orders by Id or by Name,
 * depending on the static ActualSorting that all instances share.
 */
using System;
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper { 
    public class PrinterConfigurationClass : StammdatumBaseClass,IListViewItem
    {
        /// <summary>
        /// Shared by every instance; GetKeyValueBySortCriteria reads it on each call, so a change
        /// affects all existing objects at once.
        /// </summary>
        public static PossibleDataSorting ActualSorting = PossibleDataSorting.Id;
	    public int Id = 0;
	    public string Name;
        public bool IsReporting;
        
        public PrinterConfigurationClass()
        {

        }

        /// <summary>
        /// Leaves reading the node to the StammdatumBaseClass constructor; no field is set here.
        /// </summary>
        public PrinterConfigurationClass(XmlNode Node) : base(Node)
        {
        }

        /// <summary>
        /// The text parameter becomes Name.
        /// </summary>
        public PrinterConfigurationClass(int id, string text, bool isreporting)
        {
            Id = id;
            Name = text;
            IsReporting = isreporting;
        }

        /// <summary>
        /// Absent attributes give id 0, an empty name and IsReporting false.
        /// </summary>
        public override void FillFromNode(System.Xml.XmlNode Node)
        {
            Id = XmlHelper.GetIntAttribute(Node, "id", 0);
            Name = XmlHelper.GetStringAttribute(Node, "name", "");
            // Only the exact integer 1 counts as reporting; 0, 2 or a missing attribute all give
            // false.
            if (XmlHelper.GetIntAttribute(Node, "reporting", 0) == 1) IsReporting = true;
            else IsReporting = false;

        }

        public override void InitStringConstansts()
	    {
		    StringConstansts.GetListCommand = "getprinterlist";
		    StringConstansts.ParentNoteTag = "printerconfigurations";
		    StringConstansts.ChildNoteTag = "printerconfiguration";
		    StringConstansts.ChildAlternateNoteTag = "";
	    }

        public override string ToString()
        {		
            return "ID: "+Convert.ToString(Id)+ " Name:"+Name;
        }

	    public int GetId()
        {
		    return Id;
        }

        public string GetDisplayString()
        {
            return Name;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.PrinterConfiguration;
        }

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new PrinterConfigurationClass(SourceNode);
        }

        /// <summary>
        /// The key stays the id string whatever ActualSorting holds.
        /// </summary>
        public override string GetKeyValue()
        {
            return TConvertClass.IntToString(Id);
        }

        /// <summary>
        /// Id 3 named Bar gives "3" under Id sorting and "Bar" under Name sorting; any other
        /// sorting value falls back to the id.
        /// </summary>
        public override string GetKeyValueBySortCriteria()
        {
            string Erg;

            switch (ActualSorting)
            {

                case PossibleDataSorting.Id:
                    Erg = TConvertClass.IntToString(Id);
                    break;
                case PossibleDataSorting.Name:
                    Erg = Name;
                    break;
                default:
                    Erg = TConvertClass.IntToString(Id);
                    break;

            }

            return Erg;

        }

        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.printerconfigurationback;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.printerconfigurationtext;
        }


        public string OverRuleBackColor()
        {
            return "";
        }

        public string OverRuleForeColor()
        {
            return "";
        }

    };

}
