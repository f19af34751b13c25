/*
 * Holds one article record of the POS master data and lets it appear as a list item. FillFromNode
 * reads the fields from attributes of an article element, and several text fields fall back to the
 * article name. InitStringConstansts supplies the XML tags and the list command. As an
 * IListViewItem, the class supplies a display string, an id, fixed palette colours plus optional
 * per-article colours, and a sort key chosen by the static ActualSorting that all instances share.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;
using static UniversalPosWrapper.ColorDefintionClass;
using static UniversalPosWrapper.PossystemWrapperClass;

namespace UniversalPosWrapper
{
    public class ArticleClass : StammdatumBaseClass, IListViewItem
    {
        public int Plu;  // "plu", 
        public string Text; // "name",
        public int Prio;  //"prio", 
        public string ButtonText; //"buttontext",
        public string ShortText; //"shortname",	
        public string Description; //"description",
        public bool NoHelpInfo; //"nohelpinfo",
        public string BtBackCol; // "btbackcol",
        public string BtForeCol; // "btforecol",
        public bool Available; //"available",
        public List<int> HelpTextGroups; // "helptextgroups",
        /// <summary>
        /// Read from the price attribute by FillFromNode.
        /// </summary>
        public int DefaultPrice;
        public int Ref_Family; //"familyid",

        /// <summary>
        /// Static, so changing it switches the sort key of every ArticleClass at once; it starts at
        /// Id.
        /// </summary>
        public static PossibleDataSorting ActualSorting = PossibleDataSorting.Id;

        public ArticleClass()
        {
        }
        public ArticleClass(XmlNode Node) : base(Node)
        {

        }

        public ArticleClass(int plu, string text, string shorttext, string buttontext,
                int prio,  int ref_family, string description, bool nohelpinfo, string btbackcol, string btforecol,
                bool available, List<int> helptextgroups, int defaultprice) 
        {
            Plu = plu;
            Text = text;
            Prio = prio;
            Ref_Family = ref_family;
            ShortText = shorttext;
            ButtonText = buttontext;
            Description = description;
            NoHelpInfo = nohelpinfo;
            BtBackCol = btbackcol;
            BtForeCol = btforecol;
            Available = available;
            // Copies the list, so later changes to the caller's list do not reach the article. A
            // null list makes the List constructor throw ArgumentNullException.
            HelpTextGroups = new List<int>(helptextgroups);
            DefaultPrice = defaultprice;
        }

        public override void InitStringConstansts()
        {
            StringConstansts.ParentNoteTag = "articles";
            StringConstansts.ChildNoteTag = "article";
            StringConstansts.ChildAlternateNoteTag = "";
            StringConstansts.GetListCommand = "getarticlelist";
        }

        public override void FillFromNode(XmlNode Node)
        {
            Plu = XmlHelper.GetIntAttribute(Node, "plu", 0);
            Prio = XmlHelper.GetIntAttribute(Node, "prio", 0);
            Ref_Family = XmlHelper.GetIntAttribute(Node, "familyid", 0);
            // Text must be read before ShortText and ButtonText, because both use it as their
            // fallback when their own attribute is missing.
            Text = XmlHelper.GetStringAttribute(Node, "name","");
            ShortText = XmlHelper.GetStringAttribute(Node, "shortname",Text);
            Available = XmlHelper.GetBooleanAttribute(Node, "available",true);
            ButtonText = XmlHelper.GetStringAttribute(Node, "buttontext", Text);
            // A value like "3;7;12" becomes [3, 7, 12]. An empty or missing attribute leaves an
            // empty list, not null.
            string HelpStr = XmlHelper.GetStringAttribute(Node, "helptextgroups","");
            List<string> StrList = new List<string>();
            if (HelpStr != "")
                StrList = HelpStr.Split(';').ToList();
            HelpTextGroups = new List<int>();
            foreach (string SubStr in StrList)
                HelpTextGroups.Add(TConvertClass.StringToInt(SubStr));
            // Falls back to the Description already held, so refilling an existing object keeps
            // its old description when the attribute is absent.
            Description = XmlHelper.GetStringAttribute(Node, "description", Description);
            NoHelpInfo = XmlHelper.GetBooleanAttribute(Node, "nohelpinfo",false);
            DefaultPrice = XmlHelper.GetIntAttribute(Node,"price", 0);
            // Colour lists use ';' in the XML and are stored with ',', so "255;128;0" becomes
            // "255,128,0".
            BtBackCol = XmlHelper.GetStringAttribute(Node,"btbackcol", "").Replace(";", ",");
            BtForeCol = XmlHelper.GetStringAttribute(Node, "btforecol", "").Replace(";", ",");
        }

        public override string ToString()
        {
            string HelpTextString = string.Join(", ", HelpTextGroups.Select(i => i.ToString(CultureInfo.InvariantCulture)));
            return
                "Plu: " + Convert.ToString(Plu) +
                " Text:" + Text +
                " Prio:" + Convert.ToString(Prio) +
                " Ref_Family:" + Convert.ToString(Ref_Family) +
                " ButtonText:" + ButtonText +
                " ShortText:" + ShortText +
                " Description:" + Description + 
                TConvertClass.BoolToString(NoHelpInfo) +
                " BtBackCol:" + BtBackCol +
                " BtForeCol:" + BtForeCol +
                " Available:" + TConvertClass.BoolToString(Available) +
                " HelpTextGroups:" + HelpTextString +
                " DefaultPrice:" + TConvertClass.IntToString(DefaultPrice);
        }
        
        public int GetId()
        {
            return Plu;
        }

        public virtual string GetDisplayString()
        {
            // An empty ShortText falls back to Text, and each '|' becomes a line break, so
            // "Cola|0,5l" shows on two lines.
            string disp = ShortText.Length == 0 ? Text : ShortText;
            return disp.Replace("|", "\n");
        }

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            // Factory used through the interface; it ignores this instance and builds a new
            // article from the node.
            return new ArticleClass(SourceNode);
        }


        public override string GetKeyValue()
        {
            return TConvertClass.IntToString(Plu);
        }

        /// <summary>
        /// Name sorting uses the display string, so it follows ShortText when that is set and
        /// contains line breaks wherever the text had '|'.
        /// </summary>
        public override string GetKeyValueBySortCriteria()
        {
            string key = TConvertClass.IntToString(Plu);
            switch (ActualSorting)
            {
                case PossibleDataSorting.Id:
                    break;
                case PossibleDataSorting.Name:
                    key = GetDisplayString();
                    break;
                case PossibleDataSorting.Prio:
                    key = TConvertClass.IntToString(Prio);
                    break;
                default:
                    key = TConvertClass.IntToString(Plu);
                    break;
            }
            return key;
        }

        public PossibleColor GetBackColor()
        {
            return PossibleColor.articleback;
        }

        public PossibleColor GetTextColor()
        {
            return PossibleColor.articletext;
        }

        public PossibleItemType GetItemType()
        {
            return PossibleItemType.Article;
        }

        /// <summary>
        /// Passes on the colour read from btforecol, or "" when that attribute was absent.
        /// </summary>
        public string OverRuleForeColor()
        {
            return BtForeCol;
        }

        /// <summary>
        /// Passes on the colour read from btbackcol, or "" when that attribute was absent.
        /// </summary>
        public string OverRuleBackColor()
        {
            return BtBackCol;
        }
    }
}
