/*
 * Describes a size with a string id and a numeric value read from XML attributes, and uses the
 * string id as both its key and its sort key.
 */
using System.Xml;
using UniversalPosReloaded;
using TCoreLib;

namespace UniversalPosWrapper
{
	public class SizeClass :StammdatumBaseClass
	{
		//Daten
		public string Id;
		public float Value;

		//Ctor
		public SizeClass() {
    }

    public SizeClass(XmlNode Node)
      : base(Node)
    {
      this.FillFromNode(Node);
    }

    public override void FillFromNode(XmlNode Node)
		{
			Id=XmlHelper.GetStringAttribute(Node,"id","");
			// The attribute is read as a double, with 0 as the default, and then narrowed to
			// float.
			Value=(float)XmlHelper.GetDoubleAttribute(Node,"value",0);
		}

    public override void InitStringConstansts()
    {
      StringConstansts.ParentNoteTag="sizelist";
      StringConstansts.ChildNoteTag="size";
      StringConstansts.ChildAlternateNoteTag="";
    }

    public override string GetKeyValue()
    {
      return Id;
    }

    public override string GetKeyValueBySortCriteria()
    {
      return Id;
    }
	}
}
