/*
 * Describes a link in a room layout: a target string, a display text and a geometry. The
 * constructors either set these directly, defaulting to empty strings and a default geometry, or
 * read them from a link element, taking the geometry from its first child.
 */
using System.Xml;
using UniversalPosReloaded;
using TCoreLib;


namespace UniversalPosWrapper
{
public class RoomLayoutLinkClass
{

	public string Target;
	public string Display;
	public RoomLayoutGeometryClass Geometry;

    public RoomLayoutLinkClass()
    {
		Target = "";
		Display = "";
		Geometry = new RoomLayoutGeometryClass();
    }

    /// <summary>
    /// All three fields come from FillFromNode.
    /// </summary>
    public RoomLayoutLinkClass(XmlNode node)
    {
        FillFromNode(node);
    }

    public RoomLayoutLinkClass(string target)
    {
		Target = target;
		Geometry = new RoomLayoutGeometryClass();
		Display = "";
    }

    public RoomLayoutLinkClass(string target, string display)
    {
		Target = target;
		Geometry = new RoomLayoutGeometryClass();
		Display = display;
    }

    public RoomLayoutLinkClass(string target, RoomLayoutGeometryClass geometry, string display)
    {
		Target = target;
		Geometry = geometry;
		Display = display;
    }

    public void FillFromNode(System.Xml.XmlNode Node)
    {
		Display = XmlHelper.GetStringAttribute(Node, "display", "");
		Target = XmlHelper.GetStringAttribute(Node, "target", "");
		// Any first child is treated as the geometry; a link with no child gets the default
		// geometry.
		if (Node.FirstChild != null)
        {
			Geometry = new RoomLayoutGeometryClass(Node.FirstChild);
        }
        else
        {
			Geometry = new RoomLayoutGeometryClass();
        }
    }
};

}
