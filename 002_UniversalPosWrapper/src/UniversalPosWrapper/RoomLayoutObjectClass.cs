/*
 * Describes an object in a room layout by a type string, a display text and a geometry. The
 * geometry is read from the element's first child or falls back to the default of 1024 by 768 at
 * 0,0.
 */
using System;
using System.Xml;
using UniversalPosReloaded;
using TCoreLib;

namespace UniversalPosWrapper
{

public class RoomLayoutObjectClass
{

	public string Type;
	public string Display;
	public RoomLayoutGeometryClass Geometry;

    public RoomLayoutObjectClass()
    {
		Type = "";
		Display = "";
		Geometry = new RoomLayoutGeometryClass();
    }

    public RoomLayoutObjectClass(XmlNode Node)
    {
        FillFromNode(Node);
    }

    public RoomLayoutObjectClass(string type)
    {
        Type = type;
		Geometry = new RoomLayoutGeometryClass();
		Display = "";

    }


    public RoomLayoutObjectClass(string type, string display)
    {
		Type = type;
		Geometry = new RoomLayoutGeometryClass();
		Display = display;

    }

    /// <summary>
    /// The view parameter becomes Geometry.
    /// </summary>
    public RoomLayoutObjectClass(string type, RoomLayoutGeometryClass view, string display)
    {
		Type = type;
		Display = display;
		Geometry = view;
    }

    public void FillFromNode(System.Xml.XmlNode Node)
    {
		Display = XmlHelper.GetStringAttribute(Node, "display", "");
		Type = XmlHelper.GetStringAttribute(Node, "type", "");
		// The first child, whatever its tag, is read as the geometry; with no child, the default
		// is used, so an object element that has only attributes gets 1024 by 768 at 0,0.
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
