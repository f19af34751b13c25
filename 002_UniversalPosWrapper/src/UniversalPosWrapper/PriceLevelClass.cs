/*
 * Models price levels and the weekdays each one applies to, as read from the XML that goes with
 * the getpricelevellist command. PriceLevelClass holds an id, a name, a begin and end time kept as
 * raw strings, and a discount flag. It fills ValidDaysList with one PriceLevelValidDayClass for
 * each child of its first child node. Both classes set their tag names in StringConstansts and
 * return id-based key strings. PriceLevelClass also implements IListViewItem, so it is shown by
 * Name with fixed price-level colours. The static ActualSorting is shared by every instance and
 * picks whether sort keys come from Id or Name.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using TCoreLib;
using UniversalPosReloaded;



namespace UniversalPosWrapper { 

public class PriceLevelClass:StammdatumBaseClass,IListViewItem
{
    /// <summary>
    /// Shared by all instances, so changing it changes the key that every PriceLevelClass returns
    /// from GetKeyValueBySortCriteria; keys taken before and after a change differ for the same
    /// object.
    /// </summary>
    public static 
        PossibleDataSorting ActualSorting = PossibleDataSorting.Id;

    public int Id = 0;
	/// <summary>
	/// Read from the nodiscounts attribute as an integer; 0 when the attribute is absent.
	/// </summary>
	public int NoDiscounts;
	/// <summary>
	/// BeginTime and EndTime keep the raw attribute strings with no parsing or validation, and are
	/// empty when absent.
	/// </summary>
	public string EndTime;
	public string BeginTime;
    public string Name;
	/// <summary>
	/// C# runs field initializers before the base constructor call, so this list already exists
	/// when the XmlNode constructor hands the filling over to the base class.
	/// </summary>
	public List<PriceLevelValidDayClass> ValidDaysList = new List<PriceLevelValidDayClass>();

    public PriceLevelClass() 
    {
		ValidDaysList = new List<PriceLevelValidDayClass>();
    }
		
    /// <summary>
    /// Passes the node to StammdatumBaseClass and sets nothing itself; ValidDaysList has already
    /// been created by its initializer at this point.
    /// </summary>
    public PriceLevelClass(XmlNode Node):base(Node)
    {
    }

    public PriceLevelClass(int id, string name, int nodiscounts, string begintime, string endtime)
    {
        Id = id;
        Name = name;
        NoDiscounts = nodiscounts;
        BeginTime = begintime;
        EndTime = endtime;

		ValidDaysList = new List<PriceLevelValidDayClass>();

    }

    /// <summary>
    /// Replaces every scalar field and the day list from one pricelevel element; missing attributes
    /// fall back to 0 or an empty string.
    /// </summary>
    public override void FillFromNode(System.Xml.XmlNode Node)
    {

		Id = XmlHelper.GetIntAttribute(Node, "id",0);
		Name = XmlHelper.GetStringAttribute(Node, "name","");
		NoDiscounts = XmlHelper.GetIntAttribute(Node, "nodiscounts", 0);
		BeginTime = XmlHelper.GetStringAttribute(Node, "begintime","");
		EndTime = XmlHelper.GetStringAttribute(Node, "endtime","");

		// Cleared first so that a second fill does not append to the days left from an earlier
		// one.
		ValidDaysList.Clear();
		// Days are taken from the children of the first child node, whatever that child is named.
		// For example, a pricelevel whose first child holds three day elements gives three
		// entries, and a pricelevel with no child gives an empty list.
		if (Node.FirstChild != null)
        {
			foreach (XmlNode ChildNode in Node.FirstChild.ChildNodes) 
            {
				ValidDaysList.Add(new PriceLevelValidDayClass(ChildNode));
			}
		}
	}


    public override void InitStringConstansts()
	{
		StringConstansts.GetListCommand = "getpricelevellist";
		StringConstansts.ParentNoteTag = "pricelevels";
		StringConstansts.ChildNoteTag = "pricelevel";
		StringConstansts.ChildAlternateNoteTag = "";
	}

    /// <summary>
    /// Builds one summary line, then adds one line per valid day, each joined with the platform
    /// newline.
    /// </summary>
    public override string ToString()
    {
        string Erg = null;

		Erg = "Id: "+Convert.ToString(Id) + " Name:"+Name +" BeginTime:"+BeginTime +" EndTime:"+EndTime + " NoDiscounts:"+ Convert.ToString(NoDiscounts);
		foreach (PriceLevelValidDayClass Item in ValidDaysList) 
        {
			Erg = Erg + System.Environment.NewLine + Item.ToString();
		}
		return Erg;
    }

    /// <summary>
    /// The key is always the id as a string, whatever ActualSorting holds.
    /// </summary>
    public override string GetKeyValue()
    {
        return TConvertClass.IntToString(Id);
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
        return PossystemWrapperClass.PossibleItemType.PriceLevel;
    }

    public IListViewItem CreateFromNode(System.Xml.XmlNode SourceNode)
    {
        return new PriceLevelClass(SourceNode);
    }

    /// <summary>
    /// Returns the id string for Id sorting and for any other value, and Name for Name sorting; for
    /// example, Id 7 named Lunch gives "7" or "Lunch".
    /// </summary>
    public override string GetKeyValueBySortCriteria()
    {
        string Erg;

        switch (ActualSorting)
        {

            case PriceLevelClass.PossibleDataSorting.Id:
                Erg = TConvertClass.IntToString(Id);
                break;
            case PriceLevelClass.PossibleDataSorting.Name:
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
        return ColorDefintionClass.PossibleColor.pricelevelback;
    }

    public ColorDefintionClass.PossibleColor GetTextColor()
    {
        return ColorDefintionClass.PossibleColor.priceleveltext;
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








/// <summary>
/// One weekday entry of a price level, built from a day element; its key and its sort key are both
/// the id string.
/// </summary>
public class PriceLevelValidDayClass : StammdatumBaseClass
{


    public int Id = 0;
	public string FullName;
    public string ShortName;

    public PriceLevelValidDayClass()
    {

    }
    public PriceLevelValidDayClass(XmlNode Node):base(Node)
    {

    }

    public PriceLevelValidDayClass(int id, string fullname, string shortname)
    {
        Id = id;
        FullName = fullname;
        ShortName = shortname;
    }

    /// <summary>
    /// Missing attributes give id 0 and empty names.
    /// </summary>
    public override void FillFromNode(System.Xml.XmlNode Node)
    {

        Id = XmlHelper.GetIntAttribute(Node, "id",0);
		FullName = XmlHelper.GetStringAttribute(Node, "fullname","");
        ShortName = XmlHelper.GetStringAttribute(Node, "shortname","");

    }


    public override void InitStringConstansts()
	{
		// Holds a marker text rather than a command; in this file, day entries are only built
		// inside PriceLevelClass.FillFromNode.
		StringConstansts.GetListCommand = "validdays has no getlistcommand";
		StringConstansts.ParentNoteTag = "validdays";
		StringConstansts.ChildNoteTag = "day";
		StringConstansts.ChildAlternateNoteTag = "";
	}

    public override string ToString()
    {
        
		return "Id: "+Convert.ToString(Id) + " FullName:"+FullName +" ShortName:"+ShortName;

    }

    public override string GetKeyValue()
    {
        return TConvertClass.IntToString(Id);
    }


    public override string GetKeyValueBySortCriteria()
    {
        return TConvertClass.IntToString(Id);
    }

};
}
