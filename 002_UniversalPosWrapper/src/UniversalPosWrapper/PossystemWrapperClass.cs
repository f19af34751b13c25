/*
 * Drives a POS server from a handheld terminal. Each public action builds an XML request with
 * TelegrammBuilder, and SendReceiveTelegramm carries it over a retrying socket or, in bridge mode,
 * an HTTP POST. DoEvaluateAnswer first applies the reply's table actions to the shared TischInhalt
 * and then runs a per-command handler. A callback result code is turned by HandleCallbacks into UI
 * prompt events, whose answers return through the CallBack* methods as new requests. Master data
 * flows through UpdateStammdatumListAndDict into the nested DataLists and DataDicts, optionally
 * via a SQLite cache. The _LastTry* fields must be set before sending, because the answer handlers
 * read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Net;
using System.Net.Http;
using System.Text;
using System.IO;
using System.IO.Compression;

using TNetSocket;
using UniversalPosReloaded;
using OsIndependentGuiLib;
using TCoreLib;
using EPay.Models;
using Newtonsoft.Json;

namespace UniversalPosWrapper
{
    /// <summary>
    /// Each request method blocks until its reply has been evaluated, and evaluation can send
    /// further requests from inside itself. For example, the showbusymessage and hidebusymessage
    /// callbacks send an acknowledgement while the original reply is still being handled, so this
    /// state is shared across nested calls.
    /// </summary>
    public class PossystemWrapperClass
    {
        /// <summary>
        /// When true, TerminalLogin, UpdateTerminalConfiguration and the flag-taking
        /// UpdateStammdatumListAndDict go through UpTransfer with UpRequestTelegramm objects
        /// instead of XML. Every other request in this class still uses XML telegrams whatever this
        /// value is.
        /// </summary>
        public bool UseUpRequestTelegrams = false;
        /// <summary>
        /// Chooses which transport the Socket property creates on first access. It is readonly, so
        /// only the four-argument constructor can change it, and it has to be assigned there before
        /// anything reads Socket.
        /// </summary>
        private readonly bool UseHttpBridge = true;

        /// <summary>
        /// Stays null until SetTerminalConfiguration runs from a getconfiguration answer.
        /// HandleCallbacks, the price-level, price and discount methods and
        /// CallBackDoExternalDeviceData all read it, so configuration must be loaded before they
        /// are used.
        /// </summary>
        private UniversalPosReloaded.ConfigurationClass m_TerminalConfiguration;
        /// <summary>
        /// Device serial placed in every telegram. It is also inserted into uploaded log file names
        /// and matched against a theme's devicelist to pick a device-specific theme.
        /// </summary>
        private int m_HandRechnerSerial;
        /// <summary>
        /// When true, DoEvaluateAnswer raises neither ProgramError nor FunctionError for failing
        /// result codes. GetFileText sets it for the length of one request.
        /// </summary>
        private bool m_DisableErrorMessages;
        /// <summary>
        /// Backing field for the lazily built Socket property. ResetSocket and
        /// SetSocketResendTimeOut act on this same instance rather than replacing it.
        /// </summary>
        private ISocketImplementation m_Socket;
        private SqlLiteDatabaseClass m_DB;
        /// <summary>
        /// Null until ActualWaiter is first read; the getter then installs a placeholder waiter
        /// with Id 0 so that LoggedIn reports false.
        /// </summary>
        private WaiterClass m_ActualWaiter;
        /// <summary>
        /// Result code of a successful reply. Only this code lets the XML evaluator return true and
        /// run the per-command success handlers.
        /// </summary>
        private const int CODE_OK = 0;
        /// <summary>
        /// Result code that marks a reply as a question from the server. The XML evaluator hands
        /// such replies to HandleCallbacks instead of treating them as errors.
        /// </summary>
        private const int CODE_Callback = 3013;

        /// VARIABLES FOR CURRENTLY OPENED TABLE
        public string CurrentTablePoint = "xxx";
        
        /// <summary>
        /// Open table that every evaluated reply updates; reached through TischInhalt, which
        /// creates it on first read.
        /// </summary>
        private TableInfo m_TischInhalt;
        /// <summary>
        /// Paid table filled by a getpaidtablecontent answer, kept apart from the open table so
        /// that viewing an archived bill leaves the current table untouched.
        /// </summary>
        private TableInfo m_ArchivedTischInhalt;

        /// <summary>
        /// Resend timeout in milliseconds. SetSocketResendTimeOut stores it here and passes it to
        /// the socket in seconds, so the default 5000 becomes 5.0.
        /// </summary>
        private long m_SocketMilliSecondsTimeout = 5000;

        /// <summary>
        /// Backing field for the lazily created UpTransfer used only on the UpRequestTelegramm
        /// path.
        /// </summary>
        private UniversalPosReloaded.UpTransfer m_UniversalPosReloaded;
        /// <summary>
        /// Single HttpClient reused for every bridge-mode POST; created on first use by
        /// GetHttpClient.
        /// </summary>
        private System.Net.Http.HttpClient m_Client;
        /// <summary>
        /// Backing field for RequestBuilder, the UpRequestTelegramm counterpart of
        /// TelegrammBuilder.
        /// </summary>
        private UniversalPosReloaded.UpRequestBuilder m_RequestBuilder;

        /// PUBLIC VARIABLES
        public int PosTerminalId = -1;
        /// <summary>
        /// Set by GetFileListTelegramm before sending and read when the getfilelist answer is
        /// evaluated. Only a value of var/log causes the returned list to be stored in
        /// CurrentServerLogFiles.
        /// </summary>
        private string CurrentGetListPath = "";

        /// <summary>
        /// Holds the width typed at the first area prompt until the second prompt returns the
        /// height; both are then sent together by CallBackGetInputAnswer.
        /// </summary>
        private string EnteredAreaWidthString = "";

        #region CShaprWrapper 
    
        public delegate void TableParkedEventHandler();
        /// <summary>
        /// Raised after a parktable request succeeds, through EvalueParkTableAnswer.
        /// </summary>
        public event TableParkedEventHandler TableParked;

        public delegate void ParkedTableRegainedEventHandler();
        public event ParkedTableRegainedEventHandler ParkedTableRegained;

        public delegate void GotVoucheStateEventHandler(VoucherInfoClass VoucherInfo);
        /// <summary>
        /// Raised with the parsed voucherinfo node when a getvoucherstate answer contains one.
        /// </summary>
        public event GotVoucheStateEventHandler GotVoucherInfo;

        public delegate void ConfigurationChangedEventHandler();
        /// <summary>
        /// Raised at the end of SetTerminalConfiguration, after log settings, socket timeout and
        /// the text wrap cache have been applied.
        /// </summary>
        public event ConfigurationChangedEventHandler ConfigurationChanged;
    
        public delegate void PrintJobEventHandler(List<string> PrintTextList);
        /// <summary>
        /// Receives a printerjob action's text split at each literal &lt;crlf&gt; marker, one list
        /// element per piece.
        /// </summary>
        public event PrintJobEventHandler PrintJob;

        public delegate void SocketCommunicationEventHandler(bool started);
        /// <summary>
        /// Raised with true before the socket send loop and with false after it. It is not raised
        /// in bridge mode, where the request goes over HTTP.
        /// </summary>
        public event SocketCommunicationEventHandler SocketCommunication;

        public delegate void DeviceWasResumedEventHandler(int waiterid);
        /// <summary>
        /// Raised after a resumedevice answer, with the waiter id read from its single status node
        /// or 0 when that node is missing.
        /// </summary>
        public event DeviceWasResumedEventHandler DeviceWasResumed;

        public delegate void UniversalPosRestartedEventHandler();
        /// <summary>
        /// Raised when a reply carries result code 3003.
        /// </summary>
        public event UniversalPosRestartedEventHandler UniversalPosRestarted;

        public delegate void CallbackAskYesNoEventHandler(string AskText, bool CancelAllowed, string CallBackName);
        /// <summary>
        /// The UI answers through CallBackYesNoAnswer, passing back the CallBackName it received so
        /// that the right reply telegram is chosen.
        /// </summary>
        public event CallbackAskYesNoEventHandler CallbackAskYesNo;

        public delegate void CallbackAskNumberStringEventHandler(string AskText, string DefaultValue, bool CancelAllowed, string CallBackName);
        /// <summary>
        /// Numeric prompt whose answer must come back through CallBackGetInputAnswer with the same
        /// CallBackName. DefaultValue is the value to preset, often "0".
        /// </summary>
        public event CallbackAskNumberStringEventHandler CallbackAskNumberString;

        public delegate void CallbackAskDatabaseClientEventHandler(string CallBackName);
        /// <summary>
        /// Asks the UI to let the user search the client database. Results arrive later through
        /// SearchClientDatabaseResult.
        /// </summary>
        public event CallbackAskDatabaseClientEventHandler CallbackAskDatabaseClient;

        public delegate void SearchClientDatabaseResultEventHandler(List<ClientClass> KundenListe);
        /// <summary>
        /// Raised with the parsed clients of a search. It is also raised with an empty list by
        /// ClearClientDatabaseList before a new search prompt.
        /// </summary>
        public event SearchClientDatabaseResultEventHandler SearchClientDatabaseResult;

        public delegate void CallbackAskHotelEventHandler(string CallBackName);
        public event CallbackAskHotelEventHandler CallbackAskHotel;

        public delegate void SearchHotelResultEventHandler(List<HotelGuestClass> GaesteListe);
        public event SearchHotelResultEventHandler SearchHotelResult;

        public delegate void HandleElpayEventHandler(ElpayInfoClass ElpayInfo);
        /// <summary>
        /// Raised for the requestelpay callback. The UI answers through SendCallbackElpayAnswer.
        /// </summary>
        public event HandleElpayEventHandler CallbackAskElpay;

        public delegate void HandleDoElpayEventHandler(ElpayActionClass ElpayAction);
        /// <summary>
        /// Raised when an external device request matches one of the two payform checks in
        /// HandleCallbacks. The answer goes back through CallBackDoExternalDeviceData.
        /// </summary>
        public event HandleDoElpayEventHandler CallbackDoElpay;

        public delegate void HandleDoEPayEventHandler(EPayPosRequestClass RequestString);
        /// <summary>
        /// Raised with an EPayPosRequestClass for the remaining external device requests. Terminal,
        /// table and party numbers are already filled in.
        /// </summary>
        public event HandleDoEPayEventHandler CallbackDoEPay;

        public delegate void CallbackRequestCombiEventHandler(RequestCombiArticleClass CombiArticle, string CallbackName);
        /// <summary>
        /// The UI answers through CallBackDoRequestCombiArticle with the edited
        /// RequestCombiArticleClass.
        /// </summary>
        public event CallbackRequestCombiEventHandler CallbackRequestCombi;

        public delegate void CallbackShowBusyMessageEventHandler(string BusyMessage);
        /// <summary>
        /// Raised before the busy acknowledgement is sent to the server, so the UI shows the
        /// message while that request is still running.
        /// </summary>
        public event CallbackShowBusyMessageEventHandler CallbackShowBusyMessage;

        public delegate void CallbackHideBusyMessageEventHandler();
        public event CallbackHideBusyMessageEventHandler CallbackHideBusyMessage;

        public delegate void CallbackAskTextStringEventHandler(string AskText, string DefaultValue, bool CancelAllowed, string CallBackName);
        /// <summary>
        /// Text prompt answered through CallBackGetInputAnswer. It is also used for reason prompts
        /// whose callback names start with "reason.".
        /// </summary>
        public event CallbackAskTextStringEventHandler CallbackAskTextString;

        public delegate void CallbackAskSignatureEventHandler(string AskText, string CallBackName, XmlNode node);
        /// <summary>
        /// Receives the raw parameters node so the UI can read whatever extra attributes it needs.
        /// The answer goes back through CallBackRequestSignatureAnswer.
        /// </summary>
        public event CallbackAskSignatureEventHandler CallbackAskSignature;

        public delegate void CallbackRequestConstraintEventHandler(string AskText, ConstraintClass Constraint, string ListenEntryType);
        /// <summary>
        /// ListenEntryType carries the callback name, for example requestwaiter; the UI answers
        /// through CallBackRequestConstraintAnswer.
        /// </summary>
        public event CallbackRequestConstraintEventHandler CallbackRequestConstraint;

        public delegate void TableArchivedEventHandler(System.Xml.XmlNode node);
        /// <summary>
        /// Raised per tablearchived or canceltable action with the action node, after the open
        /// table's entries have been cleared.
        /// </summary>
        public event TableArchivedEventHandler TableArchived;

        public delegate void TerminalCostCenterChangedEventHandler(CostCenterClass center);
        /// <summary>
        /// Raised on a setcostcenter answer with the cost center stored by SetCostCenter. That
        /// value is null unless the target was the terminal.
        /// </summary>
        public event TerminalCostCenterChangedEventHandler TerminalCostCenterChanged;

        public delegate void TableRestoredEventHandler();
        public event TableRestoredEventHandler TableRestored;

        public delegate void TableChangedEventHandler();
        public event TableChangedEventHandler TableChanged;

        public delegate void FunctionErrorEventHandler(int Code, string ErrorText);
        /// <summary>
        /// Raised for positive result codes that have no special handling, unless
        /// DisableErrorMessages is set. It is also raised with negative local codes for file, theme
        /// and function-menu failures.
        /// </summary>
        public event FunctionErrorEventHandler FunctionError;

        public delegate void ProgramErrorEventHandler(int Code, string ErrorText);
        /// <summary>
        /// Raised for negative result codes unless DisableErrorMessages is set. HandleCallbacks and
        /// the list evaluators also raise it directly, without checking that flag.
        /// </summary>
        public event ProgramErrorEventHandler ProgramError;

        public delegate void XmlLoadedEventHandler(string Filename, XmlDocument Xml);
        /// <summary>
        /// Raised by GetXmlFile after the hex content has been decoded, inflated and parsed. The
        /// Xml argument is the parsed document, not the raw reply.
        /// </summary>
        public event XmlLoadedEventHandler XmlLoaded;

        public delegate void BinaryLoadedEventHandler(string Filename, string content);
        /// <summary>
        /// Raised by GetBinaryFile with the file content still in its transport form, undecoded.
        /// </summary>
        public event BinaryLoadedEventHandler BinaryLoaded;

        public delegate void FileLoadedEventHandler(string Filename, List<string> content);
        public event FileLoadedEventHandler FileLoaded;

        public delegate void TerminalLoginEventHandler();
        public event TerminalLoginEventHandler TerminalLoggedIn;

        public delegate void SetSeatForNextOrderChangedEventHandler(int SeatNumber);
        /// <summary>
        /// Raised with the seat stored by SetSeatForNextOrder when the answer arrives, and with 0
        /// each time an open-table answer is evaluated.
        /// </summary>
        public event SetSeatForNextOrderChangedEventHandler SetSeatForNextOrderChanged;

        public delegate void WaiterLoginEventHandler();
        public event WaiterLoginEventHandler WaiterLoggedIn;

        public delegate void WaiterLogoffEventHandler();
        public event WaiterLogoffEventHandler WaiterLoggedOff;

        public delegate void TableSplittedEventHandler();
        public event TableSplittedEventHandler TableSplitted;

        public delegate void TableOpenedEventHandler();
        public event TableOpenedEventHandler TableOpened;

        public delegate void PaidTableOpenedEventHandler();
        public event PaidTableOpenedEventHandler PaidTableOpened;

        public delegate void AllTablesClosedEventHandler();
        public event AllTablesClosedEventHandler AllTablesClosed;

        public delegate void ArticleOrderedEventHandler();
        public event ArticleOrderedEventHandler ArticleOrdered;

        public delegate void TableEntryInsertedOrChangedEventHandler(TableEntryClass Entry);
        /// <summary>
        /// Raised per entry added or updated by a table action. The entry is already in TischInhalt
        /// when handlers run.
        /// </summary>
        public event TableEntryInsertedOrChangedEventHandler TableEntryInsertedOrChanged;

        public delegate void TableEntryDeletedEventHandler(long DeletedEntryId);
        /// <summary>
        /// Raised with the entry's InternalId before the entry is removed from TischInhalt, so
        /// handlers can still look it up.
        /// </summary>
        public event TableEntryDeletedEventHandler TableEntryDeleted;

        public delegate void TableEntryListClearedEventHandler();
        /// <summary>
        /// Raised before the open table's entries are cleared, when a table is opened, archived or
        /// cancelled.
        /// </summary>
        public event TableEntryListClearedEventHandler TableEntryListCleared;

        public delegate void UpdateTableContentEventHandler();
        /// <summary>
        /// Raised once per reply after all actions have been applied, and only if at least one of
        /// them changed the table. TischInhalt.ChangesCompleted runs afterwards.
        /// </summary>
        public event UpdateTableContentEventHandler UpdateTableContent;

        public delegate void FastUpdateTableContentEventHandler();
        /// <summary>
        /// Raised only by EmitUpdateTableEvent; no reply processing raises it.
        /// </summary>
        public event FastUpdateTableContentEventHandler FastUpdateTableContent;

        public delegate void ReportCompletedEventHandler(List<string> content);
        /// <summary>
        /// Receives report lines from walk and batch reports. DoLoginWaiter also raises it with an
        /// empty list on every login and logout.
        /// </summary>
        public event ReportCompletedEventHandler ReportCompleted;

        public delegate void HelpTextChangedEventHandler(List<string> content);
        public event HelpTextChangedEventHandler HelpTextChanged;

        public delegate void MultiSelectItemListEventHandler(string AskText, MultiSelectItemListClass ItemList, string CallBackName);
        /// <summary>
        /// Raised after every getmodifierlist answer, even when no modifiers were found, with
        /// callback name askmodifier.
        /// </summary>
        public event MultiSelectItemListEventHandler MultiSelectItemList;

        public delegate void TableTakenEventHandler();
        public event TableTakenEventHandler TableTaken;

        public delegate void ShowMessageEventHandler(string Message);
        public event ShowMessageEventHandler ShowMessage;

        public delegate void Top10UpdatedEventHandler();
        public event Top10UpdatedEventHandler Top10Updated;

        public delegate void WebViewChangeUrlEventHandler(string newurl,string webviewname);

        public event WebViewChangeUrlEventHandler WebViewChangeUrl;

        public delegate void WebViewRefreshEventHandler(string webviewname);

        public event WebViewRefreshEventHandler WebViewRefresh;

        public delegate void GuestCountForNextPayChangedEventHandler(int guestcount);

        /// <summary>
        /// Raised with the quantity attribute of a guestquantitychanged action, or 0 when that
        /// attribute is missing.
        /// </summary>
        public event GuestCountForNextPayChangedEventHandler GuestCountForNextPayChanged;

        public enum PossibleItemType
        {
            SimpleText,
            PaidTable,
            BatchReport,
            WalkReport,
            WalkReportConfiguration,//4
            WalkReportText,//5
            DatabaseClient,
            HotelGuest,
            ProgramFunction,
            TextModule,
            EPaySpoolerDevice,
            Tare,
            PrinterConfiguration,
            Settlement,
            Currency,
            SelectItem,
            CostCenter,
            CourseControl,
            Department,
            RoomLayout,
            OpenTable,
            TableEntry,
            TaxEntry,
            TablePoint,
            TablePointTable,
            ThemeSelectionEntry,
            HelpTextText,
            Family,
            FamGroup,
            Discount,
            ElpayInfo,
            PriceLevel,
            WaiterCallMessage,
            WaiterCallMessageBodyLine,
            Article,
            Waiter,
            ContextMenuItem,
            OrderClientFavorite,
            Hotkey,
            Modifier,
            MenuCardRestriction,
            Favorite,
            Undefined
        }

        /// <summary>
        /// Public so that other code can raise the constraint prompt too. ListenEntryType is the
        /// name the UI hands back to CallBackRequestConstraintAnswer.
        /// </summary>
        public void EmitCallbackRequestConstraint(string AskText, ConstraintClass Constraint, string ListenEntryType)
        {
            if (CallbackRequestConstraint != null) CallbackRequestConstraint(AskText, Constraint, ListenEntryType);
        }

        /// <summary>
        /// Builds the choice list for a list-type callback. Entry serves only as a prototype whose
        /// CreateFromNode makes one item per node that SelectMask matches below the parameters
        /// node, for example each waiters/waiter element for requestwaiter.
        /// </summary>
        private void HandleListCallback(System.Xml.XmlNode SingleNode, string SelectMask, IListViewItem Entry, string CallbackName)
        {
            ConstraintClass ListEntity = new ConstraintClass();
            XmlNodeList ItemList = SingleNode.SelectNodes(SelectMask);
            IListViewItem ItemEntry;
            string Text = XmlHelper.GetStringAttribute(SingleNode, "text", "");
            // Only requestselection is cancellable by default. A cancelallowed attribute on the
            // node, when present, overrides that default for every callback.
            if (CallbackName == "requestselection") ListEntity.CancelAllowed = true;
            ListEntity.CancelAllowed = XmlHelper.GetBooleanAttribute(SingleNode, "cancelallowed", ListEntity.CancelAllowed);
            ListEntity.PossibleElements.Clear();
            foreach (XmlNode ActNode in ItemList)
            {
                ItemEntry = Entry.CreateFromNode(ActNode);
                ListEntity.PossibleElements.Add(ItemEntry);
            }
            EmitCallbackRequestConstraint(Text, ListEntity, CallbackName);
        }

        /// <summary>
        /// Each name listed here has a case in HandleCallbacks, and any other name yields false.
        /// SendAllSupportedCallbacks writes the result into each CallBackClass before sending the
        /// list, so a prompt added to HandleCallbacks without its name here would be reported as
        /// unsupported.
        /// </summary>
        private bool CheckCallbackSupported(CallBackClass Call)
        {
            bool Supported = true;

            switch (Call.Name)
            {
                case "getwaiterpassword":
                    Supported = true;
                    break;
                case "confirmhotelguest":
                    Supported = true;
                    break;
                case "requesthotelguest":
                    Supported = true;
                    break;
                case "requestguestcount":
                    Supported = true;
                    break;
                case "requestseatnumber":
                    Supported = true;
                    break;
                case "cancelentryconfirmation":
                    Supported = true;
                    break;
                case "requestdrawbackcurrency":
                    Supported = true;
                    break;
                case "showchangeamount":
                    Supported = true;
                    break;
                case "requestselection":
                    Supported = true;
                    break;
                case "getrestorereason":
                    Supported = true;
                    break;
                case "requesthotelroom":
                    Supported = true;
                    break;
                case "confirmpartialpayment":
                    Supported = true;
                    break;
                case "requestdatabaseclient":
                    Supported = true;
                    break;
                case "confirmarticleorder":
                    Supported = true;
                    break;
                case "requestguestaddress":
                    Supported = true;
                    break;

                case "requestcombiarticle":
                    Supported = true;
                    break;
                case "confirmquantity":
                    Supported = true;
                    break;
                case "getarticleprice":
                    Supported = true;
                    break;
                case "requestcurrency":
                    Supported = true;
                    break;
                case "showbusymessage":
                    Supported = true;
                    break;
                case "hidebusymessage":
                    Supported = true;
                    break;
                case "getgivenamount":
                    Supported = true;
                    break;
                case "requestarticle":
                    Supported = true;
                    break;
                case "shownumericpad":
                    Supported = true;
                    break;
                case "gettipamount":
                    Supported = true;
                    break;
                case "requestelpay":
                    Supported = true;
                    break;
                case "requestbulk":
                    Supported = true;
                    break;
                case "requestarea":
                    Supported = true;
                    break;
                case "requesttare":
                    Supported = true;
                    break;
                case "showmessage":
                    Supported = true;
                    break;
                case "showrequest":
                    Supported = true;
                    break;
                case "requestuuid":
                    Supported = true;
                    break;
                case "requestlength":
                    Supported = true;
                    break;
                case "requestweight":
                    Supported = true;
                    break;
                case "requestwaiter":
                    Supported = true;
                    break;
                case "requestbillprinter":
                    Supported = true;
                    break;
                case "requestarticletext":
                    Supported = true;
                    break;
                case "requestvouchercode":
                    Supported = true;
                    break;
                case "confirmtablechange":
                    Supported = true;
                    break;
                case "requestexternaldevicedata":
                    Supported = true;
                    break;
                case "confirmuncoveredclientaccount":
                    Supported = true;
                    break;
                case "requestbillsignature":
                    Supported = true;
                    break;
                case "confirm":
                    Supported = true;
                    break;
                default:
                    Supported = false;
                    break;
            }
            return Supported;
        }

        /// <summary>
        /// Decides whether the password prompt should accept text. It is true if any character of
        /// the waiter's stored password lies outside '0' to '9': "12a4" gives true, "1234" or an
        /// empty password give false. An unknown waiter, including -1 after a card login, also
        /// gives false.
        /// </summary>
        private bool WaiterPasswordIsAlpha()
        {
            bool result = false;
            // Uses the id from the last SetWaiter or SetWaiterWithCard call, because the callback
            // arrives while that login request is still being answered.
            WaiterClass waiter = this.DataDicts.GetWaiter(this._LastTryLoginWaiter);
            if (waiter != null)
            {
                string password = waiter.Password;
                for (int i = 0; i < (password.Length); i++)
                {
                    if ((password[i] < '0') || (password[i] > '9'))
                    {
                        result = true;
                    };
                }
            }
            return result;
        }

        /// <summary>
        /// Turns a callback reply into exactly one UI prompt event, or into an immediate
        /// acknowledgement for the busy messages. The callback name read here is passed through to
        /// the UI, which must hand it back to the matching CallBack* answer method.
        /// </summary>
        private void HandleCallbacks(System.Xml.XmlDocument AnswerXml)
        {
            XmlNodeList ParameterNodes;
            XmlNode ParameterNode;
            string CallbackRequest;
            string SubRequest;
            string AskText;
            string DefaultText;

            ParameterNodes = XmlHelper.SearchNodeListByTagName(AnswerXml, "parameters");
            // A callback reply must carry exactly one parameters node. Zero or several are
            // reported as ProgramError -98 and no prompt is shown.
            if (ParameterNodes.Count == 1)
            {
                ParameterNode = ParameterNodes[0];
                CallbackRequest = XmlHelper.GetStringAttribute(ParameterNode, "callback", "");
                SubRequest = XmlHelper.GetStringAttribute(ParameterNode, "subrequest", "");
                // The ?? "" keeps AskText non-null for the string concatenations below.
                AskText = XmlHelper.GetStringAttribute(ParameterNode, "text", "") ?? "";
                DefaultText = "";

                switch (CallbackRequest)
                {
                    case ("getwaiterpassword"):

                        // A waiter whose stored password contains non-digits gets a text prompt;
                        // all others get a numeric prompt preset to "0".
                        if (this.WaiterPasswordIsAlpha() == true)
                        {
                            if (CallbackAskTextString != null) CallbackAskTextString(AskText, "", true, CallbackRequest);
                        }
                        else
                        {
                            if (CallbackAskNumberString != null) CallbackAskNumberString(AskText, "0", true, CallbackRequest);
                        }
                        break;

                    case ("cancelentryconfirmation"):
                        bool RequestPosibleCustomReason = false;
                        // When requestreason is true the user types a reason, which
                        // CallBackGetInputAnswer sends back. Otherwise a yes/no prompt is shown,
                        // and CallBackYesNoAnswer sends an empty reason.
                        RequestPosibleCustomReason = XmlHelper.GetBooleanAttribute(ParameterNode, "requestreason", RequestPosibleCustomReason);
                        if (RequestPosibleCustomReason == true)
                        {
                            if (CallbackAskTextString != null) CallbackAskTextString(AskText, "", true, CallbackRequest);
                        }
                        else
                        {
                            if (CallbackAskYesNo != null) CallbackAskYesNo(AskText, true, CallbackRequest);
                        }
                        break;
                    case ("showchangeamount"):
                        string changeamountstring = XmlHelper.GetStringAttribute(ParameterNode, "formattedamount", "");
                        // Appends the formatted change amount on a new line. Cancel is disallowed,
                        // so the prompt can only be confirmed.
                        if (CallbackAskYesNo != null) CallbackAskYesNo(AskText + "\n" + changeamountstring, false, CallbackRequest);
                        break;
                    case ("confirmhotelguest"):
                        if (CallbackAskYesNo != null)
                        {
                            string roomno = "";
                            string guestno = "";
                            string name = "";
                            roomno = XmlHelper.GetStringAttribute(ParameterNode, "roomno", roomno);
                            guestno = XmlHelper.GetStringAttribute(ParameterNode, "guestno", guestno);
                            name = XmlHelper.GetStringAttribute(ParameterNode, "name", name);


                            // Builds a multi-line question. With text "Guest?", room "12", name
                            // "N" and guest number "7", the result is "Guest?\n12\nN (7)"; empty
                            // parts are left out.
                            if (roomno.Length > 0) AskText = AskText + "\n" + roomno;

                            if (name.Length > 0) AskText = AskText + "\n" + name;

                            if (guestno.Length > 0) AskText = AskText + " (" + guestno + ")";

                            CallbackAskYesNo(AskText, true, CallbackRequest);
                        }
                        break;

                    case ("confirmpartialpayment"):
                        if (CallbackAskYesNo != null) CallbackAskYesNo(AskText, true, CallbackRequest);
                        break;

                    case ("confirmuncoveredclientaccount"):
                        if (CallbackAskYesNo != null) CallbackAskYesNo(AskText, true, CallbackRequest);
                        break;

                    case ("confirmarticleorder"):
                        if (CallbackAskYesNo != null) CallbackAskYesNo(AskText, true, CallbackRequest);
                        break;

                    case ("confirmquantity"):
                        double quantity = 0;
                        quantity = XmlHelper.GetDoubleAttribute(ParameterNode, "quantity", quantity);

                        if (CallbackAskYesNo != null) CallbackAskYesNo(AskText, true, CallbackRequest);
                        break;

                    case ("getarticleprice"):
                        // The server's formatted price becomes the preset value of the numeric
                        // prompt, with "0" when the attribute is missing.
                        DefaultText = XmlHelper.GetStringAttribute(ParameterNode, "formattedprice", "0");
                        if (CallbackAskNumberString != null) CallbackAskNumberString(AskText, DefaultText, true, CallbackRequest);
                        break;

                    case ("getgivenamount"):
                        DefaultText = XmlHelper.GetStringAttribute(ParameterNode, "formattedamount", "0");
                        if (CallbackAskNumberString != null) CallbackAskNumberString(AskText, DefaultText, true, CallbackRequest);
                        break;

                    case ("gettipamount"):
                        DefaultText = XmlHelper.GetStringAttribute(ParameterNode, "formattedtip", "0");
                        if (CallbackAskNumberString != null) CallbackAskNumberString(AskText, DefaultText, true, CallbackRequest);
                        break;

                    case ("requestguestcount"):
                        if (CallbackAskNumberString != null) CallbackAskNumberString(AskText, "0", true, CallbackRequest);
                        break;
                    case ("requestseatnumber"):
                        if (CallbackAskNumberString != null) CallbackAskNumberString(AskText, "0", true, CallbackRequest);
                        break;
                    case ("requestbulk"):
                        if (CallbackAskNumberString != null) CallbackAskNumberString(AskText, "0", true, CallbackRequest);
                        break;
                    case ("requestlength"):
                        if (CallbackAskNumberString != null) CallbackAskNumberString(AskText, "0", true, CallbackRequest);
                        break;

                    case ("showmessage"):
                        if (CallbackAskYesNo != null) CallbackAskYesNo(AskText, false, CallbackRequest);
                        break;

                    case ("showrequest"):
                        if (CallbackAskYesNo != null) CallbackAskYesNo(AskText, true, CallbackRequest);
                        break;

                    case ("requestweight"):
                        if (CallbackAskNumberString != null) CallbackAskNumberString(AskText, "0", true, CallbackRequest);
                        break;

                    case ("requestarea"):
                        // This prompt asks for the width. The answer reaches
                        // CallBackGetInputAnswer as requestarea, which then asks for the height
                        // under the name requestarea2.
                        if (CallbackAskNumberString != null) CallbackAskNumberString("Breite eingeben", "0", true, CallbackRequest);
                        break;

                    case ("requestarticle"):
                        // Each list callback passes its own element path and prototype item. The
                        // chosen id returns through CallBackRequestConstraintAnswer.
                        HandleListCallback(ParameterNode, "articles/article", new ArticleClass(), CallbackRequest);
                        break;

                    case ("requestwaiter"):
                        HandleListCallback(ParameterNode, "waiters/waiter", new WaiterClass(), CallbackRequest);
                        break;

                    case ("requestselection"):
                        HandleListCallback(ParameterNode, "items/item", new SelectionItem(), CallbackRequest);
                        break;

                    case ("requestcurrency"):
                        HandleListCallback(ParameterNode, "currencies/currency", new CurrencyClass(), CallbackRequest);
                        break;

                    case ("requestdrawbackcurrency"):
                        HandleListCallback(ParameterNode, "currencies/currency", new CurrencyClass(), CallbackRequest);
                        break;

                    case ("requesttare"):
                        HandleListCallback(ParameterNode, "tares/tare", new TareClass(), CallbackRequest);
                        break;

                    case ("requestbillprinter"):
                        HandleListCallback(ParameterNode, "printerconfigurations/printerconfiguration", new PrinterConfigurationClass(), CallbackRequest);
                        break;

                    case ("requestvouchercode"):
                        if (CallbackAskTextString != null) CallbackAskTextString(AskText, "", false, CallbackRequest);
                        break;
                    
                    case ("requestbillsignature"):
                        if (CallbackAskSignature != null) CallbackAskSignature(AskText, CallbackRequest, ParameterNode);
                        break;
                    
                    case ("requestarticletext"):
                        DefaultText = XmlHelper.GetStringAttribute(ParameterNode, "articletext", "");
                        if (CallbackAskTextString != null) CallbackAskTextString(AskText, DefaultText, false, CallbackRequest);
                        break;

                    case ("getrestorereason"):
                        if (CallbackAskTextString != null) CallbackAskTextString(AskText, "", false, CallbackRequest);
                        break;

                    case ("requestguestaddress"):
                        if (CallbackAskTextString != null) CallbackAskTextString(AskText, "", false, CallbackRequest);
                        break;

                    case ("showbusymessage"):
                        // Shows the busy text, defaulting when the attribute is missing, then
                        // immediately confirms to the server. That confirmation is a nested
                        // request whose reply is evaluated before this method returns.
                        string text = XmlHelper.GetStringAttribute(ParameterNode, "text", "Bitte warten");
                        if (CallbackShowBusyMessage != null) CallbackShowBusyMessage(text);
                        System.Xml.XmlDocument XmlRequestBusy = TelegrammBuilder.BuildCallbackShowBusyMessageTelegramm(true, this.HandRechnerSerial);
                        this.SendReceiveTelegramm(XmlRequestBusy);

                        break;

                    case ("confirmtablechange"):
                        if (CallbackAskYesNo != null) CallbackAskYesNo(AskText, true, CallbackRequest);
                        break;
                    case ("requestuuid"):
                        if (CallbackAskNumberString != null) CallbackAskNumberString(AskText, "", true, CallbackRequest);
                        break;

                    case ("shownumericpad"):
                        if (CallbackAskNumberString != null) CallbackAskNumberString(AskText, "0", true, CallbackRequest);
                        break;

                    case ("confirm"):
                        if (CallbackAskYesNo != null) CallbackAskYesNo(AskText, true, CallbackRequest);
                        break;

                    case ("hidebusymessage"):
                        if (CallbackHideBusyMessage != null) CallbackHideBusyMessage();
                        System.Xml.XmlDocument XmlRequestNoBusy = TelegrammBuilder.BuildCallbackHideBusyMessageTelegramm(true, this.HandRechnerSerial);
                        this.SendReceiveTelegramm(XmlRequestNoBusy);
                        break;

                    case ("requestexternaldevicedata"):
                        // Clears the current e-payment terminal before a new external device
                        // request is handled.
                        OsIndependentMainEngine.GlobEngine.EPay.CurrentEPayTerminal = null;
          
                        string dataString = XmlHelper.GetStringAttribute(ParameterNode, "data", "");
                        ElpayActionClass elpayAction = new ElpayActionClass(dataString);
                        // Protocol 0 with a non-zero payform that passes either payform check is
                        // handled by CallbackDoElpay. The merchant data from the configuration is
                        // copied into the action first, and the break skips the
                        // EPayPosRequestClass path below.
                        if (TerminalConfiguration.GetEPayProtocol() == 0 && elpayAction.PayformId != 0 && (TerminalConfiguration.IsBlueCodeAction(elpayAction.PayformId) || TerminalConfiguration.IsSoftpayAction(elpayAction.PayformId)))
                        {
                          elpayAction.MerchantIdentifier = TerminalConfiguration.GetMerchantIdentifier(elpayAction.PayformId);
                          elpayAction.MerchantSecret = TerminalConfiguration.GetMerchantSecret(elpayAction.PayformId);
                          elpayAction.MerchantBranch = TerminalConfiguration.GetMerchantBranch(elpayAction.PayformId);
                          elpayAction.ProviderMode = TerminalConfiguration.GetProviderMode(elpayAction.PayformId);
                          elpayAction.PayformMappingDict = TerminalConfiguration.GetPayformMappingDict();
                          elpayAction.PrinterId = TerminalConfiguration.GetPrinterId();
                          if (CallbackDoElpay != null) CallbackDoElpay(elpayAction);
                          break;
                        }
                        EPayPosRequestClass request = new EPayPosRequestClass();
                        // Protocol 0 carries the request in the older text format; any other
                        // protocol value expects JSON in the data attribute.
                        if (TerminalConfiguration.GetEPayProtocol() == 0)
                        {
                          request.FillFromOldPosRequestFileContent(dataString);
                        }
                        else
                        {
                          try
                          {
                            request = JsonConvert.DeserializeObject<EPayPosRequestClass>(dataString);
                          }
                          catch (Exception ex)
                          {
                            // A deserialisation failure is logged and leaves request null, which
                            // is reported below instead of being raised to the caller.
                            TLog.ErrorException("Could not deserialisze datastring to EpayPosRequest. Is protocol=2 in elpay.ini", ex);
                            request = null;
                          }
                        }
                        // A missing or unreadable request is reported as ProgramError -99, and no
                        // payment event is raised.
                        if (request == null)
                        {
                            if (ProgramError != null) ProgramError(-99, "Could not read external device data");
                            break;
                        }
                        // Terminal, table and party numbers come from this client's state, not
                        // from the data string, so PosTerminalId must have been read from a
                        // configuration answer first.
                        request.TerminalNummer = PosTerminalId;
                        request.TableNumber = TischInhalt.Table;
                        request.PartyNumber = TischInhalt.Party;
                        if (CallbackDoEPay != null) CallbackDoEPay(request);
                        break;

                    case ("requestcombiarticle"):
                        RequestCombiArticleClass requestCombi = new RequestCombiArticleClass(ParameterNode);
                        if (CallbackRequestCombi != null) CallbackRequestCombi(requestCombi, CallbackRequest);
                        break;

                    case ("requestelpay"):
                        ElpayInfoClass r = new ElpayInfoClass(ParameterNode);
                        r.ProviderMode = TerminalConfiguration.GetProviderMode(r.PayformId);

                        if (CallbackAskElpay != null) CallbackAskElpay(r);
                        break;

                    case ("requestdatabaseclient"):
                        // With subrequest searchclient the reply already contains results: exactly
                        // one child node, whose children are the clients. Any other child count
                        // returns without an event.
                        if (SubRequest == "searchclient")
                        {
                            if (ParameterNode.ChildNodes.Count != 1) return;
                            EvalueGetClientListNode(ParameterNode);
                        }
                        else
                        {
                            // For a fresh prompt the UI list is emptied first, so no earlier
                            // results show while the user searches.
                            ClearClientDatabaseList();
                            if (CallbackAskDatabaseClient != null) CallbackAskDatabaseClient(CallbackRequest);
                        }
                        break;

                    case ("requesthotelroom"):
                        if (CallbackAskNumberString != null) CallbackAskNumberString(AskText, "0", true, CallbackRequest);
                        break;

                    case ("requesthotelguest"):
                        // Same pattern as the client database: searchguest carries results in one
                        // child node; otherwise the guest list is cleared and the UI is asked to
                        // search.
                        if (SubRequest == "searchguest")
                        {
                            if (ParameterNode.ChildNodes.Count != 1) return;
                            EvalueGetHotelGuestListNode(ParameterNode);
                        }
                        else
                        {
                            ClearHotelGuestList();
                            if (CallbackAskHotel != null) CallbackAskHotel(CallbackRequest);
                        }
                        break;

                    // An unknown callback name is reported but not answered, so the server gets no
                    // reply to it from here.
                    default:
                        if (ProgramError != null) ProgramError(-99, "Unknown callback: " + CallbackRequest);
                        break;
                }
            }
            else
            {
                if (ProgramError != null) ProgramError(-98, "Falsche Anzahl von Parametern in Callback ...");
            }
        }


        public void ClearClientDatabaseList()
        {
            if (SearchClientDatabaseResult != null) SearchClientDatabaseResult(new List<ClientClass>());
        }

        public void ClearHotelGuestList()
        {
            if (SearchHotelResult != null) SearchHotelResult(new List<HotelGuestClass>());
        }

        public void ChangeWebUrl(string NewUrl, string WebViewName)
        {
            if (WebViewChangeUrl != null)
            {
                WebViewChangeUrl(NewUrl, WebViewName);
            }
        }

        public void RefreshWebView(string WebViewName)
        {
            if (WebViewRefresh != null)
            {
                WebViewRefresh(WebViewName);
            }
        }

        /// <summary>
        /// Rebuilds one master-data list and its dictionary from the first element named
        /// ParentNodeTag. Children whose name matches ChildNodeTag, or the alternate tag when that
        /// is non-empty, are filled through FillFromNode. Both ref arguments are replaced by new
        /// collections, so a reply without the parent tag leaves both empty.
        /// </summary>
        private static void GetStammDatum<Typ>(System.Xml.XmlDocument AnswerXml, ref System.Collections.Generic.List<Typ> Liste, ref System.Collections.Generic.Dictionary<string, Typ> Dict, string ParentNodeTag, string ChildNodeTag, string ChildAlternateNodeTag) where Typ : UniversalPosReloaded.StammdatumBaseClass, IComparable, new()
        {
            XmlNodeList CostNodes = null;
            Typ NewItem = default(Typ);
            string ItemKey;
            Liste = new System.Collections.Generic.List<Typ>();
            Dict = new System.Collections.Generic.Dictionary<string, Typ>();

            CostNodes = global::UniversalPosReloaded.XmlHelper.SearchNodeListByTagName(AnswerXml, ParentNodeTag);

            if (CostNodes.Count > 0)
            {
                // Only the first match of ParentNodeTag is read; any further elements with that
                // name are ignored.
                foreach (XmlNode ActNode in CostNodes[0].ChildNodes)
                {
                    if ((ActNode.Name == ChildNodeTag) || ((ChildAlternateNodeTag != "") && (ActNode.Name == ChildAlternateNodeTag)))
                    {
                        NewItem = new Typ();
                        NewItem.FillFromNode(ActNode);
                        Liste.Add(NewItem);

                        ItemKey = NewItem.GetKeyValue();
                        // With a duplicate key the dictionary keeps the later item while the list
                        // keeps both. Key "3" appearing twice gives two list entries and one
                        // dictionary entry.
                        if (Dict.ContainsKey(ItemKey))
                        {
                            Dict[ItemKey] = NewItem;
                        }
                        else
                        {
                            Dict.Add(ItemKey, NewItem);
                        }
                    }
                }
            }
            // Sorted through each type's IComparable implementation after all children have been
            // added.
            Liste.Sort();
        }


        public UniversalPosReloaded.ConfigurationClass TerminalConfiguration
        {
            get { return m_TerminalConfiguration; }
            set { m_TerminalConfiguration = value; }
        }

        public int HandRechnerSerial
        {
            get { return m_HandRechnerSerial; }
            set { m_HandRechnerSerial = value; }
        }

        public bool DisableErrorMessages
        {
            get { return m_DisableErrorMessages; }
            set { m_DisableErrorMessages = value; }
        }


        /// <summary>
        /// Stores the timeout in milliseconds and gives it to the socket in seconds: 2500 becomes
        /// 2.5. Zero or a negative value falls back to 32 seconds.
        /// </summary>
        private void SetSocketResendTimeOut(long ResendTimeout)
        {
            m_SocketMilliSecondsTimeout = ResendTimeout;
            if (ResendTimeout > 0)
            {
                Socket.TimeOut = ResendTimeout / 1000d;
            }
            else
            {
                Socket.TimeOut = 32d;
            }

            // The socket is reset so that the new timeout applies to the next connection.
            Socket.ResetSocket();
        }


        /// <summary>
        /// Created on first access. UseHttpBridge picks between the HTTP bridge and the IPv6
        /// socket, and the stored resend timeout is applied immediately.
        /// </summary>
        private ISocketImplementation Socket
        {
            get
            {
                if (m_Socket == null)
                {
                    if (UseHttpBridge)
                    {
                        m_Socket = SocketFactory.CreateHttpBridge();
                    }
                    else
                    {
                        m_Socket = SocketFactory.CreateIPV6Socket();
                    }

                    // Calling SetSocketResendTimeOut here is safe from recursion because m_Socket
                    // is already assigned when it reads Socket.
                    SetSocketResendTimeOut(m_SocketMilliSecondsTimeout);

                }
                return m_Socket;
            }
        }

        /// <summary>
        /// SQLite store for cached master-data replies, opened on first use under the logging
        /// application name.
        /// </summary>
        private SqlLiteDatabaseClass DB
        {
            get
            {
                if (m_DB == null)
                {
                    m_DB = new SqlLiteDatabaseClass(TCoreLib.TLog.ApplicationName);
                }
                return m_DB;
            }
        }

        /// <summary>
        /// Reading or writing this creates the socket on first use, so UseHttpBridge must already
        /// have its final value.
        /// </summary>
        public string DestinationIp
        {
            get { return Socket.DestinationIp; }
            set { Socket.DestinationIp = value; }

        }

        public int DestinationPort
        {
            get { return Socket.DestinationPort; }
            set { Socket.DestinationPort = value; }
        }

        public PossystemWrapperClass()
        {
        }

        /// <summary>
        /// UseHttpBridge is assigned first because setting DestinationIp creates the socket, and
        /// the transport type cannot change afterwards.
        /// </summary>
        public PossystemWrapperClass(string ServerIp, int ServerPort, int seriennr, bool usehttpbridge)
        {
            UseHttpBridge = usehttpbridge;
            DestinationIp = ServerIp;
            DestinationPort = ServerPort;
            HandRechnerSerial = seriennr;
        }

        /// <summary>
        /// True once a waiter id other than 0 is stored. A card login that fails to report an id
        /// leaves -1, which also counts as logged in.
        /// </summary>
        public bool LoggedIn()
        {
            return ActualWaiter.Id != 0;
        }

        /// <summary>
        /// Never returns null: before any login it returns a placeholder with Id 0.
        /// UpdateInternalWaiterStruct changes this object's fields instead of replacing it.
        /// </summary>
        public WaiterClass ActualWaiter
        {
            get
            {
                if (m_ActualWaiter == null)
                {
                    m_ActualWaiter = new WaiterClass();
                    m_ActualWaiter.Id = 0;
                    m_ActualWaiter.Name = "no waiter logged id";
                }
                return m_ActualWaiter;
            }

            private set
            {
                m_ActualWaiter = value;
            }
        }

        /// <summary>
        /// Currency with id 1 from the loaded currency list, or the built-in euro currency when
        /// that list has no such entry.
        /// </summary>
        public CurrencyClass GetSystemCurrency()
        {

            if (DataDicts.GetCurrency(1) != null)
            {
                return DataDicts.GetCurrency(1);
            }
            else
            {
                return CurrencyClass.EuroCurrency;
            }
        }

        /// <summary>
        /// Formats with the currency from GetSystemCurrency, so the result changes once the
        /// currency list has been loaded.
        /// </summary>
        public string FormatPrice(long value, bool WithCurrencySymbol)
        {
            return GetSystemCurrency().FormatPrice(value, WithCurrencySymbol);
        }

        public string FormatPrice(long value)
        {
            return GetSystemCurrency().FormatPrice(value);
        }


        /// <summary>
        /// Converts one table entry element into a TableEntryClass. The element name sets the entry
        /// type, a control attribute above 0 overrides it, and pay entries get their amount as a
        /// negative price. Old marks entries loaded with a whole table rather than arriving as new
        /// actions.
        /// </summary>
        TableEntryClass ParseTischEntry(System.Xml.XmlNode SingleEntryNode, bool Old)
        {
            TableEntryClass ret;

            int tableno = 0;
            int partyno = 0;
            int plu = 0;
            int control = 0;
            int price = 0;
            int waiterid = 0;
            string waitername = "";
            double quantity = 0;
            string displaystring = null;
            string Id;
            bool Hint = false;
            DateTime ts = new DateTime();

            tableno = XmlHelper.GetIntAttribute(SingleEntryNode, "tableno", 0);
            partyno = XmlHelper.GetIntAttribute(SingleEntryNode, "partyno", 0);
            plu = XmlHelper.GetIntAttribute(SingleEntryNode, "plu", 0);
            Hint = XmlHelper.GetBooleanAttribute(SingleEntryNode, "hint", false);
            control = XmlHelper.GetIntAttribute(SingleEntryNode, "control", 0);
            price = XmlHelper.GetIntAttribute(SingleEntryNode, "price", 0);
            Id = XmlHelper.GetStringAttribute(SingleEntryNode, "id", "");
            waiterid = XmlHelper.GetIntAttribute(SingleEntryNode, "waiterid", 0);
            waitername = XmlHelper.GetStringAttribute(SingleEntryNode, "waitername", "");
            quantity = TConvertClass.StringToFloat(XmlHelper.GetStringAttribute(SingleEntryNode, "quantity", ""));
            // A '|' in the display text marks a line break: "Beer|0.5l" becomes two display lines.
            displaystring = (XmlHelper.GetStringAttribute(SingleEntryNode, "display", "")).Replace("|", "\n");
            ts = TConvertClass.StringToDateTime(XmlHelper.GetStringAttribute(SingleEntryNode, "timestamp", ""));

            ret = new TableEntryClass();
            // aus Server
            ret.SpecificTableNo = tableno;
            ret.SpecificPartyNo = partyno;
            ret.Anzahl = quantity;
            ret.SplitAnzahl = 0;
            ret.DisplayString = displaystring;
            ret.Plu = plu;
            ret.WaiterId = waiterid;
            ret.WaiterName = waitername;
            ret.IsHint = Hint;
            ret.Price = price;

            // Full table loads use order, cancel, pay, create and control, while live actions use
            // the longer names. Both sets map to the same entry types, and any other name gives
            // undefined.
            switch (SingleEntryNode.Name)
            {
                case "order":
                case "articleordered":
                case "articlechanged":
                    ret.EntryTyp = TableEntryClass.PossibleTableEntryType.order;
                    break;
                case "cancel":
                    ret.EntryTyp = TableEntryClass.PossibleTableEntryType.voided;
                    break;
                case "pay":
                case "tablepaid":
                    ret.EntryTyp = TableEntryClass.PossibleTableEntryType.pay;
                    break;
                case "create":
                case "createchanged":
                    ret.EntryTyp = TableEntryClass.PossibleTableEntryType.create;
                    break;
                case "controlordered":
                case "control":
                    ret.EntryTyp = TableEntryClass.PossibleTableEntryType.control;
                    break;
                default:
                    ret.EntryTyp = TableEntryClass.PossibleTableEntryType.undefined;
                    break;
            }
            // Any element with a positive control attribute becomes a control entry whatever its
            // element name.
            if (control > 0)
            {
                ret.ControlId = control;
                ret.EntryTyp = TableEntryClass.PossibleTableEntryType.control;
            }

            ret.OldEntry = Old;

            ret.TimeStamp = ts;

            // Pay entries replace price and quantity: amount="1250" gives Price -1250 and quantity
            // 1, so summing quantity times price nets the payment against the orders.
            if (ret.EntryTyp == TableEntryClass.PossibleTableEntryType.pay)
            {
                ret.Price = -XmlHelper.GetIntAttribute(SingleEntryNode, "amount", 0);
                ret.Anzahl = 1;
            }

            ret.Visible = true;


            ret.InternalIdString = Id;
            return ret;

        }

        /// <summary>
        /// Splits a typed table number into table and party using TConvertClass.VorKommaValue and
        /// NachKommaValue. With values 12 and 0 the result is table 12, party 1. With 0 and 2 the
        /// table is left unchanged and the party becomes 2. With 0 and 0 both ref arguments keep
        /// their values.
        /// </summary>
        public static void CalcTableAndPartyFromLineInputString(String InputLine, ref int TableNr, ref int ParteiNr)
        {
            int TableInput = TConvertClass.VorKommaValue(InputLine);
            int PartyInput = TConvertClass.NachKommaValue(InputLine);

            if (TableInput != 0)
            {
                TableNr = TableInput;
            }

            if (TableInput == 0 && PartyInput == 0)
            {
                return;
            }

            if (PartyInput == 0)
            {
                PartyInput = 1;
            }

            ParteiNr = PartyInput;

        }


        /// <summary>
        /// Created on first read. The setter lets a caller swap in another TableInfo, and every
        /// later reply then updates that object.
        /// </summary>
        public TableInfo TischInhalt
        {
            get
            {
                if (m_TischInhalt == null)
                {
                    m_TischInhalt = new TableInfo();
                }
                return m_TischInhalt;
            }
            set
            {
                m_TischInhalt = value;
            }
        }

        /// <summary>
        /// Read-only and created on first read. EvalueGetPaidTableContentAnswer clears and refills
        /// it each time.
        /// </summary>
        public TableInfo ArchivedTischInhalt
        {
            get
            {
                if (m_ArchivedTischInhalt == null)
                {
                    m_ArchivedTischInhalt = new TableInfo();
                }
                return m_ArchivedTischInhalt;
            }
        }

        /// <summary>
        /// Raises only FastUpdateTableContent and touches no table data; callers use it to repaint
        /// without waiting for a reply.
        /// </summary>
        public void EmitUpdateTableEvent()
        {
            if (this.FastUpdateTableContent != null) FastUpdateTableContent();
            
        }

        /// <summary>
        /// Used together with each call's NeverCache argument; the SQLite cache is read only when
        /// both are false.
        /// </summary>
        private bool m_NeverCache = true;

        /// <summary>
        /// Evaluates UpAnswerTelegramm replies. Only logondevice and getconfiguration have success
        /// handlers. The error branches mirror the XML evaluator, except that a callback code is
        /// not dispatched and mapped error texts are not appended.
        /// </summary>
        private bool DoEvaluateAnswer(UniversalPosReloaded.UpAnswerTelegramm AnswerTelegramm, string RequestCommand)
        {
            if (AnswerTelegramm.ErrorCode == CODE_OK)
            {
                switch (RequestCommand)
                {
                    case ("logondevice"):
                        if (TerminalLoggedIn != null) TerminalLoggedIn();
                        break;
                    case ("getconfiguration"):
                        EvalueGetConfiguration(AnswerTelegramm);
                        break;
                }
            }
            else
            {
                if (AnswerTelegramm.ErrorCode == CODE_Callback)
                {
                }
                else if (AnswerTelegramm.ErrorCode < 0)
                {
                    if (DisableErrorMessages == false)
                        if (ProgramError != null) ProgramError(AnswerTelegramm.ErrorCode, AnswerTelegramm.ErrorText);
                }
                else if ((AnswerTelegramm.ErrorCode == 3059))
                {
                    // Code 3059 triggers a resume request, except when the failing request was
                    // itself a suspend, which would otherwise loop straight back into the device.
                    if (RequestCommand != "suspenddevice")
                        ResumeDevice();
                }
                else if ((AnswerTelegramm.ErrorCode == 3060))
                {
                }
                else if ((AnswerTelegramm.ErrorCode == 3003))
                {
                    if (UniversalPosRestarted != null) UniversalPosRestarted();
                }
                else if (DisableErrorMessages == false)
                {
                    if (FunctionError != null) FunctionError(AnswerTelegramm.ErrorCode, AnswerTelegramm.ErrorText);
                }
            }
            return false;
        }

        /// <summary>
        /// Central evaluation of every XML reply. On result code 0 it applies all table actions,
        /// raises UpdateTableContent once if any changed the table, then runs the handler for the
        /// request's command and returns true. Any other code goes to the callback, resume, restart
        /// or error branches and returns false.
        /// </summary>
        private bool DoEvaluateAnswer(System.Xml.XmlDocument AnswerXml, int ResultCode, string ResultText, string RequestCommand)
        {
            bool ret;
            if (ResultCode == CODE_OK)
            {
                // Only the first actions element is read, and its children are processed in
                // document order, because later actions may depend on earlier ones in the same
                // reply.
                XmlNodeList ActionNodeList = AnswerXml.GetElementsByTagName("actions");
                if (ActionNodeList.Count > 0)
                {
                    bool Changed = false;
                    TableEntryClass NewEntry;
                    foreach (XmlNode ActNode in ActionNodeList[0].ChildNodes)
                    {
                        // These five action names carry a full table entry; ParseTischEntry sets
                        // its type from the element name and control attribute.
                        if ((ActNode.Name == "articleordered") || (ActNode.Name == "articlechanged") || (ActNode.Name == "controlordered") || (ActNode.Name == "tablepaid") || (ActNode.Name == "createchanged"))
                        {
                            NewEntry = ParseTischEntry(ActNode, false);

                            if ((NewEntry.EntryTyp == TableEntryClass.PossibleTableEntryType.order) || (NewEntry.EntryTyp == TableEntryClass.PossibleTableEntryType.create))
                            {
                                // An order with quantity 0 means the line was removed. It is
                                // deleted by InternalId even when the entry was never loaded.
                                if ((NewEntry.Anzahl == 0) && (NewEntry.EntryTyp == TableEntryClass.PossibleTableEntryType.order))
                                {
                                    if (TableEntryDeleted != null) TableEntryDeleted(NewEntry.InternalId);
                                    TischInhalt.DeleteEntry(NewEntry.InternalId);
                                    Changed = true;
                                }
                                else
                                {
                                    // Entries for another table or party are ignored, so actions
                                    // aimed at a different table cannot change this one.
                                    if (NewEntry.IsOnThisTable(TischInhalt))
                                    {
                                        TischInhalt.AddChangeEntry(NewEntry);
                                        if (TableEntryInsertedOrChanged != null) TableEntryInsertedOrChanged(NewEntry);
                                        Changed = true;
                                    }
                                }
                            }
                            // Control, pay and void entries are added without the zero-quantity
                            // rule: a pay entry always has quantity 1, set by ParseTischEntry.
                            if (NewEntry.EntryTyp == TableEntryClass.PossibleTableEntryType.control ||
                                NewEntry.EntryTyp == TableEntryClass.PossibleTableEntryType.pay ||
                                NewEntry.EntryTyp == TableEntryClass.PossibleTableEntryType.voided)
                            {
                                if (NewEntry.IsOnThisTable(TischInhalt))
                                {
                                    TischInhalt.AddChangeEntry(NewEntry);
                                    if (TableEntryInsertedOrChanged != null) TableEntryInsertedOrChanged(NewEntry);
                                    Changed = true;
                                }
                            }


                            
                        }

                        // Only forwards the count to the UI; no table state changes.
                        if (ActNode.Name == "guestquantitychanged")
                        {
                            int guestcount = XmlHelper.GetIntAttribute(ActNode, "quantity", 0);
                            if (GuestCountForNextPayChanged != null) GuestCountForNextPayChanged(guestcount);
                        }

                        // Finds the entry whose InternalIdString equals the id attribute. If
                        // several match, the last one is removed; with no match nothing happens.
                        if (ActNode.Name == "tableentryremoved")
                        {
                            String DelId = XmlHelper.GetStringAttribute(ActNode, "id", "");
                            TableEntryClass TargetEntry = null;
                            int c = 0;
                            foreach (TableEntryClass Entry in TischInhalt.GetEntryList())
                            {
                                if (Entry.InternalIdString == DelId)
                                {
                                    TargetEntry = TischInhalt.GetEntryList()[c];
                                }
                                c++;
                            }
                            if (TargetEntry != null)
                            {
                                if (TableEntryDeleted != null) TableEntryDeleted(TargetEntry.InternalId);
                                TischInhalt.DeleteEntry(TargetEntry.InternalId);
                                Changed = true;
                            }
                        }
                        if (ActNode.Name == "tablerestored")
                        {
                            // Restore details are stored on the table. IsRemapped is false only
                            // when both the origin table and the origin party equal the restored
                            // ones: origin 5/1 restored to 5/1 gives false, to 6/1 gives true.
                            TischInhalt.RestoreInfo.IsRestored = true;
                            TischInhalt.RestoreInfo.OriginTable = XmlHelper.GetIntAttribute(ActNode, "origintableno", 0);
                            TischInhalt.RestoreInfo.OriginParty = XmlHelper.GetIntAttribute(ActNode, "originpartyno", 0);
                            TischInhalt.RestoreInfo.RestoreTable = XmlHelper.GetIntAttribute(ActNode, "tableno", 0);
                            TischInhalt.RestoreInfo.RestoreParty = XmlHelper.GetIntAttribute(ActNode, "partyno", 0);

                            if (TischInhalt.RestoreInfo.OriginTable == TischInhalt.RestoreInfo.RestoreTable &&
                             TischInhalt.RestoreInfo.OriginParty == TischInhalt.RestoreInfo.RestoreParty)
                            {
                                TischInhalt.RestoreInfo.IsRemapped = false;
                            }
                            else
                            {
                                TischInhalt.RestoreInfo.IsRemapped = true;
                            }

                            Changed = true;
                        }
                        // Nothing is cleared here; the action only forces UpdateTableContent for
                        // this reply.
                        if (ActNode.Name == "tableclosed")
                        {
                            Changed = true;
                        }
                        // Archiving and cancelling both empty the local table, which raises
                        // TableEntryListCleared before ClearEntries and TableArchived after it.
                        if ((ActNode.Name == "tablearchived") || (ActNode.Name == "canceltable"))
                        {
                            if (TableEntryListCleared != null) TableEntryListCleared();
                            TischInhalt.ClearEntries();
                            Changed = true;
                            if (this.TableArchived != null)
                            {
                                this.TableArchived(ActNode);
                            }
                        }
                        // Removes every entry TableInfo reports as uncommitted, raising
                        // TableEntryDeleted for each one before deleting it.
                        if (ActNode.Name == "orderroundcanceled")
                        {
                            foreach (long ActId in TischInhalt.GetIdListOfUncommitedEntries())
                            {
                                if (TableEntryDeleted != null) TableEntryDeleted(ActId);
                                TischInhalt.DeleteEntry(ActId);
                                Changed = true;
                            }
                        }

                        // The job text is logged in full and split at the literal marker <crlf>.
                        // Split always returns at least one element, so PrintJob fires whenever
                        // someone has subscribed.
                        if (ActNode.Name == "printerjob")
                        {
                            String jobs = ActNode.InnerText;
                            TLog.Info("printerjob recieved!");
                            TLog.Info("printerjob Length" + TConvertClass.IntToString(jobs.Length));
                            TLog.Info("printerjob:" + jobs);
                            var printlist = new List<string>(jobs.Split(new String[]{"<crlf>"}, StringSplitOptions.None));
                            if (printlist.Count > 0 && PrintJob != null)
                            {
                                this.PrintJob(printlist);
                            }
                        }

                        // Replaces the tax breakdown with the tax children of this action, as in
                        // the example below; children with other names are skipped.
                        if (ActNode.Name == "tableamountchanged")
                        {
                            TischInhalt.ForeignTaxList.Clear();
                            //<taxes><tax id="4" tax="7.00" amount="238" total="17"/><tax id="1" tax="19.00" amount="1665" total="316"/></taxes></tableamountchanged>
                            foreach (XmlNode TaxNode in ActNode.ChildNodes)
                            {
                                if (TaxNode.Name == "tax")
                                {
                                    TischInhalt.ForeignTaxList.Add(new TaxEntryClass(TaxNode));
                                }
                            }
                            Changed = true;
                        }
                    }
                    // All changes of one reply are announced together, then ChangesCompleted lets
                    // TableInfo finish the batch.
                    if (Changed == true)
                    {
                        if (UpdateTableContent != null) UpdateTableContent();
                        TischInhalt.ChangesCompleted();
                    }
                }
                // Command handlers run after the actions, so an open-table answer rebuilds the
                // table after any actions in the same reply.
                ret = true;
                switch (RequestCommand)
                {
                    case ("logondevice"):
                        if (TerminalLoggedIn != null) TerminalLoggedIn();
                        break;
                    case ("parktable"):
                        EvalueParkTableAnswer(AnswerXml);
                        break;
                    case ("regaintable"):
                        EvalueRegainParkedTableAnswer(AnswerXml);
                        break;
                    case ("opentable"):
                        EvalueOpenTableAnswer(AnswerXml);
                        break;
                    case ("getfilelist"):
                        EvalueGetFileListTelegramm(AnswerXml);
                        break;
                    case ("getreport"):
                        EvalueGetWalkReportAnswer(AnswerXml);
                        break;
                    case ("loginwaiter"):
                        // The answer's waiter id, falling back to the id stored by SetWaiter,
                        // becomes ActualWaiter, and the login event follows.
                        int Result = EvalueLoginWaiterAnswer(AnswerXml);
                        DoLoginWaiter(Result);
                        break;
                    case ("changetable"):
                        EvalueOpenTableAnswer(AnswerXml);
                        if (TableChanged != null) TableChanged();
                        break;

                    case ("closetables"):
                        if (AllTablesClosed != null) AllTablesClosed();
                        break;
                    // After a split the server's open tables are closed by a further request, sent
                    // from inside this evaluation.
                    case ("splittablebyamount"):
                        CloseAllTables();
                        break;
                    case ("orderarticle"):
                        if (ArticleOrdered != null) ArticleOrdered();
                        break;
                    case ("ordercontrol"):
                        if (ArticleOrdered != null) ArticleOrdered();
                        break;
                    case ("setcostcenter"):
                        // _LastTryTerminalCostCenter was stored by SetCostCenter before sending,
                        // because the answer does not say which cost center was set.
                        if (TerminalCostCenterChanged != null) TerminalCostCenterChanged(_LastTryTerminalCostCenter);
                        break;
                    case ("takeovertable"):
                        if (TableTaken != null) TableTaken();
                        break;
                    case ("dividetable"):
                        CloseAllTables();
                        break;
                    case ("getclientlist"):
                        EvalueGetClientListAnswer(AnswerXml);
                        break;
                    case ("getvoucherstate"):
                        EvalueGetVoucherState(AnswerXml);
                        break;
                    case ("getbatchreport"):
                        EvalueGetBatchReportAnswer(AnswerXml);
                        break;
                    case ("getmodifierlist"):
                        EvalueGetModifierListAnswer(AnswerXml);
                        break;
                    case ("getstockcounter"):
                        EvalueGetStockCounterAnswer(AnswerXml);
                        break;
                    case ("getconfiguration"):
                        EvalueGetConfiguration(AnswerXml);
                        break;
                    case ("getpaidtablecontent"):
                        EvalueGetPaidTableContentAnswer(AnswerXml);
                        break;
                    case ("restorepaidtable"):
                        EvalueOpenTableAnswer(AnswerXml);
                        if (TableRestored != null) TableRestored();
                        break;
                    case ("logoutwaiter"):
                        DoLoginWaiter(0);
                        break;
                    case ("setseat"):
                        // Uses the seat stored by SetSeatForNextOrder, for the same reason as the
                        // cost center above.
                        DoSetSeatForNextOrder(_LastTrySetSeat);
                        break;
                    case ("resumedevice"):
                        int waiterid = EvalueResumeDeviceAnswer(AnswerXml);
                        if (DeviceWasResumed != null) DeviceWasResumed(waiterid);
                        break;
                    case ("gethotelguestslist"):
                        EvalueGetHotelGuestsListAnswer(AnswerXml);
                        break;
                    case ("updatearticlefavorites"):
                        if (Top10Updated != null) Top10Updated();
                        break;
                }
            }
            else
            {
                if (ResultCode == CODE_Callback)
                {
                    // A server question is turned into a UI prompt. The method still returns
                    // false, so callers treat the original request as not yet complete.
                    HandleCallbacks(AnswerXml);
                }
                else if (ResultCode < 0)
                {
                    if (DisableErrorMessages == false)
                        if (ProgramError != null) ProgramError(ResultCode, ResultText);
                }
                else if ((ResultCode == 3059))
                {
                    // As in the other evaluator, 3059 starts a resume unless the request was
                    // suspenddevice.
                    if (RequestCommand != "suspenddevice")
                        ResumeDevice();
                }
                else if ((ResultCode == 3060))
                {
                }
                else if ((ResultCode == 3003))
                {
                    if (UniversalPosRestarted != null) UniversalPosRestarted();
                }
                else if (DisableErrorMessages == false)
                {
                    // When the code has a known local text, it is appended after '|' to the server
                    // text, for example "server text|local text".
                    if (ErrorConstants.GetErrorConstant(ResultCode) != ErrorConstants.PossibleErrorConstants.Fehlertext_nicht_gemappt)
                    {
                        ResultText = ResultText + "|" + ErrorConstants.GetErrorText(ResultCode);
                    }
                    if (FunctionError != null) FunctionError(ResultCode, ResultText);
                }
                ret = false;
            }
            // After a suspend the socket is reset whatever the result, so the next request starts
            // on a fresh connection.
            if (RequestCommand == "suspenddevice") ResetSocket();
            return ret;
        }

        /// <summary>
        /// Resets the existing socket, creating it first if nothing has used it yet.
        /// </summary>
        public void ResetSocket()
        {
            Socket.ResetSocket();
        }

        /// <summary>
        /// UpTransfer created on first use; only the UpRequestTelegramm path uses it.
        /// </summary>
        private UniversalPosReloaded.UpTransfer UniversalPosReloaded
        {
            get
            {
                if (m_UniversalPosReloaded == null)
                {
                    m_UniversalPosReloaded = new UniversalPosReloaded.UpTransfer();
                }
                return m_UniversalPosReloaded;
            }
        }

        /// <summary>
        /// Sends one UpRequestTelegramm and evaluates the reply only when the transfer reports
        /// success; otherwise it returns false without raising any event.
        /// </summary>
        private bool CallUniversalPos(UniversalPosReloaded.UpRequestTelegramm Request)
        {
            bool ret = false;
            UniversalPosReloaded.UpAnswerTelegramm Answer;
            ret = this.UniversalPosReloaded.SendReceive(Request, out Answer);
            if (ret)
            {
                ret = DoEvaluateAnswer(Answer, Request.Command);
            }
            return ret;
        }

        /* try to send anfrage (with resends) and try to evaluate resulttag in anfrage, if
         no xml is given. */

        private bool SendReceiveTelegramm(System.Xml.XmlDocument AnfrageXml)
        {
            // The reply goes into a throwaway document, so callers of this overload learn only
            // whether the result code was 0.
            XmlDocument Xml = new XmlDocument();
            return SendReceiveTelegramm(AnfrageXml, ref Xml);
        }

        /* evaluate Resulttag in Answer or CacheTags. DO NOT SEND! */
        private bool CacheReceiveTelegramm(System.Xml.XmlDocument AnfrageXml, ref System.Xml.XmlDocument AnswerXml)
        {
            int ResultCode = 0;
            string ResultText = "";
            string RequestCommand;

            // A stored answer carries its own result tag, so the original command and code are
            // recovered and the same handlers run as for a live reply.
            TelegrammBuilder.EvalueResultTag(AnswerXml, ref ResultCode, ref ResultText, out RequestCommand); //ResultCode, ResultText, RequestCommand

            return DoEvaluateAnswer(AnswerXml, ResultCode, ResultText, RequestCommand);
        }

        /// <summary>
        /// One client is reused for all posts rather than being created per request.
        /// </summary>
        private HttpClient GetHttpClient()
        {
            if (m_Client == null)
            {
                m_Client = new HttpClient();
            }
            return m_Client;
        }

        /// <summary>
        /// Builds the text that becomes the error text for a failed post. A 404 status, which is
        /// also the value left when no response arrived at all, is replaced by a fixed network
        /// message. The exception is logged either way.
        /// </summary>
        private string HandleDefaultExcpetion(string hoststr, string body, HttpStatusCode responseStatus, Exception ex)
        {
            string message = string.Format("Request to UniMatrix  failed with Status {0} |Excpetion {1}", responseStatus, ex.Message);
            if (responseStatus == HttpStatusCode.NotFound)
            {
                message = "Problems with network or UniMatrix server is offline";
            }
            TLog.ErrorException(message, ex);
            return message;
        }

        /// <summary>
        /// Posts the XML body and blocks on the result. On success resultCode is 0 and resultString
        /// holds the UTF-8 decoded body. On failure resultString is empty and resultCode is the
        /// negated HTTP status: a 500 reply gives -500, and a connection failure keeps the preset
        /// NotFound and gives -404.
        /// </summary>
        private bool DoHttpPost(string hoststr, string body, ref int resultCode, ref string resultText, out string resultString)
        {
            // NotFound is the preset so that failures before any response still produce a negative
            // code and the network message.
            HttpStatusCode Status = HttpStatusCode.NotFound;
            string responseString = "" ;

            try
            {
                
                Uri serverUri = new Uri(hoststr);
                TLog.Info("Sende an Url " + hoststr);
                TLog.Info("-> " + body);
                using (HttpContent content = new StringContent(body, Encoding.UTF8, "application/xml"))
                {
                    // .Result blocks the calling thread until the response arrives; this method is
                    // synchronous by design.
                    HttpResponseMessage response = GetHttpClient().PostAsync(serverUri, content).Result;
                    byte[] myBytes = response.Content.ReadAsByteArrayAsync().Result;
                    responseString = Encoding.UTF8.GetString(myBytes);
                    TLog.Info("<- " + responseString);
                    Status = response.StatusCode;
                    // The body is read and logged before this check, so the response text is
                    // logged even for error statuses.
                    response.EnsureSuccessStatusCode();
                }

                resultCode = 0;
                resultText = "ok";
                resultString = responseString;
                return true;
            }
            catch (Exception ex)
            {
                resultString = "";
                // HttpStatusCode values are positive, so negating one gives a negative code that
                // DoEvaluateAnswer routes to ProgramError.
                resultCode = -(int)Status;
                // A status of 0 maps to -1 with the exception message as text, skipping
                // HandleDefaultExcpetion.
                if (resultCode == 0)
                {
                    resultCode = -1;
                    resultText = ex.Message;
                    return false;
                }
                resultText = HandleDefaultExcpetion(hoststr, body, Status, ex);
                return false;
            }

        }

        /// <summary>
        /// Picks the bridge endpoint. A request with exactly one command element carrying a code
        /// attribute goes to /callback, anything else to /command. Host and port come from the
        /// global app settings, not from DestinationIp and DestinationPort.
        /// </summary>
        private string BuildHostUrl(System.Xml.XmlDocument AnfrageXml)
        {
            bool HttpCallbackRequest = false;
            XmlNodeList CommandList = AnfrageXml.GetElementsByTagName("command");
            if ((CommandList.Count == 1) && (CommandList[0].Attributes["code"] != null))
            {
                HttpCallbackRequest = true;
            }

            string hoststr;
            if (HttpCallbackRequest)
            {
                hoststr = String.Format("http://{0}:{1}/callback", OsIndependentMainEngine.GlobEngine.AppSettings.ServerIp, OsIndependentMainEngine.GlobEngine.AppSettings.ServerPort);
            }
            else
            {
                hoststr = String.Format("http://{0}:{1}/command", OsIndependentMainEngine.GlobEngine.AppSettings.ServerIp, OsIndependentMainEngine.GlobEngine.AppSettings.ServerPort);
            }
            return hoststr;
        }

        /// <summary>
        /// Bridge-mode transport: posts the request and, on success, parses the body and reads its
        /// result tag. The preset code -43 and placeholder texts are always overwritten by
        /// DoHttpPost, and on success by the result tag as well.
        /// </summary>
        private bool SendXmlViaHttpToUnimatrix(System.Xml.XmlDocument AnfrageXml, ref System.Xml.XmlDocument AnswerXml, out int ResultCode, out string ResultText, out string RequestCommand)
        {
            string retString = "";
            ResultCode = -43;
            ResultText = "not set yet";
            RequestCommand = "not set yet";
        
            string hoststr = BuildHostUrl(AnfrageXml);
            string body = AnfrageXml.OuterXml;

            bool ret = DoHttpPost(hoststr, body, ref ResultCode, ref ResultText, out retString);
            if (ret)
            {
                if (AnswerXml == null) AnswerXml = new XmlDocument();
                // LoadXml throws on a malformed body, and nothing in this method catches it.
                AnswerXml.LoadXml(retString);
                TelegrammBuilder.EvalueResultTag(AnswerXml, ref ResultCode, ref ResultText, out RequestCommand); //ResultCode, ResultText, RequestCommand
            }
            return ret;

        }

        /// <summary>
        /// Sends a request and evaluates the reply. Without bridge mode the socket is retried up to
        /// five times for codes -3, -4 and -5. A sequence of five such failures sleeps 250 ms after
        /// attempts 1, 2, 4 and 5 and resets the socket after attempt 3. The last code is then
        /// evaluated like any other.
        /// </summary>
        private bool SendReceiveTelegramm(System.Xml.XmlDocument AnfrageXml, ref System.Xml.XmlDocument AnswerXml)
        {
            int ResultCode;
            string ResultText, RequestCommand;
            int send_count = 0;

            // Transport is chosen by the global bridge-mode setting; UseHttpBridge only decides
            // which socket object the non-bridge path uses.
            if (OsIndependentMainEngine.GlobEngine.GuiVariables.GetAppSettingBridgeMode() == false)
            {
                if (SocketCommunication != null) SocketCommunication(true);

                do
                {
                    send_count++;
                    // Byte counters add string lengths, so they count characters rather than
                    // encoded bytes.
                    Socket.BytesSend = Socket.BytesSend + AnfrageXml.OuterXml.Length;
                    Socket.SendReceiveTelegramm(AnfrageXml, ref AnswerXml, out ResultCode, out ResultText, out RequestCommand); //ResultCode, ResultText, RequestCommand
                    Socket.BytesReceived = Socket.BytesReceived + AnswerXml.OuterXml.Length;

                    if (ResultCode == -3 ||
                            ResultCode == -5 ||
                            ResultCode == -4)
                    {
                        if (send_count == 3)
                        {
                            Socket.ResetSocket();
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(250);
                        }
                    }
                } while ((ResultCode == -3 ||
                            ResultCode == -5 ||
                            ResultCode == -4) && (send_count < 5));

                if (SocketCommunication != null) SocketCommunication(false);
            }
            else
            {
                // The HTTP path makes a single attempt; a failed post leaves a negative ResultCode
                // for DoEvaluateAnswer to report.
                SendXmlViaHttpToUnimatrix(AnfrageXml, ref AnswerXml, out ResultCode, out ResultText, out RequestCommand);
            }

            // Both transports end here, so every request's reply passes through the same
            // evaluation.
            return DoEvaluateAnswer(AnswerXml, ResultCode, ResultText, RequestCommand);
        }

        public void PrintCourseControlTableListEntry(long id)
        {
            System.Xml.XmlDocument Xml;
            Xml = TelegrammBuilder.BuildPrintCourseControlTelegramm(HandRechnerSerial, id);
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// Joins the lines with '\n' and sends them only when the result is non-empty. A leading
        /// empty line is dropped: ["", "b"] becomes "b", while ["a", "", "b"] becomes "a\n\nb".
        /// </summary>
        public void PrintText(List<string> PrintOutList, bool isReport)
        {
            System.Xml.XmlDocument Xml;

            string ReportString = "";

            foreach (string ActString in PrintOutList)
            {
                if (ReportString.Length > 0) ReportString = ReportString + "\n";
                ReportString = ReportString + ActString;
            }
            if (ReportString.Length > 0)
            {
                Xml = TelegrammBuilder.BuildPrintTextTelegramm(HandRechnerSerial, ReportString, isReport);
                SendReceiveTelegramm(Xml);
            }
        }

        /// <summary>
        /// Cache files carry the server timestamp in their name with ':' replaced by '_', because
        /// ':' cannot appear in file names on common file systems. File a.xml with stamp 12:30
        /// becomes a.xml.Cache.12_30.
        /// </summary>
        private void CalcCacheFileName(string Filename, out string SaveFileName, string CacheTimeStamp)
        {
            // Timestamps have :, we map that to _
            CacheTimeStamp = CacheTimeStamp.Replace(":", "_");
            SaveFileName = Filename + ".Cache." + CacheTimeStamp;
        }

        /// <summary>
        /// Builds a wildcard name that matches any cached version of the file.
        /// </summary>
        private void CalcLastCacheFileName(string Filename, out string SaveFileName)
        {
            SaveFileName = Filename + ".Cache.*";
        }

        /// <summary>
        /// Any failure while deleting is ignored.
        /// </summary>
        private void RemoveCacheFile(string FileName)
        {
            try
            {
                System.IO.File.Delete(FileName + ".Cache.*");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps only the file name and places it in the application's cache directory with forward
        /// slashes, so host files with the same name in different directories share one cache file.
        /// </summary>
        private string ConvertToLocalFileName(string FileName)
        {
            string FilePart = TFile.FileNameWithoutDirectory(FileName);
            return TFile.CombinePaths(TFile.ApplicationRootDirectory( TLog.ApplicationName, TFile.PossibleFileType.Cache), FilePart).Replace("\\", "/"); 
        }

        private void SaveTextFileToCache(string HostFileName, string CacheTimeStamp, string FileContent)
        {
               
            string LocalFileName = ConvertToLocalFileName ( HostFileName); 

            string SaveFileName;
            // Earlier versions are deleted first, so at most one cached version per file is
            // expected; GetCacheFileTimeStamp relies on reading the first match.
            TFile.Delete(LocalFileName + ".Cache.*");
            CalcCacheFileName(LocalFileName, out SaveFileName, CacheTimeStamp);
            TFile.WriteAllText(SaveFileName, FileContent);
        }

        /// <summary>
        /// Reads whichever cached version the wildcard name resolves to, without knowing its
        /// timestamp.
        /// </summary>
        private bool GetLastTextFileFromCache(string HostFileName, out string FileContent)
        {
            bool ret = false;
            string LocalFileName = ConvertToLocalFileName(HostFileName); 
            FileContent = "";
            string CacheFileName = FileContent;
            

            CalcLastCacheFileName(LocalFileName, out CacheFileName);
            if (TFile.ReadAllText(CacheFileName, out FileContent)) 
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Reads the cached version for one exact timestamp; returns false when that file is
        /// missing or cannot be read.
        /// </summary>
        private bool GetTextFileFromCache(string HostFileName, string CacheTimeStamp, out string FileContent)
        {
            bool ret = false;
            string LocalFileName = ConvertToLocalFileName(HostFileName); 
            FileContent = "";
            string CacheFileName = FileContent;

            CalcCacheFileName(LocalFileName, out CacheFileName, CacheTimeStamp);
            if ( TFile.ReadAllText(CacheFileName, out FileContent) )
            {
                ret = true;
            }
            return ret;

        }

        /// <summary>
        /// Recovers the timestamp of the cached copy from its file name, the reverse of
        /// CalcCacheFileName: a.xml.Cache.12_30 gives "12:30". Without a cached file it returns a
        /// fixed fallback stamp, which never equals a real server stamp, so the server content is
        /// used.
        /// </summary>
        private string GetCacheFileTimeStamp(string HostFileName)
        {
            string ret = "";
            string LocalFileName = ConvertToLocalFileName ( HostFileName); 
            string CacheFileName;

            CalcCacheFileName(LocalFileName, out CacheFileName, "*");
            string CacheDir = TFile.DirectoryWithoutPath(CacheFileName);
            CacheFileName = TFile.FileNameWithoutDirectory(CacheFileName);

            System.Collections.Generic.List<string> FileList= TFile.DirectoryContent(CacheDir, CacheFileName);

            if (FileList.Count > 0)
            {
                ret = TConvertClass.NachKomma(TFile.FileNameWithoutDirectory(FileList[0]), ".Cache.");
                ret = ret.Replace("_", ":");
            }
            else
            {
                ret = "01.01.1970";
            }

            return ret;
        }

        /// <summary>
        /// Fetches an XML file while reusing the local cache. It sends the cached timestamp and
        /// reads the cache when the server answers with the same stamp; otherwise it stores the
        /// server's content. Either way the content is hex text of deflate-compressed UTF-8 XML,
        /// which is decoded, inflated and parsed before XmlLoaded fires.
        /// </summary>
        public void GetXmlFile(string FileName)
        {
            System.Xml.XmlDocument Xml = new System.Xml.XmlDocument();
            System.Xml.XmlDocument CmdXml = null;
               System.Xml.XmlDocument AnswerXml = null;
               System.Xml.XmlNodeList FileNodes = null;
               string CacheTimeStamp = "";
               string FileContent = "";

               CacheTimeStamp = GetCacheFileTimeStamp(FileName);
               CmdXml = TelegrammBuilder.BuildGetFileTelegramm(HandRechnerSerial, FileName, false, true, CacheTimeStamp);
               if (SendReceiveTelegramm(CmdXml, ref AnswerXml))
               {
                   FileNodes = AnswerXml.GetElementsByTagName("file");
                   if (FileNodes.Count == 1)
                   {
                       string ServerTimeStamp = XmlHelper.GetStringAttribute(FileNodes[0], "timestamp", "");

                       try
                       {
                           // GetCacheFileTimeStamp always returns a non-empty value, so the
                           // comparison below decides between the cache and the server content.
                           if (CacheTimeStamp != "")
                           {
                               if (CacheTimeStamp == ServerTimeStamp)
                               {
                               // A missing cache file is reported as FunctionError -96, but
                               // decoding still proceeds with the empty content.
                               if (GetTextFileFromCache(FileName, CacheTimeStamp, out FileContent) == false)
                               {
                                   if (this.FunctionError != null) this.FunctionError(-96, "PossystemWrapper GetXmlFile Could not read Cache-File");
                               }
                               }
                               else
                               {
                                   FileContent = FileNodes[0].InnerText;

                                   // The new content is stored under the server's stamp, replacing
                                   // any older cached version.
                                   SaveTextFileToCache(FileName, ServerTimeStamp, FileContent);
                               }
                           }
                           else
                           {
                               FileContent = FileNodes[0].InnerText;
                               SaveTextFileToCache(FileName, ServerTimeStamp, FileContent);
                           }

                           //get the byte array
                           using (MemoryStream toDecompress = new MemoryStream(this.DecodeBinaryFileString(FileContent)))
                           {
                               //decompress the content and load it into an xml document
                               using (DeflateStream decompresser = new DeflateStream(toDecompress, CompressionMode.Decompress))
                               {
                                   // Inflated bytes are read as UTF-8 text before parsing.
                                   using (StreamReader reader = new StreamReader(decompresser, Encoding.UTF8))
                                   {
                                       FileContent = reader.ReadToEnd();
                                       Xml.LoadXml(FileContent);
                                   }
                               }
                           }

                           if (XmlLoaded != null) XmlLoaded(FileName, Xml);
                       }
                       catch (Exception ex)
                       {
                           // Any failure while decoding, inflating, parsing or in the cache calls
                           // is reported as FunctionError -99, and XmlLoaded is not raised.
                           if (this.FunctionError != null) this.FunctionError(-99, "PossystemWrapper GetXmlFile " + ex.Message);
                       }
                   }
                   else
                   {
                       if (this.FunctionError != null) this.FunctionError(-99, "PossystemWrapper GetXmlFile NodeCount is not 1 but:" + TConvertClass.IntToString(FileNodes.Count));
                   }
               }
        }

        /// <summary>
        /// Turns a hex string into bytes, two characters per byte: "0AFF" gives two bytes. With an
        /// odd length the last character is ignored, and an empty string returns null.
        /// </summary>
        public byte[] DecodeBinaryFileString(string EncodedString)
        {
            byte[] ret = null;

            if (EncodedString.Length > 0)
            {
                ret = new byte[EncodedString.Length / 2];
                for (int c = 0; c < (EncodedString.Length / 2); c++)
                {
                    string ByteString = EncodedString.Substring(2 * c, 2);
                    ret[c] = TConvertClass.HexStringToByte(ByteString);
                }
            }
            return ret;
        }

        /// <summary>
        /// Unlike GetXmlFile there is no cache and no decoding: the file node's text goes to
        /// BinaryLoaded unchanged.
        /// </summary>
        public void GetBinaryFile(string FileName)
        {

            System.Xml.XmlDocument CmdXml = null;
            System.Xml.XmlDocument AnswerXml = null;
            System.Xml.XmlNodeList FileNodes = null;
            string FileContent = "";

            CmdXml = TelegrammBuilder.BuildGetFileTelegramm(HandRechnerSerial, FileName, true, false, "");
            if (SendReceiveTelegramm(CmdXml, ref AnswerXml))
            {
                FileNodes = AnswerXml.GetElementsByTagName("file");
                if (FileNodes.Count == 1)
                {
                    FileContent = FileNodes[0].InnerText;
                    if (BinaryLoaded != null) BinaryLoaded(FileName, FileContent);
                }
                else
                {
                    if (this.FunctionError != null) this.FunctionError(-99, "PossystemWrapper GetBinaryFile NodeCount is not 1 but:" + TConvertClass.IntToString(FileNodes.Count));
                }
            }

        }

        /// <summary>
        /// Uploads local log files the server does not yet have at the same size. The server's log
        /// list is fetched first, because CheckLogFileNeedsToBeTransfered compares against it.
        /// </summary>
        public void WriteAllLogs()
        {
            UpdateLogList();
            // Logging is turned off and all logs are closed while the files are read and sent, so
            // no log file changes mid-upload; logging is turned back on afterwards.
            TLog.LogsDisabled = true;
            TLog.CloseAllLogs();
            WriteDirectoryContent(TFile.ApplicationRootDirectory(TLog.ApplicationName, TFile.PossibleFileType.Logs) , "var/log", TLog.LogFileMask, true, true);
            TLog.LogsDisabled = false;
        }

        /// <summary>
        /// A file is skipped only when the server list has the same name with the same size; a
        /// missing entry or a size difference means it is sent.
        /// </summary>
        bool CheckLogFileNeedsToBeTransfered(string FileName, string ServerName)
        {
            bool ret = true;
            string ServerFileName = TFile.FileNameWithoutDirectory(ServerName);
            if (CurrentServerLogFiles.Contains(ServerFileName) && (TFile.FileSize(FileName) == CurrentServerLogFiles.GetItem(ServerFileName).Size)) 
            {
                ret = false;
            };
            return ret;
        }

        /// <summary>
        /// Sends each local file matching FileMask to ServerPath. For server logs it skips files
        /// the server already has at the same size.
        /// </summary>
        public void WriteDirectoryContent(  string LocalDirectoryName , string ServerPath, string FileMask, bool Binary, bool IsServerLog)
        {
            string FileName;
            string fileNameString = FileMask;
            
            string[] FileNames = System.IO.Directory.GetFiles(LocalDirectoryName, fileNameString);
            foreach (string FullFileName in FileNames)
            {
                FileName = Path.GetFileName(FullFileName);
                // The device serial is inserted after "log_" so uploads from several devices do
                // not collide: with serial 7, log_a.txt becomes var/log/log_7_a.txt.
                FileName = FileName.Replace("log_", "log_" + TConvertClass.IntToString(HandRechnerSerial) + "_");
                FileName = Path.Combine(ServerPath, FileName);
                if (IsServerLog == true)
                {
                    if (CheckLogFileNeedsToBeTransfered(FullFileName, FileName) == true)
                    {
                        WriteFile(FullFileName, FileName, Binary);
                    }
                }
                else
                {
                    WriteFile(FullFileName, FileName, Binary);
                }
            }
        }

        /// <summary>
        /// Schreibt den Text in eine Datei mit Namen ServerFileName auf dem Server
        /// </summary>
        public void WriteFile(string TextToWrite, string ServerFileName)
        {
            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildWriteFileTelegramm(HandRechnerSerial, TextToWrite, ServerFileName);
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// Unlike the two-string overload, the first argument names a local file rather than text
        /// to write; Binary is passed through to the telegram builder.
        /// </summary>
        public void WriteFile(string LocalFileName, string ServerFileName, bool Binary)
        {
            System.Xml.XmlDocument Xml = null;
            
            Xml = TelegrammBuilder.BuildWriteFileTelegramm(HandRechnerSerial, LocalFileName, ServerFileName, Binary);
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// Returns the file's lines split at '\n', with any '\r' kept; the list is empty on
        /// failure. Error events are suppressed while the request runs.
        /// </summary>
        public System.Collections.Generic.List<string> GetFileText(string FileName, bool DisableErrorMessage)
        {
            List<string> Text = new List<string>();

            System.Xml.XmlDocument Xml = null;
            System.Xml.XmlDocument CmdXml = null;

            this.DisableErrorMessages = DisableErrorMessage;
            CmdXml = TelegrammBuilder.BuildGetFileTelegramm(HandRechnerSerial, FileName, false, false, "");
            if (SendReceiveTelegramm(CmdXml, ref Xml))
            {
                foreach (XmlNode ActNode in Xml.GetElementsByTagName("file"))
                {
                    foreach (string ActStringPart in ActNode.InnerText.Split('\n'))
                    {
                        Text.Add(ActStringPart);
                    }
                }
            }

            // The flag ends up false after the call whatever value it had before.
            this.DisableErrorMessages = false;
            return Text;
        }

        /// <summary>
        /// Same request as GetFileText, but the lines are delivered through FileLoaded, which fires
        /// only when the request succeeded.
        /// </summary>
        public void GetFile(string FileName)
        {
            List<string> Text = new List<string>();

            System.Xml.XmlDocument Xml = null;
            System.Xml.XmlDocument CmdXml = null;

            CmdXml = TelegrammBuilder.BuildGetFileTelegramm(HandRechnerSerial, FileName, false, false, "");
            if (SendReceiveTelegramm(CmdXml, ref Xml))
            {
                foreach (XmlNode ActNode in Xml.GetElementsByTagName("file"))
                {
                    foreach (string ActStringPart in ActNode.InnerText.Split('\n'))
                    {
                        Text.Add(ActStringPart);
                    }
                }
                if (FileLoaded != null) FileLoaded(FileName, Text);
            }
        }

        /// <summary>
        /// Created on first use with a fixed tenant identifier in CurrentMandantenGuid.
        /// </summary>
        private UniversalPosReloaded.UpRequestBuilder RequestBuilder
        {
            get
            {
                if (m_RequestBuilder == null)
                {
                    m_RequestBuilder = new UniversalPosReloaded.UpRequestBuilder();
                    m_RequestBuilder.CurrentMandantenGuid = "Demo Mandant";
                }
                return m_RequestBuilder;
            }
        }

        /// <summary>
        /// Sends the device login over the transport chosen by UseUpRequestTelegrams.
        /// TerminalLoggedIn fires from the logondevice answer.
        /// </summary>
        public void TerminalLogin(string DeviceType, string Version)
        {
            System.Xml.XmlDocument CmdXml;

            if (UseUpRequestTelegrams == false)
            {
                CmdXml = TelegrammBuilder.BuildLoginTelegramm(HandRechnerSerial, DeviceType, Version);
                SendReceiveTelegramm(CmdXml);
            }
            else
            {
                UniversalPosReloaded.UpRequestTelegramm Request = this.RequestBuilder.BuildLoginTelegramm(HandRechnerSerial, DeviceType, Version);
                this.CallUniversalPos(Request);
            }
        }

        /// <summary>
        /// TableSplitted fires after the request whatever its result. A successful
        /// splittablebyamount answer also triggers CloseAllTables from inside evaluation.
        /// </summary>
        public void DoSplitByAmount(string amount)
        {
            XmlDocument RequestXml;

            RequestXml = TelegrammBuilder.BuildSplitTableByAmountTelegramm(HandRechnerSerial, amount, TischInhalt);
            SendReceiveTelegramm(RequestXml);
            if (TableSplitted != null) TableSplitted();
        }

        public void DoSplitByCount(int NumberOfParties)
        {
            XmlDocument RequestXml;

            RequestXml = TelegrammBuilder.BuildSplitByCountTelegramm(HandRechnerSerial, NumberOfParties);
            SendReceiveTelegramm(RequestXml);
            if (TableSplitted != null) TableSplitted();
        }

        public void DoSplit()
        {
            XmlDocument RequestXml;

            RequestXml = TelegrammBuilder.BuildSplitTelegramm(HandRechnerSerial, TischInhalt);
            SendReceiveTelegramm(RequestXml);
            if (TableSplitted != null) TableSplitted();
        }

        /// <summary>
        /// Raises GotVoucherInfo only when the reply contains a voucherinfo node; otherwise the UI
        /// hears nothing.
        /// </summary>
        private void EvalueGetVoucherState(XmlDocument AnswerXml)
        {
            XmlNode ParameterNode;

            ParameterNode = XmlHelper.SearchSingleNodeByTagName(AnswerXml, "voucherinfo");
            if (ParameterNode != null)
            {
                VoucherInfoClass voucher = new VoucherInfoClass(ParameterNode);

                if (GotVoucherInfo != null) GotVoucherInfo(voucher);
            }
        }

        /// <summary>
        /// Installs a new configuration and applies what depends on it, in order: log line length,
        /// socket timeout (which resets the socket), log retention and deletion of old logs, the
        /// text wrap cache, and finally ConfigurationChanged.
        /// </summary>
        private void SetTerminalConfiguration(UniversalPosReloaded.ConfigurationClass config)
        {
            TerminalConfiguration = config;
            TLog.MaxInfoLogMessageLength = TerminalConfiguration.GetLogLineLength();
            SetSocketResendTimeOut(TerminalConfiguration.GetSocketResendTimeOut());
            TLog.LogTimeDays = TerminalConfiguration.GetLogTimeDays();
            TLog.DeleteAncientLogs(TLog.ApplicationName);

            TerminalConfiguration.FillTextWrapCache();

            if (ConfigurationChanged != null) ConfigurationChanged();
        }


        /// <summary>
        /// Configuration arrives as a MessagePack payload on the UpRequestTelegramm path.
        /// </summary>
        private void EvalueGetConfiguration(UniversalPosReloaded.UpAnswerTelegramm AnswerTelegramm)
        {
            SetTerminalConfiguration(global::UniversalPosReloaded.MessagePackHelper.StringToMessagePackObject<UniversalPosReloaded.ConfigurationClass>(AnswerTelegramm.Content));
        }

        private void EvalueGetConfiguration(System.Xml.XmlDocument AnswerXml)
        {
            XmlNode ParameterNode;

            ParameterNode = XmlHelper.SearchSingleNodeByTagName(AnswerXml, "universalpos");
            if (ParameterNode != null)
            {
                // The terminal id is read before the configuration node and is later stamped into
                // external payment requests; a reply without the universalpos node leaves the
                // previous id.
                PosTerminalId = XmlHelper.GetIntAttribute(ParameterNode, "posterminalid", 0);
            }

            ParameterNode = XmlHelper.SearchSingleNodeByTagName(AnswerXml, "configuration");

            if (ParameterNode != null)
            {
                SetTerminalConfiguration(new UniversalPosReloaded.ConfigurationClass(ParameterNode));
            }
        }

        /// <summary>
        /// Loads a paid bill into ArchivedTischInhalt. It uses the same entry parsing as an open
        /// table but skips taxes and menu card data, and it raises PaidTableOpened even when the
        /// reply holds no table.
        /// </summary>
        private void EvalueGetPaidTableContentAnswer(System.Xml.XmlDocument AnswerXml)
        {
            XmlNodeList TableNodes;
            TableEntryClass NewEntry = null;

            int tableno = 0;
            int partyno = 0;

            ArchivedTischInhalt.ClearEntries();


            TableNodes = AnswerXml.GetElementsByTagName("table");
            if (TableNodes.Count > 0)
            {
                if (TableNodes[0].Name == "table")
                {
                    tableno = XmlHelper.GetIntAttribute(TableNodes[0], "tableno", 0);
                    partyno = XmlHelper.GetIntAttribute(TableNodes[0], "partyno", 0);
                    ArchivedTischInhalt.Table = tableno;
                    ArchivedTischInhalt.Party = partyno;
                    foreach (XmlNode SingleTableNode in TableNodes[0].ChildNodes)
                    {
                        if (SingleTableNode.Name == "order" ||
                            SingleTableNode.Name == "control" ||
                            SingleTableNode.Name == "pay" ||
                            SingleTableNode.Name == "cancel" ||
                            SingleTableNode.Name == "create")
                        {
                            NewEntry = ParseTischEntry(SingleTableNode, true);
                            NewEntry.OldEntry = true;
                            ArchivedTischInhalt.AddChangeEntry(NewEntry);
                        }
                    }
                }
            }
            ArchivedTischInhalt.ChangesCompleted();
            if (PaidTableOpened != null) PaidTableOpened();
        }
        /// <summary>
        /// Id of the waiter whose login is in progress. SetWaiter stores the id and
        /// SetWaiterWithCard stores -1; the login answer and the password prompt read it.
        /// </summary>
        private int _LastTryLoginWaiter = 0;

        /// <summary>
        /// Prefers the id attribute of the answer's waiter node and falls back to the stored
        /// attempt, so a card login without a waiter node yields -1.
        /// </summary>
        private int EvalueLoginWaiterAnswer(System.Xml.XmlDocument AnswerXml)
        {
            int Result = _LastTryLoginWaiter;
            XmlNode ParameterNode;
            ParameterNode = XmlHelper.SearchSingleNodeByTagName(AnswerXml, "waiter");
            if (ParameterNode != null)
            {
                Result = XmlHelper.GetIntAttribute(ParameterNode, "id", Result);

            }
            return Result;
            
        }

        /// <summary>
        /// Seat sent by SetSeatForNextOrder, kept until the setseat answer announces it.
        /// </summary>
        private int _LastTrySetSeat = 0;

        /// <summary>
        /// Cost center for a terminal-level SetCostCenter, announced when the setcostcenter answer
        /// arrives.
        /// </summary>
        private CostCenterClass _LastTryTerminalCostCenter;

        /// <summary>
        /// Rebuilds the open table from a reply. Entries and taxes are cleared first; then table
        /// and party numbers, menu card restriction, taxes and entries are read from the first
        /// table node. TableOpened fires afterwards, and the seat for the next order is reset to 0.
        /// </summary>
        private void EvalueOpenTableAnswer(System.Xml.XmlDocument AnswerXml)
        {
            XmlNodeList TableNodes;
            TableEntryClass NewEntry = null;

            int tableno = 0;
            int partyno = 0;

            if (TableEntryListCleared != null) TableEntryListCleared();
            TischInhalt.ClearEntries();

            TischInhalt.ForeignTaxList.Clear();

            TableNodes = AnswerXml.GetElementsByTagName("table");
            if (TableNodes.Count > 0)
            {
                if (TableNodes[0].Name == "table")
                {
                    tableno = XmlHelper.GetIntAttribute(TableNodes[0], "tableno", 0);
                    partyno = XmlHelper.GetIntAttribute(TableNodes[0], "partyno", 0);
                    // A missing menucard attribute keeps the current restriction, while an
                    // explicit 0 falls back to CurrentDefaultMenuCardRestrictionId.
                    CurrentMenuCardRestrictionId = XmlHelper.GetIntAttribute(TableNodes[0], "menucard", CurrentMenuCardRestrictionId);
                    if (CurrentMenuCardRestrictionId == 0)
                    {
                        CurrentMenuCardRestrictionId = CurrentDefaultMenuCardRestrictionId;
                    }
         
                    TischInhalt.Table = tableno;
                    TischInhalt.Party = partyno;
                    foreach (XmlNode SingleTableNode in TableNodes[0].ChildNodes)
                    {
                        if (SingleTableNode.Name == "taxes")
                        {
                            foreach (XmlNode TaxNode in SingleTableNode.ChildNodes)
                            {
                                if (TaxNode.Name == "tax")
                                {
                                    TischInhalt.ForeignTaxList.Add(new TaxEntryClass(TaxNode));
                                }
                            }
                        }
                        if (SingleTableNode.Name == "order" ||
                            SingleTableNode.Name == "control" ||
                            SingleTableNode.Name == "pay" ||
                            SingleTableNode.Name == "cancel" ||
                            SingleTableNode.Name == "create")
                        {
                            NewEntry = ParseTischEntry(SingleTableNode, true);
                            // Entries loaded with the whole table are flagged as old, unlike
                            // entries that arrive later as actions.
                            NewEntry.OldEntry = true;
                            TischInhalt.AddChangeEntry(NewEntry);
                        }
                    }
                }
            }
            TischInhalt.ChangesCompleted();
            if (TableOpened != null) TableOpened();
            // Every table open announces seat 0 so the UI drops a seat chosen for the previous
            // table.
            DoSetSeatForNextOrder(0);
        }

        public void ParkTable(int areaNumber)
        {
            System.Xml.XmlDocument Xml = null;
            
            // A successful parktable answer raises TableParked.
            Xml = TelegrammBuilder.BuildParkTableTelegramm(HandRechnerSerial, areaNumber);
            SendReceiveTelegramm(Xml);

        }

        public void RegainParkedTable(int areaNumber, int TischNummer, int PartyNummer)
        {
            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildRegainParkedTableTelegramm(HandRechnerSerial, areaNumber, TischNummer, PartyNummer);
            SendReceiveTelegramm(Xml);
        }

        public void OpenTable(int TischNummer, int PartyNummer)
        {
            System.Xml.XmlDocument Xml = null;
            
            // The opentable answer rebuilds TischInhalt through EvalueOpenTableAnswer before
            // TableOpened fires.
            Xml = TelegrammBuilder.BuildOpenTableTelegramm(HandRechnerSerial, TischNummer, PartyNummer);
            SendReceiveTelegramm(Xml);
        }

        public void OpenTable(string ordercardno)
        {
            System.Xml.XmlDocument Xml = null;
            
            Xml = TelegrammBuilder.BuildOpenTableTelegramm(HandRechnerSerial, ordercardno);
            SendReceiveTelegramm(Xml);

        }

        public void OrderArticle(float OrderCount, string EanCodeString, int SeatNumber)
        {
            System.Xml.XmlDocument Xml = null;
            
            Xml = TelegrammBuilder.BuildOrderArticleTelegramm(HandRechnerSerial, OrderCount, EanCodeString, SeatNumber);
            SendReceiveTelegramm(Xml);

        }

        /// <summary>
        /// Orders with seat 0.
        /// </summary>
        public void OrderArticle(float OrderCount, string EanCodeString)
        {
            OrderArticle(OrderCount, EanCodeString, 0);
        }

        public void OrderArticle(float OrderCount, int Plu)
        {
            OrderArticle(OrderCount, Plu, 0);
        }

        public void OrderArticle(float OrderCount, int Plu, int SeatNumber)
        {
            System.Xml.XmlDocument Xml = null;
            
            Xml = TelegrammBuilder.BuildOrderArticleTelegramm(HandRechnerSerial, OrderCount, Plu, SeatNumber);
            SendReceiveTelegramm(Xml);

        }

        /// <summary>
        /// GivenAmount and TipAmount reach the builder in the opposite order to this signature: tip
        /// first, given amount second.
        /// </summary>
        public void PayTable(int TableNo, int PartyNo, String GivenAmount, String TipAmount, PaySettingsClass PaySettings)
        {
            System.Xml.XmlDocument Xml = null;
            
            Xml = TelegrammBuilder.BuildPayTelegramm(HandRechnerSerial, TableNo, PartyNo, TipAmount, GivenAmount, PaySettings);
            SendReceiveTelegramm(Xml);
        }

        public void VoidTableEntry(float Count, long InternalId)
        {
            System.Xml.XmlDocument Xml = null;
            
            Xml = TelegrammBuilder.BuildVoidTelegramm(HandRechnerSerial, Count, InternalId);
            SendReceiveTelegramm(Xml);
        }

        public void CloseAllTables()
        {
            System.Xml.XmlDocument Xml = null;
            
            // A closetables answer raises AllTablesClosed.
            Xml = TelegrammBuilder.BuildCloseAllTablesTelegramm(HandRechnerSerial);
            SendReceiveTelegramm(Xml);

        }

        public void CancelOrderRound()
        {
            System.Xml.XmlDocument Xml = null;
            
            Xml = TelegrammBuilder.BuildCancelOrderRoundTelegramm(HandRechnerSerial);
            SendReceiveTelegramm(Xml);
        }

        public void SuspendDevice()
        {
            System.Xml.XmlDocument Xml = null;
            
            // Whatever the result, the socket is reset after the answer is evaluated.
            Xml = TelegrammBuilder.BuildSuspendDeviceTelegramm(HandRechnerSerial);
            SendReceiveTelegramm(Xml);

        }

        public void ResumeDevice()
        {
            System.Xml.XmlDocument Xml = null;
            
            // Also sent automatically when a reply carries code 3059; the answer raises
            // DeviceWasResumed with the reported waiter.
            Xml = TelegrammBuilder.BuildResumeDeviceTelegramm(HandRechnerSerial);
            SendReceiveTelegramm(Xml);

        }

        private void SendSupportedCallbacks()
        {
            System.Xml.XmlDocument Xml = null;

            // Sends DataLists.CallBackList, so the Supported flags must be set before this runs.
            Xml = TelegrammBuilder.BuildSetCallBacksTelegramm(HandRechnerSerial, DataLists.CallBackList);
            SendReceiveTelegramm(Xml);

        }
        /// <summary>
        /// Reloads the callback list from the server, marks each entry through
        /// CheckCallbackSupported and sends the list back. The dictionary and list share the item
        /// objects, so flags set through the dictionary show in the list that is sent.
        /// </summary>
        public void SendAllSupportedCallbacks()
        {
            UpdateCallBackList();
            foreach (CallBackClass ActCall in DataDicts.CallBackDict.Values)
            {
                ActCall.Supported = CheckCallbackSupported(ActCall);
            }
            SendSupportedCallbacks();
        }
 
        public void CancelTable()
        {
            System.Xml.XmlDocument Xml = null;
            
            Xml = TelegrammBuilder.BuildCancelTableTelegramm(HandRechnerSerial);
            SendReceiveTelegramm(Xml);
        }

        public void SubSequentTip(int billnum)
        {
            System.Xml.XmlDocument Xml = null;
            
            Xml = TelegrammBuilder.BuildSubSequentTipTelegramm(HandRechnerSerial, billnum);
            SendReceiveTelegramm(Xml);
        }

        public void SubSequentInvoicePrint(int billnum)
        {
            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildSubSequentInvoicePrintTelegramm(HandRechnerSerial, billnum);
            SendReceiveTelegramm(Xml);
        }

        public void RestorePaidTable(int billnum)
        {
            System.Xml.XmlDocument Xml = null;
            
            // A restorepaidtable answer loads the restored table into TischInhalt and raises
            // TableRestored.
            Xml = TelegrammBuilder.BuildRestoredPaidTableTelegramm(HandRechnerSerial, billnum);
            SendReceiveTelegramm(Xml);
        }

        public void RestorePaidTable(int billnum, string IsoDateString)
        {
            System.Xml.XmlDocument Xml = null;
            
            Xml = TelegrammBuilder.BuildRestoredPaidTableTelegramm(HandRechnerSerial, billnum, IsoDateString);
            SendReceiveTelegramm(Xml);
        }

        public void SetOrderFax(long TableEntryId, byte[] OrderFax)
        {
            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildOrderFaxTelegramm(HandRechnerSerial, TableEntryId, OrderFax);
            SendReceiveTelegramm(Xml);
        }

        public void GetStockCounter(int Plu)
        {
            System.Xml.XmlDocument Xml = null;

            // The stock count comes back through ShowMessage.
            Xml = TelegrammBuilder.BuildGetStockCounterTelegramm(HandRechnerSerial, Plu);
            SendReceiveTelegramm(Xml);
        }

        public void ChangeTable(int ZielTisch, int ZielPartei)
        {
            System.Xml.XmlDocument Xml = null;

            // The changetable answer reloads the table like an open and then raises TableChanged.
            Xml = TelegrammBuilder.BuildChangeTableTelegramm(HandRechnerSerial, ZielTisch, ZielPartei);
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// When a positive price level is chosen and the configuration asks for reasons, only a
        /// reason prompt is raised here. Its callback name carries the entry and level, so entry 42
        /// and level 3 give reason.ChangeOrderPriceLevel.42.3; the three-argument overload sends
        /// the request with the entered reason. Level 0 or no reason requirement sends at once with
        /// an empty reason.
        /// </summary>
        public void ChangeOrderPriceLevel(long TableEntryId, int PriceLevelId)
        {
            if ((PriceLevelId > 0) && TerminalConfiguration.AskPriceChangeReason())
            {
                if (CallbackAskTextString != null) CallbackAskTextString("Reason", "", true, "reason.ChangeOrderPriceLevel." + TableEntryId.ToString() + "." + PriceLevelId.ToString());
            }
            else
            {
                ChangeOrderPriceLevel(TableEntryId, PriceLevelId, "");
            }
        }

        public void ChangeOrderVatType(long TableEntryId, int VatType)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildChangeOrderVatTypeTelegramm(HandRechnerSerial, TableEntryId, VatType);
            SendReceiveTelegramm(Xml);

        }


        public void ChangeOrderPriceLevel(long TableEntryId, int PriceLevelId, string ChangePriceLevelReason)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildChangeOrderPriceLevelTelegramm(HandRechnerSerial, PriceLevelId, TableEntryId, ChangePriceLevelReason);
            SendReceiveTelegramm(Xml);

        }

        /// <summary>
        /// Asks for a reason only when a text prompt handler is attached and the configuration
        /// requires reasons. The callback name carries entry id, discount flag and entered price,
        /// for example reason.ChangeOrderPrice.42.True.12,50. Otherwise the request goes out at
        /// once with an empty reason.
        /// </summary>
        public void ChangeOrderPrice(long TableEntryId, string EnteredPriceString, bool DiscountFlag)
        {
            if ((CallbackAskTextString != null) && TerminalConfiguration.AskPriceChangeReason())
            {
                CallbackAskTextString("Reason", "", true, "reason.ChangeOrderPrice." + TableEntryId.ToString() + "." + DiscountFlag.ToString() + "." + EnteredPriceString);
            }
            else
            {
                ChangeOrderPrice(TableEntryId, EnteredPriceString, "", DiscountFlag);
            }
        }

        public void ChangeOrderPrice(long TableEntryId, string EnteredPriceString, string ChangePriceReason, bool DiscountFlag)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildChangeOrderPriceTelegramm(HandRechnerSerial, EnteredPriceString, TableEntryId, ChangePriceReason, DiscountFlag);
            SendReceiveTelegramm(Xml);
        }

        public void SetConvercusCard(string carnNumber)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildSetConvercusCardTelegramm(HandRechnerSerial, carnNumber);
            SendReceiveTelegramm(Xml);
        }

        public void SetGuestCount(int guestcount)
        {
            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildSetGuestCountTelegramm(HandRechnerSerial, guestcount);
            SendReceiveTelegramm(Xml);
        }

        public void SetVar(List<SetVarEntryClass> EntryList)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildSetVarTelegramm(HandRechnerSerial, EntryList);
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// Wraps one variable in a list and sends it through the list overload.
        /// </summary>
        public void SetVar(string VarType, string VarName, string VarValue, bool VarClear)
        {
            SetVarEntryClass NewEntry = new SetVarEntryClass(VarType, VarName, VarValue, VarClear);
            List<SetVarEntryClass> ListeOne = new List<SetVarEntryClass>();
            ListeOne.Add(NewEntry);
            SetVar(ListeOne);
        }


        /// <summary>
        /// The report text returns through ReportCompleted, one list element per line.
        /// </summary>
        public void GetWalkReport(int id, int configuration, string startdate, string finishdate,
                 int turnovercount, int reportwaiterid,
                 bool paiddtables, bool opentables)
        {
            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildGetWalkReportTelegramm(HandRechnerSerial, id, configuration, startdate, finishdate, turnovercount, reportwaiterid, paiddtables, opentables);
            SendReceiveTelegramm(Xml);
        }

        public void GetBatchReport(int id)
        {
            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildGetBatchReportTelegramm(HandRechnerSerial, id);
            SendReceiveTelegramm(Xml);
        }

        public void TakeOverTable(int tablenr, int partynr)
        {
            System.Xml.XmlDocument Xml = null;

            // A takeovertable answer raises TableTaken.
            Xml = TelegrammBuilder.BuildTakeOverTableTelegramm(HandRechnerSerial, tablenr, partynr);
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// Returns 0 unless the reply has exactly one status node, in which case its waiterid
        /// attribute is used.
        /// </summary>
        private int EvalueResumeDeviceAnswer(System.Xml.XmlDocument AnswerXml)
        {
            int waiterid = 0;
            XmlNodeList StatusNodeList = AnswerXml.GetElementsByTagName("status");

            if (StatusNodeList.Count == 1)
            {
                waiterid = XmlHelper.GetIntAttribute(StatusNodeList[0], "waiterid", waiterid);
            }
            return waiterid;
        }

        /// <summary>
        /// Shows the counter in a fixed message through ShowMessage; a reply without exactly one
        /// stock node shows nothing.
        /// </summary>
        private void EvalueGetStockCounterAnswer(System.Xml.XmlDocument AnswerXml)
        {
            XmlNodeList StockNodeList = AnswerXml.GetElementsByTagName("stock");

            if (StockNodeList.Count == 1)
            {
                int counter = 0;
                counter = XmlHelper.GetIntAttribute(StockNodeList[0], "counter", counter);
                if (ShowMessage != null)
                {
                    string ausgabe;
                    ausgabe = "Aktueller Bestand:\n" + TConvertClass.IntToString(counter) + " Stück.";
                    ShowMessage(ausgabe);
                }
            }
        }

        /// <summary>
        /// Parses the children of the node's first child as clients. Entries that fail to parse are
        /// skipped, and the list is delivered even when empty.
        /// </summary>
        private void EvalueGetClientListNode(XmlNode SingleNode)
        {
            System.Collections.Generic.List<ClientClass> result = new List<ClientClass>();

            foreach (XmlNode SingleClientNode in SingleNode.ChildNodes[0].ChildNodes)
            {
                try
                {
                    var kunde = new ClientClass(SingleClientNode);
                    result.Add(kunde);
                }
                catch (Exception)
                {
                    // Do nothing
                }
            }

            if (SearchClientDatabaseResult != null)
            {
                SearchClientDatabaseResult(result);
            }

            // The "no clients" error checks the raw child count, so a reply whose children all
            // fail to parse still raises no error.
            if (SingleNode.ChildNodes[0].ChildNodes.Count == 0)
            {
                if (ProgramError != null) ProgramError(-10, "Keine Kunden gefunden.");
            }
        }

        /// <summary>
        /// Same as the client list, but the "no guest" error checks the parsed result count, so
        /// children that all fail to parse also raise it.
        /// </summary>
        private void EvalueGetHotelGuestListNode(XmlNode SingleNode)
        {
            System.Collections.Generic.List<HotelGuestClass> result = new List<HotelGuestClass>();
            foreach (XmlNode SingleClientNode in SingleNode.ChildNodes[0].ChildNodes)
            {
                try
                {
                    var kunde = new HotelGuestClass(SingleClientNode);
                    result.Add(kunde);
                }
                catch (Exception)
                {
                    // Do nothing
                }
            }

            if (SearchHotelResult != null)
            {
                SearchHotelResult(result);
            }

            if (result.Count == 0)
            {
                if (ProgramError != null) ProgramError(-10, "Kein Gast gefunden");
            }

        }

        /// <summary>
        /// Only the first result node is evaluated; without one, no event fires.
        /// </summary>
        private void EvalueGetHotelGuestsListAnswer(System.Xml.XmlDocument AnswerXml)
        {
            XmlNode SingleNode;

            SingleNode = XmlHelper.SearchSingleNodeByTagName(AnswerXml, "result");
            if (SingleNode != null)
            {
                EvalueGetHotelGuestListNode(SingleNode);
            }
        }

        private void EvalueGetClientListAnswer(System.Xml.XmlDocument AnswerXml)
        {
            XmlNode SingleNode;

            SingleNode = XmlHelper.SearchSingleNodeByTagName(AnswerXml, "result");
            if (SingleNode != null)
            {
                EvalueGetClientListNode(SingleNode);
            }
        }

        /// <summary>
        /// Collects modifier elements inside modifiers under the single result node. The choice
        /// prompt is raised even when the list is empty, and the answer is expected back under the
        /// name askmodifier.
        /// </summary>
        private void EvalueGetModifierListAnswer(System.Xml.XmlDocument AnswerXml)
        {
            MultiSelectItemListClass ModifierList = new MultiSelectItemListClass();

            XmlNodeList ResultNodeList = AnswerXml.GetElementsByTagName("result");

            if (ResultNodeList.Count == 1)
            {
                foreach (XmlNode ActNode in ResultNodeList[0].ChildNodes)
                {
                    if (ActNode.Name == "modifiers")
                    {
                        foreach (XmlNode SingleModifierNode in ActNode.ChildNodes)
                        {
                            if (SingleModifierNode.Name == "modifier")
                            {
                                ModifierClass NewModifier = new ModifierClass(SingleModifierNode);
                                ModifierList.PossibleElements.Add(NewModifier);
                            }
                        }
                    }
                }
            }

            if (MultiSelectItemList != null) MultiSelectItemList("Modifier wählen", ModifierList, "askmodifier");


        }

        /// <summary>
        /// Parses file entries under a single files node. They are kept only when the request was
        /// for var/log, where they replace the server log cache read by
        /// CheckLogFileNeedsToBeTransfered.
        /// </summary>
        private void EvalueGetFileListTelegramm(System.Xml.XmlDocument AnswerXml)
        {
            List<FileListEntry> NewList = new List<FileListEntry>();

            XmlNodeList fileNodes = AnswerXml.GetElementsByTagName("files");

            if (fileNodes.Count == 1)
            {
                foreach (XmlNode ActNode in fileNodes[0].ChildNodes)
                {
                    if (ActNode.Name == "file")
                    {
                        FileListEntry ActEntry = new FileListEntry(ActNode);
                        NewList.Add(ActEntry);
                    }
                }
            }
            if (CurrentGetListPath == "var/log")
            {
                CurrentServerLogFiles.Clear();
                foreach (FileListEntry ActEntry in NewList)
                {
                    CurrentServerLogFiles.SetItem(ActEntry.FileName, ActEntry);
                }
            }
        }

        private void EvalueParkTableAnswer(System.Xml.XmlDocument AnswerXml)
        {
            if (TableParked != null) TableParked();
        }

        private void EvalueRegainParkedTableAnswer(System.Xml.XmlDocument AnswerXml)
        {
            if (ParkedTableRegained != null) ParkedTableRegained();
        }


        /* <report><line>.. */
        private void EvalueGetWalkReportAnswer(System.Xml.XmlDocument AnswerXml)
        {
            // Report lines are split at '\n' with '\r' removed, so both line-end styles give the
            // same list; report texts under several report nodes are appended in order.
            List<string> ReportList = new List<string>();

            XmlNodeList ResultNodeList = AnswerXml.GetElementsByTagName("result");

            if (ResultNodeList.Count == 1)
            {
                foreach (XmlNode ActNode in ResultNodeList[0].ChildNodes)
                {
                    if (ActNode.Name == "report")
                    {
                        foreach (string ActStringPart in ActNode.InnerText.Split(new char[] { '\n' }))
                        {
                            ReportList.Add(ActStringPart.Replace("\r", ""));
                        }
                    }
                }
            }

            if (ReportCompleted != null) ReportCompleted(ReportList);

        }

        /* <report><line>.. */
        private void EvalueGetBatchReportAnswer(System.Xml.XmlDocument AnswerXml)
        {
            // Same parsing as the walk report; both deliver through ReportCompleted.
            List<string> ReportList = new List<string>();

            XmlNodeList ResultNodeList = AnswerXml.GetElementsByTagName("result");

            if (ResultNodeList.Count == 1)
            {
                foreach (XmlNode ActNode in ResultNodeList[0].ChildNodes)
                {
                    if (ActNode.Name == "report")
                    {
                        foreach (string ActStringPart in ActNode.InnerText.Split(new char[] { '\n' }))
                        {
                            ReportList.Add(ActStringPart.Replace("\r", ""));
                        }
                    }
                }
            }

            if (ReportCompleted != null) ReportCompleted(ReportList);

        }

        /// <summary>
        /// Target of SetCostCenter. Only terminal makes the answer announce a cost center object;
        /// the others announce null.
        /// </summary>
        public enum PossibleSetCostCenterParam
        {
            undefined,
            terminal,
            article,
            table,
            fulltable
        }


        /// <summary>
        /// Stores the cost center object before sending, because the setcostcenter answer only
        /// confirms success; an unknown id stores null.
        /// </summary>
        public void SetCostCenter(PossibleSetCostCenterParam Target, int CostCenterId, string ClickedItemId)
        {
            if (Target == PossibleSetCostCenterParam.terminal)
            {
                _LastTryTerminalCostCenter = DataDicts.GetCostCenter(CostCenterId);
            }
            else
            {
                _LastTryTerminalCostCenter = null;
            }

            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildSetCostCenterTelegramm(HandRechnerSerial, Target, CostCenterId, ClickedItemId);
            SendReceiveTelegramm(Xml);

        }

        public void SetTableClient()
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildSetTableClientTelegramm(HandRechnerSerial);
            SendReceiveTelegramm(Xml);
        }

        public void SetPayingHotelGuest(string HotelGuestId)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildSetPayingHotelGuestTelegramm(HandRechnerSerial, HotelGuestId);
            SendReceiveTelegramm(Xml);
        }

        public void SetOrderModfiers(long TableEntryId, List<int> ModifierIdList)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildSetOrderModifierTelegramm(HandRechnerSerial, TableEntryId, ModifierIdList);
            SendReceiveTelegramm(Xml);
        }

        public void GetModifierListForTableEntryWithId(long TableEntryId)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildGetModifierListTelegramm(HandRechnerSerial, TableEntryId);
            SendReceiveTelegramm(Xml);
        }

        public void SetMemoText(long TableEntryId, string MemoText)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildSetMemoTextTelegramm(HandRechnerSerial, TableEntryId, MemoText);
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// Answer to CallbackAskElpay, also used by the CallBackGetInputAnswer case that builds a
        /// fixed ElpayInfoClass.
        /// </summary>
        public void SendCallbackElpayAnswer(ElpayInfoClass ElpayInfo, bool accepted)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildSendElpayAnswer(HandRechnerSerial, ElpayInfo, accepted);
            SendReceiveTelegramm(Xml);
        }

        public void GetVoucherState(string VoucherCode)
        {
            // Uses empty connection and type values.
            this.GetVoucherState(VoucherCode, "", "");
        }

        public void GetVoucherState(string VoucherCode, string Connection, string Type)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildGetVoucherStateTelegramm(HandRechnerSerial, VoucherCode, Connection, Type);
            SendReceiveTelegramm(Xml);

        }

        public void SetTableName(string TableName)
        {
            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildSetTableNameTelegramm(HandRechnerSerial, TableName);
            SendReceiveTelegramm(Xml);
        }

        public void SetCashInOutAmount(string AmountString, bool IsCashin, string reason, string slotparameter)
        {
            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildCashIoTelegramm(HandRechnerSerial, AmountString, IsCashin, reason, slotparameter);
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// A positive discount asks for a reason only when the discount exists, does not suppress
        /// reasons, and the configuration asks for them. The prompt name carries entry and
        /// discount, for example reason.DiscountOrder.42.5. An unknown discount id skips the
        /// prompt.
        /// </summary>
        public void DiscountOrder(long TableEntryId, int DiscountId)
        {
            if (DiscountId > 0)
            {
                DiscountClass discount = this.DataDicts.GetDiscount(DiscountId);
                bool SuppressReason = true;
                if (discount != null)
                {
                    SuppressReason = discount.SuppressReason;
                }

                if (SuppressReason || (!this.TerminalConfiguration.AskDiscountReason()))
                {
                    this.DiscountOrder(TableEntryId, DiscountId, "");
                }
                else
                {
                    if (CallbackAskTextString != null) CallbackAskTextString("Reason", "", true, "reason.DiscountOrder." + TableEntryId.ToString() + "." + DiscountId.ToString());
                }
            }
            else // Needed for DisCancel
            {
                this.DiscountOrder(TableEntryId, DiscountId, "");
            }
        }

        public void DiscountOrder(long TableEntryId, int DiscountId, string DiscountReason)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildDiscountOrderTelegramm(HandRechnerSerial, DiscountId, TableEntryId, DiscountReason);
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// Same reason rule as ChangeOrderPriceLevel. The prompt name carries the mode before the
        /// level: mode 1 and level 3 give reason.ChangeTablePriceLevel.1.3.
        /// </summary>
        public void ChangeTablePriceLevel(int PriceLevelId, int PriceLevelModus)
        {
            if ((PriceLevelId > 0) && TerminalConfiguration.AskPriceChangeReason())
            {
                if (CallbackAskTextString != null) CallbackAskTextString("Reason", "", true, "reason.ChangeTablePriceLevel." + PriceLevelModus.ToString() + "." + PriceLevelId.ToString());
            }
            else
            {
                this.ChangeTablePriceLevel(PriceLevelId, PriceLevelModus, "");
            }
        }

        public void ChangeTablePriceLevel(int PriceLevelId, int PriceLevelModus, string PriceLevelReason)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildChangeTablePriceLevelTelegramm(HandRechnerSerial, PriceLevelId, PriceLevelModus, PriceLevelReason);
            SendReceiveTelegramm(Xml);
        }


        /// <summary>
        /// Same reason rule as DiscountOrder. The prompt name holds a fixed 0 in the entry
        /// position, for example reason.DiscountTable.0.5, keeping the same shape as the order
        /// prompt.
        /// </summary>
        public void DiscountTable(int DiscountId)
        {
            if (DiscountId > 0)
            {
                bool SuppressReason = true;
                DiscountClass discount = this.DataDicts.GetDiscount(DiscountId);
                if (discount != null)
                {
                    SuppressReason = discount.SuppressReason;
                }

                if (SuppressReason || (!this.TerminalConfiguration.AskDiscountReason()))
                {
                    this.DiscountTable(DiscountId, "");
                }
                else
                {
                    if (CallbackAskTextString != null) CallbackAskTextString("Reason", "", true, "reason.DiscountTable." + "0" + "." + DiscountId.ToString());
                }
            }
            else // Needed for DisCancel
            {
                this.DiscountTable(DiscountId, "");
            }
        }

        public void DiscountTable(int DiscountId, string DiscountReason)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildDiscountTableTelegramm(HandRechnerSerial, DiscountId, DiscountReason);
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// Copies id, default table, name, password and authorizations from the waiter list into
        /// the existing ActualWaiter object. An id missing from the list leaves name "unknown" and
        /// clears the other fields.
        /// </summary>
        public void UpdateInternalWaiterStruct(int WaiterId)
        {
            this.ActualWaiter.Id = WaiterId;
            string WId = TConvertClass.IntToString(WaiterId);
            if (DataDicts.WaiterDict.ContainsKey(WId))
            {
                this.ActualWaiter.DefaultTable = DataDicts.WaiterDict[WId].DefaultTable;
                this.ActualWaiter.Name = DataDicts.WaiterDict[WId].Name;
                this.ActualWaiter.Password = DataDicts.WaiterDict[WId].Password;
                // Authorizations are copied entry by entry, so later changes to the master-data
                // waiter do not affect the logged-in copy.
                this.ActualWaiter.AuthorizationList.Clear();
                foreach (string Auth in DataDicts.WaiterDict[WId].AuthorizationList)
                {
                    this.ActualWaiter.AuthorizationList.Add(Auth);
                }

            }
            else
            {

                this.ActualWaiter.DefaultTable = 0;
                this.ActualWaiter.Password = "";
                this.ActualWaiter.Name = "unknown";
                this.ActualWaiter.AuthorizationList.Clear();
            }
        }

        /// <summary>
        /// Id 0 means logout; any other id, -1 included, counts as a login. ReportCompleted is
        /// raised with an empty list so that no report from the previous waiter stays on screen.
        /// </summary>
        private void DoLoginWaiter(int WaiterId)
        {
            this.UpdateInternalWaiterStruct(WaiterId);
            if (WaiterId != 0)
            {
                if (this.WaiterLoggedIn != null) this.WaiterLoggedIn();
            }
            else
            {
                if (WaiterLoggedOff != null) this.WaiterLoggedOff();
            }
            if (ReportCompleted != null)
            {
                List<string> EmptyList = new List<string>();
                this.ReportCompleted(EmptyList);
            }
        }

        private void DoSetSeatForNextOrder(int SeatNumber)
        {
            if (SetSeatForNextOrderChanged != null) this.SetSeatForNextOrderChanged(SeatNumber);
        }

        public void LogoutWaiter()
        {
            System.Xml.XmlDocument Xml = null;

            // A logoutwaiter answer logs the waiter out locally through DoLoginWaiter(0).
            Xml = TelegrammBuilder.BuildLogoutWaiterTelegramm(HandRechnerSerial);
            SendReceiveTelegramm(Xml);
        }

        public void OrderControl(int ControlId)
        {
            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildOrderControlTelegramm(HandRechnerSerial, ControlId);
            SendReceiveTelegramm(Xml);
        }

        public void SetWaiterWithCard(String cardnumber)
        {
            // -1 marks a card login whose waiter is not known until the answer names one.
            _LastTryLoginWaiter = -1;

            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildSetWaiterWithCardTelegramm(HandRechnerSerial, cardnumber);
            SendReceiveTelegramm(Xml);
        }

        public void SetWaiter(int WaiterId)
        {
            // Stored before sending because both the password callback and the login answer need
            // this id while the request is still open.
            _LastTryLoginWaiter = WaiterId;

            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildSetWaiterTelegramm(HandRechnerSerial, WaiterId);
            SendReceiveTelegramm(Xml);
        }

        public void GetPaidTableContent(int BillNo)
        {
            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildGetPaidTableContentTelegramm(HandRechnerSerial, BillNo);
            SendReceiveTelegramm(Xml);
        }

        public void SetSeatForNextOrder(int SeatNumber)
        {
            // Stored before sending; the setseat answer announces it through
            // SetSeatForNextOrderChanged.
            _LastTrySetSeat = SeatNumber;

            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildSetSeatTelegramm(HandRechnerSerial, SeatNumber);
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// Server log files keyed by file name, created on first read. Filled by a getfilelist
        /// answer for var/log.
        /// </summary>
        private TCache<FileListEntry> CurrentServerLogFiles
        {
            get
            {
                if (m_CurrentServerLogFiles == null)
                {
                    m_CurrentServerLogFiles = new TCache<FileListEntry>();
                }
                return m_CurrentServerLogFiles;
            }
            set
            {
                m_CurrentServerLogFiles = value;
            }
        }

        TCache<FileListEntry> m_CurrentServerLogFiles;

        public void GetFileListTelegramm(string Path, string FileMask)
        {
            // The path is stored before sending so the answer handler knows what the list belongs
            // to.
            CurrentGetListPath = Path;
            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildGetFileListTelegramm(HandRechnerSerial, Path, FileMask);
            SendReceiveTelegramm(Xml);
        }

        public void SetOrderSeat(long TableEntryId, int SeatNumber)
        {
            System.Xml.XmlDocument Xml = null;

            Xml = TelegrammBuilder.BuildSetOrderSeatTelegramm(HandRechnerSerial, TableEntryId, SeatNumber);
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// Sends the yes/no answer for the callback name the UI received. showmessage ignores
        /// Accepted, and cancelentryconfirmation sends an empty reason. Only the names listed here
        /// build a reply telegram.
        /// </summary>
        public void CallBackYesNoAnswer(bool Accepted, string CallBack)
        {
            System.Xml.XmlDocument Xml = null;
            switch (CallBack)
            {
                case "showchangeamount":
                    Xml = TelegrammBuilder.BuildCallbackShowChangeAmountTelegramm(Accepted, this.HandRechnerSerial);
                    break;
                case "confirmpartialpayment":
                    Xml = TelegrammBuilder.BuildCallbackConfirmPartialPaymentTelegramm(Accepted, this.HandRechnerSerial);
                    break;
                case "confirm":
                    Xml = TelegrammBuilder.BuildCallbackConfirmTelegramm(Accepted, this.HandRechnerSerial);
                    break;
                case "confirmhotelguest":
                    Xml = TelegrammBuilder.BuildCallbackConfirmHotelGuestTelegramm(Accepted, this.HandRechnerSerial);
                    break;
                case "confirmquantity":
                    Xml = TelegrammBuilder.BuildCallbackConfirmQuantityTelegramm(Accepted, this.HandRechnerSerial);
                    break;
                case "confirmarticleorder":
                    Xml = TelegrammBuilder.BuildCallbackConfirmArticleOrderTelegramm(Accepted, this.HandRechnerSerial);
                    break;
                case "confirmtablechange":
                    Xml = TelegrammBuilder.BuildCallbackConfirmTableChangeTelegramm(Accepted, this.HandRechnerSerial);
                    break;
                case "confirmuncoveredclientaccount":
                    Xml = TelegrammBuilder.BuildCallbackConfirmUncoveredClientAccountTelegramm(Accepted, this.HandRechnerSerial);
                    break;
                case "showmessage":
                    Xml = TelegrammBuilder.BuildShowMessageAnswerTelegramm(this.HandRechnerSerial);
                    break;
                case "showrequest":
                    Xml = TelegrammBuilder.BuildCallbackShowRequestTelegramm(Accepted, this.HandRechnerSerial);
                    break;
                case ("cancelentryconfirmation"):
                    Xml = TelegrammBuilder.BuildCallbackConfirmCancelEntryTelegramm("", Accepted, this.HandRechnerSerial);
                    break;
            }
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// Sends the chosen list id for a list prompt. Besides the server callbacks it handles
        /// discount and price-level choices started locally, which need toucheditemid or, for
        /// changetablepricelevel, the last program function.
        /// </summary>
        public void CallBackRequestConstraintAnswer(bool Accepted, int id, string CallbackName, long toucheditemid)
        {
            System.Xml.XmlDocument Xml = null;
            int price;
            switch (CallbackName)
            {
                case "requestarticle":
                    Xml = TelegrammBuilder.BuildCallbackRequestArticleTelegramm(Accepted, id, this.HandRechnerSerial);
                    break;
                case "requestcurrency":
                    Xml = TelegrammBuilder.BuildCallbackRequestCurrencyTelegramm(Accepted, id, this.HandRechnerSerial);
                    break;
                case "requestdrawbackcurrency":
                    Xml = TelegrammBuilder.BuildCallbackRequestDrawBackCurrencyTelegramm(Accepted, id, this.HandRechnerSerial);
                    break;
                case "requesttare":
                    Xml = TelegrammBuilder.BuildCallbackRequestTareTelegramm(Accepted, id, this.HandRechnerSerial);
                    break;
                case "requestbillprinter":
                    Xml = TelegrammBuilder.BuildCallbackRequestBillPrinterTelegramm(Accepted, id, this.HandRechnerSerial);
                    break;
                case "requestselection":
                    Xml = TelegrammBuilder.BuildCallbackRequestSelectItemTelegramm(Accepted, id, this.HandRechnerSerial);
                    break;
                case "requestwaiter":
                    Xml = TelegrammBuilder.BuildCallbackRequestWaiterTelegramm(Accepted, id, this.HandRechnerSerial);
                    break;
                case "discounttable":
                    Xml = TelegrammBuilder.BuildDiscountTableTelegramm(this.HandRechnerSerial, id, "");
                    break;
                case "discountorder":
                    Xml = TelegrammBuilder.BuildDiscountOrderTelegramm(this.HandRechnerSerial, id, toucheditemid, "");
                    break;
                case "changetablepricelevel":
                    // The price mode is taken from the fractional part of the last program
                    // function's parameters, so SetLastProgramFunction must have been called
                    // before this prompt was answered.
                    price = TConvertClass.NachKommaValue(GetLastProgramFunction().CommandParameters);
                    Xml = TelegrammBuilder.BuildChangeTablePriceLevelTelegramm(this.HandRechnerSerial, id, price, "");
                    break;
                case "changeorderpricelevel":
                    Xml = TelegrammBuilder.BuildChangeOrderPriceLevelTelegramm(this.HandRechnerSerial, id, toucheditemid, "");
                    break;
            }
            SendReceiveTelegramm(Xml);
        }

        public void CallBackDoRequestCombiArticle(bool Accepted, RequestCombiArticleClass Answer)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildCallbackDoRequestCombiTelegramm(Answer, Accepted, this.HandRechnerSerial);
            SendReceiveTelegramm(Xml);
        }

        public void CallBackDoExternalDeviceData(bool Accepted, EPayPosAnswerClass Result, ElpayAnswerClass EPayAnswer, string CallBack)
        {
            System.Xml.XmlDocument Xml = null;
            switch (CallBack)
            {
                case "requestexternaldevicedata":
                    // Protocol 2 answers with the serialized EPayPosAnswerClass; any other
                    // protocol sends the ElpayAnswerClass.
                    if (TerminalConfiguration.GetEPayProtocol() == 2)
                    {
                        Xml = TelegrammBuilder.BuildCallbackDoExternalDeviceDataTelegramm(JsonConvert.SerializeObject(Result), Accepted, HandRechnerSerial);
                    }
                    else
                    {
                        Xml = TelegrammBuilder.BuildCallbackDoExternalDeviceDataTelegramm(EPayAnswer, Accepted, HandRechnerSerial);
                    }
                    break;
            }
            SendReceiveTelegramm(Xml);
        }

        public void CallBackRequestSignatureAnswer(bool Accepted, byte[] DrawAreaData, string CallBack)
        {
            System.Xml.XmlDocument Xml = null;
            switch (CallBack)
            {
                case "requestbillsignature":
                    Xml = TelegrammBuilder.BuildCallbackDoRequestSignatureTelegramm(Accepted, DrawAreaData, this.HandRechnerSerial);
                    break;
            }
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// Sends the typed text or number for the callback name the UI received. Two names chain or
        /// redirect instead of replying once: requestarea asks for a second value, and the payment
        /// case answers through SendCallbackElpayAnswer.
        /// </summary>
        public void CallBackGetInputAnswer(bool Accepted, string EnteredString, string CallBack)
        {
            System.Xml.XmlDocument Xml = null;
            ElpayInfoClass Easy = null;
            switch (CallBack)
            {
                case ("cancelentryconfirmation"):
                    Xml = TelegrammBuilder.BuildCallbackConfirmCancelEntryTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("getwaiterpassword"):
                    Xml = TelegrammBuilder.BuildCallbackGetWaiterPasswordTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("getarticleprice"):
                    Xml = TelegrammBuilder.BuildCallbackGetArticlePriceTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("getgivenamount"):
                    Xml = TelegrammBuilder.BuildCallbackGetGivenAmountTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("gettipamount"):
                    Xml = TelegrammBuilder.BuildCallbackGetTipAmountTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("requestguestcount"):
                    Xml = TelegrammBuilder.BuildCallbackRequestGuestCountTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("requestseatnumber"):
                    Xml = TelegrammBuilder.BuildCallbackRequestSeatNumberTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("shownumericpad"):
                    Xml = TelegrammBuilder.BuildCallbackShowNumericPadTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("requestbulk"):

                    Xml = TelegrammBuilder.BuildCallbackRequestBulkTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("requestlength"):
                    Xml = TelegrammBuilder.BuildCallbackRequestLengthTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("requestweight"):
                    Xml = TelegrammBuilder.BuildCallbackRequestWeightTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("requestarticletext"):
                    Xml = TelegrammBuilder.BuildCallbackRequestArticleTextTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("getrestorereason"):
                    Xml = TelegrammBuilder.BuildCallbackRequestRestoreReasonTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("requestvouchercode"):
                    Xml = TelegrammBuilder.BuildCallbackRequestVoucherCodeTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("requestguestaddress"):
                    Xml = TelegrammBuilder.BuildCallbackRequestGuestAddressTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case ("requestarea"):
                    // The width is kept, and on confirmation a second prompt asks for the height
                    // under requestarea2; only that prompt's answer sends width and height
                    // together. Cancelling sends the width with an empty height.
                    EnteredAreaWidthString = EnteredString;
                    if (Accepted == true)
                    {
                        if (CallbackAskNumberString != null) CallbackAskNumberString("Höhe eingeben", "0", true, "requestarea2");
                        return;
                    }
                    else
                    {
                        Xml = TelegrammBuilder.BuildCallbackRequestAreaTelegramm(EnteredAreaWidthString, "", Accepted, this.HandRechnerSerial);
                    }
                    break;

                case ("uuid"):
                    Xml = TelegrammBuilder.BuildCallbackRequestUUIDTelegramm(Accepted, EnteredString, this.HandRechnerSerial);
                    break;

                case ("requestarea2"):
                    Xml = TelegrammBuilder.BuildCallbackRequestAreaTelegramm(EnteredAreaWidthString, EnteredString, Accepted, this.HandRechnerSerial);
                    break;

                case "requestdatabaseclient":
                    Xml = TelegrammBuilder.BuildCallbackRequestClientDatabaseTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case "requesthotelroom":
                    // Input starting with "nfc" is treated as a card read: the marker is removed
                    // and the rest is sent with the single-value builder, which takes no Accepted
                    // flag.
                    if (EnteredString.StartsWith("nfc"))
                    {
                        EnteredString = EnteredString.Replace("nfc", "");
                        Xml = TelegrammBuilder.BuildCallbackRequestHotelRoomTelegramm(EnteredString, this.HandRechnerSerial);
                    }
                    else
                    {
                        string room;
                        string name;
                        // Typed input containing '.' is split into room and name with VorKomma and
                        // NachKomma; otherwise the whole input is the room and the name is empty.
                        if (EnteredString.Contains("."))
                        {
                            room = TConvertClass.VorKomma(EnteredString);
                            name = TConvertClass.NachKomma(EnteredString);
                        }
                        else
                        {
                            room = EnteredString;
                            name = "";
                        }
                        Xml = TelegrammBuilder.BuildCallbackRequestHotelRoomTelegramm(room, name, Accepted, this.HandRechnerSerial);
                    }
                    break;
                case "requesthotelguest":

                    Xml = TelegrammBuilder.BuildCallbackRequestHotelTelegramm(EnteredString, Accepted, this.HandRechnerSerial);
                    break;
                case "bluecode":
                    // Builds a fixed payment info from the entered code and returns early, because
                    // the answer goes through SendCallbackElpayAnswer rather than the shared send
                    // below.
                    Easy = new ElpayInfoClass(1, false, "", "", 2199, 1, EnteredString, "", "", -1);
                    SendCallbackElpayAnswer(Easy, Accepted);
                    return;
                case "requestuuid":
                    Xml = TelegrammBuilder.BuildCallbackRequestUUIDTelegramm(Accepted, EnteredString, this.HandRechnerSerial);
                    break;
            }
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// Reloads one master-data type filtered by a single parameter. It always asks the server,
        /// never reads the cache, and saves a successful reply to the SQLite store.
        /// </summary>
        private void UpdateStammdatumListAndDict<Typ>(ref System.Collections.Generic.List<Typ> Liste, ref System.Collections.Generic.Dictionary<string, Typ> Dict, string Param1, string Value1) where Typ : UniversalPosReloaded.StammdatumBaseClass, IComparable, new()
        {
            System.Xml.XmlDocument GetCommand = null;
            System.Xml.XmlDocument AnswerXml = null;
            Typ BaseItemForName = new Typ();
            TLog.Info("Updating " + BaseItemForName.GetType().ToString());
            GetCommand = TelegrammBuilder.BuildGetStammdatumTelegramm<Typ>(HandRechnerSerial, Param1, Value1);
            if (SendReceiveTelegramm(GetCommand, ref AnswerXml))
            {
                GetStammDatum<Typ>(AnswerXml, ref Liste, ref Dict, BaseItemForName.StringConstansts.ParentNoteTag, BaseItemForName.StringConstansts.ChildNoteTag, BaseItemForName.StringConstansts.ChildAlternateNoteTag);
                // The reply is stored under the type of BaseItemForName, so a filtered reply
                // replaces the stored reply for the whole type.
                DB.SaveStammdatumTelegramm(BaseItemForName, AnswerXml);
            }
            TLog.Info("Update of " + BaseItemForName.GetType().ToString() + " finished");
        }

        /// <summary>
        /// Reloads one master-data type. The cached reply is used only when one exists and both
        /// NeverCache and m_NeverCache are false; otherwise the server is asked and the reply
        /// cached under the same condition. On the UpRequestTelegramm path the Liste and Dict
        /// arguments are not touched here.
        /// </summary>
        private void UpdateStammdatumListAndDict<Typ>(ref System.Collections.Generic.List<Typ> Liste, ref System.Collections.Generic.Dictionary<string, Typ> Dict, bool NeverCache) where Typ : UniversalPosReloaded.StammdatumBaseClass, IComparable, new()
        {
            System.Xml.XmlDocument GetCommand = null;
            System.Xml.XmlDocument AnswerXml = null;
            Typ BaseItemForName = new Typ();
            TLog.Info("Updating " + BaseItemForName.GetType().ToString());
            if (UseUpRequestTelegrams == false)
            {
                GetCommand = TelegrammBuilder.BuildGetStammdatumTelegramm<Typ>(HandRechnerSerial);
                // The cached reply still runs through CacheReceiveTelegramm, so its result tag and
                // actions are evaluated as if they had just arrived.
                if ((DB.LoadStammdatumTelegramm(BaseItemForName, ref AnswerXml)) && (NeverCache == false) && (m_NeverCache == false))
                {
                    if (CacheReceiveTelegramm(GetCommand, ref AnswerXml))
                    {
                        GetStammDatum<Typ>(AnswerXml, ref Liste, ref Dict, BaseItemForName.StringConstansts.ParentNoteTag, BaseItemForName.StringConstansts.ChildNoteTag, BaseItemForName.StringConstansts.ChildAlternateNoteTag);
                    }
                    TLog.Info("Update of " + BaseItemForName.GetType().ToString() + " from cache finished");
                }
                else
                {
                    if (SendReceiveTelegramm(GetCommand, ref AnswerXml))
                    {
                        GetStammDatum<Typ>(AnswerXml, ref Liste, ref Dict, BaseItemForName.StringConstansts.ParentNoteTag, BaseItemForName.StringConstansts.ChildNoteTag, BaseItemForName.StringConstansts.ChildAlternateNoteTag);
                        if ((NeverCache == false) && (m_NeverCache == false))
                        {
                            DB.SaveStammdatumTelegramm(BaseItemForName, AnswerXml);
                        }
                    }
                    TLog.Info("Update of " + BaseItemForName.GetType().ToString() + " finished");
                }
            }
            else
            {
                UniversalPosReloaded.UpRequestTelegramm Request = this.RequestBuilder.BuildGetStammdatumTelegramm<Typ>(HandRechnerSerial);
                this.CallUniversalPos(Request);
            }
        }

        /// <summary>
        /// Loads the terminal configuration from a cached reply named terminalconfiguration when
        /// one exists and m_NeverCache is false, otherwise from the server. A successful server
        /// reply is cached. Either reply ends in EvalueGetConfiguration through the
        /// getconfiguration command.
        /// </summary>
        public void UpdateTerminalConfiguration()
        {
            if (UseUpRequestTelegrams == false)
            {
                System.Xml.XmlDocument Xml = null;
                string CacheName = "terminalconfiguration";

                System.Xml.XmlDocument AnswerXml = new System.Xml.XmlDocument();

                Xml = TelegrammBuilder.BuildGetConfigurationTelegramm(HandRechnerSerial);


                if ((SqlLiteDatabaseClass.LoadCacheTelegramm(CacheName, ref AnswerXml, SqlLiteDatabaseClass.DbDefaultName, TLog.ApplicationName)) && (m_NeverCache == false))
                {
                    CacheReceiveTelegramm(Xml, ref AnswerXml);
                }
                else
                {
                    if (SendReceiveTelegramm(Xml, ref AnswerXml))
                    {
                        SqlLiteDatabaseClass.SaveCacheTelegramm(CacheName, AnswerXml, SqlLiteDatabaseClass.DbDefaultName, TLog.ApplicationName);
                    }
                }

            }
            else
            {
                UniversalPosReloaded.UpRequestTelegramm Request = this.RequestBuilder.BuildGetConfigurationTelegramm(HandRechnerSerial);
                this.CallUniversalPos(Request);
            }
        }

        private List<ArticleClass> m_RestrictedArticleList;

        /// <summary>
        /// Single list instance reused by GetCurrentRestrictedArticleList.
        /// </summary>
        private List<ArticleClass> RestrictedArticleList
        {
            get
            {
                if (m_RestrictedArticleList == null)
                {
                    m_RestrictedArticleList = new List<ArticleClass>();
                }
                return m_RestrictedArticleList;
            }
        }

        /// <summary>
        /// Returns the article list minus the PLUs blacklisted by the current menu card
        /// restriction, or all articles when there is none. The same list object is cleared and
        /// refilled on each call, so an earlier result changes too.
        /// </summary>
        public List<ArticleClass> GetCurrentRestrictedArticleList()
        {
            MenuCardRestrictionClass restriction = GetCurrentMenuCardRestriction();
            RestrictedArticleList.Clear();
            foreach (ArticleClass article in DataLists.ArticleList)
            {
                if (restriction == null || !restriction.BlackListedPlus.Contains(article.Plu))
                {
                    RestrictedArticleList.Add(article);
                }
            }
            return RestrictedArticleList;
        }

        private List<HotkeyClass> m_RestrictedHotkeyList;

        private List<HotkeyClass> RestrictedHotkeyList
        {
            get
            {
                if (m_RestrictedHotkeyList == null)
                {
                    m_RestrictedHotkeyList = new List<HotkeyClass>();
                }
                return m_RestrictedHotkeyList;
            }
        }

        /// <summary>
        /// Set from the menucard attribute of an open-table answer; 0 there falls back to the
        /// default below.
        /// </summary>
        public int CurrentMenuCardRestrictionId = 0;
        /// <summary>
        /// Restriction used when a table reports menu card 0.
        /// </summary>
        public int CurrentDefaultMenuCardRestrictionId = 0;

        /// <summary>
        /// Same filtering and list reuse as GetCurrentRestrictedArticleList, applied to hotkeys by
        /// their PLU.
        /// </summary>
        public List<HotkeyClass> GetCurrentRestrictedHotkeyList()
        {
            MenuCardRestrictionClass restriction = GetCurrentMenuCardRestriction();
            RestrictedHotkeyList.Clear();
            foreach (HotkeyClass hk in DataLists.HotKeyList)
            {
                if (restriction == null || !restriction.BlackListedPlus.Contains(hk.Plu))
                {
                    RestrictedHotkeyList.Add(hk);
                }
            }
            return RestrictedHotkeyList;
        }

        public MenuCardRestrictionClass GetCurrentMenuCardRestriction()
        {
            return GetMenuCardRestriction(CurrentMenuCardRestrictionId);
        }

        /// <summary>
        /// Looks the restriction up by id turned into a dictionary key, returning null when none
        /// exists.
        /// </summary>
        public MenuCardRestrictionClass GetMenuCardRestriction(int id)
        {
            MenuCardRestrictionClass Result;
            if (this.DataDicts.MenuCardRestrictionDict != null)
            {
                string Id = TConvertClass.IntToString(id);
                if (this.DataDicts.MenuCardRestrictionDict.ContainsKey(Id))
                {
                    Result = this.DataDicts.MenuCardRestrictionDict[Id];
                }
                else
                {
                    Result = null;
                }
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        /// <summary>
        /// Messages of the logged-in waiter, sorted through the message type's comparison; a fresh
        /// list on every call.
        /// </summary>
        public List<WaiterCallMessageClass> GetAllWaiterMessagesForCurrentWaiter()
        {
            List<WaiterCallMessageClass> result = new List<WaiterCallMessageClass>();
            foreach (WaiterCallMessageClass ActMessage in DataDicts.WaiterMessageDict.Values)
            {
                if (ActMessage.WaiterId == ActualWaiter.Id)
                {
                    result.Add(ActMessage);
                }
            }
            result.Sort();
            return result;
        }

        public WaiterCallMessageClass GetWaiterMessage(int id)
        {
            WaiterCallMessageClass Result;
            if (this.DataDicts.WaiterMessageDict != null)
            {
                string Id = TConvertClass.IntToString(id);
                if (this.DataDicts.WaiterMessageDict.ContainsKey(Id))
                {
                    Result = this.DataDicts.WaiterMessageDict[Id];
                }
                else
                {
                    Result = null;
                }
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        private WaiterCallMessageClass m_CurrentSelectedWaiterMessage;

        /// <summary>
        /// The change event fires only when a different object is assigned; assigning the same one
        /// again is silent.
        /// </summary>
        public WaiterCallMessageClass CurrentSelectedWaiterMessage
        {
            get
            {
                return m_CurrentSelectedWaiterMessage;
            }
            set
            {
                if (value != m_CurrentSelectedWaiterMessage)
                {
                    m_CurrentSelectedWaiterMessage = value;
                    if (SelectedWaiterMessageChanged != null) SelectedWaiterMessageChanged();
                }
            }
        }

        public delegate void CurrentSelectedWaiterMessageChangedEventHandler();
        public event CurrentSelectedWaiterMessageChangedEventHandler SelectedWaiterMessageChanged;

        /// <summary>
        /// Clears the selection first when the deleted message is the selected one, so the UI is
        /// told before the entry disappears.
        /// </summary>
        public void DeleteWaiterMessage(int id)
        {
            if (this.DataDicts.WaiterMessageDict != null)
            {
                string Id = TConvertClass.IntToString(id);
                if (this.DataDicts.WaiterMessageDict.ContainsKey(Id))
                {
                    if (DataDicts.WaiterMessageDict[Id] == CurrentSelectedWaiterMessage)
                    {
                        CurrentSelectedWaiterMessage = null;
                    }
                    DataDicts.WaiterMessageDict.Remove(Id);
                }
            }
        }

        /// <summary>
        /// Adds each message under its own key; a key already present makes Dictionary.Add throw.
        /// After a non-empty batch the first of the current waiter's sorted messages becomes the
        /// selection.
        /// </summary>
        public void AppendWaiterMessages(List<WaiterCallMessageClass> msgList)
        {
            if (msgList == null) return;
            foreach (WaiterCallMessageClass msg in msgList)
            {
                DataDicts.WaiterMessageDict.Add(msg.GetKeyValue(), msg);
            }
            if (msgList.Count > 0)
            {
                List<WaiterCallMessageClass> ownMessages = GetAllWaiterMessagesForCurrentWaiter();
                if (ownMessages.Count > 0) CurrentSelectedWaiterMessage = ownMessages[0];
            }
        }

        public void DeleteAllWaiterMessages()
        {
            // The matches are copied to a list before removing, because a dictionary cannot be
            // changed while it is being enumerated.
            List<KeyValuePair<string, WaiterCallMessageClass>> selectlist = DataDicts.WaiterMessageDict.Where(kvp => kvp.Value.WaiterId == ActualWaiter.Id).ToList();
            foreach (KeyValuePair<string, WaiterCallMessageClass> msg in selectlist)
            {
                DataDicts.WaiterMessageDict.Remove(msg.Key);
            }
            CurrentSelectedWaiterMessage = null;
        }

        /// <summary>
        /// Later size entries with the same key replace earlier ones.
        /// </summary>
        private void UpdateThemeSizes(XmlDocument Doc)
        {
            SizeClass newSize;
            foreach (XmlNode myNode in Doc.GetElementsByTagName("size"))
            {
                newSize = new SizeClass(myNode);
                if (this.DataDicts.SizeDict.ContainsKey(newSize.GetKeyValue()))
                {
                    this.DataDicts.SizeDict[newSize.GetKeyValue()] = newSize;
                }
                else
                {
                    this.DataDicts.SizeDict.Add(newSize.GetKeyValue(), newSize);
                }
            }
        }

        /// <summary>
        /// A template whose construction or key fails is skipped. With duplicate keys the first
        /// template stays, because Add throws for the second.
        /// </summary>
        private void UpdateThemeTemplates(XmlDocument Doc)
        {
            foreach (XmlNode myNode in Doc.GetElementsByTagName("template"))
            {
                try
                {
                    TemplateClass newTemplate = new TemplateClass(myNode);
                    this.DataDicts.TemplateDict.Add(newTemplate.GetKeyValue(), newTemplate);
                }
                catch (Exception)// optional der Sprung
                {

                }
            }
        }

        /// <summary>
        /// An existing color keeps its definition object and only gets the new color value;
        /// otherwise a new definition is added.
        /// </summary>
        public void AddColorToColorDict(String Colorkey, TColor col)
        {
            ColorDefintionClass AddColor = new ColorDefintionClass();
            AddColor.Id = Colorkey;
            AddColor.ColorValue = col;
            if (this.DataDicts.ColorDict.ContainsKey(Colorkey))
            {
                this.DataDicts.ColorDict[Colorkey].ColorValue = AddColor.ColorValue;
            }
            else
            {
                this.DataDicts.ColorDict.Add(AddColor.GetKeyValue(), AddColor);
            }
        }

        /// <summary>
        /// A color element that fails to parse is skipped. Later colors with the same key replace
        /// earlier ones, the opposite of templates.
        /// </summary>
        public void UpdateThemeColors(XmlDocument Doc)
        {
            foreach (XmlNode myNode in Doc.GetElementsByTagName("color"))
            {
                try
                {
                    ColorDefintionClass newButtonColor = new ColorDefintionClass(myNode);
                    if (this.DataDicts.ColorDict.ContainsKey(newButtonColor.GetKeyValue()))
                    {
                        this.DataDicts.ColorDict[newButtonColor.GetKeyValue()] = newButtonColor;
                    }
                    else
                    {
                        this.DataDicts.ColorDict.Add(newButtonColor.GetKeyValue(), newButtonColor);
                    }
                }
                catch (Exception)// optional der Sprung
                {

                }
            }
        }

        /// <summary>
        /// Later buttons with the same key replace earlier ones. A failure stops the remaining
        /// buttons and is reported as FunctionError -199.
        /// </summary>
        private void UpdateThemeButtons(XmlDocument Doc)
        {
            try
            {
                ButtonThemeEntryClass newButtonTheme;
                foreach (XmlNode myNode in Doc.GetElementsByTagName("button"))
                {
                    newButtonTheme = new ButtonThemeEntryClass(myNode);
                    if (this.DataDicts.ButtonThemeDict.ContainsKey(newButtonTheme.GetKeyValue()))
                    {
                        this.DataDicts.ButtonThemeDict[newButtonTheme.GetKeyValue()] = newButtonTheme;
                    }
                    else
                    {
                        this.DataDicts.ButtonThemeDict.Add(newButtonTheme.GetKeyValue(), newButtonTheme);
                    }
                }
            }
            catch (Exception ex)
            {
                if (this.FunctionError != null) this.FunctionError(-199, "PossystemWrapper UpdateProgrammTheme " + ex.Message);
            }
        }

        /// <summary>
        /// Reloads the theme from the server's theme.xml. All four theme dictionaries are cleared
        /// before the request, so a failed request leaves them empty.
        /// </summary>
        public void UpdateThemeDict()
        {
            System.Xml.XmlDocument CmdXml = null;
            System.Xml.XmlDocument AnswerXml = null;
            XmlDocument XmlTheme = new XmlDocument();

            TLog.Info("Updating ProgrammTheme");
            this.DataDicts.ColorDict.Clear();
            this.DataDicts.TemplateDict.Clear();
            this.DataDicts.ButtonThemeDict.Clear();
            this.DataDicts.SizeDict.Clear();


            CmdXml = TelegrammBuilder.BuildGetFileTelegramm(HandRechnerSerial, "theme.xml", false, false, "");
            if (SendReceiveTelegramm(CmdXml, ref AnswerXml))
            {
                XmlNodeList FileNodes = AnswerXml.GetElementsByTagName("file");
                if (FileNodes.Count == 1)
                {
                    try
                    {
                        XmlTheme.LoadXml(FileNodes[0].InnerText);
                        XmlNode ThemeCollectionNode = global::UniversalPosReloaded.XmlHelper.SearchSingleNodeByTagName(XmlTheme, "themecollection");
                        if (ThemeCollectionNode != null)
                        {
                            // The collection's usedtheme is the default. A theme whose
                            // comma-separated devicelist contains this device's serial overrides
                            // it, and when several match the last one wins: with serial 7,
                            // devicelist "3,7" selects that theme.
                            string ThemeId = global::UniversalPosReloaded.XmlHelper.GetStringAttribute(ThemeCollectionNode, "usedtheme", "");
                            XmlNodeList ThemeNodeList = global::UniversalPosReloaded.XmlHelper.SearchNodeListByTagName(XmlTheme, "theme");
                            foreach (XmlNode ActNode in ThemeNodeList)
                            {
                                string[] DevicelistStrings = global::UniversalPosReloaded.XmlHelper.GetStringAttribute(ActNode, "devicelist", "").Split(',');
                                if (DevicelistStrings != null)
                                {
                                    foreach (String ActString in DevicelistStrings)
                                    {
                                        if (TConvertClass.StringToInt(ActString) == this.HandRechnerSerial)
                                        {
                                            ThemeId = global::UniversalPosReloaded.XmlHelper.GetStringAttribute(ActNode, "id", "");
                                        }
                                    }
                                }
                            }
                            // Every theme element with the chosen id is loaded in turn; each is
                            // copied into its own document so the tag searches see only that
                            // theme.
                            foreach (XmlNode ActNode in ThemeNodeList)
                            {
                                if (global::UniversalPosReloaded.XmlHelper.GetStringAttribute(ActNode, "id", "") == ThemeId)
                                {
                                    System.Xml.XmlDocument NodeXml = new System.Xml.XmlDocument();
                                    NodeXml.LoadXml(ActNode.OuterXml);
                                    this.UpdateThemeSizes(NodeXml);
                                    this.UpdateThemeColors(NodeXml);
                                    this.UpdateThemeTemplates(NodeXml);
                                    this.UpdateThemeButtons(NodeXml);
                                    // Once set, GetButtonTheme hides buttons that have no theme
                                    // entry.
                                    this.DataDicts.ButtonThemeDictLoaded = true;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (this.FunctionError != null) this.FunctionError(-191, "PossystemWrapper UpdateProgrammTheme Exception:" + ex.Message);
                    }
                }
                else
                {
                    if (this.FunctionError != null) this.FunctionError(-199, "PossystemWrapper UpdateProgrammTheme NodeCount is not 1 but:" + TConvertClass.IntToString(FileNodes.Count));
                }
            }
        }
        //
        // HOTEL SEARCH
        //
        public enum PossibleHotelSearchCriteria
        {
            id = 1,
            prename = 2,
            name = 3,
            room = 4,
            card = 5,
            account = 6
        }

        public void SearchHotel(PossibleHotelSearchCriteria Search, string SearchString, bool FromCallback)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildSearchHotelTelegramm(HandRechnerSerial, Search, SearchString, FromCallback);
            SendReceiveTelegramm(Xml);
        }

        //
        // CLIENT DATABASE SEARCH
        //

        public enum PossibleClientDatabaseSearchCriteria
        {
            id = 1,
            prename = 2,
            name = 3,
            card = 4,
            scannedcard = 5,
            room = 6
        }

        public void SearchClientDatabase(PossibleClientDatabaseSearchCriteria Search, string SearchString, bool FromCallback)
        {
            System.Xml.XmlDocument Xml = null;
            Xml = TelegrammBuilder.BuildSearchClientDatabaseTelegramm(HandRechnerSerial, Search, SearchString, FromCallback);
            SendReceiveTelegramm(Xml);
        }

        /// <summary>
        /// UpdateArticleFavorites sends these values as plain numbers, 1 to add and 2 to remove.
        /// </summary>
        public enum UpdateArticleFavoritesMode
        {
            Add = 1,
            Remove = 2
        }

        /// <summary>
        /// Updates the local favorites first, then tells the server; the update is also sent when
        /// the local lists were already in the requested state.
        /// </summary>
        public void UpdateArticleFavorites(UpdateArticleFavoritesMode Modus, int Plu)
        {
            System.Xml.XmlDocument Xml = null;

            // Adding an existing PLU changes nothing locally, so the dictionary keeps one entry
            // per PLU.
            if ((Modus == UpdateArticleFavoritesMode.Add) && (this.DataDicts.ArticleFavoriteDict.ContainsKey(Plu.ToString()) == false))
            {
                ArticleFavorite Element = new ArticleFavorite(Plu);
                this.DataDicts.ArticleFavoriteDict.Add(Element.GetKeyValue(), Element);
                this.DataLists.ArticleFavoriteList.Add(Element);
            }
            // Removes the dictionary entry and the last list element with that PLU.
            if ((Modus == UpdateArticleFavoritesMode.Remove) && (this.DataDicts.ArticleFavoriteDict.ContainsKey(Plu.ToString())))
            {
                this.DataDicts.ArticleFavoriteDict.Remove(Plu.ToString());
                int DelPos = -1;
                for (int PlusPos = 0; PlusPos < this.DataLists.ArticleFavoriteList.Count; PlusPos++)
                {
                    if (this.DataLists.ArticleFavoriteList[PlusPos].Plu == Plu)
                    {
                        DelPos = PlusPos;
                    }
                }
                if (DelPos != -1)
                {
                    this.DataLists.ArticleFavoriteList.RemoveAt(DelPos);
                }
            }
            Xml = TelegrammBuilder.BuildUpdateArticleFavoritesTelegramm(HandRechnerSerial, (int)Modus, ActualWaiter.Id, Plu);
            SendReceiveTelegramm(Xml);
        }

        //------------------------------------------------------------------------------------------------------
        // DATABASE - INTERNAL
        //------------------------------------------------------------------------------------------------------
        public void ClearAllChacheFiles()
        {
            // Removes all cached master-data replies, so the next loads go to the server.
            DB.ClearAllCacheFiles();
        }

        /// <summary>
        /// Last program function chosen in the UI. The changetablepricelevel list answer reads its
        /// parameters.
        /// </summary>
        private ProgramFunctionClass m_LastProgramFunction = null;

        public ProgramFunctionClass GetLastProgramFunction()
        {
            return m_LastProgramFunction;
        }

        public void SetLastProgramFunction(ProgramFunctionClass value)
        {
            m_LastProgramFunction = value;
        }

        /// <summary>
        /// Rebuilds the program function menu from the server's functionmenu.xml. The dictionary
        /// and list are cleared first, so a failed request leaves no functions.
        /// </summary>
        public void UpdateProgrammFunctionList()
        {
            System.Xml.XmlDocument CmdXml = null;
            System.Xml.XmlDocument AnswerXml = null;

            TLog.Info("Updating ProgrammFunctionList");
            XmlDocument Buffer = new XmlDocument();
            DataDicts.ProgramFunctionDict.Clear();
            DataLists.ProgramFunctionList.Clear();
            CmdXml = TelegrammBuilder.BuildGetFileTelegramm(HandRechnerSerial, "functionmenu.xml", false, false, "");
            if (SendReceiveTelegramm(CmdXml, ref AnswerXml))
            {
                XmlNodeList FileNodes = AnswerXml.GetElementsByTagName("file");
                if (FileNodes.Count == 1)
                {
                    try
                    {
                        Buffer.LoadXml(FileNodes[0].InnerText);

                        foreach (System.Xml.XmlNode ActNode in Buffer.GetElementsByTagName("programfunction"))
                        {
                            // A function that fails to parse or repeats a key is skipped; for a
                            // repeated key the list does not get the second entry either, because
                            // the dictionary add comes first.
                            try
                            {
                                ProgramFunctionClass Entry = new ProgramFunctionClass(ActNode);
                                DataDicts.ProgramFunctionDict.Add(Entry.GetKeyValue(), Entry);
                                DataLists.ProgramFunctionList.Add(Entry);
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (this.FunctionError != null) this.FunctionError(-199, "PossystemWrapper UpdateProgrammFunctionList " + ex.Message);
                    }

                }
                else
                {
                    if (this.FunctionError != null) this.FunctionError(-199, "PossystemWrapper UpdateProgrammFunctionList NodeCount is not 1 but:" + TConvertClass.IntToString(FileNodes.Count));
                }
            }
        }

        public void UpdateRoomLayoutList()
        {
            // Asks for room layouts with filename "*", without using the cache.
            this.UpdateStammdatumListAndDict(ref DataLists.RoomLayoutRoomList, ref DataDicts.RoomLayoutRoomDict, "filename", "*");
        }

        public void UpdateMenuCardList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.MenuCardList, ref DataDicts.MenuCardDict, false);
        }

        public void UpdateSortIdList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.SortIdList, ref DataDicts.SortIdDict, false);
        }

        public void UpdateCommandList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.CommandList, ref DataDicts.CommandDict, false);
        }

        private void UpdateCallBackList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.CallBackList, ref DataDicts.CallBackDict, false);
        }

        public void UpdatePaidTableList()
        {
            // Passes NeverCache true because paid tables change with every bill.
            this.UpdateStammdatumListAndDict(ref DataLists.PaidTableList, ref DataDicts.PaidTableDict, true);
        }

        public void UpdateTablePointList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.TablePointList, ref DataDicts.TablePointDict, true);
        }
        public void UpdateOwnOpenTableList()
        {
            // Loads only the logged-in waiter's open tables, by waiter id.
            this.UpdateStammdatumListAndDict(ref DataLists.OpenTableList, ref DataDicts.OpenTableDict, "waiterid", TConvertClass.IntToString(ActualWaiter.Id));
        }

        public void UpdateOpenTableList()
        {
            // Fetches all open tables into the same list as UpdateOwnOpenTableList, replacing that
            // list.
            this.UpdateStammdatumListAndDict(ref DataLists.OpenTableList, ref DataDicts.OpenTableDict, true);
        }

        public void UpdateCourseControlList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.CourseControlList, ref DataDicts.CourseControlDict, false);
        }

        public void UpdatePriceLevelList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.PriceLevelList, ref DataDicts.PriceLevelDict, false);
        }

        public void UpdateDepartmentList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.DepartmentList, ref DataDicts.DepartmentDict, false);
        }

        public void UpdateCurrencyList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.CurrencyList, ref DataDicts.CurrencyDict, false);
        }

        public void UpdateCostCenterList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.CostCenterList, ref DataDicts.CostCenterDict, false);
        }

        public void UpdateDiscountList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.DiscountList, ref DataDicts.DiscountDict, false);
        }

        public void UpdateEPaymentMapping()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.EpayMappingList, ref DataDicts.EpayMappingDict, false);
        }

        public void UpdateEPaymentTerminals()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.EpayTerminalList, ref DataDicts.EpayTerminalDict, false);
        }

        public void UpdateSettlementList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.SettlementList, ref DataDicts.SettlementDict, false);
        }

        public void UpdateHotKeyList()
        {
            // Asks with rawhotkeys set to 1, without using the cache.
            this.UpdateStammdatumListAndDict(ref DataLists.HotKeyList, ref DataDicts.HotKeyDict, "rawhotkeys", "1");
        }

        public void UpdateWaiterList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.WaiterList, ref DataDicts.WaiterDict, false);
        }

        public void UpdateArticleFavoriteList()
        {
            // Favorites are never read from the cache because UpdateArticleFavorites changes them
            // locally.
            this.UpdateStammdatumListAndDict(ref DataLists.ArticleFavoriteList, ref DataDicts.ArticleFavoriteDict, true);
        }

        public void UpdateArticleList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.ArticleList, ref DataDicts.ArticleDict, false);
        }

        public void UpdateHelpTextList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.HelpTextGroupsList, ref DataDicts.HelpTextGroupDict, false);
        }

        public void UpdateMenuCardRestricionList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.MenuCardRestrictionList, ref DataDicts.MenuCardRestrictionDict, false);
        }

        public void UpdateFamilyList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.FamilyList, ref DataDicts.FamilyDict, false);
        }

        public void UpdateFamilyGroupList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.FamilyGroupList, ref DataDicts.FamilyGroupDict, false);
        }

        public void UpdateTextModuleList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.TextModuleGroupList, ref DataDicts.TextModuleGroupDict, false);
        }

        public void UpdateWalkReportList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.WalkReportList, ref DataDicts.WalkReportDict, false);
        }

        public void UpdateLogList()
        {
            // Builds the server-side name mask for this device's logs in the same way uploads are
            // renamed, then requests the list so WriteAllLogs can compare sizes.
            string LogMask = TLog.LogFileMask.Replace("log_", "log_" + TConvertClass.IntToString(HandRechnerSerial) + "_");
            this.GetFileListTelegramm("var/log", LogMask);
        }

        public void UpdateBatchReportList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.BatchReportList, ref DataDicts.BatchReportDict, false);
        }

        public void UpdatePrinterConfigurationList()
        {
            this.UpdateStammdatumListAndDict(ref DataLists.PrinterConfigurationList, ref DataDicts.PrinterConfigurationDict, false);
        }

    /// <summary>
    /// Sorted master-data lists, each replaced as a whole by GetStammDatum on reload; code that
    /// holds an old list reference keeps the old data.
    /// </summary>
    public class DataListsClass
    {
        public List<WaiterClass> WaiterList = new List<WaiterClass>();
        public List<ArticleClass> ArticleList = new List<ArticleClass>();
        public List<MenuCardRestrictionClass> MenuCardRestrictionList = new List<MenuCardRestrictionClass>();
        public List<HelpTextGroupClass> HelpTextGroupsList = new List<HelpTextGroupClass>();
        public List<FamilyClass> FamilyList = new List<FamilyClass>();
        public List<FamilyGroupClass> FamilyGroupList = new List<FamilyGroupClass>();
        public List<HotkeyClass> HotKeyList = new List<HotkeyClass>();
        public List<SettlementClass> SettlementList = new List<SettlementClass>();
        public List<DiscountClass> DiscountList = new List<DiscountClass>();
        /// <summary>
        /// Discounts whose Hidden value is anything but 1, in list order.
        /// </summary>
        public List<DiscountClass> GetVisibleDiscountList()
        {
            List<DiscountClass> tmpList = (from p in DiscountList where p.Hidden != 1 select p).ToList();
            return tmpList;
        }
        public List<EPaymentMappingEntry> EpayMappingList = new List<EPaymentMappingEntry>();
        public List<EpayTerminalClass> EpayTerminalList = new List<EpayTerminalClass>();
        public List<CurrencyClass> CurrencyList = new List<CurrencyClass>();
        public List<CostCenterClass> CostCenterList = new List<CostCenterClass>();
        public List<DepartmentClass> DepartmentList = new List<DepartmentClass>();
        public List<PriceLevelClass> PriceLevelList = new List<PriceLevelClass>();
        public List<CourseControlClass> CourseControlList = new List<CourseControlClass>();
        public List<SubventionClass> SubventionList = new List<SubventionClass>();
        public List<OpenTableClass> OpenTableList = new List<OpenTableClass>();
        public List<TablePointClass> TablePointList = new List<TablePointClass>();
        public List<PaidTableClass> PaidTableList = new List<PaidTableClass>();
        public List<CallBackClass> CallBackList = new List<CallBackClass>();
        public List<CommandClass> CommandList = new List<CommandClass>();
        public List<PosDataSortingClass> SortIdList = new List<PosDataSortingClass>();
        public List<MenuCardClass> MenuCardList = new List<MenuCardClass>();
        public List<RoomLayoutRoomClass> RoomLayoutRoomList = new List<RoomLayoutRoomClass>();
        public List<TextModuleGroupClass> TextModuleGroupList = new List<TextModuleGroupClass>();
        public List<ProgramFunctionClass> ProgramFunctionList = new List<ProgramFunctionClass>();
        public List<BatchReportClass> BatchReportList = new List<BatchReportClass>();
        public List<WalkReportClass> WalkReportList = new List<WalkReportClass>();
        public List<PrinterConfigurationClass> PrinterConfigurationList = new List<PrinterConfigurationClass>();
        public List<ArticleFavorite> ArticleFavoriteList = new List<ArticleFavorite>();
    }

    /// <summary>
    /// Master-data lookups keyed by id strings. Most getters return null when the dictionary or key
    /// is missing, while the theme getters supply defaults.
    /// </summary>
    public class DataDictsClass
    {
        /// <summary>
        /// Turns the id into the dictionary key and returns null when the waiter is unknown; the
        /// other id getters below follow the same scheme.
        /// </summary>
        public WaiterClass GetWaiter(int id)
        {
            WaiterClass Result;
            if (this.WaiterDict != null)
            {
                string Id = TConvertClass.IntToString(id);
                if (this.WaiterDict.ContainsKey(Id))
                {
                    Result = this.WaiterDict[Id];
                }
                else
                {
                    Result = null;
                }
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public HotkeyClass GetHotKey(int id)
        {
            HotkeyClass Result;
            if (this.HotKeyDict != null)
            {
                string Id = TConvertClass.IntToString(id);
                if (this.HotKeyDict.ContainsKey(Id))
                {
                    Result = this.HotKeyDict[Id];
                }
                else
                {
                    Result = null;
                }
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public CurrencyClass GetCurrency(int id)
        {
            CurrencyClass Result;
            if (this.CurrencyDict != null)
            {
                string Id = TConvertClass.IntToString(id);
                if (this.CurrencyDict.ContainsKey(Id))
                {
                    Result = this.CurrencyDict[Id];
                }
                else
                {
                    Result = null;
                }
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public CostCenterClass GetCostCenter(int id)
        {
            CostCenterClass Result;
            if (this.CostCenterDict != null)
            {
                string Id = TConvertClass.IntToString(id);
                if (this.CostCenterDict.ContainsKey(Id))
                {
                    Result = this.CostCenterDict[Id];
                }
                else
                {
                    Result = null;
                }
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public ArticleClass GetArticle(int id)
        {
            ArticleClass Result;
            if (this.ArticleDict != null)
            {
                string Id = TConvertClass.IntToString(id);
                if (this.ArticleDict.ContainsKey(Id))
                {
                    Result = this.ArticleDict[Id];
                }
                else
                {
                    Result = null;
                }
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public HelpTextGroupClass GetHelpTextGroup(int id)
        {
            HelpTextGroupClass Result;
            if (this.HelpTextGroupDict != null)
            {
                string Id = TConvertClass.IntToString(id);
                if (this.HelpTextGroupDict.ContainsKey(Id))
                {
                    Result = this.HelpTextGroupDict[Id];
                }
                else
                {
                    Result = null;
                }
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public FamilyClass GetFamily(int id)
        {
            FamilyClass Result;
            if (this.FamilyDict != null)
            {
                string Id = TConvertClass.IntToString(id);
                if (this.FamilyDict.ContainsKey(Id))
                {
                    Result = this.FamilyDict[Id];
                }
                else
                {
                    Result = null;
                }
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public FamilyGroupClass GetFamGroup(int id)
        {
            FamilyGroupClass Result;
            if (this.FamilyGroupDict != null)
            {
                string Id = TConvertClass.IntToString(id);
                if (this.FamilyGroupDict.ContainsKey(Id))
                {
                    Result = this.FamilyGroupDict[Id];
                }
                else
                {
                    Result = null;
                }
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public SettlementClass GetSettlement(int id)
        {
            SettlementClass Result;
            if (this.SettlementDict != null)
            {
                string Id = TConvertClass.IntToString(id);
                if (this.SettlementDict.ContainsKey(Id))
                {
                    Result = this.SettlementDict[Id];
                }
                else
                {
                    Result = null;
                }
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        /// <summary>
        /// Rooms are keyed by name rather than by a numeric id.
        /// </summary>
        public RoomLayoutRoomClass GetRoom(string RoomName)
        {
            RoomLayoutRoomClass Result;
            if ((this.RoomLayoutRoomDict != null) && (this.RoomLayoutRoomDict.ContainsKey(RoomName)))
            {
                Result = this.RoomLayoutRoomDict[RoomName];
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        /// <summary>
        /// Reads PaidTableDict without the null check the other getters make.
        /// </summary>
        public PaidTableClass GetPaidTable(int searcharchiveid)
        {
            PaidTableClass Result;
            string Id = TConvertClass.IntToString(searcharchiveid);
            if (this.PaidTableDict.ContainsKey(Id))
            {
                Result = this.PaidTableDict[Id];
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        /// <summary>
        /// Open tables are keyed as "table/party", so table 12, party 1 is looked up as "12/1".
        /// </summary>
        public OpenTableClass GetOpenTable(int TableNumber, int PartyNumber)
        {
            OpenTableClass Result;
            string Id = TConvertClass.IntToString(TableNumber) + "/" + TConvertClass.IntToString(PartyNumber);
            if ((this.OpenTableDict != null) && (this.OpenTableDict.ContainsKey(Id)))
            {
                Result = this.OpenTableDict[Id];
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public TablePointClass GetTablePoint(int searchid)
        {
            TablePointClass Result;
            string Id = TConvertClass.IntToString(searchid);
            if ((this.TablePointDict != null) && (this.TablePointDict.ContainsKey(Id)))
            {
                Result = this.TablePointDict[Id];
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public ProgramFunctionClass GetProgramFunction(int id)
        {
            ProgramFunctionClass Result;
            string Id = TConvertClass.IntToString(id);
            if ((this.ProgramFunctionDict != null) && (this.ProgramFunctionDict.ContainsKey(Id)))
            {
                Result = this.ProgramFunctionDict[Id];
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public MenuCardClass GetMenuCard(int id)
        {
            MenuCardClass Result;
            string Id = TConvertClass.IntToString(id);
            if ((this.MenuCardDict != null) && (this.MenuCardDict.ContainsKey(Id)))
            {
                Result = this.MenuCardDict[Id];
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public EpayTerminalClass GetEpayTerminal(int id)
        {
            EpayTerminalClass Result;
            string Id = TConvertClass.IntToString(id);
            if ((this.EpayTerminalDict != null) && (this.EpayTerminalDict.ContainsKey(Id)))
            {
                Result = this.EpayTerminalDict[Id];
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        /// <summary>
        /// Scans the mappings for the first with the given external id, since the dictionary is
        /// keyed by a different value.
        /// </summary>
        public EPaymentMappingEntry GetEpayMapping(string externalId)
        {
            EPaymentMappingEntry Result = null;
            foreach (EPaymentMappingEntry OneMapping in EpayMappingDict.Values)
            {
                if (OneMapping.ExternalId == externalId)
                {
                    Result = OneMapping;
                    break;
                }
            }
            return Result;
        }

        public DiscountClass GetDiscount(int id)
        {
            DiscountClass Result;
            string Id = TConvertClass.IntToString(id);
            if ((this.DiscountDict != null) && (this.DiscountDict.ContainsKey(Id)))
            {
                Result = this.DiscountDict[Id];
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public PriceLevelClass GetPriceLevel(int id)
        {
            PriceLevelClass Result;
            string Id = TConvertClass.IntToString(id);
            if ((this.PriceLevelDict != null) && (this.PriceLevelDict.ContainsKey(Id)))
            {
                Result = this.PriceLevelDict[Id];
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public DepartmentClass GetDepartment(int id)
        {
            DepartmentClass Result;
            string Id = TConvertClass.IntToString(id);
            if ((this.DepartmentDict != null) && (this.DepartmentDict.ContainsKey(Id)))
            {
                Result = this.DepartmentDict[Id];
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public CourseControlClass GetCourseControl(int id)
        {
            CourseControlClass Result;
            string Id = TConvertClass.IntToString(id);
            if ((this.CourseControlDict != null) && (this.CourseControlDict.ContainsKey(Id)))
            {
                Result = this.CourseControlDict[Id];
            }
            else
            {
                Result = null;
            }
            return Result;
        }

        public bool HasColor(String key)
        {
            bool Result;
            if ((this.ColorDict != null) && (this.ColorDict.ContainsKey(key)))
            {
                Result = true;
            }
            else
            {
                Result = false;
            }
            return Result;
        }

        public ColorDefintionClass GetColorDefinition(string key)
        {
            ColorDefintionClass Result = null;
            if (this.HasColor(key))
            {
                Result = this.ColorDict[key];
            }
            return Result;
        }

        /// <summary>
        /// An unknown key yields the grey fallback color instead of null.
        /// </summary>
        public TColor GetColor(string key)
        {
            TColor Result;
            if (this.HasColor(key))
            {
                Result = this.ColorDict[key].ColorValue;
            }
            else
            {
                Result = ColorDefintionClass.Grey();
            }
            return Result;
        }

        public TemplateClass GetButtonTemplate(string key)
        {
            TemplateClass Result = null;
            if ((this.TemplateDict != null) && (this.TemplateDict.ContainsKey(key)))
            {
                Result = this.TemplateDict[key];
            }
            return Result;
        }

        public SizeClass GetSize(string key)
        {
            SizeClass Result = null;
            if ((this.SizeDict != null) && (this.SizeDict.ContainsKey(key)))
            {
                Result = this.SizeDict[key];
            }
            return Result;
        }

        /// <summary>
        /// Starts from default button values, then patches them with each template in InheritList
        /// order and finally with the entry itself, so later patches take precedence. An unknown
        /// key after the theme has loaded gives a button marked invisible.
        /// </summary>
        public ButtonThemeEntryClass GetButtonTheme(string key)
        {
            ButtonThemeEntryClass Result = new ButtonThemeEntryClass();
            ButtonThemeEntryClass.InitButton(ref Result);
            if (this.ButtonThemeDict != null)
            {
                if (this.ButtonThemeDict.ContainsKey(key))
                {
                    foreach (string TemplateId in this.ButtonThemeDict[key].InheritList)
                    {
                        TemplateClass ActTemplate = this.GetButtonTemplate(TemplateId);
                        if (ActTemplate != null)
                        {
                            ActTemplate.PatchButtonThemeEntry(ref Result);
                        }
                    }
                    this.ButtonThemeDict[key].PatchButtonThemeEntry(ref Result);
                }
                else
                {
                    if (this.ButtonThemeDictLoaded == true)
                    {
                        Result.VisibleString = "false";
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Set by UpdateThemeDict once a theme has been applied, and cleared by nothing in this
        /// class.
        /// </summary>
        internal bool ButtonThemeDictLoaded;

        /// <summary>
        /// Filled with the same item objects as the lists by GetStammDatum, so flags set through a
        /// dictionary also show in the list.
        /// </summary>
        internal Dictionary<string, WaiterClass> WaiterDict = new Dictionary<string, WaiterClass>();
        internal Dictionary<string, ArticleClass> ArticleDict = new Dictionary<string, ArticleClass>();
        internal Dictionary<string, MenuCardRestrictionClass> MenuCardRestrictionDict = new Dictionary<string, MenuCardRestrictionClass>();
        internal Dictionary<string, ArticleFavorite> ArticleFavoriteDict = new Dictionary<string, ArticleFavorite>();
        internal Dictionary<string, FamilyClass> FamilyDict = new Dictionary<string, FamilyClass>();
        internal Dictionary<string, HelpTextGroupClass> HelpTextGroupDict = new Dictionary<string, HelpTextGroupClass>();
        internal Dictionary<string, FamilyGroupClass> FamilyGroupDict = new Dictionary<string, FamilyGroupClass>();
        internal Dictionary<string, HotkeyClass> HotKeyDict = new Dictionary<string, HotkeyClass>();
        internal Dictionary<string, SettlementClass> SettlementDict = new Dictionary<string, SettlementClass>();
        internal Dictionary<string, DiscountClass> DiscountDict = new Dictionary<string, DiscountClass>();
        internal Dictionary<string, EPaymentMappingEntry> EpayMappingDict = new Dictionary<string, EPaymentMappingEntry>();
        internal Dictionary<string, EpayTerminalClass> EpayTerminalDict = new Dictionary<string, EpayTerminalClass>();
        internal Dictionary<string, CurrencyClass> CurrencyDict = new Dictionary<string, CurrencyClass>();
        internal Dictionary<string, WaiterCallMessageClass> WaiterMessageDict = new Dictionary<string, WaiterCallMessageClass>();
        internal Dictionary<string, CostCenterClass> CostCenterDict = new Dictionary<string, CostCenterClass>();
        internal Dictionary<string, DepartmentClass> DepartmentDict = new Dictionary<string, DepartmentClass>();
        internal Dictionary<string, PriceLevelClass> PriceLevelDict = new Dictionary<string, PriceLevelClass>();
        internal Dictionary<string, CourseControlClass> CourseControlDict = new Dictionary<string, CourseControlClass>();
        internal Dictionary<string, SubventionClass> SubventionDict = new Dictionary<string, SubventionClass>();
        internal Dictionary<string, OpenTableClass> OpenTableDict = new Dictionary<string, OpenTableClass>();
        internal Dictionary<string, PaidTableClass> PaidTableDict = new Dictionary<string, PaidTableClass>();
        internal Dictionary<string, TablePointClass> TablePointDict = new Dictionary<string, TablePointClass>();
        internal Dictionary<string, CallBackClass> CallBackDict = new Dictionary<string, CallBackClass>();
        internal Dictionary<string, CommandClass> CommandDict = new Dictionary<string, CommandClass>();
        internal Dictionary<string, PosDataSortingClass> SortIdDict = new Dictionary<string, PosDataSortingClass>();
        internal Dictionary<string, MenuCardClass> MenuCardDict = new Dictionary<string, MenuCardClass>();
        internal Dictionary<string, RoomLayoutRoomClass> RoomLayoutRoomDict = new Dictionary<string, RoomLayoutRoomClass>();
        internal Dictionary<string, TextModuleGroupClass> TextModuleGroupDict = new Dictionary<string, TextModuleGroupClass>();
        internal Dictionary<string, ProgramFunctionClass> ProgramFunctionDict = new Dictionary<string, ProgramFunctionClass>();
        internal Dictionary<string, ButtonThemeEntryClass> ButtonThemeDict = new Dictionary<string, ButtonThemeEntryClass>();
        internal Dictionary<string, TemplateClass> TemplateDict = new Dictionary<string, TemplateClass>();
        internal Dictionary<string, ColorDefintionClass> ColorDict = new Dictionary<string, ColorDefintionClass>();
        internal Dictionary<string, SizeClass> SizeDict = new Dictionary<string, SizeClass>();
        internal Dictionary<string, BatchReportClass> BatchReportDict = new Dictionary<string, BatchReportClass>();
        internal Dictionary<string, WalkReportClass> WalkReportDict = new Dictionary<string, WalkReportClass>();
        internal Dictionary<string, PrinterConfigurationClass> PrinterConfigurationDict = new Dictionary<string, PrinterConfigurationClass>();
    }

    /// <summary>
    /// Lists and dictionaries are separate objects; code that updates one by hand, such as
    /// UpdateArticleFavorites, has to update the other as well.
    /// </summary>
    public DataListsClass DataLists = new DataListsClass();
    public DataDictsClass DataDicts = new DataDictsClass();

    #endregion

        }
}
