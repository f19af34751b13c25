/*
 * Wraps a single command name taken from a "command" element inside "commands" or passed to the
 * constructor. The name is the key for both lookup and sorting, and "getcommandlist" is its list
 * command.
 */
using System.Xml;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class CommandClass : StammdatumBaseClass
    {
        public string Name;

		public CommandClass()
		{
		}

		public CommandClass(XmlNode Node)
			: base(Node)
		{
		}

		public CommandClass(string name)
		{
			Name = name;
		}

		public override void FillFromNode(XmlNode Node)
		{
			Name = XmlHelper.GetStringAttribute(Node, "name", "");
		}

		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand = "getcommandlist";
			StringConstansts.ParentNoteTag = "commands";
			StringConstansts.ChildNoteTag = "command";
			StringConstansts.ChildAlternateNoteTag = "";
		}

		public override string ToString()
		{
			// Produces, for example, "Name:open", with no space after the colon.
			return "Name:" + Name;
		}

		public override string GetKeyValue()
		{
			return Name;
		}

		public override string GetKeyValueBySortCriteria()
		{
			return Name;
		}
	}
}
