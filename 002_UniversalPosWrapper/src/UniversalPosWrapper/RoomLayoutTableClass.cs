/*
 * Places one table and party in a room layout, identified by the table and party numbers, with a
 * display text and a geometry taken from the element's first child or from defaults.
 */
using System.Xml;
using UniversalPosReloaded;
using TCoreLib;


namespace UniversalPosWrapper
{
    public class RoomLayoutTableClass
    {
	    public int TableNumber;
	    public int PartyNumber;
	    public string Display;
	    public RoomLayoutGeometryClass Geometry;

        public RoomLayoutTableClass() 
        {
		    TableNumber = 0;
		    PartyNumber = 0;
		    Display = "";
		    Geometry = new RoomLayoutGeometryClass();
        }

        /// <summary>
        /// All fields come from FillFromNode.
        /// </summary>
        public RoomLayoutTableClass(XmlNode Node)
        {
            FillFromNode(Node);
        }

        public RoomLayoutTableClass(int tablenumber, int partynumber)
        {
		    TableNumber = tablenumber;
		    PartyNumber = partynumber;
		    Geometry = new RoomLayoutGeometryClass();
		    Display = "";
        }
        public RoomLayoutTableClass(int tablenumber, int partynumber, string display)
        {
		    TableNumber = tablenumber;
		    PartyNumber = partynumber;
		    Display = display;
		    Geometry = new RoomLayoutGeometryClass();
        }

        public RoomLayoutTableClass(int tablenumber, int partynumber, RoomLayoutGeometryClass geometry, string display)
        {
		    TableNumber = tablenumber;
		    PartyNumber = partynumber;
		    Geometry = geometry;
		    Display = display;
        }

        /// <summary>
        /// Reads tableno and partyno, 0 when absent, and display, empty when absent.
        /// </summary>
        public void FillFromNode(System.Xml.XmlNode Node)
        {
		    TableNumber = XmlHelper.GetIntAttribute(Node, "tableno", 0);
		    PartyNumber = XmlHelper.GetIntAttribute(Node, "partyno", 0);
		    Display = XmlHelper.GetStringAttribute(Node, "display", "");
		    // A first child of any name becomes the geometry; without one, the default geometry is
		    // used.
		    if (Node.FirstChild != null)
            {
			    Geometry = new RoomLayoutGeometryClass(Node.FirstChild);
            }
            else
            {
			    Geometry = new RoomLayoutGeometryClass();
            }
        }

    }

}
