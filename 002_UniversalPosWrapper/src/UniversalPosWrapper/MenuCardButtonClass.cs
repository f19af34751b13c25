/*
 * Represents one button of a menu card: an id, a function code that says what pressing it does, a
 * data string whose meaning depends on that code, and a view describing its look and position.
 * FillFromNode reads id, function and data from the button node's attributes and builds the view
 * from the node's first child.
 */
using System;
using System.Xml;
using TCoreLib;
using OsIndependentGuiLib;

namespace UniversalPosWrapper
{
	public class MenuCardButtonClass : UniversalPosReloaded.StammdatumBaseClass
	{

		/* Definition of possible behaviour patterns of a menu-cardbutton */
		public enum PossibleFunctionCode
		{
			Undefined = 0,
			OrderArticle = 1,
			ShowFamily = 2,
			ShowFamilyGroup = 3,
			ShowDepartment = 4,
			CallFunction = 5, //169=NeuPLU  243=MobileWaiter
			NotSupported_6 = 6,
			NotSupported_7 = 7,
			OrderCourseControl = 8,
			ShowMenuCard = 9,
		};

		/* Definition of possible parametertypes assigned to a button*/
		public enum PossibleDataCode
		{
			Undefined = 0,
			ShowFamilyList = 1,
			ShowFamGroupList = 2,
			ShowDepartmentList = 3,
			ShowControlList = 4,
			ShowHotKeyList = 5
		};




		/****************** MenuCardButtonClass - Data **************/

		public int				       Id;
		public PossibleFunctionCode    FunctionCode;
		public string			       DataString;
		/// <summary>
		/// The parameterless constructor, and the full constructor when given a null view, both
		/// create an empty view, so View.ToString in ToString has an object to call.
		/// </summary>
		public MenuCardButtonViewClass View;




		/*************** MenuCardButtonClass - Constructors ***************/

		public MenuCardButtonClass()
		{
			View = new MenuCardButtonViewClass();
		}

		public MenuCardButtonClass(XmlNode Node)
			: base(Node)
		{
			/* base invokes FillFromNode() */
		}

		public MenuCardButtonClass(int id, PossibleFunctionCode functioncode, string datastring, MenuCardButtonViewClass view)
		{
			Id = id;
			FunctionCode = functioncode;
			DataString = datastring;
			if (view == null)
			{
				View = new MenuCardButtonViewClass();
			}
			else
			{
				View = view;
			}
		}


		public override void FillFromNode(XmlNode Node)
		{
			Id =				UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "id", 0);
			// The enum cast is unchecked, so a function number outside the enum, such as 12, is
			// kept as a raw value rather than rejected.
			FunctionCode =		(PossibleFunctionCode)UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "function", 0);
			DataString =		UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "data", "");
			// The view is taken from the first child node, so the view element must come before
			// any other child of the button node.
			View =				new MenuCardButtonViewClass(Node.FirstChild);
		}

		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand = "";
			StringConstansts.ParentNoteTag = "";
			StringConstansts.ChildNoteTag = "button";
			StringConstansts.ChildAlternateNoteTag = "";
		}


		public override string ToString()
		{
			return "Id:" + Convert.ToString(Id)
				 + " FunctionCode:" + FunctionCode.ToString()
				 + " DataString:" + DataString
				 + " View:" + View.ToString();
		}




		/************************* MenuCardButtonData - Functions **************************/

		public override string GetKeyValue()
		{
			return TCoreLib.TConvertClass.IntToString(Id);
		}
		public override string GetKeyValueBySortCriteria()
		{
			return TCoreLib.TConvertClass.IntToString(Id);
		}


		public int DataIntValue
		{
			get { return TCoreLib.TConvertClass.StringToInt(DataString); }
			// Reads and writes the data string as an integer; setting 42 stores "42".
			set { DataString = TCoreLib.TConvertClass.IntToString(value); }
		}
	}
}
