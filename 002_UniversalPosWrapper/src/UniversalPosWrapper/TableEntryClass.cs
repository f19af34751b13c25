/*
 * Models one line of a table's entries (order, payment, course control, header or void) and how it
 * is coloured in list views. Each entry carries a string InternalIdString, which static
 * dictionaries map to a sequential Int64, so every entry with the same string gets the same
 * numeric id. TableInfo uses that number as its dictionary key. Anzahl, SplitAnzahl and Price
 * drive the split state and the amounts that TableInfo adds up into table totals. The colour
 * methods choose a colour from the entry type, OldEntry and, for orders, IsHint.
 */
using System;
using TCoreLib;
using UniversalPosReloaded;
using System.Xml;
using System.Collections.Generic;

namespace UniversalPosWrapper
{
	public class TableEntryClass :  IListViewItem
	{
	#region Interne Id
	/// <summary>
	/// Static, so the string-to-number mapping is shared by all entries for the life of the
	/// process. This dictionary and InternalIdDictValues are always filled together.
	/// </summary>
	private static Dictionary<string,Int64> m_InternalIdDict=null;
  private static Dictionary<Int64, String> m_InternalIdDictValues = null;

	private static Dictionary<string,Int64> InternalIdDict
	{
		get
		{
			if (m_InternalIdDict==null)
			{
        m_InternalIdDict = new Dictionary<string, Int64>();
      }
			return m_InternalIdDict;
		}
	}

  private static Dictionary<Int64, String> InternalIdDictValues
  {
    get
    {
      if (m_InternalIdDictValues == null)
      {
        m_InternalIdDictValues = new Dictionary<Int64, string>();
      }
      return m_InternalIdDictValues;
    }
  }

	/// <summary>
	/// Starts at 1, so 0 is never handed out as an internal id.
	/// </summary>
	private static Int64 NextFreeInternalIdCounter=1;

	/// <summary>
	/// Returns the stored number for a known string, or assigns the next counter value and records
	/// it in both directions. Example: the first "a" gets 1, then "b" gets 2, and "a" again returns
	/// 1. A null string throws from the dictionary.
	/// </summary>
	public static Int64 GetInternalIdForString(string guid)
	{
      if (!InternalIdDict.ContainsKey(guid))
      {
        var NextVal = NextFreeInternalIdCounter;
        NextFreeInternalIdCounter++;
        var ActVal = NextVal;
        InternalIdDict.Add(guid, ActVal);
        InternalIdDictValues.Add(ActVal, guid);
      }
      return InternalIdDict[guid];
	}

	/// <summary>
	/// Reverse lookup. An unknown value is logged as an error and returns an empty string instead
	/// of throwing.
	/// </summary>
	public static string GetInternalIdStringForValue(Int64 value) 
	{
    string Ergstring = "";
    if (InternalIdDictValues.ContainsKey(value))
    {
      Ergstring=InternalIdDictValues[value]; 
    }
    else
    {
      TLog.Error("GetInternalIdStringForValue Value not found. Should not occur!");
    }
   return Ergstring;
	}

  /// <summary>
  /// Reading this registers InternalIdString if it is new. An entry still holding the default empty
  /// string therefore also gets a number, shared with every other entry whose string is empty.
  /// </summary>
  public Int64 InternalId
  {
    get
    {
      return GetInternalIdForString(this.InternalIdString);
    }
  }
	#endregion

	//Daten
	public int SpecificTableNo; //0=Unknown
	public int SpecificPartyNo; //0=Unknown
	public string WaiterName="";
	public string DisplayString="";
	public string InternalIdString="";
  public int ControlId;
	public int Plu;
	public int WaiterId;
	public double Anzahl;
	public Int64 Price;
	public Boolean IsHint;
	public DateTime TimeStamp;
	public PossibleTableEntryType EntryTyp;
  public double SplitAnzahl;
  public Boolean OldEntry;
  public Boolean Visible;

  //Support Structures
  public enum PossibleSplitState
  {
    unplitted,
    partlysplitted,
    completesplitted
  }

	public enum PossibleTableEntryType
	{
		undefined,
		order,
		control,
		pay,
		create,
    voided,
	}

  public PossibleSplitState GetSplitState()
  {
    // A SplitAnzahl of 0 counts as unsplit even when Anzahl is also 0, and equal values count as
    // complete. Example: Anzahl 3 with SplitAnzahl 1 gives partlysplitted.
    if (this.SplitAnzahl == 0)
      return PossibleSplitState.unplitted;
    else if (this.SplitAnzahl == this.Anzahl)
      return PossibleSplitState.completesplitted;
    else
      return PossibleSplitState.partlysplitted;
  }

  public Int64 UnSplittetAmount()
  {
    // Computed in float as the unsplit quantity times Price, then converted by
    // TConvertClass.FloatToInt. Example: Anzahl 3, SplitAnzahl 1 and Price 250 give 2 * 250 = 500.
    return TConvertClass.FloatToInt((float)(Anzahl - SplitAnzahl) * Price);
  }

  public Int64 SplittedAmount()
  {
    // Uses the same calculation for the split part. With the numbers above it gives 250, and
    // PostenPreis gives 750.
    return TConvertClass.FloatToInt((float)(SplitAnzahl) * Price);
  }

	public Int64 PostenPreis() 
    {
    return TConvertClass.FloatToInt((float)(Anzahl)*Price);
    }
	
	/// <summary>
	/// An entry with table number 0 or a null table matches any table. Otherwise both table and
	/// party must match, so an entry for 12/2 is not on table 12/1.
	/// </summary>
	public Boolean IsOnThisTable(TableInfo Tisch)
    {
    Boolean ergBool=true;
    if (this.SpecificTableNo != 0 && Tisch != null)
      {
      if ((this.SpecificTableNo!=Tisch.Table || this.SpecificPartyNo!=Tisch.Party))
        {
        ergBool = false;
        }
      }
    return ergBool;
    }

	#region implement IListViewItem
	public int GetId()
    {
      // Narrows the Int64 internal id to an int for the list view.
      return (int)InternalId;
    }

	public string GetDisplayString()
	{
		return this.DisplayString;
	}

  public IListViewItem CreateFromNode(XmlNode SourceNode)
  {
    // Entries cannot be built through the list-view factory, so this call always throws.
    throw new NotSupportedException();
  }

	public ColorDefintionClass.PossibleColor GetTextColor()
	{
    // Each entry type has a current and an old colour, chosen by OldEntry. Orders are further
    // split into hint and normal colours, and undefined or unknown types use the program-function
    // colour.
    ColorDefintionClass.PossibleColor Farbe;
    switch (EntryTyp)
    {
      case TableEntryClass.PossibleTableEntryType.control:
        if (this.OldEntry)
          Farbe = ColorDefintionClass.PossibleColor.oldcoursecontroltext;
        else
          Farbe = ColorDefintionClass.PossibleColor.newcoursecontroltext;
        break;
      case TableEntryClass.PossibleTableEntryType.create:
        if (this.OldEntry)
          Farbe = ColorDefintionClass.PossibleColor.oldheadertext;
        else
          Farbe = ColorDefintionClass.PossibleColor.headertext;
        break;
      case TableEntryClass.PossibleTableEntryType.order:
        if (this.IsHint)
        {
          if (this.OldEntry)
            Farbe = ColorDefintionClass.PossibleColor.oldhinttext;
          else
            Farbe = ColorDefintionClass.PossibleColor.hinttext;
        }
        else
        {
          if (this.OldEntry)
            Farbe = ColorDefintionClass.PossibleColor.oldordertext;
          else
            Farbe = ColorDefintionClass.PossibleColor.ordertext;
        }
        break;
      case TableEntryClass.PossibleTableEntryType.pay:
        if (this.OldEntry)
          Farbe = ColorDefintionClass.PossibleColor.oldpaymenttext;
        else
          Farbe = ColorDefintionClass.PossibleColor.newpaymenttext;
        break;
      case TableEntryClass.PossibleTableEntryType.voided:
        if (this.OldEntry)
          Farbe = ColorDefintionClass.PossibleColor.oldvoidtext;
        else
          Farbe = ColorDefintionClass.PossibleColor.voidtext;
        break;
      case TableEntryClass.PossibleTableEntryType.undefined:
        Farbe = ColorDefintionClass.PossibleColor.programfunctiontext;
        break;
      default:
        Farbe = ColorDefintionClass.PossibleColor.programfunctiontext;
        break;
    }
    return Farbe;
	}

  public ColorDefintionClass.PossibleColor GetBackColor()
  {
    // Mirrors GetTextColor case by case and returns the matching background colour.
    ColorDefintionClass.PossibleColor Farbe;
    switch (EntryTyp)
    {
      case TableEntryClass.PossibleTableEntryType.control:
        if (this.OldEntry)
          Farbe = ColorDefintionClass.PossibleColor.oldcoursecontrolback;
        else
          Farbe = ColorDefintionClass.PossibleColor.newcoursecontrolback;
        break;
      case TableEntryClass.PossibleTableEntryType.create:
        if (this.OldEntry)
          Farbe = ColorDefintionClass.PossibleColor.oldheaderback;
        else
          Farbe = ColorDefintionClass.PossibleColor.headerback;
        break;
      case TableEntryClass.PossibleTableEntryType.order:
        if (this.IsHint)
        {
          if (this.OldEntry)
            Farbe = ColorDefintionClass.PossibleColor.oldhintback;
          else
            Farbe = ColorDefintionClass.PossibleColor.hintback;
        }
        else
        {
          if (this.OldEntry)
            Farbe = ColorDefintionClass.PossibleColor.oldorderback;
          else
            Farbe = ColorDefintionClass.PossibleColor.orderback;
        }
        break;
      case TableEntryClass.PossibleTableEntryType.pay:
        if (this.OldEntry)
          Farbe = ColorDefintionClass.PossibleColor.oldpaymentback;
        else
          Farbe = ColorDefintionClass.PossibleColor.newpaymentback;
        break;
      case TableEntryClass.PossibleTableEntryType.voided:
        if (this.OldEntry)
          Farbe = ColorDefintionClass.PossibleColor.oldvoidback;
        else
          Farbe = ColorDefintionClass.PossibleColor.voidback;
        break;
      case TableEntryClass.PossibleTableEntryType.undefined:
        Farbe = ColorDefintionClass.PossibleColor.programfunctionback;
        break;
      default:
        Farbe = ColorDefintionClass.PossibleColor.programfunctionback;
        break;
    }
    return Farbe;
  }

  public PossystemWrapperClass.PossibleItemType GetItemType()
  {
    return PossystemWrapperClass.PossibleItemType.TableEntry;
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
