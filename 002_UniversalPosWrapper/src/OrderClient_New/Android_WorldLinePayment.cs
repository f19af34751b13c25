/*
 * Runs card payments, refunds and voids through an external WorldLine payment app by sending it an
 * intent and blocking until its answer comes back. Each request is serialized to JSON and put into
 * an intent with a service type, version and session id. StartIntent then launches it for result
 * and waits for the "WorldLine" response. The static HandleWorldLineAnswer parses the returned
 * extras into the static paymentOrVoidAnswer and signals readiness, after which StartIntent maps
 * that answer onto EPayPosAnswerClass. Diagnose, tip, turnover and UID reading report fixed error
 * codes instead.
 */
using Android.Content;
using Newtonsoft.Json;
using OsIndependentGuiLib;
using System;
using System.Collections.Generic;
using TCoreLib;
using Xamarin.Essentials;

namespace OrderClient_New
{
	public class Android_WorldLinePayment : OsIndependentBasePayment
	{
		/// <summary>
		/// Key/value pair written as a string extra on the outgoing intent.
		/// </summary>
		public class IntentParameter
		{
			public string Key { get; set; } = "";
			public string Value { get; set; } = "";

			public IntentParameter()
			{
			}

			public IntentParameter(string key, string value)
			{
				Key = key;
				Value = value;
			}
		}

		public class WorldLineVoidRequest
		{
			public string paymentSolutionReference { get; set; } = "";
			public string reference { get; set; } = "";
		}

		/// <summary>
		/// Property names are serialized as written, so their spelling forms the JSON keys of the
		/// request. Amounts are in cents.
		/// </summary>
		public class WorldLinePurchaseRequest
		{
			public int requestedAmount { get; set; } = 0;
			public int tipAmount { get; set; } = 0;
			public string currency { get; set; } = "EUR";
			public string reference { get; set; } = "";

			public WorldLinePurchaseRequest()
			{
			}

			public WorldLinePurchaseRequest(int amountcents, int tipamountcents, string refer)
			{
				Fill(amountcents, tipamountcents, "EUR", refer);
			}

			public WorldLinePurchaseRequest(int amountcents, int tipamountcents, string curr, string refer)
			{
				Fill(amountcents, tipamountcents, curr, refer);
			}

			public void Fill(int amountcents, int tipamountcents, string curr, string refer)
			{
				tipAmount = tipamountcents;
				// The amount passed in includes the tip, so the tip is subtracted: 1250 cents with
				// a 200 cent tip gives requestedAmount 1050 and tipAmount 200.
				requestedAmount = amountcents - tipamountcents;
				currency = curr;
				reference = refer;
			}
		}

		/// <summary>
		/// Shape of the WPI_RESPONSE JSON. Every field has a default, so fields missing from the
		/// response read as false, empty strings or an empty receipt dictionary.
		/// </summary>
		public class WorldLinePaymentOrVoidAnswerClass
		{
			public bool dccOffered { get; set; } = false;
			public bool dccUsed { get; set; } = false;
			public Dictionary<string, string> formattedReceipt { get; set; } = new Dictionary<string, string>();
			public string actionCode { get; set; } = "";
			public string applicationIdentifier { get; set; } = "";
			public string authorizedAmount { get; set; } = "";
			public string brandName { get; set; } = "";
			public string currency { get; set; } = "";
			public string customerLanguage { get; set; } = "";
			public string entryMode { get; set; } = "";
			public string errorCondition { get; set; } = "";
			public string paymentSolutionReference { get; set; } = "";
			public string reference { get; set; } = "";
			public string remark { get; set; } = "";
			public string result { get; set; } = "";
			public string timestamp { get; set; } = "";
		}

		/// <summary>
		/// Request code passed to StartActivityForResult when launching the WorldLine activity.
		/// </summary>
		public const int WorldLineActivityId = 4347;

		const string WpiResponseString = "WPI_RESPONSE";
		const string WpiResultSuccessString = "WPI_RESULT_SUCCESS";
		const string ProcessTransactionString = "com.worldline.payment.action.PROCESS_TRANSACTION";
		const string PaymentString = "WPI_SVC_PAYMENT";
		const string VoidString = "WPI_SVC_CANCEL_PAYMENT";
		const string RefundString = "WPI_SVC_REFUND";
		const string WpiServiceTypeString = "WPI_SERVICE_TYPE";
		const string WpiRequestString = "WPI_REQUEST";
		const string WpiVersionString = "WPI_VERSION";
		const string WpiSessionIdString = "WPI_SESSION_ID";
		const string VersionString = "2.1";

		/// <summary>
		/// Number drawn for the latest request and used as both its reference and its session id.
		/// Being static, it is shared by all instances.
		/// </summary>
		private static int WorldLineNumber = 0;
		/// <summary>
		/// Latest answer, written by the static HandleWorldLineAnswer and read by StartIntent after
		/// the wait. It is static because the handler has no instance to write to.
		/// </summary>
		private static WorldLinePaymentOrVoidAnswerClass paymentOrVoidAnswer = new WorldLinePaymentOrVoidAnswerClass();

		private Dictionary<string, EPayModels.SubPayMappingEntry> m_SubPaymentDict = null;

		public override bool InternalDiagnose(int TerminalNr, string Guid, int NumericGuid, ref EPay.Models.EPayPosAnswerClass Answer)
		{
			// Unsupported operations put an error into a fresh Answer and still return true, so
			// the outcome has to be read from Answer.
			Answer = new EPay.Models.EPayPosAnswerClass();
			Answer.FillEpayError(-41, "InternalDiagnose not implemented for WorldLine on Android");
			return true;
		}

		public override bool InternalDoTip(int TerminalNr, string Guid, int NumericGuid, double Amount, string Currency, ref EPay.Models.EPayPosAnswerClass Answer)
		{
			Answer = new EPay.Models.EPayPosAnswerClass();
			Answer.FillEpayError(-42, "InternalDoTip not implemented for WorldLine on Android");
			return true;
		}

		public override bool InternalDoTurnover(int TerminalNr, string Guid, int NumericGuid, ref EPay.Models.EPayPosAnswerClass Answer)
		{
			Answer = new EPay.Models.EPayPosAnswerClass();
			Answer.FillEpayError(-43, "InternalDoTurnover not implemented for WorldLine on Android");
			return true;
		}

		public static void PutExtra(ref Android.Content.Intent intent, IEnumerable<IntentParameter> bundleElements)
		{
			foreach (IntentParameter bundleElement in bundleElements)
			{
				PutExtra(ref intent, bundleElement);
			}
		}

		public static void PutExtra(ref Android.Content.Intent intent, IntentParameter bundle)
		{
			intent.PutExtra(bundle.Key, bundle.Value);
		}


		private Android.Content.Intent BuildIntent(string serviceType, object transaction, string currentSession)
		{
			// Every request uses the same process-transaction action with the ReorderToFront flag.
			// The service type, indented JSON body, protocol version and session id travel as four
			// string extras.
			Android.Content.Intent intent = new Android.Content.Intent(ProcessTransactionString);
			intent.SetFlags(ActivityFlags.ReorderToFront);

			string transactionJson = JsonConvert.SerializeObject(transaction, Formatting.Indented);

			List<IntentParameter> intentParameters = new List<IntentParameter>();
			intentParameters.Add(new IntentParameter(WpiServiceTypeString, serviceType));
			intentParameters.Add(new IntentParameter(WpiRequestString, transactionJson));
			intentParameters.Add(new IntentParameter(WpiVersionString, VersionString));
			intentParameters.Add(new IntentParameter(WpiSessionIdString, currentSession));

			PutExtra(ref intent, intentParameters);
			return intent;
		}

		private int AmountToInteger(double amount)
		{
			// Converts to whole cents with Math.Round, which rounds exact halves to even: 12.50
			// gives 1250, while 0.125 gives 12.5 and rounds to 12.
			return TConvertClass.FloatToInt((float)Math.Round(amount * 100.0));
		}

		private Android.Content.Intent BuildPaymentOrRefundIntent(bool isPayment, double Amount, double tipAmount, string Currency)
		{
			string ServiceType = PaymentString;
			// A fresh number is drawn for each request. Refunds send the same purchase-request
			// shape under the refund service type.
			WorldLineNumber = TRandom.Rand(10000000);
			if (!isPayment)
				ServiceType = RefundString;
			WorldLinePurchaseRequest transaction = new WorldLinePurchaseRequest(AmountToInteger(Amount), AmountToInteger(tipAmount), Currency, $"{WorldLineNumber}");
			return BuildIntent(ServiceType, transaction, $"{WorldLineNumber}");
		}

		private Android.Content.Intent BuildVoidIntent(string traceNr)
		{
			WorldLineNumber = TRandom.Rand(10000000);
			// traceNr goes into paymentSolutionReference, the same field a successful answer
			// stores in Answer.TraceNumber.
			WorldLineVoidRequest transaction = new WorldLineVoidRequest() { paymentSolutionReference = traceNr, reference = $"{WorldLineNumber}" };
			return BuildIntent(VoidString, transaction, $"{WorldLineNumber}");
		}

		private static void EvalueWorldLineUnknownAnswer(string wpiServiceType, string responseJson, string wpiVersion, string wpiSesseionId)
		{
			// Replaces any earlier answer with one whose errorCondition names the unexpected
			// service type and whose remark keeps the raw JSON. Its result stays empty, so it is
			// reported as a failure.
			paymentOrVoidAnswer = new WorldLinePaymentOrVoidAnswerClass();
			paymentOrVoidAnswer.errorCondition = "Unknown wpiServiceType: " + wpiServiceType;
			paymentOrVoidAnswer.remark = responseJson;
		}

		private Dictionary<string, EPayModels.SubPayMappingEntry> SubPaymentDict
		{
			get
			{
				// Built once per instance from the POS system's EpayMappingDict and keyed by
				// ExternalId. When two entries share an ExternalId the later one wins, and later
				// changes to the mapping are not picked up.
				if (m_SubPaymentDict == null)
				{
					m_SubPaymentDict = new Dictionary<string, EPayModels.SubPayMappingEntry>();
					foreach (UniversalPosWrapper.EPaymentMappingEntry pme in OsIndependentMainEngine.GlobEngine.GetPosSystem().DataDicts.EpayMappingDict.Values)
					{
						EPayModels.SubPayMappingEntry spme = pme.ToSubPayMappingEntry();
						if (m_SubPaymentDict.ContainsKey(pme.ExternalId))
							m_SubPaymentDict[pme.ExternalId] = spme;
						else
							m_SubPaymentDict.Add(pme.ExternalId, spme);
					}
				}
				return m_SubPaymentDict;
			}
		}

		private void MapCardTypeAndName(ref EPay.Models.EPayPosAnswerClass Answer)
		{
			// CardId always comes from the mapping entry, while CardType is replaced only when
			// that entry has a non-empty PayformName.
			EPayModels.SubPayMappingEntry spme = EPayModels.SubPayMappingEntry.MapCardTypeToCardId(SubPaymentDict, Answer.CardType);
			Answer.CardId = spme.SubPayIndex;
			if (spme.PayformName != "")
				Answer.CardType = spme.PayformName;
		}

		public static void InitSaveTableValues(ref EPayModels.SaveTableValueBaseClass saveTableValue, WorldLinePaymentOrVoidAnswerClass paymentAnswer)
		{
			// Date and time come from the local clock when the values are filled, not from the
			// answer's timestamp field.
			saveTableValue.TransactionDateString = TConvertClass.DateToDisplayString(System.DateTime.Now);
			saveTableValue.TransactionTimeString = TConvertClass.TimeToDisplayString(System.DateTime.Now);

			saveTableValue.MaskedPan = "";
			saveTableValue.PanSeq = "";
			saveTableValue.PrefName = "";
			saveTableValue.CardType = paymentAnswer.brandName;
			saveTableValue.PaymentMethod = paymentAnswer.brandName;
			saveTableValue.PaymentVariant = "";
			saveTableValue.InputMode = paymentAnswer.entryMode;
			saveTableValue.AID = paymentAnswer.applicationIdentifier;
			// The MID column receives paymentSolutionReference, and fields WorldLine does not
			// supply are set to empty strings.
			saveTableValue.MID = paymentAnswer.paymentSolutionReference;
			saveTableValue.TID = "";
			saveTableValue.PTID = "";
			saveTableValue.AuthCode = "";
			saveTableValue.Tender = "";
			saveTableValue.TransactionType = paymentAnswer.actionCode;
			saveTableValue.Reference = paymentAnswer.reference;
			saveTableValue.StateString = "Status:" + paymentAnswer.result;
		}

		private void FillWithPaymentOrVoidAnswer(ref EPay.Models.EPayPosAnswerClass Answer, double orgAmount, WorldLinePaymentOrVoidAnswerClass paymentAnswer)
		{
			// Only the exact result WPI_RESULT_SUCCESS counts as success. Anything else goes to
			// the error branch, including the empty result of a synthesized error answer.
			if (paymentAnswer.result == WpiResultSuccessString)
			{
				Answer.ReceiptNumber = paymentAnswer.reference;
				Answer.ErrorNumber = 0;
				Answer.ErrorDetailNumber = 0;
				Answer.ErrorText = paymentAnswer.remark;
				Answer.ErrorDetailText = paymentAnswer.errorCondition;
				Answer.CardId = "";
				Answer.CardNumber = "";
				Answer.CardType = paymentAnswer.brandName;
				Answer.TraceNumber = paymentAnswer.paymentSolutionReference;
				Answer.Tip = "";
				{
					Answer.Receipts.Clear();
					int amountCents = AmountToInteger(orgAmount);
					int authAmountCents = TConvertClass.StringToInt(paymentAnswer.authorizedAmount);
					// The tip is what was authorized beyond the original amount. An orgAmount of
					// 10.00 is 1000 cents, and an authorizedAmount of "1150" gives Tip "150". A
					// zero or negative difference leaves Tip empty.
					int tipCents = authAmountCents - amountCents;

					if (tipCents > 0)
						Answer.Tip = TConvertClass.IntToString(tipCents);

					// Only the client and merchant receipts are taken; other keys of
					// formattedReceipt are ignored.
					if (paymentAnswer.formattedReceipt.ContainsKey("client"))
						Answer.Receipts.Add(paymentAnswer.formattedReceipt["client"]);
				}
				Answer.MerchantReceipts.Clear();
				if (paymentAnswer.formattedReceipt.ContainsKey("merchant"))
					Answer.MerchantReceipts.Add(paymentAnswer.formattedReceipt["merchant"]);
				// Runs after CardType was set from brandName, so the brand name drives the lookup
				// and overwrites the empty CardId set above.
				MapCardTypeAndName(ref Answer);
				EPayModels.SaveTableValueBaseClass saveTableValue = new EPayModels.SaveTableValueBaseClass();
				InitSaveTableValues(ref saveTableValue, paymentAnswer);
				EPay.Models.EPayPosAnswerClass.FillEpayPosAnswer(saveTableValue, ref Answer);
			}
			else
			{
				// Failure is reported as error -1, with errorCondition and remark joined by a
				// slash.
				Answer.FillEpayError(-1, paymentAnswer.errorCondition + "/" + paymentAnswer.remark);
			}
		}

		public static void HandleWorldLineAnswer(Android.Content.Intent intent)
		{
			try
			{
				// Missing extras become empty strings. Deserialization is attempted only for the
				// payment, void and refund service types.
				string wpiServiceType = intent.GetStringExtra(WpiServiceTypeString) ?? "";
				string responseJson = intent.GetStringExtra(WpiResponseString) ?? "";
				string wpiVersion = intent.GetStringExtra(WpiVersionString) ?? "";
				string wpiSesseionId = intent.GetStringExtra(WpiSessionIdString) ?? "";

				TLog.Info("WorldLine " + wpiServiceType + " WpiVersion " + wpiVersion + " WpiSesseionId " + wpiSesseionId);
				TLog.Info("WorldLine Answer: " + responseJson);
				if (wpiServiceType == PaymentString || wpiServiceType == VoidString || wpiServiceType == RefundString)
				{
					paymentOrVoidAnswer = JsonConvert.DeserializeObject<WorldLinePaymentOrVoidAnswerClass>(responseJson);
					// DeserializeObject can return null, for example for an empty response, so a
					// placeholder error answer is created instead.
					if (paymentOrVoidAnswer == null)
					{
						paymentOrVoidAnswer = new WorldLinePaymentOrVoidAnswerClass();
						paymentOrVoidAnswer.errorCondition = "Error deserializing responseJson";
						paymentOrVoidAnswer.remark = responseJson;
					}
				}
				else
				{
					EvalueWorldLineUnknownAnswer(wpiServiceType, responseJson, wpiVersion, wpiSesseionId);
				}
			}
			catch (Exception ex)
			{
				// Malformed JSON throws during deserialization and ends up here as an error answer
				// with an empty remark.
				paymentOrVoidAnswer = new WorldLinePaymentOrVoidAnswerClass();
				paymentOrVoidAnswer.errorCondition = "Exception in HandleWorldLineAnswer: " + ex.Message;
				paymentOrVoidAnswer.remark = "";
				TLog.ErrorException(paymentOrVoidAnswer.errorCondition, ex);
			}
			// This call sits outside the try, so the readiness signal is sent on every path,
			// including after an exception.
			OsIndependentGuiLib.OsIndependentMainEngine.EpayResponseIsReady("WorldLine");
		}

		private bool StartIntent(Android.Content.Intent intent, double orgAmount, ref EPay.Models.EPayPosAnswerClass Answer)
		{
			try
			{
				// Marks the WorldLine transaction active and takes the request lock before the
				// activity starts. The thread then waits for the "WorldLine" response that
				// HandleWorldLineAnswer signals.
				OsIndependentMainEngine.GlobEngine.SetCreditCardModulActive(true, "PrepareStartOfWorldLineActivity", OsIndependentMainEngine.PossibleActiveCreditCardTransaction.worldline);

				OsIndependentMainEngine.StartRequestLock("StartIntent WorldLine");

				MainActivity.CurrentActivity.StartActivityForResult(intent, WorldLineActivityId);

				OsIndependentMainEngine.WaitForEpayResponse("WorldLine");

				// Reads the static answer, so this must come after the wait. Errors are written
				// into Answer, and the method still returns true.
				FillWithPaymentOrVoidAnswer(ref Answer, orgAmount, paymentOrVoidAnswer);

			}
			catch (Exception ex)
			{
				TLog.ErrorException("StartIntent", ex);
				Answer.FillEpayError(-1, "Exception in StartIntent: " + ex.Message);
			}
			return true;
		}

		private bool InternalPayOrRefund(bool isPayment, double Amount, double tipAmount, string Currency, ref EPay.Models.EPayPosAnswerClass Answer)
		{
			Android.Content.Intent intent = BuildPaymentOrRefundIntent(isPayment, Amount, tipAmount, Currency);
			// Amount is passed on as orgAmount, the baseline for deriving the tip from the
			// authorized amount.
			return StartIntent(intent, Amount, ref Answer);
		}

		public override bool InternalPay(double Amount, double tipAmount, string Currency, string Guid, ref EPay.Models.EPayPosAnswerClass Answer)
		{
			return InternalPayOrRefund(true /* isPayment */, Amount, tipAmount, Currency, ref Answer);
		}

		public override bool InternalReadUid(int TerminalNr, string Guid, int NumericGuid, string slotCommand, ref EPay.Models.EPayPosAnswerClass Answer)
		{
			Answer = new EPay.Models.EPayPosAnswerClass();
			Answer.FillEpayError(-42, "InternalReadUid not implemented for WorldLine on Android");
			return true;
		}

		public override bool InternalRefund(int TerminalNr, string Guid, int NumericGuid, double Amount, double tipAmount, string Currency, ref EPay.Models.EPayPosAnswerClass Answer)
		{
			return InternalPayOrRefund(false /* not Payment */, Amount, tipAmount, Currency, ref Answer);
		}

		public override bool InternalVoid(string Guid, double Amount, double tipAmount, string Currency, string Trace, ref EPay.Models.EPayPosAnswerClass Answer)
		{
			Android.Content.Intent intent = BuildVoidIntent(Trace);
			// For voids, Amount only serves as that tip baseline; the request itself carries just
			// the trace and a new reference.
			return StartIntent(intent, Amount, ref Answer);
		}
	}
}
