/*
 * Describes a command element in a room layout: a type string, a display text and a geometry. The
 * geometry is read from the element's first child or falls back to defaults, and the type serves
 * as both the key and the sort key.
 */
using System;
using System.Xml;
using UniversalPosReloaded;
using TCoreLib;


namespace UniversalPosWrapper
{

public class RoomLayoutCommandClass : StammdatumBaseClass
{

	public string Type;
	public string Display;
	public RoomLayoutGeometryClass Geometry;

    public RoomLayoutCommandClass()
    {
		Geometry = new RoomLayoutGeometryClass();
    }
    /// <summary>
    /// Only passes the node to the base constructor; Geometry is set here only if the base
    /// constructor runs FillFromNode.
    /// </summary>
    public RoomLayoutCommandClass(XmlNode Node):base(Node)
    {

    }

    public RoomLayoutCommandClass(string type, string display)
    {
		Type = type;
		Display = display;
		Geometry = new RoomLayoutGeometryClass();
    }
    public RoomLayoutCommandClass(string type, string display, RoomLayoutGeometryClass geometry)
    {
        Type = type;
        Display = display;
        Geometry = geometry;
    }
    public override void FillFromNode(System.Xml.XmlNode Node)
    {
		Type = XmlHelper.GetStringAttribute(Node, "type",  "");
		Display = XmlHelper.GetStringAttribute(Node, "display",  "");
		// Whatever the first child node is gets read as the geometry; with no child, the default
		// geometry of 1024 by 768 at 0,0 is used.
		if (Node.FirstChild != null)
        {
			Geometry = new RoomLayoutGeometryClass(Node.FirstChild);
        }
        else
        {
			Geometry = new RoomLayoutGeometryClass();
        }
    }

    public override void InitStringConstansts()
	{
		StringConstansts.GetListCommand = "";
		StringConstansts.ParentNoteTag = "";
		StringConstansts.ChildNoteTag = "command";
		StringConstansts.ChildAlternateNoteTag = "";
	}


    public override string ToString()
    {
		return "Type:" + Type + " Display:"+Display + System.Environment.NewLine + Geometry.ToString();
	}

	/// <summary>
	/// Commands are keyed by Type, so two commands of the same type share a key.
	/// </summary>
	public override string GetKeyValue()
    {
		return Type;
    }

    public override string GetKeyValueBySortCriteria()
    {
        return Type;
    }

};

}
