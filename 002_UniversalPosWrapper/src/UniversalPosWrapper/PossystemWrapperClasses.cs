/*
 * Holds the list and payment data that the POS wrapper reads from XML. Modifiers, open tables and
 * paid tables each fill their fields from attributes in FillFromNode. Each of these three builds
 * its key, its sort key and its display text, and the sort key depends on a static ActualSorting
 * per class. MultiSelectItemListClass bundles selectable items with a cancel option, and
 * PaySettingsClass keeps the current payment choices and raises events when they change.
 * PosDataSortingClass reads name/sortid pairs and writes each sort id into the matching class's
 * static ActualSorting, so sortings must be loaded before sort keys are built if they are to take
 * effect.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
	/// <summary>
	/// A modifier with id, name and price, whose Assigned flag also serves as its selection state
	/// in multi-select lists.
	/// </summary>
	public class ModifierClass : StammdatumBaseClass, IMultiListViewItem
	{
		public int    Id;
		public string Name;
		public long   Price;
		public bool   Assigned;

		public ModifierClass() { }

		public ModifierClass(XmlNode Node)
			: base(Node)
		{

		} // void CopyConstructor

		public ModifierClass(int id, string name, long price, bool assigned)
		{
			Id       = id;
			Name     = name;
			Price    = price;
			Assigned = assigned;
		} // void Constructor

		/// <summary>
		/// Shared by all modifiers, so changing it re-sorts every modifier list.
		/// PosDataSortingClass sets it for the name "modifiers", and it starts at Id.
		/// </summary>
		public static StammdatumBaseClass.PossibleDataSorting ActualSorting = StammdatumBaseClass.PossibleDataSorting.Id;

		/// <summary>
		/// Missing attributes fall back to 0, an empty name and not assigned.
		/// </summary>
		public override void FillFromNode(XmlNode Node)
		{
			Id       = XmlHelper.GetIntAttribute(Node, "id", 0);
			Name     = XmlHelper.GetStringAttribute(Node, "name", "");
			Price    = XmlHelper.GetIntAttribute(Node, "price", 0);
			Assigned = XmlHelper.GetBooleanAttribute(Node, "assigned", false);
		} // void FillFromNode

		public override string GetKeyValue()
		{
			return TConvertClass.IntToString(Id);
		} // string GetKeyValue

		/// <summary>
		/// Price keys are zero-padded to 10 characters so that plain string comparison orders them
		/// by value. For example 250 becomes "0000000250" and sorts before 1200, which becomes
		/// "0000001200". FavouriteState falls through to the same price key, and unknown sortings
		/// use the id.
		/// </summary>
		public override string GetKeyValueBySortCriteria()
		{
			String SortKeyValue;

			switch (ActualSorting)
			{
				case PossibleDataSorting.Id:
					SortKeyValue = TConvertClass.IntToString(Id);
					break;
				case PossibleDataSorting.Name:
					SortKeyValue = GetDisplayString();
					break;
				case PossibleDataSorting.Price:
				case PossibleDataSorting.FavouriteState:
					SortKeyValue = TConvertClass.LongToString(Price);
					SortKeyValue = TConvertClass.FillText(SortKeyValue,
						10,
						'0',
						TConvertClass.FillStyle.FillLeft); // FillLeft
					break;
				default:
					SortKeyValue = TConvertClass.IntToString(Id);
					break;
			} // switch

			return SortKeyValue;
		} // string GetKeyValueBySortCriteria

		/// <summary>
		/// Sets the command and element names stored in StringConstansts for this type; unlike the
		/// table classes, the list command is empty here.
		/// </summary>
		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand = "";
			StringConstansts.ParentNoteTag = "modifiers";
			StringConstansts.ChildNoteTag = "modfier";
			StringConstansts.ChildAlternateNoteTag = "";
		} // void InitStringConstansts

		#region Implementation of IListViewItem

		public int GetId()
		{
			return Id;
		} // int GetId

		public string GetDisplayString()
		{
			return Name;
		} // string GetDisplayString

		/// <summary>
		/// Acts as a factory: it builds a fresh instance from the node and ignores the state of the
		/// object it is called on.
		/// </summary>
		public IListViewItem CreateFromNode(XmlNode SourceNode)
		{
			return new ModifierClass(SourceNode);
		}
		#endregion

		#region Implementation of IMultiListViewItem

		public ColorDefintionClass.PossibleColor GetTextColor() { return ColorDefintionClass.PossibleColor.modifiertext; }

		public ColorDefintionClass.PossibleColor GetBackColor() { return ColorDefintionClass.PossibleColor.modifierback; }

		public PossystemWrapperClass.PossibleItemType GetItemType() { return PossystemWrapperClass.PossibleItemType.Modifier; }

		/// <summary>
		/// Selection in a multi-select list reads and writes Assigned directly, so toggling an item
		/// changes the modifier itself.
		/// </summary>
		public bool GetSelectedState() { return Assigned; }

		public void SetSelectedState(bool value) { Assigned = value; }

		#endregion

		#region Implementation of IListViewItem

		/// <summary>
		/// An empty string means no override colour is given, leaving the text and back colours
		/// from GetTextColor and GetBackColor in effect.
		/// </summary>
		public String OverRuleBackColor() { return ""; } // String OverRuleBackColor

		public String OverRuleForeColor() { return ""; } // String OverRuleForeColor

		#endregion
	} // class ModifierClass

	/// <summary>
	/// Passes a set of selectable items to a multi-select list, together with whether cancelling is
	/// offered.
	/// </summary>
	public class MultiSelectItemListClass
	{
		#region Fields

		/// <summary>
		/// CancelAllowed
		/// </summary>
		private bool m_CancelAllowed = true;

		#endregion
		#region Properties

		/// <summary>
		/// Possible Elements, to display, Lazy Implemented
		/// </summary>
		private List<IMultiListViewItem> m_PossibleElements = null;
		/// <summary>
		/// The getter creates an empty list on first read, so callers never receive null. Setting
		/// null returns the property to that lazy state.
		/// </summary>
		public List<IMultiListViewItem> PossibleElements
		{
			get
			{
				if (m_PossibleElements == null)
				{
					m_PossibleElements = new List<IMultiListViewItem>();
				} // if
				return m_PossibleElements;
			}
			set
			{
				m_PossibleElements = value;
			} // set
		} // possible elements

		public bool CancelAllowed
		{
			get { return m_CancelAllowed; }
			set { m_CancelAllowed = value; }
		} // CancelAllowed
		#endregion
		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public MultiSelectItemListClass()
		{
			// Assigning null only defers creation; the next read of PossibleElements yields a new
			// empty list.
			PossibleElements = null;
			CancelAllowed = true;
		} //  MultiSelectItemListClass

		/// <summary>
		/// Constructor with initialization of all elements.
		/// </summary>
		/// <param name="possiblearticles">The list of possible items</param>
		/// <param name="cancelallowed">yes, if cancel is an option</param>
		public MultiSelectItemListClass(List<IMultiListViewItem> possiblearticles, bool cancelallowed)
		{
			// The caller's list is stored by reference, so later changes to it show up here; null
			// is accepted and becomes an empty list on first read.
			PossibleElements = possiblearticles;
			CancelAllowed    = cancelallowed;
		} // MultiSelectItemListClass

		#endregion
	} // MultiSelectItemListClass

	/// <summary>
	/// An open table/party with its running amount and waiter, loaded through the
	/// "getopentableslist" command.
	/// </summary>
	public class OpenTableClass : StammdatumBaseClass, IListViewItem
	{
		public int TableNumber;
		public int PartyNumber;
		private long AmountLong;
		private String InternalAmountDisplay;
		public String WaiterName;
		public String TableName;
		public int WaiterId;

		public OpenTableClass() { }

		public OpenTableClass(XmlNode Node)
			: base(Node)
		{

		} // void CopyConstructor

		public static StammdatumBaseClass.PossibleDataSorting ActualSorting = StammdatumBaseClass.PossibleDataSorting.Id;

		/// <summary>
		/// Uses the server's display text when one was sent, otherwise formats AmountLong. The
		/// given currency is used, or the euro default when curr is null. When a symbol is wanted
		/// for server text, the currency short name is appended after a space. For example, display
		/// "12,50" with curr null gives "12,50" plus a space and the euro short name.
		/// </summary>
		public String GetAmountDisplay(CurrencyClass curr, bool WithCurrecySymbol)
		{
			String ReturnList;

			if (InternalAmountDisplay == "")
			{
				if (curr == null)
				{
					ReturnList = CurrencyClass.FormatEuroPrice(AmountLong, WithCurrecySymbol);
				}
				else
				{
					ReturnList = curr.FormatPrice(AmountLong, WithCurrecySymbol);
				}
			}
			else
			{
				ReturnList = InternalAmountDisplay;
				if (WithCurrecySymbol)
				{
					if (curr == null)
					{
						ReturnList = ReturnList + " " + CurrencyClass.EuroCurrency.ShortName;
					}
					else
					{
						ReturnList = ReturnList + " " + curr.ShortName;
					}
				}
			}

			return ReturnList;
		} // String GetAmountDisplay

		public override void FillFromNode(XmlNode Node)
		{
			//  Enthalten Attribute:
			//  - tableno:      	Tischnummer
			//	- partyno:          PartyNummer
			//  - amount:        	akt. Umsatz
			//  - display:          Anzeigetext des Umsatzes
			//	- waiterid:         Kellnernummer
			//	- waitername:       Kellnername
			//  - name:             Tischname

			TableNumber       = XmlHelper.GetIntAttribute(Node, "tableno", 0);
			PartyNumber       = XmlHelper.GetIntAttribute(Node, "partyno", 0);
			AmountLong        = XmlHelper.GetIntAttribute(Node, "amount", 0);
			// An empty display attribute makes GetAmountDisplay format the numeric amount itself.
			InternalAmountDisplay = XmlHelper.GetStringAttribute(Node, "display", "");
			WaiterId          = XmlHelper.GetIntAttribute(Node, "waiterid", 0);
			WaiterName        = XmlHelper.GetStringAttribute(Node, "waitername", "");
			TableName         = XmlHelper.GetStringAttribute(Node, "name", "");
		} // void FillFromNode

		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand        = "getopentableslist";
			StringConstansts.ParentNoteTag         = "tables";
			StringConstansts.ChildNoteTag          = "table";
			StringConstansts.ChildAlternateNoteTag = "";
		} // void InitStringConstansts

		public override String ToString()
		{
			return "Table: " + Convert.ToString(TableNumber) + "/" + Convert.ToString(PartyNumber) +
				" Amount:" + Convert.ToString(AmountLong) +
				" WaiterId:" + Convert.ToString(WaiterId) +
				" Waiter:" + WaiterName + "Name:" + TableName;
		} // String ToString

		/// <summary>
		/// Static so the same "table/party" text can be built without an instance: table 12, party
		/// 3 gives "12/3".
		/// </summary>
		public static String TableString(int tablenum, int partynum)
		{
			return TConvertClass.IntToString(tablenum) + "/" + TConvertClass.IntToString(partynum);
		} // String TableString

		public String TableString()
		{
			return TableString(TableNumber,
				PartyNumber);
		} // String TableString

		#region Overrides of StammdatumBaseClass

		public override string GetKeyValue()
		{
			return TConvertClass.IntToString(TableNumber) + "/" + TConvertClass.IntToString(PartyNumber) ;
		} // string GetKeyValue()

		/// <summary>
		/// Only Price pads to 10 digits with leading zeros. TableNumber and every other sorting use
		/// the unpadded "table/party" key.
		/// </summary>
		public override string GetKeyValueBySortCriteria()
		{
			String retval;

			switch (ActualSorting)
			{
				case PossibleDataSorting.TableNumber:
					{
						retval = TConvertClass.IntToString(TableNumber) + "/" + TConvertClass.IntToString(PartyNumber);
					}
					break;
				case PossibleDataSorting.Price:
					{
						retval = TConvertClass.LongToString(AmountLong);
						retval = TConvertClass.FillText(retval,
							10,
							'0',
							TConvertClass.FillStyle.FillLeft); // FillLeft
					}
					break;
				default:
					{
						retval = TConvertClass.IntToString(TableNumber) + "/" + TConvertClass.IntToString(PartyNumber);
					}
					break;
			} // switch

			return retval ;
		} // string GetKeyValueBySortCriteria()

		#endregion

		#region Implementation of IListViewItem

		/// <summary>
		/// Packs table and party into one int: table 12, party 3 gives 12003. Ids stay distinct
		/// only while party numbers are below 1000.
		/// </summary>
		public int GetId()
		{
			return ((TableNumber * 1000) + PartyNumber);
		} // int GetId()

		/// <summary>
		/// Default list text in euros and without a currency symbol.
		/// </summary>
		public string GetDisplayString()
		{
			return GetDisplayString(CurrencyClass.EuroCurrency,
				false);
		} // string GetDisplayString

		/// <summary>
		/// Line one is the table string, five spaces, then the amount. An optional second line
		/// holds the table name when it is not empty, and the last line reads
		/// "waitername(waiterid)". For example: "12/3     12,50", then "Terrace", then "Anna(4)".
		/// </summary>
		public string GetDisplayString(CurrencyClass curr,
			bool WithCurrencySymbol)
		{
			String  DispList;

			DispList = TableString() + "     "
				+ GetAmountDisplay(curr,
				WithCurrencySymbol);
			if (TableName.Length > 0)
			{
				DispList = DispList + "\n" + TableName;
			}
			DispList = DispList + "\n" + WaiterName + "(" + TConvertClass.IntToString(WaiterId) + ")";
			return DispList;
		} // string GetDisplayString

		public IListViewItem CreateFromNode(XmlNode SourceNode)
		{
			return new OpenTableClass(SourceNode);
		}

		public ColorDefintionClass.PossibleColor GetBackColor()
		{
			return ColorDefintionClass.PossibleColor.opentableback;
		}
		public ColorDefintionClass.PossibleColor GetTextColor()
		{
			return ColorDefintionClass.PossibleColor.opentabletext;
		}

		public PossystemWrapperClass.PossibleItemType GetItemType()
		{
			return PossystemWrapperClass.PossibleItemType.OpenTable;
		} // PossystemWrapperClass.PossibleItemType GetItemType()

		public String OverRuleBackColor() { return ""; } // String OverRuleBackColor

		public String OverRuleForeColor() { return ""; } // String OverRuleForeColor
		#endregion

	} // class OpenTableClass

	/// <summary>
	/// A paid, archived bill loaded through "getpaidtableslist"; its archive id is both its key and
	/// its list id.
	/// </summary>
	public class PaidTableClass : StammdatumBaseClass, IListViewItem
	{
		public int TableNumber;
		public int PartyNumber;
		public long AmountLong;
		public int BillNumber;
		public int ArchiveId;
		public DateTime Datum;
		public String Settlement;

		public PaidTableClass() { }

		public PaidTableClass(XmlNode Node)
			: base(Node)
		{

		} // void CopyConstructor

		public static StammdatumBaseClass.PossibleDataSorting ActualSorting = StammdatumBaseClass.PossibleDataSorting.Id;

		public override void FillFromNode(XmlNode Node)
		{
			//  Enthalten Attribute:
			//  - tableno:      	Tischnummer
			//	- partyno:          PartyNummer
			//  - amount:        	akt. Umsatz
			//	- billno:			aktuelle Rechnungsnummer
			//  - archiveid:		Archivierungsnummer
			//  - date:             "dd.mm.yyyy HH:MM:SS"
			//	- settlement:       textual name for settlement

			TableNumber = XmlHelper.GetIntAttribute(Node,
				"tableno",
				0); // int TableNumber
			
			PartyNumber = XmlHelper.GetIntAttribute(Node,
				"partyno",
				0); // int PartyNumber

			AmountLong = XmlHelper.GetIntAttribute(Node,
				"amount",
				0); // long AmountLong

			BillNumber = XmlHelper.GetIntAttribute(Node,
				"billno",
				0); // int BillNumber

			ArchiveId = XmlHelper.GetIntAttribute(Node,
				"archiveid",
				0); // int ArchiveId

			String DateStr = XmlHelper.GetStringAttribute(Node,
				"date",
				""); // String DateStr

			// The date text is turned into a DateTime by TConvertClass.StringToDateTime, and the
			// German comment above gives its expected layout.
			Datum = TConvertClass.StringToDateTime(DateStr); // Datum

			Settlement = XmlHelper.GetStringAttribute(Node,
				"settlement",
				""); // String Settlement

		} // FillFromNode

		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand        = "getpaidtableslist";
			StringConstansts.ParentNoteTag         = "tables";
			StringConstansts.ChildNoteTag          = "table";
			StringConstansts.ChildAlternateNoteTag =  "";
		} // void InitStringConstansts

		public override String ToString()
		{
			return "Table: " + Convert.ToString(TableNumber) + "/" + Convert.ToString(PartyNumber) +
				" Amount:" + Convert.ToString(AmountLong) +
				" Billnumber:" + Convert.ToString(BillNumber) +
				" ArchiveId:" + Convert.ToString(ArchiveId) +
				"Datum:" + TConvertClass.DateTimeToDisplayString(Datum) +
				"Abrechnungsart:" + Settlement;
		} // String ToString

		#region Overrides of StammdatumBaseClass

		public override string GetKeyValue()
		{
			return TConvertClass.IntToString(ArchiveId) ;
		} // string GetKeyValue()

		/// <summary>
		/// BillNumber and the default case subtract from Int32.MaxValue so that higher numbers come
		/// first. Bill 7 gives 2147483640, which sorts before bill 5 at 2147483642. ByDate counts
		/// the seconds left until 1 January 2040 as at least nine digits, so newer bills get
		/// smaller keys. A bill one day before that date gives "000086400". TableNumber uses
		/// "table.party" unpadded.
		/// </summary>
		public override string GetKeyValueBySortCriteria()
		{
			String retval;

			switch (ActualSorting)
			{
				case PossibleDataSorting.BillNumber:
					retval = TConvertClass.IntToString(Int32.MaxValue - BillNumber) ;
					break;
				case PossibleDataSorting.ByDate:
					retval = (Jahr2040 - Datum).TotalSeconds.ToString("000000000");
					break;
				case PossibleDataSorting.TableNumber:
					retval = TConvertClass.IntToString(TableNumber) + "." + TConvertClass.IntToString(PartyNumber);
					break;
				default:
					retval = TConvertClass.IntToString(Int32.MaxValue - ArchiveId);
					break;
			} // switch

			return retval;
		} // string GetKeyValueBySortCriteria()

		#endregion

		#region Implementation of IListViewItem

		public int GetId()
		{
			return ArchiveId;
		} // int GetId


		/// <summary>
		/// Three lines: bill number and table/party with the table right-aligned to 5 places, then
		/// date and time, then the euro amount right-aligned to 10 characters followed by the
		/// settlement name.
		/// </summary>
		public string GetDisplayString()
		{
			String DisplayString;
			DisplayString = "# " + TConvertClass.FillNumber(BillNumber, 10) + 
				", " + TConvertClass.FillText(TConvertClass.IntToString(TableNumber), 5, ' ', TConvertClass.FillStyle.FillLeft) + "/" + TConvertClass.IntToString(PartyNumber) + "\n";

			DisplayString = DisplayString + TConvertClass.DateToDisplayString(Datum) + ", " + TConvertClass.TimeToDisplayString(Datum) + "\n";
			DisplayString = DisplayString + TConvertClass.FillText(CurrencyClass.FormatEuroPrice(AmountLong),
				10,
				' ',
				TConvertClass.FillStyle.FillLeft) + " " + Settlement;

			return DisplayString;
		} // string GetDisplayString

		public IListViewItem CreateFromNode(XmlNode SourceNode)
		{
			return new PaidTableClass(SourceNode);
		}

		public ColorDefintionClass.PossibleColor GetBackColor()
		{
			return ColorDefintionClass.PossibleColor.archivedtableback;
		}

		public ColorDefintionClass.PossibleColor GetTextColor()
		{
			return ColorDefintionClass.PossibleColor.archivedtabletext;
		}

		public PossystemWrapperClass.PossibleItemType GetItemType() { return PossystemWrapperClass.PossibleItemType.PaidTable; } // PossystemWrapperClass.PossibleItemType GetItemType()

		public String OverRuleBackColor() { return ""; } // String OverRuleBackColor

		public String OverRuleForeColor() { return ""; } // String OverRuleForeColor

		#endregion

		#region privates & private functions
		/// <summary>
		/// Fixed reference point for the ByDate sort key; the key counts the seconds from Datum up
		/// to this date.
		/// </summary>
		private static readonly DateTime Jahr2040 = new DateTime(2040, 1, 1);

		#endregion

	} // class PaidTableClass

	/// <summary>
	/// Current payment choices (pay form, take-away, bill printing, Bewirtung, tip and given
	/// amount) plus the default values they reset to.
	/// </summary>
	public class PaySettingsClass
	{
		#region Events
		/// <summary>
		/// Each live-value setter raises its event with the new value, even when the value is
		/// unchanged; the Default properties raise no events.
		/// </summary>
		public delegate void PayformIdChangedEventHandler(int PayformId);

		public event PayformIdChangedEventHandler PayformIdChanged;
		public delegate void TakeAwayChangedEventHandler(bool TakeAway);

		public event TakeAwayChangedEventHandler TakeAwayChanged;
		public delegate void PrintBillChangedEventHandler(bool PrintBill);

		public event PrintBillChangedEventHandler PrintBillChanged;

		public delegate void BewirtungChangedEventHandler(bool Bewirtung);

		public event BewirtungChangedEventHandler BewirtungChanged;

		public delegate void TipAmountChangedEventHandler(String TipAmount);

		public event TipAmountChangedEventHandler TipAmountChanged;

		public delegate void GivenAmountChangedEventHandler(String GivenAmount);

		public event GivenAmountChangedEventHandler GivenAmountChanged;

		#endregion
		#region Field Properties

		/// <summary>
		/// The starting values match the defaults below, so a new instance is already in its reset
		/// state.
		/// </summary>
		private int m_PayformId = 1;

		private bool m_TakeAway = false;

		private bool m_PrintBill = true;

		private bool m_Bewirtung = false;

		private int m_DefaultPayformId = 1;

		private bool m_DefaultTakeAway = false;

		private bool m_DefaultPrintBill = true;

		private bool m_DefaultBewirtung = false;

		/// <summary>
		/// Tip and given amount are kept as text and have no default; ResetToDefault clears them to
		/// empty strings.
		/// </summary>
		private String m_TipAmount = "";

		private String m_GivenAmount = "";

		#endregion
		#region Methods

		/// <summary>
		/// Restores only the default values to their built-in settings; call ResetToDefault
		/// afterwards to apply them to the current values.
		/// </summary>
		public void InitDefaultValues()
		{
			DefaultPayformId = 1;
			DefaultTakeAway = false;
			DefaultPrintBill = true;
			DefaultBewirtung = false;
		} // void InitDefaultValues

		/// <summary>
		/// Copies the defaults into the live values and clears both amounts. This raises six change
		/// events in the order PayformId, TakeAway, PrintBill, Bewirtung, TipAmount, GivenAmount.
		/// </summary>
		public void ResetToDefault()
		{
			PayformId = DefaultPayformId;
			TakeAway = DefaultTakeAway;
			PrintBill = DefaultPrintBill;
			Bewirtung = DefaultBewirtung;
			TipAmount = "";
			GivenAmount = "";
		} // void ResetToDefault

		#endregion
		#region Properties

		public int PayformId
		{
			get { return m_PayformId; }
			set 
			{
				// The field is set before the event fires, so handlers that read PayformId already
				// see the new value. The null check skips raising the event when no handler is
				// attached.
				m_PayformId = value;
				if (PayformIdChanged != null)
				{
					PayformIdChanged(value);
				} // if
			} // set
		} // PayformId

		public bool TakeAway
		{
			get { return m_TakeAway; }
			set 
			{ 
				m_TakeAway = value;
				if (TakeAwayChanged != null)
				{
					TakeAwayChanged(value);
				} // if
			} // set
		} // TakeAway

		public bool Bewirtung
		{
			get { return m_Bewirtung; }
			set
			{
				m_Bewirtung = value;
				if (BewirtungChanged != null)
				{
					BewirtungChanged(value);
				} // if
			} // set
		} // Bewirtung
		public bool PrintBill
		{
			get { return m_PrintBill; }
			set 
			{ 
				m_PrintBill = value;
				if (PrintBillChanged != null)
				{
					PrintBillChanged(value);
				} // if
			} // set
		} // PrintBill

		public int DefaultPayformId
		{
			get { return m_DefaultPayformId; }
			set { m_DefaultPayformId = value; }
		} // DefaultPayformId 

		public bool DefaultTakeAway
		{
			get { return m_DefaultTakeAway; }
			set { m_DefaultTakeAway = value; }
		} // DefaultTakeAway

		public bool DefaultBewirtung
		{
			get { return m_DefaultBewirtung; }
			set { m_DefaultBewirtung = value; }
		} // DefaultBewirtung

		public bool DefaultPrintBill
		{
			get { return m_DefaultPrintBill; }
			set { m_DefaultPrintBill = value; }
		} // DefaultPrintBill

		public String TipAmount
		{
			get { return m_TipAmount; }
			set
			{
				m_TipAmount = value;
				if (TipAmountChanged != null)
				{
					TipAmountChanged(value);
				} // if
			} // set
		} // TipAmount

		public String GivenAmount
		{
			get { return m_GivenAmount; }
			set
			{
				m_GivenAmount = value;
				if (GivenAmountChanged != null)
				{
					GivenAmountChanged(value);
				} // if
			} // set
		} // GivenAmount

		#endregion
	} // PaySettingsClass

	/// <summary>
	/// Serialized by MessagePack with integer keys 1 and 2; the private SortId is included through
	/// its Key attribute.
	/// </summary>
	[MessagePack.MessagePackObject(false)]
	public class PosDataSortingClass : StammdatumBaseClass
	{

		[MessagePack.Key(1)] public String Name;
		[MessagePack.Key(2)] private StammdatumBaseClass.PossibleDataSorting SortId;

		public PosDataSortingClass() { }

		public PosDataSortingClass(XmlNode Node) : base(Node) { }

		/// <summary>
		/// Applies the sorting to the target class at once, so just creating one of these changes
		/// global sort order.
		/// </summary>
		public PosDataSortingClass(String name, StammdatumBaseClass.PossibleDataSorting sortid)
		{
			Name = name;
			SortId = sortid;
			SetDataSortingKeys();
		} // void Constructor

		public override void FillFromNode(XmlNode Node)
		{
			Name = XmlHelper.GetStringAttribute(Node, "name", "");
			// The integer is cast to the enum without checking, so an undefined number is kept as
			// is; a missing attribute gives 0.
			SortId = (StammdatumBaseClass.PossibleDataSorting)(XmlHelper.GetIntAttribute(Node, "sortid", 0));

			SetDataSortingKeys();
		} // FillFromNode

		/// <summary>
		/// Writes SortId into the static ActualSorting of the class named by Name, which affects
		/// every instance of that class. Unknown names are ignored. If the same name is loaded
		/// twice, the last one wins.
		/// </summary>
		private void SetDataSortingKeys()
		{
			switch (Name)
			{
				case "tares":
					TareClass.ActualSorting = SortId;
					break;
				case "clients":
					ClientClass.ActualSorting = SortId;
					break;
				case "hotkeys":
					HotkeyClass.ActualSorting = SortId;
					break;
				case "waiters":
					WaiterClass.ActualSorting = SortId;
					break;
				case "archives":
					PaidTableClass.ActualSorting = SortId;
					break;
				case "families":
					FamilyClass.ActualSorting = SortId;
					break;
				case "articles":
					ArticleClass.ActualSorting = SortId;
					break;
				case "payforms":
					SettlementClass.ActualSorting = SortId;
					break;
				case "discounts":
					DiscountClass.ActualSorting = SortId;
					break;
				case "famgroups":
					FamilyGroupClass.ActualSorting = SortId;
					break;
				case "modifiers":
					ModifierClass.ActualSorting = SortId;
					break;
				case "currencies":
					CurrencyClass.ActualSorting = SortId;
					break;
				case "prnconfigs":
					PrinterConfigurationClass.ActualSorting = SortId;
					break;
				case "hotclients":
					HotelGuestClass.ActualSorting = SortId;
					break;
				case "opentables":
					OpenTableClass.ActualSorting = SortId;
					break;
				case "sumbatches":
					BatchReportClass.ActualSorting = SortId;
					break;
				case "departments":
					DepartmentClass.ActualSorting = SortId;
					break;
				case "pricelevels":
					PriceLevelClass.ActualSorting = SortId;
					break;
				case "prncontrols":
					CourseControlClass.ActualSorting = SortId;
					break;
			} // switch

		} // void SetDataSortingKeys

		public override void InitStringConstansts()
		{
			StringConstansts.GetListCommand = "getposdatasortings";
			StringConstansts.ParentNoteTag = "posdatasortings";
			StringConstansts.ChildNoteTag = "sorting";
			StringConstansts.ChildAlternateNoteTag = "";
		} // void InitStringConstansts

		public override String ToString()
		{
			return "Name:" + Name + "SortId:" + SortId.ToString();
		} // String ToString

		#region Overrides of StammdatumBaseClass

		public override string GetKeyValue()
		{
			return Name;
		} // string GetKeyValue()

		/// <summary>
		/// Sortings themselves always order by name, whatever sorting is configured.
		/// </summary>
		public override string GetKeyValueBySortCriteria()
		{
			return Name;
		} // string GetKeyValueBySortCriteria()

		#endregion

	} // class PosDataSortingClass
} // namespace UniversalPosWrapper
