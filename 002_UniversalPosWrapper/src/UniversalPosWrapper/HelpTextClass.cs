/*
 * Models one help text of an article help text group, with id, name, priority and the text itself
 * read from node attributes. HelpTextGroupClass builds these objects from its child nodes, which
 * is why the parent tag here matches that class's child tag.
 */
using System.Xml;

namespace UniversalPosWrapper
{
    public class HelpTextClass : UniversalPosReloaded.StammdatumBaseClass
    {

        /**  zero   <article>
        ** first    <textgroup id="10">
        ** first    <helptext id="12" name="Varianten" prio="0" text="Junihockey+Kalbsbratwurst+Weisswci+Tee|Junihockey+Kalbsbratwurst+Ananas+Caipi"/>
        */ 

        public int      Id;
        public string   Name;
        public int      Prio;
        public string   Text;

        public HelpTextClass()
            : base()
        {
        }
        public HelpTextClass(XmlNode Node)
            : base(Node)
        {
            /* base invokes FillFromNode() */
        }
        public HelpTextClass(int id, string name, int prio, string text)
        {
            Id      = id;
            Name    = name;
            Prio    = prio;
            Text    = text;
        }

        public override void FillFromNode(XmlNode Node)
        {
            Id      = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "id", 0);
            Name    = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "name", "");
            Prio    = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "prio", 0);
            // Text may hold several variants separated by "|", as in the example above; it is kept
            // here as one unsplit string.
            Text    = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "text", ""); 
        }

        public override string GetKeyValue()
        {
            return TCoreLib.TConvertClass.IntToString(Id);
        }
        public override string GetKeyValueBySortCriteria()
        {
            // Sorting always uses the id text; help texts have no selectable sort criterion.
            return GetKeyValue();
        }

        public override void InitStringConstansts()
        {
            // A descriptive string stands where other classes name a server command, since help
            // texts arrive inside their group nodes.
            StringConstansts.GetListCommand = "helptext has no getlistcommand";
            StringConstansts.ParentNoteTag = "articlehelptextgroup";
            StringConstansts.ChildNoteTag = "helptext";
            StringConstansts.ChildAlternateNoteTag = "";
        }


        public override string ToString()
        {
            return "Id: " + TCoreLib.TConvertClass.IntToString(Id) + " Name:" + Name + " Prio:" + TCoreLib.TConvertClass.IntToString(Prio) + " Text:" + Text;
        }


    }
}
