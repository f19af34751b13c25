/*
 * Holds every named GUI value as text in one lazily created dictionary of GuiStringValueClass
 * entries, and wraps it in typed getters and setters that convert through TConvertClass and fall
 * back to per-key defaults while a key is unset. Listeners attach with RegisterValue,
 * RegisterStateHandler or RegisterList, and every later SetValue on that key assigns the entry's
 * Value, which the entry's handlers follow. State categories are stored under a "category_" prefix
 * and are accepted only when the engine's state cache knows the category/state pair, while lists
 * use an "internallist_" prefix. Payment presets live in a lazily built PaySettingsClass whose
 * change events copy values back into the dictionary, and they are read from and written to
 * per-waiter XML files. Text templates can pull any value out by key through
 * ReplaceGuiVarsInString.
 */
using System;
using NLog;
using System.Collections.Generic;
using System.Xml;

using OsIndependentGuiLib;
using TCoreLib;
using UniversalPosWrapper;
using UniversalPosReloaded;

using System.Linq;



namespace OsIndependentGuiLib
{
	/// <summary>
	/// Keys are compared exactly, so callers and templates must use the constants below rather than
	/// retyped text; one instance owns all values, and its dictionary is shared by every getter,
	/// setter and registration.
	/// </summary>
	public class GuiStringCollectionClass
	{
		/// <summary>
		/// Each constant is the key under which a value lives in the dictionary and also the name a
		/// template puts between delimiters in ReplaceGuiVarsInString, so renaming one silently
		/// breaks templates and handlers registered under the old text.
		/// </summary>
		public const string TableString = "table" ;
		public const string PartyString = "party" ;
		public const string LastSplitTableString = "lastsplittable" ;
		public const string LastSplitPartyString = "lastsplitparty" ;
		public const string DestTableString = "desttable" ;
		public const string DestPartyString = "destparty" ;
		/// <summary>
		/// Amounts are kept twice: the long key holds the raw number and the plain key the text
		/// from the POS system's FormatPrice, and the matching setter always writes both.
		/// </summary>
		public const string AmountString = "amount" ;
		public const string AmountLongString = "amountlong" ;
		public const string WaiterMessageTitleString = "waitermessagetitle" ;
		public const string SplittedAmountString = "splittedamount" ;
		public const string SplittedLongAmountString = "splittedlongamount" ;
		public const string UnSplittedAmountString = "unsplittedamount" ;
		public const string UnSplittedLongAmountString = "unsplittedlongamount" ;
		public const string TipAmountString = "tipamount" ;
		public const string GivenAmountString = "givenamount" ;
		public const string LastGivenAmountString = "lastgivenamount" ;
		public const string LastPayAmountString = "lastpayamount" ;
		public const string LastTipAmountString = "lasttipamount" ;
		public const string LastTableMaxAmountString = "lasttablemaxamount" ;
		/// <summary>
		/// Filled only by the PaySettings change handler for the payform id, together with the name
		/// key below when a settlement is found.
		/// </summary>
		public const string PayformIdString = "payformid" ;
		public const string PayformNameString = "payformname" ;
		public const string PrintBillString = "printbill" ;
		public const string TakeAwayString = "takeaway" ;
		public const string MealDocString = "mealdoc" ;
		public const string WaiterNameString = "waitername" ;
		public const string WaiterIdString = "waiterid" ;
		/// <summary>
		/// Holds the raw connection text; the separate network flag below is derived from it in
		/// SetConnectionState.
		/// </summary>
		public const string ConnectionStateString = "connectionstate" ;
		public const string IsNetworkConnectedString = "isnetworkconnected" ;
		public const string ShowPleaseWaitString = "showpleasewait" ;
		public const string SeatForNextOrderString = "seatfornextorder" ;
		public const string GuestCountString = "guestcount" ;
		public const string TerminalCostCenterString = "terminalcostcenter" ;
		public const string HotelGuestInfoIdString = "hotelguestinfoid" ;
		public const string HotelGuestInfoNameString = "hotelguestinfoname" ;
		public const string HotelGuestInfoPreNameString = "hotelguestinfoprename" ;
		public const string HotelGuestInfoRoomString = "hotelguestinforoom" ;
		public const string HotelGuestInfoCardNumberString = "hotelguestinfocardnumber" ;
		public const string HotelGuestInfoMpeNumberString = "hotelguestinfompenumber" ;
		public const string HotelGuestInfoAccountString = "hotelguestinfoaccount" ;
		public const string HotelGuestInfoAddressString = "hotelguestinfoaddress" ;
		public const string HotelGuestInfoCompanyString = "hotelguestinfocompany" ;
		public const string HotelGuestInfoGroupString = "hotelguestinfogroup" ;
		public const string HotelGuestInfoFlightNoString = "hotelguestinfoflightno" ;
		public const string HotelGuestInfoRemarksString = "hotelguestinforemarks" ;
		public const string HotelGuestInfoArrivalString = "hotelguestinfoarrival" ;
		public const string HotelGuestInfoDepartString = "hotelguestinfodepart" ;
		public const string HotelGuestInfoCateringString = "hotelguestinfocatering" ;
		public const string HotelGuestInfoPriceTypString = "hotelguestinfopricetyp" ;
		public const string HotelGuestInfoAmountString = "hotelguestinfoamount" ;
		public const string ClientGuestInfoIdString = "clientguestinfoid" ;
		public const string ClientGuestInfoAddressString = "clientguestinfoaddress" ;
		public const string ClientGuestInfoNameString = "clientguestinfoname" ;
		public const string ClientGuestInfoPreNameString = "clientguestinfoprename" ;
		public const string ClientGuestInfoRoomString = "clientguestinforoom" ;
		public const string ClientGuestInfoCardNumberString = "clientguestinfocardnumber" ;
		public const string ClientGuestInfoStreetString = "clientguestinfostreet" ;
		public const string ClientGuestInfoCityString = "clientguestinfocity" ;
		public const string ClientGuestInfoEMailString = "clientguestinfoemail" ;
		public const string ClientGuestInfoPhone1String = "clientguestinfophone1" ;
		public const string ClientGuestInfoPhone2String = "clientguestinfophone2" ;
		public const string ClientGuestInfoPaymentSaldoString = "clientguestinfopaymentsaldo" ;
		public const string ClientGuestInfoPaymentLimitString = "clientguestinfopaymentlimit" ;
		public const string CancelAllowedString = "cancelallowed" ;
		public const string RoomLayoutString = "roomlayout" ;
		public const string TerminalIdString = "terminalid" ;
		public const string MenuCardNumberString = "menucardnumber" ;
		public const string CountString = "count" ;
		public const string HelpTextString = "helptext" ;
		public const string PluString = "plu" ;
		public const string TouchedButtonSizeString = "touchedbuttonsize" ;
		public const string ShowTipAreaString = "showtiparea" ;
		public const string LineEditString = "lineedit" ;
		/// <summary>
		/// Unlike the other keys these two are mixed case; since lookups are exact,
		/// "lineeditiskeyboard" would be a different, unrelated entry.
		/// </summary>
		public const string LineEditIsKeyboardString = "LineEditIsKeyboard" ;
		public const string LineEditIsSecretString = "LineEditIsSecret" ;
		public const string LineEditDisplayString = "lineeditdisplay" ;
		public const string InternalLineEditAcceptsLeadingZerosString = "internallineeditacceptsleadingzeros" ;
		public const string InternalDeleteOnNextInputString = "internaldeleteonnextinput" ;
		public const string InternalArticleFilterString = "internalarticlefilter" ;
		/// <summary>
		/// Returned by GetInternalArticleFilter while no filter has been set.
		/// </summary>
		public const string InternalArticleFilterDefaultValue = "" ;
		public const string AskNumberTitleString = "asknumbertitle" ;
		public const string AskTextTitleString = "asktexttitle" ;
		public const string AskListItemTitleString = "asklistitemtitle" ;
		public const string AskListItemTitleInfoTextString = "asklistitemtitleinfotext" ;
		public const string AskYesNoTitleString = "askyesnotitle" ;
		public const string ErrorTextString = "errortext" ;
		public const string ContextMenuItemIdString = "contextmenuitemid" ;
		public const string EpayStatusString = "epaystatus" ;
		public const string EpayTitleString = "epaytitle" ;
		public const string BatteryStateString = "batterystate" ;
		public const string BatteryPercentageString = "batterypercentage" ;
		public const string StatusTextString = "statustext" ;
		public const string AskCombiTitleString = "askcombititle" ;
		public const string AskCombiNumberItemsString = "askcombinumberitems" ;
		public const string AskCombiAmountItemsString = "askcombiamountitems" ;
		public const string AskCombiIsValidString = "askcombiisvalid" ;
		public const string AskCombiMinCountString = "askcombimincount" ;
		public const string AskCombiMaxCountString = "askcombimaxcount" ;
		public const string ReportingWaiterIdString = "reportingwaiterid" ;
		public const string ReportingWaiterNameString = "reportingwaitername" ;
		public const string ReportingWithOpenTablesString = "reportingwithopentables" ;
		public const string ReportingWithPaidTablesString = "reportingwithpaidtables" ;
		/// <summary>
		/// App setting keys; their getters return the Default fields below until a setter has
		/// written the key.
		/// </summary>
		public const string AppSettingsServerIpString = "appsettingsserverip" ;
		public const string AppSettingsServerPortString = "appsettingsserverport" ;
		public const string AppSettingsDeviceIdString = "appsettingsdeviceid" ;
		public const string AppSettingsPrinterNameString = "appsettingsprintername" ;
		public const string AppSettingsMasterPasswortString = "appsettingsmasterpasswort" ;
		public const string AppSettingsLanguageString = "appsettingslanguage" ;
		public const string AppSettingsBridgeModeString = "appsettingsbridgemode" ;
		public const string AppSettingsUseNfcString = "appsettingsusenfc" ;
		public const string AppSettingsCheckNetworkConnectivityString = "appsettingschecknetworkconnectivity" ;
		public const string AppSettingsPosXString = "appsettingsposx" ;
		public const string AppSettingsPosYString = "appsettingsposy" ;
		public const string AppSettingsPosWidthString = "appsettingsposwidth" ;
		public const string AppSettingsPosHeightString = "appsettingsposheight" ;
		/// <summary>
		/// Holds the typed password candidate that CheckInternalEnteredPasswordCorrect compares
		/// with the master setting.
		/// </summary>
		public const string InternalEnteredPasswordString = "internalenteredpassword" ;
		
		/// <summary>
		/// Fallbacks for the AppSettings getters, used only while the key is absent; once a setter
		/// writes a key, the stored text is converted instead, even if it is empty.
		/// </summary>
		private string DefaultServerIp = "192.168.17.34" ;
		private int DefaultServerPort = 1313 ;
		private int DefaultDeviceId = 1 ;
		private string DefaultPrinterName = "" ;
		private int DefaultMasterPasswort = 4343 ;
		private string DefaultLanguage = Translation.PossibleLanguage.undefined.ToString() ; //No PaySystem loaded here. So auto detection here is not available.
		private bool DefaultBridgeMode = false ;
		private bool DefaultUseNfc = true ;
		private bool DefaultCheckNetworkConnectivity = true ;
		private int DefaultPosX = 0 ;
		private int DefaultPosY = 0 ;
		private int DefaultPosWidth = 0 ;
		private int DefaultPosHeight = 0 ;
		
		

		/// <summary>
		/// Backing store for Collection; null until first access, so all code goes through the
		/// Collection property.
		/// </summary>
		private Dictionary<string, GuiStringValueClass> m_Collection = null ;
		
		public GuiStringCollectionClass()
		{
		}
		
		/// <summary>
		/// Returns the value of an exact key match or empty text when the key is absent, so an
		/// unknown placeholder disappears from the output instead of staying as literal text.
		/// </summary>
		private string GetGuiVarValue(string searchvalue)
		{
			string retval = "" ;
			foreach(string searchstring in Collection.Keys)
			{
				if (searchstring == searchvalue)
				{
					retval = Collection[searchstring].Value ;
					break ; // foreach
				}
			}
			return retval ;
		}
		
		/// <summary>
		/// Brace overload; with the table key holding "12", "Table {table}" becomes "Table 12".
		/// </summary>
		public string ReplaceGuiVarsInString(string str)
		{
			return ReplaceGuiVarsInString(str,"{","}") ;
		}
		/// <summary>
		/// Walks the text from left to right: for each delimited pair found, the text before it
		/// plus the key's value go to the result and the text after the closing delimiter becomes
		/// the new remainder. Inserted values are never rescanned, so a value that itself contains
		/// delimiters is copied as it is.
		/// </summary>
		public string ReplaceGuiVarsInString(string str, string StartDelimiter, string EndDelimiter)
		{
			int KlammerAnfangPos,KlammerEndPos ;
			string sub,subsub,value;
			string returnstring = "" ;
			string remainingstring ;
			
			remainingstring = str ;
			while(GuiStringClass.FindKlammerPaar(remainingstring,out KlammerAnfangPos, out KlammerEndPos, StartDelimiter, EndDelimiter))
			{
				sub = remainingstring.Substring(0,KlammerAnfangPos) ;
				// The key is the text strictly between the delimiters; with "{" and "}" on "A{x}B"
				// the pair sits at 1 and 3, the prefix is "A", the key length is 3-1-1=1 giving
				// "x", and the remainder is "B".
				subsub = remainingstring.Substring(KlammerAnfangPos+StartDelimiter.Length, KlammerEndPos-KlammerAnfangPos-StartDelimiter.Length) ;
				value = GetGuiVarValue(subsub) ;
				remainingstring = remainingstring.Substring(KlammerEndPos+EndDelimiter.Length) ;
				returnstring += sub + value ;
			}
			// Text after the last pair, or the whole input when no pair was found, is appended
			// unchanged.
			returnstring += remainingstring ;
			return returnstring ;
		}
		

		/// <summary>
		/// Creates the dictionary on first use, so no constructor work is needed and every read or
		/// write in this class goes through here.
		/// </summary>
		private Dictionary<string, GuiStringValueClass> Collection {
			get {
				if (m_Collection == null)
				{
					m_Collection = new Dictionary<string, GuiStringValueClass>() ;
				}
				return m_Collection ;
			}
		}
		
		
		/// <summary>
		/// Converts the entered text with StringToInt and compares it with the master setting,
		/// which is DefaultMasterPasswort while unset; the entered text itself is not cleared here.
		/// </summary>
		public bool CheckInternalEnteredPasswordCorrect()
		{
			int PassWordCandidate = TConvertClass.StringToInt(GetInternalEnteredPassword()) ; 
			if (PassWordCandidate == GetAppSettingsMasterPasswort())
			{
				return true ;
			}
			return false ;
		}
		
		public void SetInternalEnteredPassword(string value) {
			SetValue(InternalEnteredPasswordString, value);
			}
		
		public string GetInternalEnteredPassword() {
			string value = GetValue(InternalEnteredPasswordString) ;
			return value;
		}

		/// <summary>
		/// Bool settings are stored as BoolToString text and read back with StringToBool, using the
		/// matching Default field when the key is absent.
		/// </summary>
		public void SetAppSettingBridgeMode(bool value) {
			SetBoolValue(AppSettingsBridgeModeString, value);
			}
		
		public bool GetAppSettingBridgeMode() {
			bool value = GetBoolValue(AppSettingsBridgeModeString, DefaultBridgeMode) ;
			return value;
		}
		
		public void SetAppSettingUseNfc(bool value) {
			SetBoolValue(AppSettingsUseNfcString, value);
			}
		
		public bool GetAppSettingUseNfc() {
			bool value = GetBoolValue(AppSettingsUseNfcString, DefaultUseNfc) ;
			return value;
		}
		
		
		public void SetAppSettingCheckNetworkConnectivity(bool value) {
			SetBoolValue(AppSettingsCheckNetworkConnectivityString, value);
			}
		
		public bool GetAppSettingCheckNetworkConnectivity() {
			bool value = GetBoolValue(AppSettingsCheckNetworkConnectivityString, DefaultCheckNetworkConnectivity) ;
			return value;
		}
		
		
		public void SetAppSettingServerIp(string value) {
			SetValue(AppSettingsServerIpString, value);
			}
		
		/// <summary>
		/// Setters are named SetAppSetting... while most getters are GetAppSettings...; both use
		/// the same key constant.
		/// </summary>
		public string GetAppSettingsServerIp() {
			string value = GetValue(AppSettingsServerIpString, DefaultServerIp) ;
			return value;
		}
		
		public void SetAppSettingServerPort(int value) {
			SetIntValue(AppSettingsServerPortString, value);
			}
		
		public int GetAppSettingsServerPort() {
			int value = GetIntValue(AppSettingsServerPortString, DefaultServerPort) ;
			return value;
		}
		
		
		public void SetAppSettingDeviceId(int value) {
			SetIntValue(AppSettingsDeviceIdString, value);
			}
		
		public int GetAppSettingsDeviceId() {
			int value = GetIntValue(AppSettingsDeviceIdString, DefaultDeviceId) ;
			return value;
		}
		
		/// <summary>
		/// Position and size values each fall back to 0 while unset.
		/// </summary>
		public void SetAppSettingPosX(int value) {
			SetIntValue(AppSettingsPosXString, value);
			}
		
		public int GetAppSettingsPosX() {
			int value = GetIntValue(AppSettingsPosXString, DefaultPosX) ;
			return value;
		}
		
		public void SetAppSettingPosY(int value) {
			SetIntValue(AppSettingsPosYString, value);
			}
		
		public int GetAppSettingsPosY() {
			int value = GetIntValue(AppSettingsPosYString, DefaultPosY) ;
			return value;
		}
		
		public void SetAppSettingPosWidth(int value) {
			SetIntValue(AppSettingsPosWidthString, value);
			}
		
		public int GetAppSettingsPosWidth() {
			int value = GetIntValue(AppSettingsPosWidthString, DefaultPosWidth) ;
			return value;
		}
		
		public void SetAppSettingPosHeight(int value) {
			SetIntValue(AppSettingsPosHeightString, value);
			}
		
		public int GetAppSettingsPosHeight() {
			int value = GetIntValue(AppSettingsPosHeightString, DefaultPosHeight) ;
			return value;
		}
		
		public void SetAppSettingPrinterName(string value) {
			SetValue(AppSettingsPrinterNameString, value);
			}
		
		public string GetAppSettingsPrinterName() {
			string value = GetValue(AppSettingsPrinterNameString, DefaultPrinterName) ;
			return value;
		}
		
		public void SetAppSettingMasterPasswort(int value) {
			SetIntValue(AppSettingsMasterPasswortString, value);
			}
		
		public int GetAppSettingsMasterPasswort() {
			int value = GetIntValue(AppSettingsMasterPasswortString, DefaultMasterPasswort) ;
			return value;
		}
		
		/// <summary>
		/// While unset, language reads as the text of Translation.PossibleLanguage.undefined.
		/// </summary>
		public void SetAppSettingsLanguage(string value) {
			SetValue(AppSettingsLanguageString, value);
			}
		
		public string GetAppSettingsLanguage() {
			string value = GetValue(AppSettingsLanguageString, DefaultLanguage) ;
			return value;
		}



		
		/// <summary>
		/// True means free keyboard text, false numeric keypad input; this decides the reset value
		/// in ResetLineEdit and whether CheckLineEditValue rewrites input. ActivateState on
		/// "Screen" also sets it for known screens.
		/// </summary>
		public void SetLineEditIsKeyboard(bool value) {
			SetBoolValue(LineEditIsKeyboardString, value);
			}
		
		public bool GetLineEditIsKeyboard() {
			// Falls back to false when the key was never written.
			bool value = GetBoolValue(LineEditIsKeyboardString) ;
			return value;
		}
		
		/// <summary>
		/// Show-tip-area is a state category, not a plain value: it goes through ActivateState, so
		/// nothing is stored unless the theme's state cache has this category with the state text
		/// BoolToString gives.
		/// </summary>
		public void SetShowTipArea(bool value) {
			ActivateState(ShowTipAreaString, TConvertClass.BoolToString(value));
		}
		
		public bool GetShowTipArea() {
			// Reads the "category_" copy, which is empty until a state was accepted, and converts
			// that text with StringToBool.
			return TConvertClass.StringToBool(GetCurrentStateValue(ShowTipAreaString));
		}


		public void SetLineEditIsSecret(bool value) {
			SetBoolValue(LineEditIsSecretString, value);
			}
		
		public bool GetLineEditIsSecret() {
			bool value = GetBoolValue(LineEditIsSecretString) ;
			return value;
		}
		
		public string GetTouchedButtonSize() {
			return GetValue(TouchedButtonSizeString);
		}
		
		public void SetTouchedButtonSize(string value) {
			SetValue(TouchedButtonSizeString, value);
		}
		
		
		
		
		
		
		/// <summary>
		/// Keyboard mode resets to empty text, keypad mode to "0"; both go through SetLineEdit so
		/// the display copy is refreshed as well.
		/// </summary>
		public void ResetLineEdit() {
			string defaultvalue ;
			if (GetLineEditIsKeyboard())
			{
				defaultvalue="" ;
			}
			else
			{
				defaultvalue="0" ;
			}
			SetLineEdit(defaultvalue);
		}
		
		/// <summary>
		/// Normalizes keypad input only. Commas become dots, everything after the first dot loses
		/// any further dots, and unless leading zeros are accepted the integer part is
		/// round-tripped through a long to drop them.
		/// </summary>
		private string CheckLineEditValue(string value) {
			if (GetLineEditIsKeyboard())
			{
				return value ; // Alle Keyboard eingaben kommen unverändert an und werden auch unverändert zurückgegeben (Suchfelder)
			}
			
			// Commas are turned into dots first so both decimal separators take the same path
			// below.
			value = value.Replace(",", ".") ;

			if (value.Contains("."))
			{
				string vorkomma = TConvertClass.VorKomma(value,".") ;
				// Parsed up front, though it is only used when leading zeros are not accepted.
				long vl = TConvertClass.StringToLong(vorkomma) ;
				string nachkomma = TConvertClass.NachKomma(value) ;
				// weitere Punkte im Nachkommateil entfernen
				nachkomma = nachkomma.Replace(".","") ;
				// wenn Amountstrings, die mit Nullen anfangen nicht gewünscht sind, dann evtl. vorkomma entfernen
				if (GetLineEditAcceptsLeadingZeros())
				{
					value = vorkomma + "." + nachkomma ;
				}
				else
				{
					// The long round-trip drops leading zeros from the integer part, so an integer
					// part "05" is written as "5".
					value = TConvertClass.LongToString(vl) + "." + nachkomma ;
				}

			}
			else if (!GetLineEditAcceptsLeadingZeros())
			{
				// Whole-number input without a dot; the round-trip strips leading zeros, so "007"
				// is stored as "7".
				long va = TConvertClass.StringToLong(value) ;
				value = TConvertClass.LongToString(va) ;
			}

			return value ;
		}
		
		/// <summary>
		/// Keeps a separate display copy so secret input can be masked: the keypad reset value "0"
		/// shows as empty and any other text as one '*' per character, so "1234" shows as "****".
		/// The real text stays under LineEditString.
		/// </summary>
		private void SetLineEditDisplay(string value) {
			if (GetLineEditIsSecret())
			{
				if (value == "0")
				{
					value = "" ;
				}
				else
				{
					value = TConvertClass.FillText("",value.Length,'*',TConvertClass.FillStyle.FillLeft) ;
				}
			}
			SetValue(LineEditDisplayString, value);
			}
		
		/// <summary>
		/// The cleaned value is stored before the display copy is derived from it, so after one
		/// call both keys agree and listeners on either key see the cleaned text.
		/// </summary>
		public void SetLineEdit(string value) {
			value = CheckLineEditValue(value) ;
			SetValue(LineEditString, value);
			SetLineEditDisplay(value);
		}
		
		/// <summary>
		/// Reads and clears the line edit in one step, so a second call sees the reset value
		/// instead of the same input.
		/// </summary>
		public int GetLineEditIntValue() {
			// How text that is not a number converts depends on StringToInt.
			string stringvalue = GetAndResetLineEdit() ;
			int value= TConvertClass.StringToInt(stringvalue) ;
			return value ;
		}
		
		/// <summary>
		/// The value is read before the reset, so the caller gets the text as it was; the reset
		/// value depends on the current keyboard mode.
		/// </summary>
		public string GetAndResetLineEdit() {
			string value = GetValue(LineEditString) ;
			ResetLineEdit();
			return value;
		}
		
		public void SetInternalArticleFilter(string value) {
			SetValue(InternalArticleFilterString, value);
			}

		public string GetInternalArticleFilter() {
			string value = GetValue(InternalArticleFilterString, InternalArticleFilterDefaultValue) ;
			return value;
		}
		
		
		/// <summary>
		/// When false, which is also the result while the key is unset, keypad numbers lose their
		/// leading zeros in CheckLineEditValue.
		/// </summary>
		public void SetLineEditAcceptsLeadingZeros(bool value)
		{
			SetBoolValue(InternalLineEditAcceptsLeadingZerosString, value);
		}
		
		public bool GetLineEditAcceptsLeadingZeros()
		{
			return GetBoolValue(InternalLineEditAcceptsLeadingZerosString);
		}

		public void SetInternalDeleteOnNextInput(bool value) {
			SetBoolValue(InternalDeleteOnNextInputString, value);
			}

		public bool GetInternalDeleteOnNextInput() {
			bool value = GetBoolValue(InternalDeleteOnNextInputString);
			return value;
		}
		
		/// <summary>
		/// Int values are stored as text and read back with 0 as the fallback when never set.
		/// </summary>
		public void SetTable(int tablenr) {
			SetIntValue(TableString, tablenr);
			}
		
		public int GetTable() {
			int value = GetIntValue(TableString) ;
			return value;
		}
		
		

		/// <summary>
		/// Last-payment values are stored exactly as passed, with no formatting or parsing.
		/// </summary>
		public void SetLastPayAmount(string value) {
			SetValue(LastPayAmountString, value);
			}
		
		public string GetLastPayAmount() {
			string value = GetValue(LastPayAmountString) ;
			return value;
		}
		

		public void SetLastTipAmount(string value) {
			SetValue(LastTipAmountString, value);
			}
		
		public string GetLastTipAmount() {
			string value = GetValue(LastTipAmountString) ;
			return value;
		}
		

		public void SetLastGivenAmount(string value) {
			SetValue(LastGivenAmountString, value);
			}
		
		public string GetLastGivenAmount() {
			string value = GetValue(LastGivenAmountString) ;
			return value;
		}
		

		public void SetLastTableMaxAmount(string value) {
			SetValue(LastTableMaxAmountString, value);
			}
		
		public string GetLastTableMaxAmount() {
			string value = GetValue(LastTableMaxAmountString) ;
			return value;
		}
		
		
		public void SetParty(int Partynr) {
			SetIntValue(PartyString, Partynr);
			}
		
		public int GetParty() {
			int value = GetIntValue(PartyString) ;
			return value ;
		}
		
		
		public void SetLastSplitTable(int Tablenr) {
			SetIntValue(LastSplitTableString, Tablenr);
			}
		
		public int GetLastSplitTable() {
			int value = GetIntValue(LastSplitTableString) ;
			return value;
		}
		
		
		public void SetLastSplitParty(int Partynr) {
			SetIntValue(LastSplitPartyString, Partynr);
			}
		
		public int GetLastSplitParty() {
			int value = GetIntValue(LastSplitPartyString) ;
			return value ;
		}
		
		public void SetDestTable(int tablenr) {
			SetIntValue(DestTableString, tablenr);
			}
		
		public int GetDestTable() {
			int value = GetIntValue(DestTableString) ;
			return value;
		}
		
		public void SetDestParty(int Partynr) {
			SetIntValue(DestPartyString, Partynr);
			}
		
		public int GetDestParty() {
			int value = GetIntValue(DestPartyString) ;
			return value ;
		}
		
		public void SetPlu(int Plunr) {
			SetIntValue(PluString, Plunr);
			}
		
		public int GetPlu() {
			int value = GetIntValue(PluString) ;
			return value;
		}

		
		
		/// <summary>
		/// Client guest fields are plain strings stored unchanged; each getter returns empty text
		/// until its key is set.
		/// </summary>
		public void SetClientInfoId(string value) {
			SetValue(ClientGuestInfoIdString, value);
			}
		
		public string GetClientInfoId() {
			string value = GetValue(ClientGuestInfoIdString) ;
			return value;
		}
		
		public void SetClientInfoAdress(string value) {
			SetValue(ClientGuestInfoAddressString, value);
			}
		
		public string GetClientInfoAddress() {
			string value = GetValue(ClientGuestInfoAddressString) ;
			return value;
		}
		
		public void SetClientInfoPreName(string value) {
			SetValue(ClientGuestInfoPreNameString, value);
			}
		
		public string GetClientInfoPreName() {
			string value = GetValue(ClientGuestInfoPreNameString) ;
			return value;
		}
		
		public void SetClientInfoStreet(string value) {
			SetValue(ClientGuestInfoStreetString, value);
			}
		
		public string GetClientInfoStreet() {
			string value = GetValue(ClientGuestInfoStreetString) ;
			return value;
		}

		public void SetClientInfoCity(string value) {
			SetValue(ClientGuestInfoCityString, value);
			}
		
		public string GetClientInfoCity() {
			string value = GetValue(ClientGuestInfoCityString) ;
			return value;
		}

		public void SetClientInfoEMail(string value) {
			SetValue(ClientGuestInfoEMailString, value);
			}
		
		public string GetClientInfoEMail() {
			string value = GetValue(ClientGuestInfoEMailString) ;
			return value;
		}
		
		public void SetClientInfoPhone1(string value) {
			SetValue(ClientGuestInfoPhone1String, value);
			}
		
		public string GetClientInfoPhone1() {
			string value = GetValue(ClientGuestInfoPhone1String) ;
			return value;
		}

		public void SetClientInfoPhone2(string value) {
			SetValue(ClientGuestInfoPhone2String, value);
			}
		
		public string GetClientInfoPhone2() {
			string value = GetValue(ClientGuestInfoPhone2String) ;
			return value;
		}

		public void SetClientInfoPaymentSaldo(string value) {
			SetValue(ClientGuestInfoPaymentSaldoString, value);
			}
		
		public string GetClientInfoPaymentSaldo() {
			string value = GetValue(ClientGuestInfoPaymentSaldoString) ;
			return value;
		}

		public void SetClientInfoPaymentLimit(string value) {
			SetValue(ClientGuestInfoPaymentLimitString, value);
			}
		
		public string GetClientInfoPaymentLimit() {
			string value = GetValue(ClientGuestInfoPaymentLimitString) ;
			return value;
		}
		
		
		public void SetClientInfoName(string value) {
			SetValue(ClientGuestInfoNameString, value);
			}
		
		public string GetClientInfoName() {
			string value = GetValue(ClientGuestInfoNameString) ;
			return value;
		}
		
		public void SetClientInfoRoom(string value) {
			SetValue(ClientGuestInfoRoomString, value);
			}
		
		public string GetClientInfoRoom() {
			string value = GetValue(ClientGuestInfoRoomString) ;
			return value;
		}
		
		public void SetClientInfoCardNumber(string value) {
			SetValue(ClientGuestInfoCardNumberString, value);
			}
		
		public string GetClientInfoCardNumber() {
			string value = GetValue(ClientGuestInfoCardNumberString) ;
			return value;
		}
		


		/// <summary>
		/// Hotel guest fields follow the same rule: plain strings stored unchanged, empty text
		/// until set.
		/// </summary>
		public void SetHotelGuestInfoId(string value) {
			SetValue(HotelGuestInfoIdString, value);
			}
		
		public string GetHotelGuestInfoId() {
			string value = GetValue(HotelGuestInfoIdString) ;
			return value;
		}
		
		
		
		
		public void SetHotelGuestInfoPreName(string value) {
			SetValue(HotelGuestInfoPreNameString, value);
			}
		
		public string GetHotelGuestInfoPreName() {
			string value = GetValue(HotelGuestInfoPreNameString) ;
			return value;
		}
		
		
		
		public void SetHotelGuestInfoName(string value) {
			SetValue(HotelGuestInfoNameString, value);
			}
		
		public string GetHotelGuestInfoName() {
			string value = GetValue(HotelGuestInfoNameString) ;
			return value;
		}
		

		public void SetHotelGuestInfoRoom(string value) {
			SetValue(HotelGuestInfoRoomString, value);
			}
		
		public string GetHotelGuestInfoRoom() {
			string value = GetValue(HotelGuestInfoRoomString) ;
			return value;
		}
		

		public void SetHotelGuestInfoCardNumber(string value) {
			SetValue(HotelGuestInfoCardNumberString, value);
			}
		
		public string GetHotelGuestInfoCardNumber() {
			string value = GetValue(HotelGuestInfoCardNumberString) ;
			return value;
		}
		
		public void SetHotelGuestInfoMpeNumber(string value) {
			SetValue(HotelGuestInfoMpeNumberString, value);
			}
		
		public string GetHotelGuestInfoMpeNumber() {
			string value = GetValue(HotelGuestInfoMpeNumberString) ;
			return value;
		}
		

		public void SetHotelGuestInfoAccount(string value) {
			SetValue(HotelGuestInfoAccountString, value);
			}
		
		public string GetHotelGuestInfoAccount() {
			string value = GetValue(HotelGuestInfoAccountString) ;
			return value;
		}


		public void SetHotelGuestInfoAddress(string value) {
			SetValue(HotelGuestInfoAddressString, value);
			}
		
		public string GetHotelGuestInfoAddress() {
			string value = GetValue(HotelGuestInfoAddressString) ;
			return value;
		}
		
		
		

		public void SetHotelGuestInfoCompany(string value) {
			SetValue(HotelGuestInfoCompanyString, value);
			}
		
		public string GetHotelGuestInfoCompany() {
			string value = GetValue(HotelGuestInfoCompanyString) ;
			return value;
		}
		

		public void SetHotelGuestInfoGroup(string value) {
			SetValue(HotelGuestInfoGroupString, value);
			}
		
		public string GetHotelGuestInfoGroup() {
			string value = GetValue(HotelGuestInfoGroupString) ;
			return value;
		}
		

		public void SetHotelGuestInfoFlightNo(string value) {
			SetValue(HotelGuestInfoFlightNoString, value);
			}
		
		public string GetHotelGuestInfoFlightNo() {
			string value = GetValue(HotelGuestInfoFlightNoString) ;
			return value;
		}

		public void SetHotelGuestInfoRemarks(string value) {
			SetValue(HotelGuestInfoRemarksString, value);
			}
		
		public string GetHotelGuestInfoRemarks() {
			string value = GetValue(HotelGuestInfoRemarksString) ;
			return value;
		}
		

		public void SetHotelGuestInfoArrival(string value) {
			SetValue(HotelGuestInfoArrivalString, value);
			}
		
		public string GetHotelGuestInfoArrival() {
			string value = GetValue(HotelGuestInfoArrivalString) ;
			return value;
		}
		

		public void SetHotelGuestInfoDepart(string value) {
			SetValue(HotelGuestInfoDepartString, value);
			}
		
		public string GetHotelGuestInfoDepart() {
			string value = GetValue(HotelGuestInfoDepartString) ;
			return value;
		}
		

		public void SetHotelGuestInfoCatering(string value) {
			SetValue(HotelGuestInfoCateringString, value);
			}
		
		public string GetHotelGuestInfoCatering() {
			string value = GetValue(HotelGuestInfoCateringString) ;
			return value;
		}
		

		public void SetHotelGuestInfoPriceTyp(string value) {
			SetValue(HotelGuestInfoPriceTypString, value);
			}
		
		public string GetHotelGuestInfoPriceTyp() {
			string value = GetValue(HotelGuestInfoPriceTypString) ;
			return value;
		}
		

		public void SetHotelGuestInfoAmount(string value) {
			SetValue(HotelGuestInfoAmountString, value);
			}
		
		public string GetHotelGuestInfoAmount() {
			string value = GetValue(HotelGuestInfoAmountString) ;
			return value;
		}
		
		
		
		
		
		public void SetWaiterName(string value) {
			SetValue(WaiterNameString, value);
			}
		
		public string GetWaiterName() {
			string value = GetValue(WaiterNameString) ;
			return value;
		}
		
		
		
		/// <summary>
		/// Read from the "category_" copy, so it is false until ActivateState has accepted a state
		/// for this category.
		/// </summary>
		public bool GetShowPleaseWait() {
			return TConvertClass.StringToBool(GetCurrentStateValue(ShowPleaseWaitString));
		}
		

		
		public void SetShowPleaseWait(bool value) {
			ActivateState(ShowPleaseWaitString, TConvertClass.BoolToString(value));
		}
		
		
		
		
		public void SetIsNetworkConnected(bool value) {
			ActivateState(IsNetworkConnectedString, TConvertClass.BoolToString(value));
		}
		
		public bool GetIsNetworkConnected() {
			return TConvertClass.StringToBool(GetCurrentStateValue(IsNetworkConnectedString));
		}


		
		/// <summary>
		/// Stores the raw connection text and derives the network flag from it: "none" or
		/// "limitedinternet" in any letter case mean disconnected, anything else connected, so
		/// "WiFi" gives true and "None" gives false. The value must not be null because ToLower is
		/// called on it.
		/// </summary>
		public void SetConnectionState(string value) {
			SetValue(ConnectionStateString, value);
			bool isconnected = true;
			if ((value.ToLower()=="none") || (value.ToLower()=="limitedinternet"))
			{
				isconnected = false ;
			}
			// The derived flag goes through ActivateState, so it is stored only if the theme
			// defines that category and state.
			SetIsNetworkConnected(isconnected);
			}
		
		public string GetConnectionState() {
			string value = GetValue(ConnectionStateString) ;
			return value;
		}
		
		
		public void SetWaiterId(int value) {
			SetIntValue(WaiterIdString, value);
			}
		
		public int GetWaiterId() {
			int value = GetIntValue(WaiterIdString) ;
			return value;
		}
		
		public void SetSeatForNextOrder(int value) {
			SetIntValue(SeatForNextOrderString, value);
			}
		
		public int GetSeatForNextOrder() {
			int value = GetIntValue(SeatForNextOrderString) ;
			return value;
		}
		
		
		public void SetGuestCount(int value) {
			SetIntValue(GuestCountString, value);
			}
		
		public int GetGuestCount() {
			int value = GetIntValue(GuestCountString) ;
			return value;
		}
		
		
		
		
		
		public void SetTerminalCostCenter(string value) {
			SetValue(TerminalCostCenterString, value);
			}
		
		public string GetTerminalCostCenter() {
			string value = GetValue(TerminalCostCenterString) ;
			return value;
		}


		
		
		public void SetWaiterMessageTitle(string value) {
			SetValue(WaiterMessageTitleString, value);
			}
		
		public string GetWaiterMessageTitle() {
			return GetValue(WaiterMessageTitleString, "");
		}

		
		
		/// <summary>
		/// The raw long is written first, then the formatted text from the POS system's
		/// FormatPrice, so listeners on the text key run when the long key already holds the new
		/// amount.
		/// </summary>
		public void SetAmount(long amount) {
			SetLongValue(AmountLongString, amount) ;
			SetValue(AmountString, OsIndependentMainEngine.GlobEngine.GetPosSystem().FormatPrice(amount));
			}
		
		/// <summary>
		/// Returns the formatted text, not the number; GetLongAmount gives the raw value.
		/// </summary>
		public string GetAmount() {
			string dummy = GetValue(AmountString);
			return dummy;
		}
		
		public long GetLongAmount() {
			return GetLongValue(AmountLongString);
		}
		
		public void SetSplittedAmount(long amount) {
			// Same two-key pattern as SetAmount: raw long first, then the formatted text.
			SetLongValue(SplittedLongAmountString, amount) ;
			SetValue(SplittedAmountString, OsIndependentMainEngine.GlobEngine.GetPosSystem().FormatPrice(amount));
		}
		
		public long GetSplittedLongAmount() {
			return GetLongValue(SplittedLongAmountString);
		}
		
		public string GetSplittedAmount() {
			string dummy = GetValue(SplittedAmountString);
			return dummy;
		}
		

		public void SetUnSplittedAmount(long amount) {
			// Same two-key pattern as SetAmount for the unsplit amount.
			SetLongValue(UnSplittedLongAmountString, amount) ;
			SetValue(UnSplittedAmountString, OsIndependentMainEngine.GlobEngine.GetPosSystem().FormatPrice(amount));
		}
		
		public long GetUnSplittedLongAmount() {
			return GetLongValue(UnSplittedLongAmountString);
		}
		

		public string GetUnSplittedAmount() {
			string dummy = GetValue(UnSplittedAmountString);
			return dummy;
		}
		
		
		/// <summary>
		/// History slots are keys such as "menucardnumber_1" to "menucardnumber_9", separate from
		/// the current number stored under the plain "menucardnumber" key.
		/// </summary>
		private string GetMenuCardString(int index)
		{
			return string.Format("{0}_{1}",MenuCardNumberString,index) ;
		}
		
		/// <summary>
		/// Copies slot fromIndex into slot toIndex; an unset source slot copies as 0.
		/// </summary>
		private void ShiftMenuCardHistory(int toIndex, int fromIndex)
		{
			UpdateMenuCardNumberHistory(GetMenuCardString(toIndex),GetIntValue(GetMenuCardString(fromIndex))) ;
		}
		
		private void UpdateMenuCardNumberHistory(string index, int value)
		{
			SetIntValue(index, value);
		}
		
		/// <summary>
		/// Pushes onto a nine-slot stack with slot 1 on top. Copies run from the bottom up, 9 from
		/// 8 first, so no value is overwritten before it moves, and the old slot 9 value is
		/// dropped. With slots 1 to 3 holding 5, 4, 3, pushing 7 gives 7, 5, 4, 3.
		/// </summary>
		public void PushMenuCardNumber(int i)
		{
			ShiftMenuCardHistory(9,8);
			ShiftMenuCardHistory(8,7);
			ShiftMenuCardHistory(7,6);
			ShiftMenuCardHistory(6,5);
			ShiftMenuCardHistory(5,4);
			ShiftMenuCardHistory(4,3);
			ShiftMenuCardHistory(3,2);
			ShiftMenuCardHistory(2,1);
			UpdateMenuCardNumberHistory(GetMenuCardString(1), i);
			
		}
		/// <summary>
		/// Rotates rather than discards: the top value is read first, the others move up one, and
		/// the old top lands in slot 9 where UndoPopMenuCardNumber can bring it back. With 7, 5, 4
		/// and zeros below, a pop gives 5, 4, zeros and 7 in slot 9.
		/// </summary>
		public void PopMenuCardNumber()
		{
			int actualnumber = GetMenuCardNumberHistory(1) ; // Menucard 0 is spare!

			
			ShiftMenuCardHistory(1,2);
			ShiftMenuCardHistory(2,3);
			ShiftMenuCardHistory(3,4);
			ShiftMenuCardHistory(4,5);
			ShiftMenuCardHistory(5,6);
			ShiftMenuCardHistory(6,7);
			ShiftMenuCardHistory(7,8);
			ShiftMenuCardHistory(8,9);
			UpdateMenuCardNumberHistory(GetMenuCardString(9), actualnumber);
		}
		
		/// <summary>
		/// Inverse of PopMenuCardNumber: slot 9 is read before the downward shift overwrites it,
		/// then put back on top. It restores the popped value only if no push came in between,
		/// since a push replaces slot 9 with slot 8.
		/// </summary>
		public void UndoPopMenuCardNumber()
		{
			int actualnumber = GetMenuCardNumberHistory(9) ; 
			
			ShiftMenuCardHistory(9,8);
			ShiftMenuCardHistory(8,7);
			ShiftMenuCardHistory(7,6);
			ShiftMenuCardHistory(6,5);
			ShiftMenuCardHistory(5,4);
			ShiftMenuCardHistory(4,3);
			ShiftMenuCardHistory(3,2);
			ShiftMenuCardHistory(2,1);
			UpdateMenuCardNumberHistory(GetMenuCardString(1), actualnumber);
		}
		
		/// <summary>
		/// Indexes outside 1 to 9 return 0 without touching the dictionary; never-set slots inside
		/// the range also read as 0.
		/// </summary>
		public int GetMenuCardNumberHistory(int index)
		{
			int menucardnr = 0 ; // not a valid value for menunumbers
			if ((index>=1) && (index<=9)) // Menucard 0 is spare!
			{
				menucardnr = GetIntValue(GetMenuCardString(index)) ;
			}
			return menucardnr ;
		}
		
		/// <summary>
		/// The current menu card is separate from the history; pushing or popping does not change
		/// this key.
		/// </summary>
		public void SetMenuCardNumber(int id) {
			SetIntValue(MenuCardNumberString, id);
			}
		
		public int GetMenuCardNumber() {
			int value = GetIntValue(MenuCardNumberString) ;
			return value;
		}
		
		
		public void SetTerminalId(int id) {
			SetIntValue(TerminalIdString, id);
			}
		
		public int GetTerminalId() {
			int value = GetIntValue(TerminalIdString) ;
			return value;
		}
		
		
		
		/// <summary>
		/// Help text defaults to off when never set.
		/// </summary>
		public bool GetHelpTextActive() {
			bool value = GetBoolValue(HelpTextString, false) ;
			return value ;
		}
		
		public void SetHelpTextActive(bool value) {
			SetBoolValue(HelpTextString, value);
		}
		
		/// <summary>
		/// Count is stored as float text so fractional quantities survive; while unset, GetCount
		/// returns 1, not 0.
		/// </summary>
		public void SetCount(float Count) {
			SetFloatValue(CountString, Count);
			}
		
		public float GetCount() {
			float value = GetFloatValue(CountString, 1) ;
			return value;
		}
		
		
		public void SetAskListItemTitleValue(string title) {
			SetValue(AskListItemTitleString, title);
			}

		public string GetAskListItemTitleValue() {
			string value = GetValue(AskListItemTitleString) ;
			return value;
		}

		public void SetAskListItemTitleInfoText(string infotext) {
			SetValue(AskListItemTitleInfoTextString, infotext);
			}
		
		public string GetAskListItemTitleInfoText() {
			string value = GetValue(AskListItemTitleInfoTextString) ;
			return value;
		}
		
		
		public void SetAskYesNoTitleValue(string title) {
			SetValue(AskYesNoTitleString, title);
			}
		
		
		
		public string GetAskYesNoTitleValue() {
			string value = GetValue(AskYesNoTitleString) ;
			return value;
		}
		
		
		public void SetAskCombiTitleValue(string title) {
			SetValue(AskCombiTitleString, title);
			}
		
		public string GetAskCombiTitleValue() {
			string value = GetValue(AskCombiTitleString) ;
			return value;
		}

		public void SetAskCombiAmountValue(float amount) {
			SetFloatValue(AskCombiAmountItemsString, amount);
			}
		
		/// <summary>
		/// Falls back to 0 while unset.
		/// </summary>
		public float GetAskCombiAmountValue() {
			float value = GetFloatValue(AskCombiAmountItemsString) ;
			return value ;
		}
		
		public void SetAskCombiNumberItemsValue(int count) {
			SetIntValue(AskCombiNumberItemsString, count);
			}
		
		public int GetAskCombiNumberItemsValue() {
			int value = GetIntValue(AskCombiNumberItemsString) ;
			return value;
		}
		

		/// <summary>
		/// Splits the waiter into separate id and name entries; waiter must not be null since its
		/// members are read directly.
		/// </summary>
		public void SetReportingWaiter(UniversalPosWrapper.WaiterClass waiter) {
			SetReportingWaiterIdValue(waiter.Id);
			SetReportingWaiterNameValue(waiter.Name);
		}
		
		private void SetReportingWaiterIdValue(int waiterid) {
			SetIntValue(ReportingWaiterIdString, waiterid);
			}
		
		public int GetReportingWaiterIdValue() {
			int value = GetIntValue(ReportingWaiterIdString) ;
			return value ;
		}
		
		private void SetReportingWaiterNameValue(string waitername) {
			SetValue(ReportingWaiterNameString, waitername);
			}
		
		public string GetReportingWaiterNameValue() {
			string value = GetValue(ReportingWaiterNameString) ;
			return value;
		}
		
		/// <summary>
		/// Reporting filters are state categories, so each is stored only when the theme has that
		/// category with the BoolToString text as a state.
		/// </summary>
		public void SetReportingWithOpenTablesValue(bool withopentables) {
			ActivateState(ReportingWithOpenTablesString, TConvertClass.BoolToString(withopentables));
		}
		
		public bool GetReportingWithOpenTablesValue() {
			return TConvertClass.StringToBool(GetCurrentStateValue(ReportingWithOpenTablesString));
		}

		public void SetReportingWithPaidTablesValue(bool withpaidtables) {
			ActivateState(ReportingWithPaidTablesString, TConvertClass.BoolToString(withpaidtables));
		}
		
		public bool GetReportingWithPaidTablesValue() {
			return TConvertClass.StringToBool(GetCurrentStateValue(ReportingWithPaidTablesString));
		}
		
		
		public void SetCurrentCombiMinCount(int count) {
			SetIntValue(AskCombiMinCountString, count);
			}
		
		public int GetCurrentCombiMinCount() {
			int value = GetIntValue(AskCombiMinCountString) ;
			return value;
		}
		
		public void SetCurrentCombiMaxCount(int count) {
			SetIntValue(AskCombiMaxCountString, count);
			}
		
		public int GetCurrentCombiMaxCount() {
			int value = GetIntValue(AskCombiMaxCountString) ;
			return value;
		}
		
		
		/// <summary>
		/// Written twice: as a state category, only if the theme defines that state, and as a plain
		/// bool, which is always written. The two copies can therefore differ when the theme lacks
		/// the state.
		/// </summary>
		public void SetAskCombiIsValidValue(bool valid) {
			ActivateState(AskCombiIsValidString, TConvertClass.BoolToString(valid));
			SetBoolValue(AskCombiIsValidString, valid);
		} // State System möchte diesen Wert
		
		public bool GetAskCombiIsValidValue() {
			// Reads the plain bool copy, not the state category copy.
			return GetBoolValue(AskCombiIsValidString);
		} // Skripting möchte diesen Wert
		
		
		
		
		
		
		
		
		
		

		public void SetAskNumberTitleValue(string title) {
			SetValue(AskNumberTitleString, title);
			}
		
		public string GetAskNumberTitleValue() {
			string value = GetValue(AskNumberTitleString) ;
			return value;
		}
		
		
		public void SetAskTextTitleValue(string title) {
			SetValue(AskTextTitleString, title);
			}
		
		public string GetAskTextTitleValue() {
			string value = GetValue(AskTextTitleString) ;
			return value;
		}
		
		
		
		public void SetErrorTextValue(string errortext) {
			SetValue(ErrorTextString, errortext);
			}

		public string GetErrorTextValue() {
			string value = GetValue(ErrorTextString) ;
			return value;
		}

		public void SetContextMenuItemId(long itemid) {
			// Stored as long text and read back with 0 as the fallback.
			SetLongValue(ContextMenuItemIdString, itemid);
			}
		
		public long GetContextMenuItemId() {
			long value = GetLongValue(ContextMenuItemIdString) ;
			return value;
		}
		
		
		public void SetEpayTitleTextValue(string EpayTitletext) {
			SetValue(EpayTitleString, EpayTitletext);
			}

		public string GetEpayTitleTextValue() {
			string value = GetValue(EpayTitleString) ;
			return value;
		}

		public void SetEpayStatusTextValue(string EpayStatustext) {
			SetValue(EpayStatusString, EpayStatustext);
			}

		public string GetBatteryState() {
			string value = GetValue(BatteryStateString) ;
			return value;
		}
		
		public void SetBatteryState(string BatteryStateText) {
			SetValue(BatteryStateString, BatteryStateText);
			}
		
		
		public string GetBatteryPercentage() {
			string value = GetValue(BatteryPercentageString) ;
			return value;
		}

		public void SetBatteryPercentage(string BatteryPercentageText) {
			SetValue(BatteryPercentageString, BatteryPercentageText);
			}
		
		
		public string GetEpayStatusTextValue() {
			string value = GetValue(EpayStatusString) ;
			return value;
		}
		
		public void SetStatusTextValue(string StatusText) {
			SetValue(StatusTextString, StatusText);
			}

		public string GetStatusTextValue() {
			string value = GetValue(StatusTextString) ;
			return value;
		}
		
			
			// private home made - not from gui
		private void SetFloatValue(string key, float value) {
			// The typed helpers convert through TConvertClass text so every value, whatever its
			// type, is one string in the same dictionary and goes through the same SetValue.
			string val = TConvertClass.FloatToString(value);
			SetValue(key, val);
		}
		

		private float GetFloatValue(string key, float DefaultValue) {
			// The default is converted to text and then parsed back, so an unset key and a key
			// holding the default's text give the same result.
			string val = GetValue(key, TConvertClass.FloatToString(DefaultValue));
			float IntVal = TConvertClass.StringToFloat(val);
			return IntVal;
		}
		

		private float GetFloatValue(string key) {
			float value = GetFloatValue(key, 0f);
			return value;
		}
		

		private void SetLongValue(string key, long value) {
			string val = TConvertClass.LongToString(value);
			SetValue(key, val);
		}

		private long GetLongValue(string key) {
			long value = GetLongValue(key, 0);
			return value;
		}
		
		private long GetLongValue(string key, long DefaultValue) {
			// Same text round-trip as the other typed getters, here for long values with a 0
			// default in the short overload.
			string val = GetValue(key, TConvertClass.LongToString(DefaultValue));
			long IntVal = TConvertClass.StringToLong(val);
			return IntVal;
		}

		private void SetIntValue(string key, int value) {
			string val = TConvertClass.IntToString(value);
			SetValue(key, val);
		}

		private int GetIntValue(string key, int DefaultValue) {
			// Same text round-trip for int values; GetIntValue(key) uses 0 as the default.
			string val = GetValue(key, TConvertClass.IntToString(DefaultValue));
			int IntVal = TConvertClass.StringToInt(val);
			return IntVal;
		}

		private int GetIntValue(string key) {
			int value = GetIntValue(key, 0);
			return value;
		}
		

		private void SetBoolValue(string key, bool value) {
			string val = TConvertClass.BoolToString(value);
			SetValue(key, val);
		}
		
		private bool GetBoolValue(string key, bool DefaultValue) {
			// Same text round-trip for bools; GetBoolValue(key) uses false as the default.
			string val = GetValue(key, TConvertClass.BoolToString(DefaultValue));
			bool BoolVal = TConvertClass.StringToBool(val);
			return BoolVal;
		}
		
		private bool GetBoolValue(string key) {
			bool value = GetBoolValue(key, false);
			return value;
		}
		
		/// <summary>
		/// Returns the stored text, or empty text when the key was never set or registered.
		/// </summary>
		public string GetValue(string key) {
			return GetValue(key, "");
		}

		/// <summary>
		/// A key created by RegisterValue already holds empty text, so it returns "" rather than
		/// DefaultValue, and the typed getters then parse that empty text instead of using their
		/// own default.
		/// </summary>
		public string GetValue(string key, string DefaultValue) {
			string value = DefaultValue;
			if (Collection.ContainsKey(key)) {
				value = Collection[key].Value;
			}
			return value;
		}
		
		/// <summary>
		/// List listeners are keyed by the list's enum name with the "internallist_" prefix;
		/// UpdateList writes a parameter under the same key.
		/// </summary>
		public void RegisterList(OrderListStateClass.PossibleList Liste, GuiStringValueClass.ValueStringChangedEventHandler Handler)
		{
			RegisterValue(BuildListString(Liste.ToString()), Handler) ;
		}
		
		/// <summary>
		/// Stores the number as text under the list key; the parameterless overload sends 0.
		/// </summary>
		public void UpdateList(OrderListStateClass.PossibleList Liste, int param)
		{
			SetValue(BuildListString(Liste.ToString()),TConvertClass.IntToString(param)) ;
		}
		
		public void UpdateList(OrderListStateClass.PossibleList Liste, string param)
		{
			SetValue(BuildListString(Liste.ToString()), param) ;
		}
		
		public void UpdateList(OrderListStateClass.PossibleList Liste)
		{
			UpdateList(Liste, 0) ;
		}
		
		private string BuildListString(string listname)
		{
			return "internallist_" + listname ;
		}
		
		/// <summary>
		/// Static so other code can build the same key; "Screen" becomes "category_Screen".
		/// </summary>
		public static string BuildCategoryString(string categorystring)
		{
			return "category_" + categorystring ;
		}
		
		
		/// <summary>
		/// Reads a category's current state, or empty text when no state was accepted yet or the
		/// category was only registered.
		/// </summary>
		public string GetCurrentStateValue(string key)
		{
			string value = "";
			string lookup = BuildCategoryString(key) ;
			if (Collection.ContainsKey(lookup)) {
				value = Collection[lookup].Value ;
			}
			return value;
		}


		/// <summary>
		/// State handlers sit on the prefixed key, so they follow ActivateState and not a SetValue
		/// with the plain category name.
		/// </summary>
		public void RegisterStateHandler(string statecategory, GuiStringValueClass.ValueStringChangedEventHandler Handler)
		{
			RegisterValue(BuildCategoryString(statecategory), Handler) ;
		}
		
		
		/// <summary>
		/// Only listed screen names change the line edit mode: the four keypad screens set numeric
		/// input, the settings screen sets keyboard input, and any other screen leaves the current
		/// mode as it was.
		/// </summary>
		private void SetLineEditModeForThisScreen(string ScreenName)
		{
			bool set = false ;

			if ((ScreenName == "StartScreen") ||
				(ScreenName == "Order") ||
				(ScreenName == "Split") ||
				(ScreenName == "SelectWaiter") )
			{
				set = false ;
			}
			else if ((ScreenName == "SettingsScreen"))
			{
				set = true ;
			}
			else
			{
				return ;
			}
			
			SetLineEditIsKeyboard(set) ;
		}
		
		
		/// <summary>
		/// Rejects any category/state pair that the engine's CategoryStateCache does not know,
		/// logging it and returning before anything is stored. For the "Screen" category, the line
		/// edit mode is set before the new screen is stored, so handlers reacting to the screen
		/// change already see the right mode.
		/// </summary>
		public void ActivateState(string statecategory, string newstate) {
			if (!OsIndependentMainEngine.GlobEngine.CategoryStateCache.HasState(statecategory, newstate))
			{
				// An unknown screen is logged as an error and any other unknown pair as a warning;
				// in both cases the previous state stays in place.
				if (statecategory == "Screen")
				{
					TLog.Info("Error Screen " + newstate + " not in Theme! Ignoring Command.") ;
					return ;
				}
				else
				{
					TLog.Info("Warning when setting Category:>" + statecategory + "< to State:>" + newstate + "< no such category/state in theme. Is this a wanted behaviour?");
					return ;
				}
			}
				
			if (statecategory == "Screen")
			{
				SetLineEditModeForThisScreen(newstate) ;
			}
			
			// Only now does the prefixed key change, which is what handlers registered through
			// RegisterStateHandler follow.
			SetValue(BuildCategoryString(statecategory), newstate);
		}



		/// <summary>
		/// Creates the entry on first write and otherwise assigns Value on the existing entry,
		/// which keeps its registered handlers; the key must not be null because Dictionary rejects
		/// null keys.
		/// </summary>
		public void SetValue(string key, string value) 
		{
			if (Collection.ContainsKey(key)) {
				Collection[key].Value = value;
			} else {
				GuiStringValueClass prop = new GuiStringValueClass();
				prop.Key = key;
				prop.Value = value;
				Collection.Add(key, prop);
			}
		}
		
		/// <summary>
		/// A new key gets the handler before its Value is set to empty text. For an existing key,
		/// the handler is added and then called once directly with the current value, so a late
		/// listener catches up on state set before it registered.
		/// </summary>
		public void RegisterValue(string key, GuiStringValueClass.ValueStringChangedEventHandler Handler) 
		{
			if (!Collection.ContainsKey(key)) 
			{
				GuiStringValueClass prop = new GuiStringValueClass();
				prop.Key = key;
				
				prop.AddHandler(Handler);
				prop.Value = "";
				
				Collection.Add(key, prop);
			}
			else
			{
				Collection[key].AddHandler(Handler);
                 // A null handler on an existing key is passed to AddHandler but not called here.
                 if(Handler != null)
                { 
                    Handler(Collection[key].Value);
                } 
			    
			}
		}
		
		/// <summary>
		/// Per-waiter file name built from the current waiter's id, so id 3 gives
		/// "etc/paysettings_3.xml"; a current waiter must be set on the POS system.
		/// </summary>
		private string PaySettingsFileName()
		{
			return "etc/paysettings_" + TConvertClass.IntToString(OsIndependentMainEngine.GlobEngine.GetPosSystem().ActualWaiter.Id) + ".xml" ;
		}
		
		private string PaySettingsDefaultFileName()
		{
			return "etc/paysettings_default.xml" ;
		}
		
		/// <summary>
		/// Writes only the four default fields as attributes of one PaySettings element under a
		/// PaySettingsList root, always to the current waiter's file and never to the shared
		/// default file.
		/// </summary>
		public void PaySettingsSave()
		{
			XmlDocument settingslist = new XmlDocument();
			settingslist.LoadXml("<PaySettingsList/>");
			
			XmlElement node = settingslist.CreateElement("PaySettings");
			
			XmlAttribute attr = settingslist.CreateAttribute("PayformId");
			// Reading PaySettings here creates and loads the object first if it did not exist yet,
			// so an early save writes what was loaded.
			attr.InnerText = TConvertClass.IntToString(PaySettings.DefaultPayformId);
			node.Attributes.Append(attr);

			attr = settingslist.CreateAttribute("Bewirtung");
			attr.InnerText = TConvertClass.BoolToString(PaySettings.DefaultBewirtung);
			node.Attributes.Append(attr);

			attr = settingslist.CreateAttribute("PrintBill");
			attr.InnerText = TConvertClass.BoolToString(PaySettings.DefaultPrintBill);
			node.Attributes.Append(attr);

			attr = settingslist.CreateAttribute("TakeAway");
			attr.InnerText = TConvertClass.BoolToString(PaySettings.DefaultTakeAway);
			node.Attributes.Append(attr);
			
			settingslist.DocumentElement.AppendChild(node);
			
			string s = settingslist.OuterXml;
			
			// The whole document goes out as one XML string through the POS system's WriteFile.
			OsIndependentMainEngine.GlobEngine.GetPosSystem().WriteFile(s, PaySettingsFileName()) ;
			
		}
		
		/// <summary>
		/// Tries the waiter's own file, then the shared default file; if neither yields usable XML,
		/// the built-in defaults are set up instead. In every path ResetToDefault runs at the end.
		/// </summary>
		public void PaySettingsLoad()
		{
			bool success = false ;
			
			List<string> filecontent = OsIndependentMainEngine.GlobEngine.GetPosSystem().GetFileText(PaySettingsFileName(), true);
			
			// A read counts as usable only when GetFileText returns exactly two entries, with the
			// XML taken from the first; any other count falls back to the default file.
			if (filecontent.Count!=2)
			{
				// gibt's noch keine individuellen settings
				filecontent = OsIndependentMainEngine.GlobEngine.GetPosSystem().GetFileText(PaySettingsDefaultFileName(), true);
			}
			
			if (filecontent.Count==2)
			{
				XmlDocument xmldocument = new XmlDocument();
				// With no resolver, LoadXml does not fetch external DTDs or entities while parsing
				// the file.
				xmldocument.XmlResolver = null;
				try
				{
					xmldocument.LoadXml(filecontent[0]);
					XmlNode PaySettingsNode = XmlHelper.SearchSingleNodeByTagName(xmldocument, "PaySettings");
					
					// Each missing attribute keeps the current default, so a file with only
					// PayformId changes only that value.
					PaySettings.DefaultPayformId = XmlHelper.GetIntAttribute(PaySettingsNode,"PayformId", PaySettings.DefaultPayformId);
					PaySettings.DefaultBewirtung = XmlHelper.GetBooleanAttribute(PaySettingsNode,"Bewirtung", PaySettings.DefaultBewirtung);
					PaySettings.DefaultPrintBill = XmlHelper.GetBooleanAttribute(PaySettingsNode,"PrintBill", PaySettings.DefaultPrintBill);
					PaySettings.DefaultTakeAway = XmlHelper.GetBooleanAttribute(PaySettingsNode,"TakeAway", PaySettings.DefaultTakeAway);
					
					// Runs after all four defaults are read, so working values start from the
					// loaded defaults.
					PaySettings.ResetToDefault() ;
					success = true ;
				}
				catch (System.Exception)
				{
					// nix zu machen, wird sowieso resettet
				}
			}
			
			// Reached with success false when neither file had two entries or when parsing threw;
			// the exception is dropped without logging.
			if (!success)
			{
				PaySettings.InitDefaultValues() ;
				PaySettings.ResetToDefault() ;
			}

		}
		
		/// <summary>
		/// Created on first access to PaySettings; always read it through that property.
		/// </summary>
		private PaySettingsClass m_PaySettings = null;

		/// <summary>
		/// First access builds the object, wires its six change events to copy values into the
		/// dictionary, and only then loads the file, so values set during loading already reach the
		/// dictionary. PaySettingsLoad reads this property again and gets the same instance,
		/// because m_PaySettings is assigned before the load.
		/// </summary>
		public PaySettingsClass PaySettings {
			get {
				if (m_PaySettings == null)
				{
					m_PaySettings = new PaySettingsClass();
					m_PaySettings.PrintBillChanged += new PaySettingsClass.PrintBillChangedEventHandler(m_PaySettings_PrintBillChanged);
					m_PaySettings.TakeAwayChanged += new PaySettingsClass.TakeAwayChangedEventHandler(m_PaySettings_TakeAwayChanged);
					m_PaySettings.BewirtungChanged += new PaySettingsClass.BewirtungChangedEventHandler(m_PaySettings_BewirtungChanged);
					m_PaySettings.PayformIdChanged += new PaySettingsClass.PayformIdChangedEventHandler(m_PaySettings_PayformIdChanged);
					m_PaySettings.GivenAmountChanged += new PaySettingsClass.GivenAmountChangedEventHandler(m_PaySettings_GivenAmountChanged);
					m_PaySettings.TipAmountChanged += new PaySettingsClass.TipAmountChangedEventHandler(m_PaySettings_TipAmountChanged);
					PaySettingsLoad() ;
				}
				return m_PaySettings;
			}
		}
		/// <summary>
		/// The payment setters write to PaySettings, and the value reaches the dictionary only
		/// through the matching change event handler below.
		/// </summary>
		public void SetPayformId(int value) {
			PaySettings.PayformId = value;
			
			}
		
		/// <summary>
		/// Reads the dictionary copy, which the PayformIdChanged handler fills.
		/// </summary>
		public int GetPayformId() {
			int value = GetIntValue(PayformIdString) ;
			return value;
		}
		
		public string GetPayformName() {
			string value = GetValue(PayformNameString) ;
			return value;
		}
		
		
		/// <summary>
		/// Updates the id and, when DataDicts knows a settlement for it, the name as well; for an
		/// unknown id the old name stays.
		/// </summary>
		private void m_PaySettings_PayformIdChanged(int PayformId) {
			SetIntValue(PayformIdString, PayformId);
			SettlementClass settlement = OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.GetSettlement(PayformId);
			if (settlement != null)
			{
				SetValue(PayformNameString, settlement.Name);
			}
		}
		
		
		/// <summary>
		/// When the current amount is positive and the entered value exceeds it, the entry is read
		/// as the total paid and only the excess is kept as tip: amount 20 and input 25 give a tip
		/// of 5, while input 3 stays 3. The amount is parsed from its formatted text with
		/// StringToFloat.
		/// </summary>
		public void SetTipAmount(string amountstring) {
			float givenamount = TConvertClass.StringToFloat(GetAmount()) ;
			float newamount = TConvertClass.StringToFloat(amountstring) ;
			if ((givenamount>0) && (newamount > givenamount))
			{
				newamount = newamount - givenamount ;
				amountstring = TConvertClass.FloatToString(newamount) ;
			}
			// Stored through PaySettings; the dictionary copy follows through TipAmountChanged.
			PaySettings.TipAmount = amountstring;
		}
		
		public string GetTipAmount() {
			string amountstring = GetValue(TipAmountString) ;
			return amountstring;
		}
		
		
		/// <summary>
		/// Mirrors the tip from PaySettings into the dictionary so GetTipAmount and its listeners
		/// see it.
		/// </summary>
		private void m_PaySettings_TipAmountChanged(string TipAmount) {
			SetValue(TipAmountString, TipAmount);
			}


		public void SetGivenAmount(string amount) {
			// Passed on as given; the dictionary copy follows through GivenAmountChanged.
			PaySettings.GivenAmount = amount;
			
		}
		
		public string GetGivenAmount() {
			string amountstring = GetValue(GivenAmountString) ;
			return amountstring;
		}
		
		
		private void m_PaySettings_GivenAmountChanged(string GivenAmount) {
			SetValue(GivenAmountString, GivenAmount);
			}

		
		
		public void SetPrintBill(bool value) {
			// The dictionary copy that GetPrintBill reads follows through the PrintBillChanged
			// handler.
			PaySettings.PrintBill = value;
			}
		
		public bool GetPrintBill() {
			bool value = GetBoolValue(PrintBillString) ;
			return value;
		}
		
		private void m_PaySettings_PrintBillChanged(bool PrintBill) {
			SetBoolValue(PrintBillString, PrintBill);
			
		}
		
		
		/// <summary>
		/// The meal doc flag maps to the Bewirtung property of PaySettings and is stored under the
		/// "mealdoc" key by the Bewirtung handler.
		/// </summary>
		public void SetMealDoc(bool value) {
			PaySettings.Bewirtung = value;
			}
		
		public bool GetMealDoc() {
			bool value = GetBoolValue(MealDocString) ;
			return value;
		}
		
		private void m_PaySettings_BewirtungChanged(bool Bewirtung) {
			SetBoolValue(MealDocString, Bewirtung);
			
		}
		
		
		public void SetTakeAway(bool value) {
			// The dictionary copy that GetTakeAway reads follows through the TakeAwayChanged
			// handler.
			PaySettings.TakeAway = value;
			}
		
		public bool GetTakeAway() {
			bool value = GetBoolValue(TakeAwayString) ;
			return value;
		}
		
		private void m_PaySettings_TakeAwayChanged(bool TakeAway) {
			SetBoolValue(TakeAwayString, TakeAway);
			
		}

		/// <summary>
		/// Cancel permission is a state category like show-tip-area, stored only when the theme has
		/// that state, and it reads as false until then.
		/// </summary>
		public void SetCancelAllowed(bool value) {
			ActivateState(CancelAllowedString, TConvertClass.BoolToString(value));
		}
		
		public bool GetCancelAllowed() {
			return TConvertClass.StringToBool(GetCurrentStateValue(CancelAllowedString));
		}

	}
}
