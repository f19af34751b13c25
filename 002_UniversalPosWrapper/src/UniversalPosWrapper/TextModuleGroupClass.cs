/*
 * Groups text snippets under a numeric Id and Name, built from a textmodulegroup XML element whose
 * children each become a TextModuleClass. It names the gettextmodulelist command and keys by Id.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class TextModuleGroupClass : StammdatumBaseClass
    {
        public int Id = 0;
        public string Name;
        private List<TextModuleClass> m_Modules;

        /// <summary>
        /// Created on first access, so callers never see null, even after the parameterless
        /// constructor.
        /// </summary>
        public List<TextModuleClass> Modules
        {
            get
            {
                if (m_Modules == null)
                {
                    m_Modules = new List<TextModuleClass>();
                }
                return m_Modules;
            }
        }

        public TextModuleGroupClass()
        {
        }

        public TextModuleGroupClass(XmlNode Node)
            : base(Node)
        {
        }

        /// <summary>
        /// Modules stays empty until items are added through the Modules property.
        /// </summary>
        public TextModuleGroupClass(int id, string name)
        {
            Id = id;
            Name = name;
        }

		#region BaseFunctions
		public override void FillFromNode(XmlNode Node)
		{
			Id = XmlHelper.GetIntAttribute(Node, "id", 0);
			Name = XmlHelper.GetStringAttribute(Node, "name", "");

			// if element have child nodes ( textmodules)
			// search all textmodules in child nodes and add its to list
			if (Node.FirstChild != null)
			{
				// Every child node becomes a TextModuleClass whatever its name. The new modules
				// are appended after any already in Modules and keep document order.
				foreach (XmlNode TextModuleNode in Node.ChildNodes)
				{
					Modules.Add(new TextModuleClass(TextModuleNode));
				}
			}
		}
		/// <summary>
		/// Set string constants
		/// </summary>
		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand = "gettextmodulelist";
			StringConstansts.ParentNoteTag = "textmodulegroups";
			StringConstansts.ChildNoteTag = "textmodulegroup";
			StringConstansts.ChildAlternateNoteTag = "";
		}

		/// <summary>
		/// Produces one header line, then one line per module, joined by Environment.NewLine. An
		/// empty group gives only the header.
		/// </summary>
		public override string ToString()
		{
			string message = null;

			message = "Id: " + Convert.ToString(Id) + " Name:" + Name;
			foreach (TextModuleClass textmodule in Modules)
			{
				message += Environment.NewLine + textmodule.ToString();
			}
			return message;
		}
		#endregion BaseFunctions

		#region StammdatumBaseClass
		public override string GetKeyValue()
		{
			return TCoreLib.TConvertClass.IntToString(Id);
		}

		public override string GetKeyValueBySortCriteria()
		{
			return TCoreLib.TConvertClass.IntToString(Id);
		}
		#endregion StammdatumBaseClass

	}
}
