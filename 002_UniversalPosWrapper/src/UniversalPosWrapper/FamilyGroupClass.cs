/*
 * Represents one family group record read from a familygroups XML list and lets it be shown as a
 * list-view button. The node constructor hands the node to the base, whose FillFromNode override
 * copies id, name, prio and the two button colour attributes into public fields.
 * InitStringConstansts supplies the list command and tag names the base uses to locate these
 * nodes. Sorting goes through GetKeyValueBySortCriteria, whose key is chosen by the static
 * ActualSorting shared by every instance. The IListViewItem members give the list view its id,
 * text, colour slots and per-item colour overrides.
 */
using System;
using System.Xml;



namespace UniversalPosWrapper
{
    public class FamilyGroupClass : UniversalPosReloaded.StammdatumBaseClass , IListViewItem
    {


        /// <summary>
        /// Static, so changing it switches the sort key of every family group at once; values not
        /// handled in the switch fall back to the Id key.
        /// </summary>
        public static UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting ActualSorting = UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Id;


        /**  zero               <familygroups>
        ** first                <familygroup id="347" text="Hauptgerichte" prio="0"/>
        */
        public int      Id;
        public string   Text;
        public int      Prio;
        public string   BtBackCol;
        public string   BtForeCol;


        public FamilyGroupClass()
        {
        }

        public FamilyGroupClass(XmlNode Node)
           : base(Node)
        {
            /* base invokes FillFromNode() */
        }

        public FamilyGroupClass(int id, string text, int prio, string btbackcol, string btforecol)
        {
            Id              = id;
            Text            = text;
            Prio            = prio;
            BtBackCol       = btbackcol;
            BtForeCol       = btforecol;
        }

        
        public override void FillFromNode(XmlNode Node)
        {
            Id                  = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "id", 0);
            // The display text comes from the "name" attribute, with an empty string when the
            // attribute is absent.
            Text                = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "name", "");
            Prio                = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "prio", 0);
            // Semicolons become commas, e.g. "255;128;0" becomes "255,128,0"; a missing attribute
            // yields an empty string.
            BtBackCol           = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "btbackcol", "").Replace(";",",");
            BtForeCol           = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "btforecol", "").Replace(";", ",");
        }

        
        public override void InitStringConstansts()
        {
            StringConstansts.GetListCommand = "getfamilygrouplist";
            StringConstansts.ParentNoteTag = "familygroups";
            StringConstansts.ChildNoteTag = "familygroup";
            StringConstansts.ChildAlternateNoteTag = "";
        }


        public override string ToString()
        {
            return "ID: " + Convert.ToString(Id) + " Text:" + Text + " Prio:" + Convert.ToString(Prio) + " BtBackCol:" + BtBackCol + " BtForeCol:" + BtForeCol;
        }

        /************************* FamilyData - Functions **************************/


        public override string GetKeyValue()
        {
            return TCoreLib.TConvertClass.IntToString(Id);
        }
        
        public override string GetKeyValueBySortCriteria()
        {
            string SortKey = "";

            // Prio is turned into text just like Id, so the key is a string whatever criterion is
            // active.
            switch (ActualSorting)
            {
                case UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Id:
                    SortKey = TCoreLib.TConvertClass.IntToString(Id);
                    break;
                case UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Name:
                    SortKey = Text;
                    break;
                case UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Prio:
                    SortKey = TCoreLib.TConvertClass.IntToString(Prio);
                    break;
                default:
                    SortKey = TCoreLib.TConvertClass.IntToString(Id);
                    break;
            }
            return SortKey;
        }


        /************************** IListViewItem Members **************************/

        public int GetId()
        {
            return Id;
        }

        public string GetDisplayString()
        {
            // A pipe marks a line break in the caption, e.g. "Main|Dishes" is shown on two lines;
            // Text must be non-null, which holds after FillFromNode but not after the
            // parameterless constructor.
            return Text.Replace("|", "\n");
        }

        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new FamilyGroupClass(SourceNode);
        }


        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.famgroupback;
        }
        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.famgrouptext;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.FamGroup;
        }

        /// <summary>
        /// Returns the colour strings as stored, already comma-separated, or an empty string when
        /// the node carried no such attribute.
        /// </summary>
        public string OverRuleBackColor()
        {
            return BtBackCol;
        }

        public string OverRuleForeColor()
        {
            return BtForeCol;
        }
    }
}
