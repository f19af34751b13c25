/*
 * Represents a table point with an id, a name and the tables under it, built from XML.
 * FillFromNode reads the id and name first, then walks the whole node tree and turns every "table"
 * node into a TablePointTableClass. Each of those gets the already-read id as its ParentId, which
 * is why Id must be set before the walk. The table list is created lazily and cleared before each
 * fill, so refilling replaces the tables instead of appending to them. The IListViewItem members
 * return the id, the name, fixed table-point colours and the TablePoint item type.
 */
using System;
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;
using System.Collections.Generic;

namespace UniversalPosWrapper
{
	public class TablePointClass : StammdatumBaseClass,IListViewItem
	{
		//Daten
    public int Id;
    public String Name;
    private List<TablePointTableClass> m_TablePointTableList; 

    public List<TablePointTableClass> TablePointTableList
    {
      get
      {
        if (m_TablePointTableList == null)
          m_TablePointTableList = new List<TablePointTableClass>();
        return m_TablePointTableList;
      }
    }

    public static StammdatumBaseClass.PossibleDataSorting ActualSorting = StammdatumBaseClass.PossibleDataSorting.Id;

    //Ctor
		public TablePointClass()
		{}
      
    public TablePointClass(XmlNode Node)
      : base(Node)
    {
    }

    /// <summary>
    /// Copies the references from the given list into the internal list without keeping the
    /// caller's list. A null list throws when it is enumerated.
    /// </summary>
    public TablePointClass(int id,String text, List<TablePointTableClass> liste)
    {
      this.Id = id;
      this.Name = text;
      this.TablePointTableList.Clear();
      foreach (TablePointTableClass fel in liste)
      {
        this.TablePointTableList.Add(fel);
      }
    }

    private void AddChildTablePointTableNodes(XmlNode Node)
    {
      // Depth-first, with children visited before the node itself. A node named "table" is added
      // at any depth, including the starting node, so a nested table is added before the table
      // that encloses it.
      foreach (var fel in Node.ChildNodes)
      {
        this.AddChildTablePointTableNodes((XmlNode)fel);
      }
      if (Node.Name == "table")
      {
        var ergItem = new TablePointTableClass(Node);
        ergItem.ParentId = this.Id;
        this.TablePointTableList.Add(ergItem);
      }

    }

    public override void FillFromNode(XmlNode Node)
    {
      
      this.Id=XmlHelper.GetIntAttribute(Node,"id",0);
      this.Name=XmlHelper.GetStringAttribute(Node,"name","");
      TablePointTableList.Clear();
      this.AddChildTablePointTableNodes(Node);
    }

    public override void InitStringConstansts()
    {
      StringConstansts.GetListCommand="gettablepointslist";
      StringConstansts.ParentNoteTag="tablepoints";
      StringConstansts.ChildNoteTag="tablepoint";
      StringConstansts.ChildAlternateNoteTag="";
    }

    public override string ToString()
    {
      // The first line gives the id, the name and the table count, followed by one indented line
      // per table.
      string ergString = "ID: "+Convert.ToString(this.Id) + " Name:" +	this.Name + " Configurations:" + Convert.ToString(this.TablePointTableList.Count);
      foreach (var fel in this.TablePointTableList)
      {
        ergString = ergString + "\n" + "     " + fel.ToString();
      }
      return ergString;
    }

    public override string GetKeyValue()
    {
      return TConvertClass.IntToString(this.Id);
    }

    public override string GetKeyValueBySortCriteria()
    {
      return TConvertClass.IntToString(this.Id);
    }

	  #region implement IListViewItem
    public int GetId()
    {
      return this.Id;
    }

    public string GetDisplayString()
    {
      return this.Name;
    }

    public IListViewItem CreateFromNode(System.Xml.XmlNode SourceNode)
    {
      return new TablePointClass(SourceNode);
    }

    public ColorDefintionClass.PossibleColor GetBackColor()
    {
      return ColorDefintionClass.PossibleColor.tablepointback;
    }

    public ColorDefintionClass.PossibleColor GetTextColor()
    {
      return ColorDefintionClass.PossibleColor.tablepointtext;
    }

    public PossystemWrapperClass.PossibleItemType GetItemType()
    {
      return PossystemWrapperClass.PossibleItemType.TablePoint;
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
