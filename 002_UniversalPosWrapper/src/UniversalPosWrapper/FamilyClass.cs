/*
 * Represents one family record loaded from XML and shown as a list or button item. FillFromNode
 * reads its attributes, InitStringConstansts names the list command and tags, and the
 * IListViewItem members supply display text, colors and the item type. The sort key comes from the
 * static ActualSorting, which every instance shares, so changing it changes the sort key of all
 * families at once.
 */
using System;
using System.Xml;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class FamilyClass : UniversalPosReloaded.StammdatumBaseClass, IListViewItem
    {
        /// <summary>
        /// Static, so a single setting governs GetKeyValueBySortCriteria for every FamilyClass; it
        /// starts as sorting by Id.
        /// </summary>
        public static UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting ActualSorting = UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Id;
        public int Id;
        public string Text;
        public string ButtonText;
        public int Prio;
        public int Ref_FamGroup;
        public string BtBackCol;
        public string BtForeCol;

        public FamilyClass()
            : base()
        {
        }

        public FamilyClass(XmlNode Node)
            : base(Node)
        {
        }

        /// <summary>
        /// Sets the fields directly, with no XML. The strings stay exactly as passed, so colors
        /// keep any semicolons.
        /// </summary>
        public FamilyClass(int id, string text, string buttontext, int prio, int ref_famgroup, string btbackcol, string btforecol)
        {
            this.Id = id;
            this.Text = text;
            this.ButtonText = buttontext;
            this.Prio = prio;
            this.Ref_FamGroup = ref_famgroup;
            this.BtBackCol = btbackcol;
            this.BtForeCol = btforecol;
        }

        /// <summary>
        /// Uses fixed fallbacks (0 or an empty string), so a missing attribute resets the field
        /// instead of keeping its value. The name attribute fills Text and the group attribute
        /// fills Ref_FamGroup.
        /// </summary>
        public override void FillFromNode(XmlNode Node)
        {
            Id = XmlHelper.GetIntAttribute(Node, "id", 0); ;
            Text = XmlHelper.GetStringAttribute(Node, "name", "");
            ButtonText = XmlHelper.GetStringAttribute(Node, "buttontext", "");
            Prio = XmlHelper.GetIntAttribute(Node, "prio", 0);
            Ref_FamGroup = XmlHelper.GetIntAttribute(Node, "group", 0);
            // Semicolons in a color string become commas, so 255;128;0 turns into 255,128,0, the
            // form that OverRuleBackColor and OverRuleForeColor return.
            BtBackCol = XmlHelper.GetStringAttribute(Node, "btbackcol", "").Replace(";", ",");
            BtForeCol = XmlHelper.GetStringAttribute(Node, "btforecol", "").Replace(";", ",");
        }

        public override void InitStringConstansts()
        {
            base.StringConstansts.GetListCommand = "getfamilylist";
            base.StringConstansts.ParentNoteTag = "families";
            base.StringConstansts.ChildNoteTag = "family";
            base.StringConstansts.ChildAlternateNoteTag = "";
        }

        public override string ToString()
        {
            string s = "ID: " + Convert.ToString(Id) + " Text:" + Text + " ButtonText:" + ButtonText + " Prio:" + Convert.ToString(Prio) + " Ref_FamGroup:" + Convert.ToString(Ref_FamGroup) + " BtBackCol:" + BtBackCol + " BtForeCol:" + BtForeCol;
            return s;
        }

        public override string GetKeyValue()
        {
            return TCoreLib.TConvertClass.IntToString(this.Id);
        }

        /// <summary>
        /// Sorting by Name uses the displayed button text, falling back to Text. Prio and Id become
        /// decimal strings, and any sorting value not listed falls back to Id.
        /// </summary>
        public override string GetKeyValueBySortCriteria()
        {
            string KeyValue;
            switch (FamilyClass.ActualSorting)
            {
                case UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Id:
                    KeyValue = TCoreLib.TConvertClass.IntToString(this.Id);
                    break;
                case UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Name:
                    KeyValue = this.GetButtonText();
                    break;
                case UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Prio:
                    KeyValue = TCoreLib.TConvertClass.IntToString(this.Prio);
                    break;
                default:
                    KeyValue = TCoreLib.TConvertClass.IntToString(this.Id);
                    break;
            }
            return KeyValue;
        }

        public int GetId()
        {
            return this.Id;
        }

        /// <summary>
        /// An empty ButtonText means Text is shown instead.
        /// </summary>
        private string GetButtonText()
        {
            if (this.ButtonText == "")
            {
                return this.Text;
            }
            return this.ButtonText;
        }

        public string GetDisplayString()
        {
            string x = this.GetButtonText();

            // A pipe marks a line break, so Hot|Drinks displays as two lines.
            x = x.Replace("|", "\n");

            return x;
        }

        /// <summary>
        /// Acts as a factory for the list view: it returns a new family built from SourceNode and
        /// leaves the instance it is called on unchanged.
        /// </summary>
        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new FamilyClass(SourceNode);
        }

        /// <summary>
        /// Every family gets the same palette colors; per-family colors come from OverRuleBackColor
        /// and OverRuleForeColor, which are empty when the XML gave none.
        /// </summary>
        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.familyback;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.familytext;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.Family;
        }

        public string OverRuleBackColor()
        {
            return this.BtBackCol;
        }

        public string OverRuleForeColor()
        {
            return this.BtForeCol;
        }

    }
}
