/*
 * Represents a department with an Id, a Name and a priority, plus the articles listed under it,
 * filled from a "department" element in "departments" or from the constructor. FillFromNode turns
 * every child node of the department element into an ArticleClass, and ToString prints the
 * department line followed by one line per article. As a list item it shows its Name and the
 * department colour slots. The static ActualSorting selects Id, Name or Prio as the sort key for
 * all instances.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class DepartmentClass : StammdatumBaseClass, IListViewItem
    {
        public static StammdatumBaseClass.PossibleDataSorting ActualSorting = StammdatumBaseClass.PossibleDataSorting.Id;

		public int Id;

		public string Name;

		public int Prio;

		/// <summary>
		/// The initializer runs before the base constructor, so the list already exists when the
		/// XmlNode constructor passes the node on.
		/// </summary>
		public List<ArticleClass> ArtikelListe = new List<ArticleClass>();

		public DepartmentClass()
		{
			ArtikelListe = new List<ArticleClass>();
		}

		public DepartmentClass(XmlNode Node)
			: base(Node)
		{
		}

		public DepartmentClass(int id, string name, int prio, int ref_famgroup)
		{
			Id = id;
			Name = name;
			Prio = prio;
			ArtikelListe = new List<ArticleClass>();
		}

		public override void FillFromNode(XmlNode Node)
		{
			Id = XmlHelper.GetIntAttribute(Node, "id", 0);
			Name = XmlHelper.GetStringAttribute(Node, "name", "");
			Prio = XmlHelper.GetIntAttribute(Node, "prio", 0);
			// Clearing first means a refill replaces the articles instead of adding to them.
			ArtikelListe.Clear();
			// Every child node is converted whatever its name; there is no name check like the
			// "account" test in ClientClass.
			foreach (XmlNode childNode in Node.ChildNodes)
			{
				ArtikelListe.Add(new ArticleClass(childNode));
			}
		}

		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand = "getdepartmentlist";
			StringConstansts.ParentNoteTag = "departments";
			StringConstansts.ChildNoteTag = "department";
			StringConstansts.ChildAlternateNoteTag = "";
		}

		public override string ToString()
		{
            string result = null;
            // For example, Id 2, Name "Bar" and Prio 1 with two articles give "Id: 2 Name:Bar
            // Prio:1" followed by two NewLine-separated article lines.
            result = "Id: " + Convert.ToString(Id) + " Name:" + Name + " Prio:" + Convert.ToString(Prio);
            foreach (ArticleClass article in ArtikelListe)
            {
                result = result + Environment.NewLine + article.ToString();
            }
            return result;
        }

		public override string GetKeyValue()
		{
			return TConvertClass.IntToString(Id);
		}

		public override string GetKeyValueBySortCriteria()
		{
			// Unlike the other item classes, Prio is a sort option here, and it is turned into its
			// key through IntToString.
			switch (ActualSorting)
			{
				case StammdatumBaseClass.PossibleDataSorting.Id:
					return TConvertClass.IntToString(Id);
				case StammdatumBaseClass.PossibleDataSorting.Name:
					return Name;
				case StammdatumBaseClass.PossibleDataSorting.Prio:
					return TConvertClass.IntToString(Prio);
				default:
					return TConvertClass.IntToString(Id);
			}
		}

		public int GetId()
		{
			return Id;
		}

		public string GetDisplayString()
		{
			return Name;
		}

		public IListViewItem CreateFromNode(XmlNode SourceNode)
		{
			return new DepartmentClass(SourceNode);
		}

		public ColorDefintionClass.PossibleColor GetBackColor()
		{
			return ColorDefintionClass.PossibleColor.departmentback;
		}

		public ColorDefintionClass.PossibleColor GetTextColor()
		{
			return ColorDefintionClass.PossibleColor.departmenttext;
		}

		public PossystemWrapperClass.PossibleItemType GetItemType()
		{
			return PossystemWrapperClass.PossibleItemType.Department;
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
