/*
 * Represents a cost center with an integer Id, a name, a short name and an account string, filled
 * from a "costcenter" element in "costcenters" or from the four-argument constructor. Through
 * IListViewItem it shows only Name, reports the CostCenter item type and the cost-center colour
 * slots, and creates fresh instances from nodes. The static ActualSorting, shared by all
 * instances, picks Id or Name as the sort key and falls back to Id for any other value.
 * GetKeyValue always uses Id.
 */
using System;
using System.Xml;

using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class CostCenterClass : StammdatumBaseClass, IListViewItem
    {
        public static StammdatumBaseClass.PossibleDataSorting ActualSorting = StammdatumBaseClass.PossibleDataSorting.Id;

		public int Id;

		public string ShortName = "";

		public string Name = "";

		public string Account = "";

		public CostCenterClass()
		{
		}

		public CostCenterClass(XmlNode Node)
			: base(Node)
		{
		}

		/// <summary>
		/// The arguments arrive as name, then shortname, which is the reverse of the order ToString
		/// prints them in.
		/// </summary>
		public CostCenterClass(int id, string name, string shortname, string account)
		{
			Id = id;
			Name = name;
			ShortName = shortname;
			Account = account;
		}

		public IListViewItem CreateFromNode(XmlNode SourceNode)
		{
			return new CostCenterClass(SourceNode);
		}

		public override void FillFromNode(XmlNode Node)
		{
			// Because the third arguments are literals, a refill does not fall back to previous
			// values or to the field initializers.
			Id = XmlHelper.GetIntAttribute(Node, "id", 0);
			Name = XmlHelper.GetStringAttribute(Node, "name", "");
			ShortName = XmlHelper.GetStringAttribute(Node, "shortname", "");
			Account = XmlHelper.GetStringAttribute(Node, "account", "");
		}

		public override string ToString()
		{
			return "Id :" + Convert.ToString(Id) + " Name:" + Name + " ShortName:" + ShortName + " Account:" + Account;
		}

		public string GetDisplayString()
		{
			return Name;
		}

		public int GetId()
		{
			return Id;
		}

		public PossystemWrapperClass.PossibleItemType GetItemType()
		{
			return PossystemWrapperClass.PossibleItemType.CostCenter;
		}

		public override string GetKeyValue()
		{
			return TConvertClass.IntToString(Id);
		}

		public override string GetKeyValueBySortCriteria()
		{
			// Name sorting uses Name alone, not ShortName. Prio or any other setting yields the Id
			// key.
			switch (ActualSorting)
			{
				case StammdatumBaseClass.PossibleDataSorting.Id:
					return TConvertClass.IntToString(Id);
				case StammdatumBaseClass.PossibleDataSorting.Name:
					return Name;
				default:
					return TConvertClass.IntToString(Id);
			}
		}

		public ColorDefintionClass.PossibleColor GetBackColor()
		{
			return ColorDefintionClass.PossibleColor.costcenterback;
		}

		public ColorDefintionClass.PossibleColor GetTextColor()
		{
			return ColorDefintionClass.PossibleColor.costcentertext;
		}

		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand = "getcostcenterlist";
			StringConstansts.ParentNoteTag = "costcenters";
			StringConstansts.ChildNoteTag = "costcenter";
			StringConstansts.ChildAlternateNoteTag = "";
		}

		public string OverRuleBackColor()
		{
			return "";
		}

		public string OverRuleForeColor()
		{
			return "";
		}
	}
}
