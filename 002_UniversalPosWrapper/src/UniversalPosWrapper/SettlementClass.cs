/*
 * Represents a settlement type that is read from XML attributes and shown in list views.
 * FillFromNode fills id, name and priority, and InitStringConstansts supplies the list command and
 * tag names. The key methods return the strings used to order items, chosen by the static
 * ActualSorting that every instance shares. The IListViewItem members return the id, the name,
 * fixed payment colours and the Settlement item type.
 */
using System;
using System.Xml;
using UniversalPosReloaded;
using TCoreLib;

namespace UniversalPosWrapper
{
	public class SettlementClass : StammdatumBaseClass,IListViewItem
  {
    //Daten
    public int Id;
    public string Name;
    public int Prio;

    /// <summary>
    /// Static and shared by all settlement instances, so changing it changes the sort key that
    /// every instance returns.
    /// </summary>
    public static StammdatumBaseClass.PossibleDataSorting ActualSorting = StammdatumBaseClass.PossibleDataSorting.Id;

    //Ctor
    public SettlementClass()
    {}
      
    public SettlementClass(XmlNode Node)
      : base(Node)
    {
    }

    public SettlementClass(int id, string name, int prio)
    {
      Id = id;
      Name = name;
      Prio = prio;
    }

    /// <summary>
    /// Attributes missing from the node fall back to 0 for id and prio and to an empty name.
    /// </summary>
    public override void FillFromNode(XmlNode Node)
    {
      Id=XmlHelper.GetIntAttribute(Node,"id",0);
      Name=XmlHelper.GetStringAttribute(Node,"name","");
      Prio=XmlHelper.GetIntAttribute(Node,"prio",0);
    }

    public override void InitStringConstansts()
    {
      StringConstansts.GetListCommand="getsettlementtypelist";
      // ParentNoteTag is also the identifier SqlLiteDatabaseClass appends after "_" when caching
      // this type, so the cached list file ends in "_settlements".
      StringConstansts.ParentNoteTag="settlements";
      StringConstansts.ChildNoteTag="settlement";
      StringConstansts.ChildAlternateNoteTag="";
    }

    public override string ToString()
    {
      return "id: "+Convert.ToString(Id)+" Name:"+Name+" Prio:"+Convert.ToString(Prio);
    }

    public override string GetKeyValue()
    {
      return TConvertClass.IntToString(Id);
    }

    /// <summary>
    /// Picks the key from the static ActualSorting: Id and any unlisted value give the id text,
    /// Name gives the display name, and Prio gives the priority text.
    /// </summary>
    public override string GetKeyValueBySortCriteria()
    {
      string CurKeyValue;
      switch (ActualSorting)
      {
        case PossibleDataSorting.Id:
          CurKeyValue = TConvertClass.IntToString(Id);
          break;
        case PossibleDataSorting.Name:
          CurKeyValue = this.GetDisplayString();
          break;
        case PossibleDataSorting.Prio:
          CurKeyValue = TConvertClass.IntToString(Prio);
          break;
        default:
          CurKeyValue = TConvertClass.IntToString(Id);
          break;
      }
      return CurKeyValue;
    }

	  #region implement IListViewItem
    public int GetId() {
      return Id;
    }

    public string GetDisplayString() {
      return this.Name;
    }

    public IListViewItem CreateFromNode(System.Xml.XmlNode SourceNode) {
      return new SettlementClass(SourceNode);
    }

    public ColorDefintionClass.PossibleColor GetBackColor() {
      return ColorDefintionClass.PossibleColor.paymentback;
    }

    public ColorDefintionClass.PossibleColor GetTextColor() {
      return ColorDefintionClass.PossibleColor.paymenttext;
    }

    public PossystemWrapperClass.PossibleItemType GetItemType() {
      return PossystemWrapperClass.PossibleItemType.Settlement;
    }

    public string OverRuleBackColor() {
      return "";
    }

    public string OverRuleForeColor() {
      return "";
    }

    #endregion

  }
}
