/*
 * Holds a course control entry, just an integer Id and a Name, read from a "coursecontrol" element
 * inside "coursecontrols" or passed to the two-argument constructor. As a list item it shows its
 * Name, reports the CourseControl item type and the course-control colour slots, and builds new
 * instances from nodes without touching the current one. The static ActualSorting chooses between
 * Id and Name as the sort key for every instance at once, with Id as the default.
 */
using System;
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class CourseControlClass : StammdatumBaseClass, IListViewItem
    {
        public static StammdatumBaseClass.PossibleDataSorting ActualSorting = StammdatumBaseClass.PossibleDataSorting.Id;

		public int Id;

		public string Name;

		public CourseControlClass()
		{
		}

		public CourseControlClass(XmlNode Node)
			: base(Node)
		{
		}

		public CourseControlClass(int id, string name)
		{
			Id = id;
			Name = name;
		}

		public override void FillFromNode(XmlNode Node)
		{
			Id = XmlHelper.GetIntAttribute(Node, "id", 0);
			Name = XmlHelper.GetStringAttribute(Node, "name", "");
		}

		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand = "getcoursecontrollist";
			StringConstansts.ParentNoteTag = "coursecontrols";
			StringConstansts.ChildNoteTag = "coursecontrol";
			StringConstansts.ChildAlternateNoteTag = "";
		}

		public override string ToString()
		{
			// For example, Id 3 and Name "Starter" give "Id: 3 Name:Starter".
			return "Id: " + Convert.ToString(Id) + " Name:" + Name;
		}

		public override string GetKeyValue()
		{
			return TConvertClass.IntToString(Id);
		}

		public override string GetKeyValueBySortCriteria()
		{
			// Any setting other than Id or Name, such as Prio, falls through to the Id key.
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
			return new CourseControlClass(SourceNode);
		}

		public ColorDefintionClass.PossibleColor GetBackColor()
		{
			return ColorDefintionClass.PossibleColor.coursecontrolback;
		}

		public ColorDefintionClass.PossibleColor GetTextColor()
		{
			return ColorDefintionClass.PossibleColor.coursecontroltext;
		}

		public PossystemWrapperClass.PossibleItemType GetItemType()
		{
			return PossystemWrapperClass.PossibleItemType.CourseControl;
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
