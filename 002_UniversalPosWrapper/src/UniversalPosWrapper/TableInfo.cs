/*
 * Holds the state of one table and party: its entries, its foreign tax entries, a destination
 * table and party, and totals whose setters raise events on every assignment. Entries are kept in
 * a dictionary keyed by internal id for lookup and in a list that keeps insertion order.
 * AddChangeEntry, DeleteEntry and ClearEntries keep the two in step. After changing entries,
 * callers run ChangesCompleted to recompute the full total and ReCalcSplittedAmount to recompute
 * the split and unsplit totals, which notifies listeners.
 */
using System;
using System.Collections.Generic;

namespace UniversalPosWrapper
{
	public class TableInfo 
	{
		//Events
	public delegate void TableAmountEventHandler(Int64 TableAmount);
  public delegate void TableSplittedAmountChangedEventHandler(Int64 TableAmount);
  public delegate void TableUnSplittedAmountChangedEventHandler(Int64 TableAmount);

  public event TableAmountEventHandler TableAmountChanged;

  public event TableUnSplittedAmountChangedEventHandler TableUnSplittedAmountChanged;

  public event TableSplittedAmountChangedEventHandler TableSplittedAmountChanged;
	//Public Felder
	
	private int m_Table;
	public int Table
    {
		set
      {
		  m_Table=value;
      }
		  get
      {
		  return m_Table;
      }
    }

  private int m_Party;
  public int Party
  {
    set
    {
      m_Party = value;
    }
    get
    {
      return m_Party;
    }
  }

  private int m_DestTable;
  public int DestTable
  {
    set
    {
      m_DestTable = value;
    }
    get
    {
      // An unset destination table takes the current Table and stores it, so a later change to
      // Table no longer moves the destination.
      if (m_DestTable == 0)
        m_DestTable = this.Table;
      return m_DestTable;
    }
  }

  private int m_DestParty;
  public int DestParty
  {
    set
    {
      m_DestParty = value;
    }
    get
    {
      // Defaults to 999, and is switched whenever it would point at the source table and party: to
      // 1 if the source party is 999, otherwise to 999. Example: table 5, party 999, with nothing
      // set, returns 1, while party 2 returns 999. The check reads the stored m_DestTable, so an
      // unset destination table counts as the source table. The result is stored.
      if (m_DestParty == 0)
        m_DestParty = 999;
      if (m_DestParty == m_Party && (m_DestTable == 0 || m_DestTable == m_Table))
      {
        if (m_Party == 999)
          m_DestParty = 1;
        else
          m_DestParty = 999;
      }
      return m_DestParty;
    }
  }

  private List<TaxEntryClass> m_ForeignTaxList;
  public List<TaxEntryClass> ForeignTaxList
  {
    get
    {
      if (m_ForeignTaxList == null)
        m_ForeignTaxList = new List<TaxEntryClass>();
      return m_ForeignTaxList;
    }
  }

  private Int64 m_TableUnsplittedAmount;
  public Int64 TableUnsplittedAmount
  {
    set
    {
      m_TableUnsplittedAmount = value;
      if (TableUnSplittedAmountChanged != null)
      {
        TableUnSplittedAmountChanged(value);
      }
    }
		get
      {
		  return m_TableUnsplittedAmount;
      }
    }


	private Int64 m_TablesplittedAmount;
	public Int64 TablesplittedAmount
    {
		set
			{
			m_TablesplittedAmount=value;
      if (TableSplittedAmountChanged != null)
			  {
        TableSplittedAmountChanged(value);
			  }
			}

		get
      {
		  return m_TablesplittedAmount;
      }
    }

	private Int64 m_TableAmount;
	public Int64 TableAmount
    {
		set
			{
			m_TableAmount=value;
      if (TableAmountChanged != null)
			  {
        TableAmountChanged(value);
			  }
			}
		
		get
      {
		  return m_TableAmount;
      }
    }


	private RestoreInfoClass m_RestoreInfo;
	public RestoreInfoClass RestoreInfo{
		set
		{
			m_RestoreInfo=value;
		}
		get
		{
			// Created on first read with zero values and false, so this property never returns
			// null.
			if (m_RestoreInfo==null)
				m_RestoreInfo=new RestoreInfoClass(0,0,0,0,false);
			return m_RestoreInfo;
		}
	}

	
	//Printliste
	public List<long> GetIdListOfUncommitedEntries()
	{
		// Returns the ids of entries whose OldEntry flag is false, in dictionary enumeration
		// order.
		var KeysList = EntryDict.Keys;
    List<Int64>  OutList=new List<long>();
		foreach (long s in KeysList)
		{
      var Entry = this.EntryDict[s];
      if (!Entry.OldEntry)
        OutList.Add(s);
		}
		return OutList;
	}

	//Listenverwaltung

  private Dictionary<long,TableEntryClass> EntryDict
  {
    get
    {
      if (m_entryDict == null)
        m_entryDict = new Dictionary<long, TableEntryClass>();
      return m_entryDict;
    }
    set
    { 
      this.m_entryDict = value;
    }
  }

  public void ClearEntries()
  {
    this.EntryDict.Clear();
    this.EntryList.Clear();
    this.ForeignTaxList.Clear();
  }



	public List<TableEntryClass> GetEntryList()
    {
    // Returns the live internal list, not a copy, so adding or removing through it bypasses the
    // dictionary and leaves the two out of step.
    return this.EntryList;
    }


  private List<TableEntryClass> EntryList
  {
    get
    {
      if (m_entryList == null)
        m_entryList = new List<TableEntryClass>();
      return m_entryList;
    }
    set
    {
      this.m_entryList = value;
    }
  }

	public void DeleteEntry(long InternalId)
		{
    // Removes the entry from both the dictionary and the list. An unknown id is ignored.
    if (EntryDict.ContainsKey(InternalId))
    {
      var amp = EntryDict[InternalId];
      if (amp != null)
      {
        this.EntryDict.Remove(InternalId);
        this.EntryList.Remove(amp);
      }
    }
		}

	public void AddChangeEntry(TableEntryClass AktEntry)
		{
    if (AktEntry == null)
      return;
    TableEntryClass entry;
    // A new id is appended to the list. A known id replaces the stored entry at the same list
    // position, and the new entry keeps the OldEntry state of the one it replaces.
    if (EntryDict.ContainsKey(AktEntry.InternalId))
    {
      entry = EntryDict[AktEntry.InternalId];
    }
    else
    {
      entry = null;
    }
		if (entry==null)
			{
			EntryDict.Add(AktEntry.InternalId,AktEntry);
      this.EntryList.Add(AktEntry);
			}
		else
			{
      AktEntry.OldEntry = EntryDict[AktEntry.InternalId].OldEntry;
      EntryDict[AktEntry.InternalId] = AktEntry;
      this.EntryList[EntryList.IndexOf(entry)] = AktEntry;
			}
		}

	public void ReCalcSplittedAmount()
		{
    Int64 AmountUnsplitted=0;
    Int64 AmountSplitted = 0;
		// Adds up each entry's split and unsplit amounts. Setting the properties raises the split
		// event first and then the unsplit one.
		foreach (TableEntryClass fel in EntryDict.Values)
			{
        AmountUnsplitted += fel.UnSplittetAmount();
        AmountSplitted += fel.SplittedAmount();
			}
    this.TablesplittedAmount = AmountSplitted;
    this.TableUnsplittedAmount = AmountUnsplitted;
		}

	public TableEntryClass GetLastEntry()
    {
		// Returns the most recently added entry in list order, or null when the list is empty. A
		// replaced entry keeps its original place.
		if (this.EntryList.Count==0)
			return null;
		return EntryList[EntryList.Count-1];
    }



	public TableEntryClass SearchEntryById(long id)
    {
		if 	(EntryDict.ContainsKey(id))
			return EntryDict[id];
		else
			return null;
    }

    private Dictionary<long, TableEntryClass> m_entryDict;
  private List<TableEntryClass> m_entryList;



	public void ChangesCompleted()
	{
	// The total is every entry's PostenPreis plus every foreign tax Amount. Example: 2 x 250 and 1
	// x 100 plus a tax amount of 50 give 650, and TableAmountChanged fires with that value.
	Int64 NewTableAmount=0;
    foreach (TableEntryClass fel in EntryDict.Values)
		{
        NewTableAmount+=fel.PostenPreis();
		}
	foreach (TaxEntryClass fel in ForeignTaxList)
		{
		NewTableAmount+=fel.Amount;
		}
	TableAmount=NewTableAmount;
	}
  }
}
