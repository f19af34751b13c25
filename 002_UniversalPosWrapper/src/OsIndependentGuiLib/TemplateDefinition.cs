/*
 * Holds a named template loaded from XML. The element's inner markup is kept verbatim as Content,
 * and every attribute other than name becomes a default for the parameter of the same name, which
 * callers query with GetParamDefault.
 */
using System.Collections.Generic;
using System.Xml;

using TCoreLib;

namespace OsIndependentGuiLib
{
	public class TemplateDefinition
	{
		#region Properties

		public static string NameString = "name";

		public static string NameDefaultValue = "";
		public static string ContentDefaultValue = "";

		string m_Name = NameDefaultValue;
		public string Name { get { return m_Name; } set { m_Name = value; } }

		string m_Content = ContentDefaultValue;
		public string Content { get { return m_Content; } set { m_Content = value; } }

		private Dictionary<string, string> m_ParameterDefaults;
		private Dictionary<string, string> ParameterDefaults
		{
			get
			{
				if (m_ParameterDefaults == null)
				{
					m_ParameterDefaults = new Dictionary<string, string>();
				}

				return m_ParameterDefaults;
			}
		}

		/// <summary>
		/// Inserts or overwrites, so a repeated parameter keeps its last value.
		/// </summary>
		private void InsertParameterDefault(string Param, string value)
		{
			if (ParameterDefaults.ContainsKey(Param))
			{
				ParameterDefaults[Param] = value;
			} 
			else
			{
				ParameterDefaults.Add(Param, value);
			}
		}
		
		/// <summary>
		/// Returns the stored default, or the caller's DefaultValue when the template defines none;
		/// keys match case-sensitively.
		/// </summary>
		public string GetParamDefault (string Param, string DefaultValue)
		{
			string result = DefaultValue;

			if (ParameterDefaults.ContainsKey(Param))
			{
				result = ParameterDefaults[Param];
			}

			return result;
		}

		#endregion

		#region Constructor

		public TemplateDefinition() : base()
		{
			Init(NameDefaultValue, ContentDefaultValue);
		}

		public TemplateDefinition(string name, string content) : base()
		{
			Init(name, content);
		}
		
		public TemplateDefinition(XmlDocument Doc, XmlNode Node) : base()
		{
			Load(Doc, Node);
		}

		#endregion

		#region Load And Save

		/// <summary>
		/// For example, &lt;template name="btn" color="red"&gt;...&lt;/template&gt; gives Name btn,
		/// Content as the children's markup, and a default color of red. Defaults are cleared
		/// first, so a reload drops old ones; Init leaves them untouched.
		/// </summary>
		public void Load(XmlDocument Doc, XmlNode Node)
		{
			Name = TCoreLib.TXmlNode.GetAttribute(Doc, Node, NameString, NameDefaultValue);
			Content = Node.InnerXml;
			ParameterDefaults.Clear();
			if (Node.Attributes != null)
			{
				foreach (XmlAttribute attribute in Node.Attributes)
				{
					if (attribute.Name != NameString)
					{
						InsertParameterDefault(attribute.Name, attribute.Value);
					}
				}
			}
		}

		public void Init(string name, string content)
		{
			Name = name;
			Content = content;
		}
		#endregion
	}
}
