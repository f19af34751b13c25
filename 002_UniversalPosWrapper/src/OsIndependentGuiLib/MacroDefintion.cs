/*
 * Builds a named macro from an XML element: the name comes from its name attribute, and each
 * non-blank line of the inner text, trimmed, becomes one slot entry in document order. When no
 * list was supplied, the slot list is created on first access.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using TCoreLib;

namespace OsIndependentGuiLib
{
	public class MacroDefintion
	{
		#region Properties

		static public string TagName = "macro";
		readonly static private string NameString = "name";

		readonly static private string MacroNameDefaultValue = "";
		public string MacroName = MacroNameDefaultValue;

		private List<string> m_SlotListToExecute;
		public List<string> SlotListToExecute
		{
			get
			{
				if (m_SlotListToExecute == null)
				{
					m_SlotListToExecute = new List<string>();
				}

				return m_SlotListToExecute;
			}
		}

		#endregion

		#region Constructor

		public MacroDefintion() : base()
		{}

		public MacroDefintion(string macroname, List<string>slotlisttoexecute) : base()
		{
			MacroName = macroname;
			m_SlotListToExecute = slotlisttoexecute;
		}

		/// <summary>
		/// Lines ending in a carriage return still match, because Trim strips the '\r'. For
		/// example, the lines '  SlotA', '' and ' SlotB ' yield SlotA then SlotB.
		/// </summary>
		public MacroDefintion(XmlDocument Doc, XmlNode Node) : base()
		{
			MacroName  = TCoreLib.TXmlNode.GetAttribute(Doc, Node, NameString, MacroNameDefaultValue);
			
			foreach (string line in Node.InnerText.Split('\n'))
			{
				string SlotToAppend = line.Trim();
				if (SlotToAppend != "")
				{
					SlotListToExecute.Add(SlotToAppend);
				}
			}
		}
		#endregion
	}
}
