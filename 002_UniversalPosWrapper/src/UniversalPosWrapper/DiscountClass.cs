/*
 * Holds one discount record, filled either from a node's XML attributes through FillFromNode or
 * from explicit constructor arguments, and exposes it to list views through IListViewItem.
 * InitStringConstansts supplies the list command and the parent and child tag names for discount
 * lists. The static ActualSorting is shared by every instance and decides whether
 * GetKeyValueBySortCriteria returns the ID or the name.
 */
using System;
using UniversalPosReloaded;
using System.Xml;

namespace UniversalPosWrapper
{
    [Serializable]
    public class DiscountClass : StammdatumBaseClass, IListViewItem
    {

        public int ID;
        public String Name;
        public int ArticlePlu;
        /// <summary>
        /// A double, although the value constructor takes an integer rate, so only XML input can
        /// give a fractional rate.
        /// </summary>
        public Double Rate;

        public int Absolut;
        public int Rounding;
        public int ActualPrice;
        public int OrderDiscout;
        public int Hidden;
        public bool SuppressReason;

        public DiscountClass()
        {
        }

        public DiscountClass(XmlNode Node) : base(Node)
        {
        }

        /// <summary>
        /// The parameters take rounding before absolut, unlike the field order, so positional
        /// callers must follow this signature rather than the field layout.
        /// </summary>
        public DiscountClass(int id, String name, int plu,  Int32 rate,Int32 rounding,Int32 absolut, Int32 actualprice, Int32 orderdiscount, Int32 hidden, bool suppressReason)   
        {
            ID = id;
            Name = name;
            ArticlePlu = plu;
            Rate = rate;
            Absolut = absolut;
            Rounding = rounding;
            ActualPrice = actualprice;
            OrderDiscout = orderdiscount;
            Hidden = hidden;
            SuppressReason = suppressReason;
        }
        #region StammdatumBase
        /// <summary>
        /// Each missing attribute gets a fixed default rather than keeping the current value: 0 for
        /// integers, an empty name, 1.0 for the rate and false for SuppressReason. The attribute
        /// names differ from the fields: "absolute" fills Absolut, "order" fills OrderDiscout and
        /// "supressreasonrequest" fills SuppressReason.
        /// </summary>
        public override void FillFromNode(XmlNode Node)
        {
            ID = XmlHelper.GetIntAttribute(Node, "id", 0);
            Name = XmlHelper.GetStringAttribute(Node, "name", "");
            ArticlePlu = XmlHelper.GetIntAttribute(Node, "plu", 0);
            Rate = XmlHelper.GetDoubleAttribute(Node, "rate", 1d);
            Absolut = XmlHelper.GetIntAttribute(Node, "absolute", 0);
            Rounding = XmlHelper.GetIntAttribute(Node, "rounding", 0);
            ActualPrice = XmlHelper.GetIntAttribute(Node, "actualprice", 0);
            OrderDiscout = XmlHelper.GetIntAttribute(Node, "order", 0);
            Hidden = XmlHelper.GetIntAttribute(Node, "hidden", 0);
            SuppressReason = XmlHelper.GetBooleanAttribute(Node, "supressreasonrequest",false);

        }

        public override void InitStringConstansts()
        {
            StringConstansts.GetListCommand = "getdiscountlist";
            StringConstansts.ParentNoteTag = "discounts";
            StringConstansts.ChildNoteTag = "discount";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        public override String ToString()
        {
            return "Id:" + Convert.ToString(ID) + " Name:"+ Name + " Plu:" + Convert.ToString(ArticlePlu) + " Rate:"+ Convert.ToString(Rate) + " Absolute:"+ Convert.ToString(Absolut)
                + " Rounding:" + Convert.ToString(Rounding) + " ActualPrice:" + Convert.ToString(ActualPrice) + " OrderDiscount:" + Convert.ToString(OrderDiscout) + " Hidden:"+Convert.ToString(Hidden)
                + " SuppressReeason:" + Convert.ToString(SuppressReason)
                ;
        }
        #endregion
        #region IListViewItem
        public int GetId()
        {
            return ID;
        }

        public string GetDisplayString()
        {
            return Name;
        }


        /// <summary>
        /// Returns a new instance built from the node and leaves this one unchanged.
        /// </summary>
        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new DiscountClass(SourceNode);
        }
        #endregion

        public override String GetKeyValue()
        {
            return TCoreLib.TConvertClass.IntToString(ID);
        }

        // ***  Sortierung 
        public static PossibleDataSorting ActualSorting = PossibleDataSorting.Id;
        /// <summary>
        /// Because ActualSorting is static, changing it switches the key for every DiscountClass at
        /// once. Any value other than Name, including values added to the enum later, falls back to
        /// the ID key.
        /// </summary>
        public override string GetKeyValueBySortCriteria()
        {
            string result;
            switch (ActualSorting)
            {
                case PossibleDataSorting.Id:
                    result = TCoreLib.TConvertClass.IntToString(ID);
                    break;
                case PossibleDataSorting.Name:
                    result = Name;
                    break;
                default:
                    result = TCoreLib.TConvertClass.IntToString(ID);
                    break;
            }
            return result;
        }

        // ***  ListenFunktionalität  
        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.discountback;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.discounttext;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.Discount;
        }

        /// <summary>
        /// Both overrides return an empty string, so the fixed discount colors above are the only
        /// color data this class supplies.
        /// </summary>
        public string OverRuleBackColor()
        {
            return "";
        }

        public string OverRuleForeColor()
        {
            return "";
        }

    }
}
