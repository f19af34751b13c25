/*
 * Holds a net amount, a tax and a tax rate for one tax line. TableInfo keeps these in its
 * ForeignTaxList and adds each Amount into the table total. The list-view members return fixed
 * values: id 0, an empty display string, the plain list colours, the TaxEntry item type and null
 * from CreateFromNode.
 */
using System;
using UniversalPosReloaded;
using System.Xml;
using UniversalPosWrapper.SoftpayCustomClasses;

namespace UniversalPosWrapper
{
	public class TaxEntryClass : IListViewItem
	{
		//Daten
		public Int64 Amount;
		public Int64 Tax;
		public Double TaxRate;

    #region implement IListViewItem
    public int GetId()
    {
      return 0;
    }

    public string GetDisplayString()
    {
      return "";
    }

    public IListViewItem CreateFromNode(XmlNode SourceNode)
    {
      return null;
    }

    public ColorDefintionClass.PossibleColor GetBackColor()
    {
      return ColorDefintionClass.PossibleColor.listback;
    }

    public ColorDefintionClass.PossibleColor GetTextColor()
    {
      return ColorDefintionClass.PossibleColor.listtext;
    }

    public PossystemWrapperClass.PossibleItemType GetItemType()
    {
      return PossystemWrapperClass.PossibleItemType.TaxEntry;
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
