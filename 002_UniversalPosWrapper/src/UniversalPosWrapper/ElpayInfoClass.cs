/*
 * Carries card input for a payment: either a manually typed card number with expiry, or magnetic
 * track data, plus a payform id and a text. It is filled from XML attributes or constructor
 * arguments and shown in list views through IListViewItem, with fixed colors and item type.
 */
using System;
using TCoreLib;
using UniversalPosReloaded;
using System.Xml;

namespace UniversalPosWrapper
{
    [Serializable]
    public class ElpayInfoClass : StammdatumBaseClass, IListViewItem
    {

        public int Id = 1;
        public string Text = "";
        public bool ManualInputMode = false;
        public string ManualCardNumber = "";
        /// <summary>
        /// The expiry defaults to month 1 of year 2000 when none is given.
        /// </summary>
        public int ExpireYear = 2000;
        public int ExpireMonth = 1;
        public string Track1 = "";
        public string Track2 = "";
        public string Track3 = "";
        public int PayformId = 0;
        /// <summary>
        /// Set neither by the constructors nor by FillFromNode, so only outside assignment changes
        /// it.
        /// </summary>
        public string ProviderMode = "";  

        public ElpayInfoClass()
        {
        }

        public ElpayInfoClass(XmlNode Node) : base(Node)
        {
        }

        public ElpayInfoClass(int id, bool manualinputmode, string text, string manualcardnumber, int expireyear, int expiremonth, string track1, string track2, string track3, int payformid)
        {
            Id = id;
            ManualInputMode = manualinputmode;
            Text = text;
            ManualCardNumber = manualcardnumber;
            ExpireYear = expireyear;
            ExpireMonth = expiremonth;
            Track1 = track1;
            Track2 = track2;
            Track3 = track3;
            PayformId = payformid;
        }


        #region StammdatumBase
        /// <summary>
        /// Each attribute falls back to the field's current value, so missing attributes keep
        /// earlier values instead of being reset. The "manualinput" attribute fills
        /// ManualInputMode.
        /// </summary>
        public override void FillFromNode(XmlNode Node)
        {
            Id = XmlHelper.GetIntAttribute(Node, "id", Id);
            ManualInputMode = XmlHelper.GetBooleanAttribute(Node, "manualinput", ManualInputMode);
            Text = XmlHelper.GetStringAttribute(Node, "text", Text);
            ManualCardNumber = XmlHelper.GetStringAttribute(Node, "manualcardnumber", ManualCardNumber);
            ExpireYear = XmlHelper.GetIntAttribute(Node, "expireyear", ExpireYear);
            ExpireMonth = XmlHelper.GetIntAttribute(Node, "expiremonth", ExpireMonth);
            Track1 = XmlHelper.GetStringAttribute(Node, "track1", Track1);
            Track2 = XmlHelper.GetStringAttribute(Node, "track2", Track2);
            Track3 = XmlHelper.GetStringAttribute(Node, "track3", Track3);
            PayformId = XmlHelper.GetIntAttribute(Node, "payformid", PayformId);
        }

        public override void InitStringConstansts()
        {
            StringConstansts.GetListCommand = "";
            StringConstansts.ParentNoteTag = "parameters";
            StringConstansts.ChildNoteTag = "parameters";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        /// <summary>
        /// In manual mode the card number and expiry appear as month/year; otherwise the three
        /// tracks appear between '&gt;' and '&lt;'. Some labels have no separating space.
        /// </summary>
        public override string ToString()
        {
            if (ManualInputMode)
            {
                return "ID: " + Convert.ToString(Id) + "Text:" + Text + "ManualCardNumber" + ManualCardNumber + "Expire:" + TConvertClass.IntToString(ExpireMonth) + "/" + TConvertClass.IntToString(ExpireYear) + " PayformId:" + TConvertClass.IntToString(PayformId);
            }
            else
            {

                return "ID: " + Convert.ToString(Id) + "Text:" + Text + "Track1:>" + Track1 + "< Spur2:>" + Track2 + "< Spur3:>" + Track3 + "< PayformId:" + TConvertClass.IntToString(PayformId);

            }
        }
        #endregion

        #region IListViewItem
        public int GetId()
        {
            return Id;
        }

        public string GetDisplayString()
        {
            // The Id is formatted as five digits with leading zeros, followed directly by the
            // text: Id 42 with "Visa" gives "00042Visa".
            return Id.ToString("00000") + Text;
        }


        /// <summary>
        /// Returns a new instance built from the node; this one is unchanged.
        /// </summary>
        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return new ElpayInfoClass(SourceNode);
        }
        #endregion

        public override String GetKeyValue()
        {
            return TCoreLib.TConvertClass.IntToString(Id);
        }

        // ***  Sortierung 
        public static PossibleDataSorting ActualSorting = PossibleDataSorting.Id;
        /// <summary>
        /// The key is always the Id; ActualSorting is not consulted.
        /// </summary>
        public override string GetKeyValueBySortCriteria()
        {
            return TCoreLib.TConvertClass.IntToString(Id);
        }

        // ***  ListenFunktionalität  
        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.elpayinfoback;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.elpayinfotext;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.ElpayInfo;
        }

        /// <summary>
        /// Both overrides return an empty string, leaving the fixed colors above as the only color
        /// data.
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
