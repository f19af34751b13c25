/*
 * Describes how a menu card button looks: caption, text and background colours, alignment,
 * position and size, bitmap and font. Values come either from a view node's attributes through
 * FillFromNode, or from the full constructor. That constructor first runs the parameterless one to
 * create the colour objects, then copies the passed colours' values into them. The class has no
 * meaningful key, so both key methods return an empty string.
 */
using System;
using TCoreLib;
using System.Xml;

namespace UniversalPosWrapper
{
	public class MenuCardButtonViewClass : UniversalPosReloaded.StammdatumBaseClass
	{
		/// <summary>
		/// The members hold character codes, so the textalign attribute is read as the numeric code
		/// of 'A', 'B' or 'D', e.g. 65 maps to Left; 0 gives Undefined and any other number an
		/// unnamed value.
		/// </summary>
		public enum PossibleTextAlignement
		{
			Undefined = 0,
			Left = 'A',
			Right = 'B',
			Centered = 'D'
		};




		/************ MenuCardButtonViewClass - Data **************/

		public string				   Caption;
		public TColor				   TextColor;
		public PossibleTextAlignement  TextAlign;
		public int					   Left;
		public int					   Top;
		public int					   Width;
		public int					   Height;
		public TColor				   BackColor;
		public string				   BitmapName;
		public string                  FontFamily;
		public double                  FontSize;

		/* FOR BACKWARD COMPATIBILITY ONLY!!! */
		public string				Display;




		/*************** MenuCardButtonViewClass - Constructors ***************/

		public MenuCardButtonViewClass()
		{
			// Each colour gets its own TColor object, so the full constructor can set Value
			// without sharing the caller's objects.
			TextColor = new TColor(0X00000000);
			BackColor = new TColor(0X00FFFFFF);
			FontFamily = "";
			FontSize = 0.0;
		}

		public MenuCardButtonViewClass(XmlNode Node)
			: base(Node)
		{
			/* base invokes FillFromNode() */
		}

		public MenuCardButtonViewClass(string caption, TColor textcolor, PossibleTextAlignement textalign, int left, int top, int width, int height, TColor backcolor,
								  string bitmapname, string display, string fontfamily, float fontsize)
			: this()
		{
			Caption = caption;
			// Only the value is copied; textcolor and backcolor must not be null.
			TextColor.Value = textcolor.Value;
			TextAlign = textalign;
			Left = left;
			Top = top;
			Width = width;
			Height = height;
			BackColor.Value = backcolor.Value;
			BitmapName = bitmapname;
			Display = display;
			FontFamily = fontfamily;
			// The float font size widens to double without loss.
			FontSize = fontsize;
		}


		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand = "";
			StringConstansts.ParentNoteTag = "";
			StringConstansts.ChildNoteTag = "view";
			StringConstansts.ChildAlternateNoteTag = "";
		}


		public override void FillFromNode(XmlNode Node)
		{
			Caption = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "caption","");
			// A null default is passed here, unlike the colour objects the parameterless
			// constructor creates, so a node without this attribute can leave the colour null.
			TextColor = UniversalPosReloaded.XmlHelper.GetColorAttribute(Node, "textcolor", null);
			TextAlign = (PossibleTextAlignement)UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "textalign",0);
			Left = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "left", 0);
			Top = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "top", 0);
			Width = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "width", 0);
			Height = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "height", 0);
			BackColor = UniversalPosReloaded.XmlHelper.GetColorAttribute(Node, "color", null);
			BitmapName = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "bitmap","" );
			Display = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "display", "");
			FontFamily = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "fontfamily", "");
			FontSize = UniversalPosReloaded.XmlHelper.GetDoubleAttribute(Node, "fontsize", 0.0);
		}


		public override string ToString()
		{
			return "Caption: " + Caption
				+ " TextColor:" + TextColor
				+ " TextAlign:" + TextAlign.ToString()
				+ " Left:" + Convert.ToString(Left)
				+ " Top:" + Convert.ToString(Top)
				+ " Width:" + Convert.ToString(Width)
				+ " Height:" + Convert.ToString(Height)
				+ " BackColor:" + BackColor
				+ " BitmapName: " + BitmapName
				+ " Display:" + Display
				+ " FontFamily:" + FontFamily
				+ " FontSize:" + Convert.ToString(FontSize);
		}




		/************************* MenuCardButtonViewData - Functions **************************/

		public override string GetKeyValue()
		{
			// The view is held by its button and has no key of its own, so an empty string is
			// returned.
			return "";
		}
		public override string GetKeyValueBySortCriteria()
		{
			return "";
		}

	}
}
