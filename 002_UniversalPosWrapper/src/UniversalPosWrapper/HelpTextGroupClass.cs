/*
 * Represents a help text group whose XML node carries id and name attributes and whose child nodes
 * are the group's help texts. FillFromNode reads the attributes, then turns each child node into a
 * HelpTextClass in document order, replacing any earlier contents of HelpTextList.
 */
using System.Collections.Generic;
using System.Xml;


namespace UniversalPosWrapper
{
    public class HelpTextGroupClass : UniversalPosReloaded.StammdatumBaseClass
    {

        public int Id;
        public string Name;
        /// <summary>
        /// Field initializers run before the base constructor, so this list already exists when
        /// FillFromNode runs during node construction.
        /// </summary>
        public List<HelpTextClass> HelpTextList = new List<HelpTextClass>();

        public HelpTextGroupClass()
            : base()
        {
            HelpTextList = new List<HelpTextClass>();
        }

        public HelpTextGroupClass(XmlNode Node)
            : base(Node)
        {
            /* base invokes FillFromNode() */
        }

        public HelpTextGroupClass(int id, string name)
        {
            Id              = id;
            Name            = name;
            HelpTextList    = new List<HelpTextClass>();
        }

        public HelpTextGroupClass(int id, string name, List<HelpTextClass> helptextlist)
        {
            Id              = id;
            Name            = name;
            // Copies the references into a new list, so later adds or removes on the caller's list
            // do not change this group; the HelpTextClass objects themselves stay shared.
            HelpTextList    = new List<HelpTextClass>(helptextlist);
        }

        public override void FillFromNode(XmlNode Node)
        {
            XmlNode     Act;
            HelpTextClass help_text;

            Id = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "id", 0);
            Name = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "name", "");

            // Clearing first makes a repeated fill replace the texts instead of appending
            // duplicates.
            HelpTextList.Clear();
            if (Node.FirstChild != null)
            {
                Act = Node.FirstChild;
                while (Act != null)
                {
                    // Every child node is parsed as a help text, whatever its element name.
                    help_text = new HelpTextClass(Act);
                    HelpTextList.Add(help_text);
                    Act = Act.NextSibling;
                }
            }
        }

        public override string GetKeyValue()
        {
            return TCoreLib.TConvertClass.IntToString(Id);
        }
        public override string GetKeyValueBySortCriteria()
        {
            return GetKeyValue();
        }

        public override void InitStringConstansts()
        {
       
            StringConstansts.GetListCommand = "getarticlehelptextlist";
            StringConstansts.ParentNoteTag = "articlehelptextgroups";
            StringConstansts.ChildNoteTag = "articlehelptextgroup";
            StringConstansts.ChildAlternateNoteTag = "";
        }


    }
}
