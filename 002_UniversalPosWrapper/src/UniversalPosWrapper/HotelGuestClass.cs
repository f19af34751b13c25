/*
 * Holds a hotel guest record for selection in a list view. FillFromNode reads the identity fields
 * (id, names, room, card numbers) from the guest node's own attributes, and the account, address,
 * stay and pricing details from its first child node. The id is kept as a string: GetId derives a
 * number by stripping non-digits, while the key and the Id sort key use the raw string. The static
 * ActualSorting, shared by all guests, chooses between sorting by id or by name.
 */
using System;
using TCoreLib;
using System.Xml;

namespace UniversalPosWrapper
{
	public class HotelGuestClass : UniversalPosReloaded.StammdatumBaseClass, IListViewItem
	{

		/// <summary>
		/// Every field starts as an empty string, so a guest parsed from a node without a detail
		/// child still has non-null values.
		/// </summary>
		public string      IdString                    = "";
		public string      PreName                     = "";
		public string      Name                        = "";
		public string      Room                        = "";
		public string      CardNumber                  = "";
		public string      MpeNumber                   = "";
		public string      Account                     = "";
		public string      Address                     = "";
		public string      Company                     = "";
		public string      Group                       = "";
		public string      FlightNo                    = "";
		public string      Remarks                     = "";
		public string      Arrival                     = "";
		public string      Depart                      = "";
		public string      Catering                    = "";
		public string      PriceTyp                    = "";
		public string      Amount                      = "";

		public HotelGuestClass()
			: base()
		{

		}

		public HotelGuestClass(XmlNode Node)
			: base(Node)
		{
			/* base invokes FillFromNode() */
		}


		public HotelGuestClass(int id, string idstring, string prename, string name, string room, string cardnumber, string mpenumber, string account, string address, string company, string group, string flightno, string remarks, string arrival, string depart, string catering, string pricetype, string amount)
		{
			IdString        = idstring;
			PreName         = prename;
			Name            = name;
			Room            = room;
			CardNumber      = cardnumber;
			MpeNumber       = mpenumber;
			Account         = account;
			Address         = address;
			Company         = company;
			Group           = group;
			FlightNo        = flightno;
			Remarks         = remarks;
			Arrival         = arrival;
			Depart          = depart;
			Catering        = catering;
			PriceTyp        = pricetype;
			Amount          = amount;
		}


		public override void FillFromNode(XmlNode Node)
		{
			XmlNode Act;


			IdString        = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "id", "");
			PreName         = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "prename", "");
			Name            = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "name", "");
			Room            = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "room", "");
			CardNumber      = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "cardnumber", "");
			MpeNumber       = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "mpenumber", "");
			// The detail attributes live on the first child node, not on the guest node itself.
			Act             = Node.FirstChild;

			// Without a child node the detail fields keep their current values, which for a
			// freshly constructed guest are the empty initializers.
			if (Act != null)
			{
				Account     = UniversalPosReloaded.XmlHelper.GetStringAttribute(Act, "account", "");
				Address     = UniversalPosReloaded.XmlHelper.GetStringAttribute(Act, "address", "");
				Company     = UniversalPosReloaded.XmlHelper.GetStringAttribute(Act, "company", "");
				Group       = UniversalPosReloaded.XmlHelper.GetStringAttribute(Act, "group", "");
				// Amount stays a string; no numeric parsing happens here.
				Amount      = UniversalPosReloaded.XmlHelper.GetStringAttribute(Act, "amount", "");
				FlightNo    = UniversalPosReloaded.XmlHelper.GetStringAttribute(Act, "flightno", "");
				Remarks     = UniversalPosReloaded.XmlHelper.GetStringAttribute(Act, "remarks", "");
				Arrival     = UniversalPosReloaded.XmlHelper.GetStringAttribute(Act, "arrival", "");
				Depart      = UniversalPosReloaded.XmlHelper.GetStringAttribute(Act, "depart", "");
				Catering    = UniversalPosReloaded.XmlHelper.GetStringAttribute(Act, "catering", "");
				// The attribute is read as "pricetyp", the same spelling as the field.
				PriceTyp    = UniversalPosReloaded.XmlHelper.GetStringAttribute(Act, "pricetyp", "");
			}
		}


		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand = "";
			StringConstansts.ParentNoteTag = "hotelguests";
			StringConstansts.ChildNoteTag = "hotelguest";
			StringConstansts.ChildAlternateNoteTag = "";
		}

		public override string ToString()
		{
			return "IdString :" + IdString + " Room: " + Room + " PreName:" + PreName + " Name:" + Name + " CardNumber:" + CardNumber + " MpeNumber" + MpeNumber;
		}

		private string RemoveNotNumericCharacters(string input)
		{
			string	Result = "";
			int		i;
			char	c;

			// Keeps only the digits 0 to 9 in their order, e.g. "R-12a3" yields "123"; a string
			// without digits yields an empty string.
			for (i = 0; i <= input.Length - 1; i++)
			{
				c = input[i];
				if ((c >= '0') && (c <= '9'))
					Result = Result + c.ToString();
			}

			return Result;
		}


		/************************* PosSystem-Functions **************************/

		public int GetId()
		{
			int Result;
			// The result of TryParse is ignored: when no digits remain or they exceed the int
			// range, Result is 0, e.g. "" or "99999999999" give 0, while "G-0042" gives 42.
			int.TryParse(RemoveNotNumericCharacters(IdString), out Result);
			return Result;
		}


		public string GetDisplayString()
		{
			// The format is room, space, name, comma, prename, e.g. room "112", name "A" and
			// prename "B" give "112 A,B".
			return Room + " " + Name + "," + PreName;
		}


		/************************** IListViewItem Members **************************/

		public IListViewItem CreateFromNode(XmlNode SourceNode)
		{
			return new HotelGuestClass(SourceNode);
		}



		/************************* HotelGuestData - Functions **************************/

		public static UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting ActualSorting = UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Id;

		public override string GetKeyValue()
		{
			return IdString;
		}
		public override string GetKeyValueBySortCriteria()
		{
			string SortKey = "";

			// Only Id and Name are handled; Prio, Plu and any other criterion fall through to the
			// raw id string.
			switch (ActualSorting)
			{
				case UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Id:
					SortKey = IdString;
					break;
				case UniversalPosReloaded.StammdatumBaseClass.PossibleDataSorting.Name:
					// Name comes before PreName in the key, so guests are ordered by Name first.
					SortKey = Name + " " + PreName;
					break;
				default:
					SortKey = IdString;
					break;
			}
			return SortKey;
		}

		public ColorDefintionClass.PossibleColor GetBackColor()
		{
			return ColorDefintionClass.PossibleColor.hotelguestback;
		}
		public ColorDefintionClass.PossibleColor GetTextColor()
		{
			return ColorDefintionClass.PossibleColor.hotelguesttext;
		}

		public PossystemWrapperClass.PossibleItemType GetItemType()
		{
			return PossystemWrapperClass.PossibleItemType.HotelGuest;
		}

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
