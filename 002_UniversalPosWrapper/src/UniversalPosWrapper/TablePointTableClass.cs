/*
 * Represents one table and party under a table point, read from XML attributes: the table and
 * party numbers, the waiter, the name and an amount kept as text. It has no list command of its
 * own. TablePointClass creates instances from "table" nodes and sets ParentId, which FillFromNode
 * leaves untouched. The key is "table/party", and the sort key is either that key or a zero-filled
 * amount. GetId packs the table and party into one number, and the display string puts the table,
 * an optional name and the waiter on separate lines.
 */
using System;
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
  public class TablePointTableClass: StammdatumBaseClass,IListViewItem
  {
    //Daten
    public int ParentId;
    public int TableNumber;
    public int PartyNumber;
    public String Waiter;
    /// <summary>
    /// Kept as the raw attribute text, and parsed to float only when the price sort key is built.
    /// </summary>
    private String Amount;
    public String TableName;

    public static StammdatumBaseClass.PossibleDataSorting ActualSorting = StammdatumBaseClass.PossibleDataSorting.Id;

    //Ctor
    public TablePointTableClass()
    {}
      
    public TablePointTableClass(XmlNode Node)
      : base(Node)
    {

    }
    public override void FillFromNode(XmlNode Node)
    {
      TableNumber=XmlHelper.GetIntAttribute(Node,"tableno",0);
      PartyNumber=XmlHelper.GetIntAttribute(Node,"partyno",0);
      Amount=XmlHelper.GetStringAttribute(Node,"amount","");
      Waiter=XmlHelper.GetStringAttribute(Node,"waiter","");
      TableName=XmlHelper.GetStringAttribute(Node,"name","");
    }

    public override void InitStringConstansts()
    {
      StringConstansts.GetListCommand="";
      StringConstansts.ParentNoteTag="tables";
      StringConstansts.ChildNoteTag="table";
      StringConstansts.ChildAlternateNoteTag="";
    }

    public override string ToString()
    {
      return "Table: "+Convert.ToString(this.TableNumber)+"/"+Convert.ToString(this.PartyNumber)+" Amount:"+ this.Amount + " Waiter:" + this.Waiter + "Name:" + this.TableName;
    }

    public static string TableString(int tablenum,int partynum)
    {
      // Example: table 12 with party 3 gives "12/3".
      return TConvertClass.IntToString(tablenum) + "/" + TConvertClass.IntToString(partynum);
    }

    public string TableString()
    {
      return TablePointTableClass.TableString(this.TableNumber, this.PartyNumber);
    }

    public override string GetKeyValue()
    {
      return TConvertClass.IntToString(this.TableNumber)+"/"+TConvertClass.IntToString(this.PartyNumber);
    }

    public override string GetKeyValueBySortCriteria()
    {
      string CurKeyValue;
      // The mode is read from OpenTableClass.ActualSorting, not from the ActualSorting field
      // declared in this class.
      switch (OpenTableClass.ActualSorting)
      {
        case PossibleDataSorting.TableNumber:
          CurKeyValue=TConvertClass.IntToString(this.TableNumber)+"/"+TConvertClass.IntToString(this.PartyNumber);
          break;
        case PossibleDataSorting.Price:
          {
            // A positive amount is left-filled with '0' to ten characters, so that comparing the
            // keys as text follows their size. A negative amount is filled from its absolute value
            // and then prefixed with "-".
            float flt = TConvertClass.StringToFloat(this.Amount);
            if (flt < 0)
            {
              CurKeyValue = TConvertClass.FloatToString(-1 * flt);
              CurKeyValue = "-" + TConvertClass.FillText(CurKeyValue, 10, '0', TConvertClass.FillStyle.FillLeft);
            }
            else
            {
              CurKeyValue = TConvertClass.FloatToString(flt);
              CurKeyValue = TConvertClass.FillText(CurKeyValue, 10, '0', TConvertClass.FillStyle.FillLeft);
            }
            break;
          }
        default:
          CurKeyValue = TConvertClass.IntToString(this.TableNumber) + "/" + TConvertClass.IntToString(this.PartyNumber);
          break;
      }
      return CurKeyValue;
    }

	  #region implement IListViewItem
    public int GetId()
    {
      // Example: table 12 with party 3 gives 12003. The ids stay distinct only while party numbers
      // are below 1000.
      return this.TableNumber * 1000 + this.PartyNumber;
    }

    public string GetDisplayString()
    {
      return this.GetDisplayString(CurrencyClass.EuroCurrency, false);
    }
	  
    public string GetDisplayString(CurrencyClass curr,Boolean WithCurrencySymbol)
    {
      string fullID = this.TableString();
      // The name line is added only when the name is not empty, while the waiter line is always
      // added, even when the waiter is empty.
      if (this.TableName.Length > 0)
        fullID = fullID + "\n" + this.TableName;
      fullID = fullID + "\n" + Waiter;
      return fullID;
    }

    public IListViewItem CreateFromNode(System.Xml.XmlNode SourceNode)
    {
      return new TablePointTableClass(SourceNode);
    }

    public ColorDefintionClass.PossibleColor GetBackColor()
    {
      return ColorDefintionClass.PossibleColor.tablepointtableback;
    }

    public ColorDefintionClass.PossibleColor GetTextColor()
    {
      return ColorDefintionClass.PossibleColor.tablepointtabletext;
    }

    public PossystemWrapperClass.PossibleItemType GetItemType()
    {
      return PossystemWrapperClass.PossibleItemType.TablePointTable;
    }

    public string OverRuleBackColor()
    {
      return "";
    }

    public string OverRuleForeColor()
    {
      return "";
    }

    #endregion

  }
}
