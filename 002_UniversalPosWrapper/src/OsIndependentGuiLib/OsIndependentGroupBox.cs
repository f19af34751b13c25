/*
 * Abstract group box that gives its contents a logical grid, 1000 by 1000 unless a constructor,
 * Load or Init sets other values. GetXRes and GetYRes return that grid size itself instead of a
 * pixel count.
 */
using System;
using OsIndependentGuiLib;
using NLog;
using NLog.Targets;


using TCoreLib;


namespace OsIndependentGuiLib
{
	public abstract class OsIndependentGroupBox  : OsIndependentUIItem, I_OsIndependentGroupBox
	{
		public const string TagName = "groupbox"; 


		private static string GridWidthString = "gridwidth";
		private static string GridHeightString = "gridheight";

		public abstract Object GetLayout();

		/// <summary>
		/// Static initialisers run before any instance exists, so these fields receive 1000 even
		/// though the defaults are declared further down.
		/// </summary>
		private float m_GridWidth = GridWidthDefaultValue;
		private float m_GridHeight = GridHeightDefaultValue;

		public float GridWidth
		{ 
			get { return m_GridWidth; } 
			set{ m_GridWidth = value; }
		}

		public float GridHeight
		{ 
			get { return m_GridHeight; } 
			set{ m_GridHeight = value; }
		}

		private static float GridWidthDefaultValue = 1000;
		private static float GridHeightDefaultValue = 1000;

		public OsIndependentGroupBox()
		{
			GridWidth = GridWidthDefaultValue;
			GridHeight = GridHeightDefaultValue;
		}


		public OsIndependentGroupBox( string name, 
		                             string categorystate, 
		                             string currentstate, 
		                             float xpos, 
		                             float ypos, 
		                             float width, 
		                             float height,
		                             float gridwidth, 
		                             float gridheight, 
		                             string templatename ) : base(name, categorystate, currentstate, xpos, ypos, width, height, templatename)
		{
			GridWidth = gridwidth;
			GridHeight = gridheight;
		}

		/// <summary>
		/// Calls the parameterless base constructor and then fills everything from XML through
		/// Load.
		/// </summary>
		public OsIndependentGroupBox(System.Xml.XmlDocument Doc, System.Xml.XmlNode Node )
		{
			Load(Doc, Node );
		}

		public override void  Load(System.Xml.XmlDocument Doc, System.Xml.XmlNode Node)
		{
			// A missing attribute falls back to 1000; the grid is read before base.Load.
			GridWidth = TXmlNode.GetFloatAttribute(Doc, Node, GridWidthString, GridWidthDefaultValue);
			GridHeight = TXmlNode.GetFloatAttribute(Doc, Node, GridHeightString, GridHeightDefaultValue);
			base.Load(Doc,Node);
		}


		protected virtual void RedrawGroupBox()
		{
		}


		public float GetXRes()
		{
			return GridWidth;
		}
		public float GetYRes()
		{
			return GridHeight;
		}

		/// <summary>
		/// Calls the eight-argument Init, which takes no grid values, and then applies the grid
		/// size.
		/// </summary>
		public void Init(	string name, 
		                    string categorystate, 
		                 	string currentstate, 
		                 	float xpos, 
		                 	float ypos, 
		                 	float width, 
		                 	float height,
		                    float gridwidth, 
		                    float gridheight, 
		                    string templatename)
		{
			Init(	name, 
					categorystate, 
					currentstate,
					xpos,
					ypos,
					width,
					height,
					templatename);
			GridWidth = gridwidth;
			GridHeight = gridheight;
		}
	}

}
