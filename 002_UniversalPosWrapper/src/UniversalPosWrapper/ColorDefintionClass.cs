/*
 * Defines a named colour entry made of an id string, a TColor value and a reference string, read
 * from a "color" element in a "colorlist" or from the three-string constructor. The PossibleColor
 * enum names the colour slots that list items such as clients, currencies and departments report
 * through GetBackColor and GetTextColor. Static helpers build common TColor values, and Black is
 * the fallback argument whenever a colour is parsed, whether from a string or from a node
 * attribute. The id is the key for lookup and sorting.
 */
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class ColorDefintionClass : StammdatumBaseClass
    {
        /// <summary>
        /// These component strings match the TColor values built by Grey and White.
        /// </summary>
        public static string GreyString = "128,128,128";

        public static string WhiteString = "255,255,255";

        /// <summary>
        /// Members mostly come in back/text pairs, but not always in the same order: currencytext
        /// 13 comes before currencyback 14, and the split entries 75 to 78 form no pair. The
        /// explicit numbers fix each member's integer value, so a new member must not shift the
        /// existing ones.
        /// </summary>
        public enum PossibleColor
        {
            undefined = 0,
            articleback = 1,
            articletext = 2,
            orderback = 3,
            ordertext = 4,
            oldorderback = 5,
            oldordertext = 6,
            hintback = 7,
            hinttext = 8,
            oldhintback = 9,
            oldhinttext = 10,
            hotkeyback = 11,
            hotkeytext = 12,
            currencytext = 13,
            currencyback = 14,
            selectitemback = 15,
            selectitemtext = 16,
            costcentertext = 17,
            costcenterback = 18,
            clientback = 19,
            clienttext = 20,
            coursecontrolback = 21,
            coursecontroltext = 22,
            newcoursecontrolback = 23,
            newcoursecontroltext = 24,
            oldcoursecontrolback = 25,
            oldcoursecontroltext = 26,
            waitercallmessageback = 27,
            waitercallmessagetext = 28,
            waitercallmessagebodylineback = 29,
            waitercallmessagebodylinetext = 30,
            departmentback = 31,
            departmenttext = 32,
            familyback = 33,
            familytext = 34,
            taxentryback = 35,
            taxentrytext = 36,
            famgroupback = 37,
            famgrouptext = 38,
            hotelguestback = 39,
            hotelguesttext = 40,
            paymentback = 41,
            paymenttext = 42,
            themeentryback = 43,
            themeentrytext = 44,
            newpaymentback = 45,
            newpaymenttext = 46,
            oldpaymentback = 47,
            oldpaymenttext = 48,
            epayspoolerdeviceback = 49,
            epayspoolerdevicetext = 50,
            printerconfigurationback = 51,
            printerconfigurationtext = 52,
            waiterback = 53,
            waitertext = 54,
            tableback = 55,
            tabletext = 56,
            headerback = 57,
            headertext = 58,
            helptexttext = 59,
            helptextback = 60,
            oldheaderback = 61,
            oldheadertext = 62,
            opentableback = 63,
            opentabletext = 64,
            archivedtableback = 65,
            archivedtabletext = 66,
            taretext = 67,
            tareback = 68,
            elpayinfoback = 69,
            elpayinfotext = 70,
            roomlayoutback = 71,
            roomlayouttext = 72,
            articlefavoriteback = 73,
            articlefavoritetext = 74,
            splitorg = 75,
            split = 76,
            splittext = 77,
            splitmixed = 78,
            batchreporttext = 79,
            batchreportback = 80,
            walkreporttext = 81,
            walkreportback = 82,
            walkreportconfigurationtext = 83,
            walkreportconfigurationback = 84,
            walkreporttexttext = 85,
            walkreporttextback = 86,
            textelementtext = 87,
            textelementback = 88,
            textmoduleback = 89,
            textmoduletext = 90,
            discountback = 91,
            discounttext = 92,
            modifierback = 93,
            modifiertext = 94,
            menucardrestrictiontext = 95,
            menucardrestrictionback = 96,
            voidtext = 97,
            voidback = 98,
            oldvoidtext = 99,
            oldvoidback = 100,
            contextmenuback = 101,
            contextmenutext = 102,
            programfunctionback = 103,
            programfunctiontext = 104,
            tablepointtableback = 105,
            tablepointtabletext = 106,
            tablepointback = 107,
            tablepointtext = 108,
            pricelevelback = 109,
            priceleveltext = 110
        }

		private const string DefaultReference = "";

		public string Id;

		public TColor ColorValue;

		private string m_Reference = "";

		/// <summary>
		/// A plain wrapper around m_Reference; the setter stores whatever it is given, including
		/// null.
		/// </summary>
		public string Reference
		{
			get
			{
				return m_Reference;
			}
			set
			{
				m_Reference = value;
			}
		}

		public static TColor DarkGrey()
		{
			return new TColor(64, 64, 64);
		}

		public static TColor Grey()
		{
			return new TColor(128, 128, 128);
		}

		public static TColor White()
		{
			// byte.MaxValue is 255, so White yields 255,255,255.
			return new TColor(byte.MaxValue, byte.MaxValue, byte.MaxValue);
		}

		public static TColor Black()
		{
			return new TColor(0, 0, 0);
		}

		public static TColor Red()
		{
			return new TColor(byte.MaxValue, 0, 0);
		}

		public static TColor Green()
		{
			return new TColor(0, byte.MaxValue, 0);
		}

		public static TColor Blue()
		{
			return new TColor(0, 0, byte.MaxValue);
		}

		public ColorDefintionClass()
		{
		}

		public ColorDefintionClass(string id, string colorvalue, string colorreference)
		{
			Id = id;
			// The string is parsed by TConvertClass.StringToColor with Black as its fallback
			// argument; which formats it accepts is decided there.
			ColorValue = TConvertClass.StringToColor(colorvalue, Black());
			Reference = colorreference;
		}

		public ColorDefintionClass(XmlNode Node)
			: base(Node)
		{
			// FillFromNode is called explicitly after the base constructor, so id, color and
			// reference hold the node's values when this constructor returns.
			FillFromNode(Node);
		}

		public override void FillFromNode(XmlNode Node)
		{
			Id = XmlHelper.GetStringAttribute(Node, "id", "");
			// Unlike the two string reads, the colour attribute is converted to a TColor, with
			// Black as the third argument.
			ColorValue = XmlHelper.GetColorAttribute(Node, "color", Black());
			Reference = XmlHelper.GetStringAttribute(Node, "reference", "");
		}

		/// <summary>
		/// Only the three tag constants are set here; GetListCommand is left as it is, unlike in
		/// the sibling classes.
		/// </summary>
		public override void InitStringConstansts()
		{
			StringConstansts.ParentNoteTag = "colorlist";
			StringConstansts.ChildNoteTag = "color";
			StringConstansts.ChildAlternateNoteTag = "";
		}

		public override string GetKeyValue()
		{
			return Id;
		}

		public override string GetKeyValueBySortCriteria()
		{
			return Id;
		}
	}
}
