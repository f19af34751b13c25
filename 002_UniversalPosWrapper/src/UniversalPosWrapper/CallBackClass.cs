/*
 * Holds one callback entry, a name and a supported flag, read from a "callback" element under
 * "callbacks" or set through the two-argument constructor. The name is both the lookup key and the
 * sort key, and "getcallbacklist" is the list command registered for it.
 */
using System;
using System.Data.Common;
using System.Xml;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class CallBackClass : StammdatumBaseClass
    {
        public string Name;
        public bool Supported;
        public CallBackClass()
        {
        }

        public CallBackClass(XmlNode Node)
            : base(Node)
        {
        }

        public CallBackClass(string name, bool supported) 
        {
            Name = name;
            Supported = supported;
        }

        /// <summary>
        /// Both attributes are read with fixed third arguments, "" and false, rather than with the
        /// current field values.
        /// </summary>
        public override void FillFromNode(XmlNode Node)
        {
            Name = XmlHelper.GetStringAttribute(Node, "name", "");
            Supported = XmlHelper.GetBooleanAttribute(Node, "supported", false);
        }

        public override void InitStringConstansts()
        {
            StringConstansts.GetListCommand = "getcallbacklist";
            StringConstansts.ParentNoteTag = "callbacks";
            StringConstansts.ChildNoteTag = "callback";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        public override string ToString()
        {
            // Convert.ToString on a bool gives "True" or "False", so a result looks like "Name:
            // print Supported:True", with no space after the second colon.
            return "Name: " + Name + " Supported:"  + Convert.ToString(Supported);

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
