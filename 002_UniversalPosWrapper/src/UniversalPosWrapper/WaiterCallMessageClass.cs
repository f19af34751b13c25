/*
 * Models one waiter-call notification, received as JSON inside WaiterCallMessageAnswerClass or
 * read from XML. The body is kept as one newline-joined string, OrgMessageString, and
 * GetContentList and SetContentList convert it to and from numbered body lines. Each instance also
 * takes a local InternalId from a static counter, which serves as list id and key in place of the
 * server MessageId. Sorting through IComparable puts the newest CreateTime first.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class WaiterCallMessageClass : StammdatumBaseClass, IListViewItem, IComparable
    {
        /// <summary>
        /// Incremented by every construction, including JSON deserialisation, so each new instance
        /// gets the next number and numbers are not handed out again.
        /// </summary>
        public static int NextWaiterCallMessageId = 1;
        [JsonProperty(PropertyName = "messageid")]
        public string MessageId { get;  set; } = "";
        [JsonIgnore]
        public int InternalId { get; private set; } = NextWaiterCallMessageId++;
        [JsonProperty(PropertyName = "timestamp")]
        public DateTime TimeStamp { get; set; } = new DateTime(2000, 1, 1);
        [JsonProperty(PropertyName = "createtimestamp")]
        public DateTime CreateTime { get; set; } = new DateTime(2000, 1, 1);
        [JsonProperty(PropertyName = "subject")]
        public string Title { get;  set; } = "";
        [JsonProperty(PropertyName = "message")]
        public string OrgMessageString { get; set; } = "";
        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft maps it by its property name.
        /// </summary>
        public int WaiterId { get; set; }

        /// <summary>
        /// Orders by CreateTime, newest first. With this at 10:00 and a at 09:00, a's time is
        /// earlier, so -1 puts this first. Equal times give 0. A null or non-message argument fails
        /// at the cast or at the member access.
        /// </summary>
        int IComparable.CompareTo(object a)
        {
            WaiterCallMessageClass b = (WaiterCallMessageClass)a;
            if (b.CreateTime < this.CreateTime) return -1; // Swap
            if (b.CreateTime > this.CreateTime) return 1; // Keep

            return 0;
        }

        /// <summary>
        /// Splits OrgMessageString on '\n' and numbers the pieces from 1. An empty string gives an
        /// empty list, while "a\nb\n" gives three lines, the last one empty.
        /// </summary>
        public List<WaiterCallMessageBodyLineClass> GetContentList()
        {
            List<WaiterCallMessageBodyLineClass> contentlist = new List<WaiterCallMessageBodyLineClass> { };
            string[] lines = new string[0];
            if (OrgMessageString.Length > 0)
            {
                lines = OrgMessageString.Split('\n');
            }
            int id = 1;
            foreach (string line in lines)
            {
                WaiterCallMessageBodyLineClass bodyline = new WaiterCallMessageBodyLineClass();
                bodyline.Id = id++;
                bodyline.Text = line;
                contentlist.Add(bodyline);
            }
            return contentlist;
        }
        /// <summary>
        /// Joins the lines' Text with '\n', adding the separator only once something has been
        /// collected. Leading lines with empty Text are therefore dropped: ["", "x"] becomes "x",
        /// while ["a", "", "b"] keeps its gap as "a\n\nb".
        /// </summary>
        public void SetContentList(List<WaiterCallMessageBodyLineClass> value)
        {
            string im = "";
            foreach (WaiterCallMessageBodyLineClass bod in value)
            {
                if (im != "")
                {
                    im += "\n";
                }
                im += bod.Text;
            }
            OrgMessageString = im;
        }
        #region ctors
        public WaiterCallMessageClass()
        {
        }

        public WaiterCallMessageClass(XmlNode SourceNode)
            : base(SourceNode)
        {
        }
        #endregion ctors

        #region BaseFunction
        /// <summary>
        /// Appends one body line per child node to the current OrgMessageString, passing through
        /// GetContentList and SetContentList for each. Only each child's Text survives, so the Id
        /// set here is discarded.
        /// </summary>
        public override void FillFromNode(XmlNode Node)
        {
            Title = XmlHelper.GetStringAttribute(Node, "title", "");

            // if element have child nodes (....)
            // search all nodes in child nodes and add its to list
            if (Node.FirstChild != null)
            {
                int id = 1;
                foreach (XmlNode bodylinenode in Node.ChildNodes)
                {
                    WaiterCallMessageBodyLineClass bodyline = new WaiterCallMessageBodyLineClass(bodylinenode);
                    bodyline.Id = id++;

                    List<WaiterCallMessageBodyLineClass> contentlist = GetContentList();
                    contentlist.Add(bodyline);
                    SetContentList(contentlist);
                }  
            }
        }

        public override string GetKeyValue()
        {
            return TCoreLib.TConvertClass.IntToString(InternalId);
        }

        public override string GetKeyValueBySortCriteria()
        {
            return TCoreLib.TConvertClass.IntToString(InternalId);
        }

        public override void InitStringConstansts()
        {
            StringConstansts.ParentNoteTag = "waitercallmessages";
            StringConstansts.ChildNoteTag = "waitercallmessage";
            StringConstansts.ChildAlternateNoteTag = "";
        }
        #endregion BaseFunction

        #region IListViewItem
        public int GetId()
        {
            return InternalId;
        }

        public string GetDisplayString()
        {
            return Title;
        }

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new WaiterCallMessageClass(SourceNode);
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.waitercallmessagetext;
        }

        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.waitercallmessageback;
        }

        public string OverRuleBackColor()
        {
            return "";
        }

        public string OverRuleForeColor()
        {
            return "";
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.WaiterCallMessage;
        }
        #endregion IListViewItem
    }
}
