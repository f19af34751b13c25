/*
 * Holds one room of the room layout from the getroomlayout reply: an id, a name, a geometry and
 * lists of tables, links, objects and commands. FillFromNode resets everything through InitHelper,
 * then puts each child element into the matching list by its tag name. Each entry is built with
 * its own XmlNode constructor. The room is keyed and sorted by Name and appears in list views with
 * fixed room-layout colours.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using TCoreLib;
using UniversalPosReloaded;


namespace UniversalPosWrapper
{

    public class RoomLayoutRoomClass : StammdatumBaseClass,IListViewItem
    {

	    public int Id;
	    public string Name;
	    public RoomLayoutGeometryClass Geometry;
	    public List<RoomLayoutTableClass> TableList;
	    public List<RoomLayoutLinkClass> LinkList;
	    public List<RoomLayoutObjectClass> ObjectList;
	    public List<RoomLayoutCommandClass> CommandList;


        /// <summary>
        /// Creates fresh empty lists and a default geometry. The default constructor, the id
        /// constructor and FillFromNode all call it, so the lists are not null after any of them
        /// runs.
        /// </summary>
        private void InitHelper()
        {
            Geometry = new RoomLayoutGeometryClass();
            TableList = new List<RoomLayoutTableClass>();
            LinkList = new List<RoomLayoutLinkClass>();
            ObjectList = new List<RoomLayoutObjectClass>();
            CommandList = new List<RoomLayoutCommandClass>();
        }

        public RoomLayoutRoomClass()
        {
		    InitHelper();
        }

        /// <summary>
        /// InitHelper is not called here; the lists and the geometry are created only when
        /// FillFromNode runs.
        /// </summary>
        public RoomLayoutRoomClass(XmlNode Node):base(Node)
        {

        }

        public RoomLayoutRoomClass(int id)
        {
            Id = id;
		    InitHelper();
        }

        public override void FillFromNode(System.Xml.XmlNode Node)
        {
            Id = XmlHelper.GetIntAttribute(Node, "id", 0);
		    // The room name is taken from the display attribute, not from a name attribute.
		    Name = XmlHelper.GetStringAttribute(Node, "display", "");
            
            // Resetting before parsing means a repeated fill replaces the earlier tables, links,
            // objects and commands instead of adding to them.
            InitHelper();
            
            // Children are dispatched by tag name. For example, a room with one geometry child,
            // two table children and one link child yields that geometry, two TableList entries
            // and one LinkList entry. With several geometry children, the last one is kept.
            foreach (XmlNode ChildNode in Node.ChildNodes)
            { 
			    switch (ChildNode.Name)
                {
				    case "geometry":
					    Geometry = new RoomLayoutGeometryClass(ChildNode);
					    break;
				    case "table":
					    TableList.Add(new RoomLayoutTableClass(ChildNode));
					    break;
				    case "object":
					    ObjectList.Add(new RoomLayoutObjectClass(ChildNode));
					    break;
				    case "link":
					    LinkList.Add(new RoomLayoutLinkClass(ChildNode));
					    break;
				    case "command":
					    CommandList.Add(new RoomLayoutCommandClass(ChildNode));
					    break;
                       // An unknown tag is logged together with the whole room's XML and is
                       // otherwise ignored, so parsing continues with the next child.
                       default:TLog.Error("Unknown Tag ..."+ChildNode.Name+" in Node: "+Node.OuterXml);
                           break;
			    }
            }
        }

        public override void InitStringConstansts()
	    {
		    StringConstansts.GetListCommand = "getroomlayout";
		    StringConstansts.ParentNoteTag = "rooms";
		    StringConstansts.ChildNoteTag = "room";
		    StringConstansts.ChildAlternateNoteTag = "";
	    }


        /// <summary>
        /// Writes the name and geometry first, then tables, commands, objects and links, with each
        /// entry on its own line.
        /// </summary>
        public override string ToString()
        {
		    string Erg = null;

		    Erg = " Name:"+Name + " Geometry:"+ Geometry.ToString();

		    foreach (RoomLayoutTableClass RoomTable in TableList) 
            {
			    Erg = Erg + System.Environment.NewLine + RoomTable.ToString();
		    }
            foreach (RoomLayoutCommandClass RoomCommand in CommandList)
            {
                Erg = Erg + System.Environment.NewLine + RoomCommand.ToString();
            }
            foreach (RoomLayoutObjectClass RoomObject in ObjectList)
            {
                Erg = Erg + System.Environment.NewLine + RoomObject.ToString();
            }
            foreach (RoomLayoutLinkClass RoomLink in LinkList)
            {
                Erg = Erg + System.Environment.NewLine + RoomLink.ToString();
            }

		    return Erg;
        }

        /// <summary>
        /// Keyed by Name rather than Id, so rooms with equal names share a key.
        /// </summary>
        public override string GetKeyValue()
        {
            return Name;
        }

        public override string GetKeyValueBySortCriteria()
        {
            return Name;
        }

	    public int GetId()
        {
		    return Id;
        }

        public string GetDisplayString()
        {
            return Name;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.RoomLayout;
        }

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new RoomLayoutRoomClass(SourceNode);
        }
        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.roomlayoutback;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.roomlayouttext;
        }


        public string OverRuleBackColor()
        {
            return "";
        }

        public string OverRuleForeColor()
        {
            return "";
        }


    };


}
