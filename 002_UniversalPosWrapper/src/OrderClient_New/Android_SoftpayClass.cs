/*
 * Runs card payments, refunds and cancellations through the Softpay client and turns the outcome
 * into a SoftpayAnswerResult for the main engine on the UI thread. LiveSystem selects production
 * or sandbox integrator settings, and the client options and client are built on first use and
 * then reused. Every transaction goes through StartRequest, which deactivates the UI, gets a
 * request, sets receipt options and starts processing. Payment and refund callbacks format the
 * receipt to the printer width stored by the latest call.
 */
namespace OrderClient_New
{
    using System;
	
	using Android.Content;
	using Android.OS;
	using Android.Runtime;
	using Android.Util;
	
	using IO.Softpay.Client;
	using IO.Softpay.Client.Domain;
	using IO.Softpay.Client.Transaction;
	using IO.Softpay.Client.Transaction.Action;
	using Java.Lang;

	using OsIndependentGuiLib;
	using TCoreLib;

	public class Android_SoftpayClass
    {
        public string AccessId = "";
        public bool LiveSystem;

		
		const string IntegratorNewIdProduction = "YOUR_PRODUCTION_INTEGRATOR_ID";
		const string IntegratorNewPasswordProduction = "YOUR_PRODUCTION_INTEGRATOR_CREDENTIAL_HEX";
		
		const string IntegratorNewIdSandBox = "YOUR_SANDBOX_INTEGRATOR_ID";
		const string IntegratorNewPasswordSandBox = "YOUR_SANDBOX_INTEGRATOR_CREDENTIAL_HEX";
		
        const string IntegrationEnvironment = "Xamarin";

		/// <summary>
		/// LiveSystem must be set before the first transaction, because the options built at that
		/// point fix the integrator for the lifetime of this object.
		/// </summary>
		public Android_SoftpayClass(string accessId, bool liveSystem)
		{
			AccessId = accessId;
			LiveSystem = liveSystem;
		}

		/// <summary>
		/// Turns a hex string into one int per two-character pair: "0AFF" gives [10, 255]. With an
		/// odd length a single character is left and Substring(0, 2) throws; a pair that is not hex
		/// makes Convert.ToInt32 throw.
		/// </summary>
		int[] CredentialStringToCredentialIntArray(string input)
		{
			var chars = new int[input.Length / 2];
			int i = 0;
			while (input.Length > 0)
			{
				var fragment = input.Substring(0, 2);
				input = input.Substring(2);
				int integer = Convert.ToInt32(fragment, 16);
				chars[i++] = integer;
			}
			
			return chars;
		}
		
		/// <summary>
		/// Picks the credential that matches LiveSystem, the same choice getNewIntegratorId makes
		/// for the id, so the two stay paired in the Integrator.
		/// </summary>
		int[] getNewIntegratorCredentials ()
		{
			int [] NewIntegratorCredential;

			if (LiveSystem)
			{
				NewIntegratorCredential = CredentialStringToCredentialIntArray(IntegratorNewPasswordProduction);
			}
			else
			{
				NewIntegratorCredential = CredentialStringToCredentialIntArray(IntegratorNewPasswordSandBox);
			}
			
			return NewIntegratorCredential;
		}

		string getNewIntegratorId ()
		{
			string NewIntegratorId;
			
			if (LiveSystem)
			{
				NewIntegratorId = IntegratorNewIdProduction;
			}
			else
			{
				NewIntegratorId = IntegratorNewIdSandBox ;
			}
			
			return NewIntegratorId;
		}
		
		ClientOptions m_SoftpayOptions;
        /// <summary>
        /// Built once, using the activity current at that moment, the integrator for LiveSystem and
        /// verbose logging. Later changes to LiveSystem or to the current activity are not picked
        /// up.
        /// </summary>
        private ClientOptions SoftpayOptions
        {
            get
            {
                if (m_SoftpayOptions == null)
                {
					var integrator = new Integrator  (getNewIntegratorId(), getNewIntegratorCredentials());
					m_SoftpayOptions = new ClientOptions(
						MainActivity.GetCurrentActivity(),
						integrator,
						null, null, new LogOptions(LogPriority.Verbose));
                    
                }

                return m_SoftpayOptions;
            }
        }

		IClient m_SoftpayClient;
        /// <summary>
        /// The setter can replace or clear the client; after it is set to null, the next read
        /// creates a new client from the cached options.
        /// </summary>
        private IClient SoftpayClient
        {
            get
            {
                if (m_SoftpayClient == null)
                {
                    m_SoftpayClient = Softpay.NewClient(SoftpayOptions);
                }

                return m_SoftpayClient;
            }

            set
            {
                m_SoftpayClient = value;
            }
        }

        private ITransactionManager SoftpayTransactionManager
        {
            get
            {
                ITransactionManager manager = SoftpayClient.TransactionManager;
                return manager;
            }
        }
		
		/// <summary>
		/// ok gives code 0 and "ok". Otherwise a failure's code is made negative: 5 becomes -5, -3
		/// stays -3 and 0 becomes -1, so 0 always means success. Without a failure the defaults -1
		/// and "failure" stay. The result is handed to EvalueSoftpayResult through InvokeUI.
		/// </summary>
		void EvalueSoftpayAnswer (bool ok, IReceipt receipt, string receiptstring,IRequest request, ITransaction transaction, IFailure failure)
		{
			var Result = new SoftpayAnswerResult();

			Result.errortext="failure";
			Result.errorcode=-1;			

			if (ok)
			{
				Result.errorcode= 0;
				Result.errortext="ok";
			}
			else
			if (failure!=null)
			{
				Result.errorcode = failure.Code;
				if (Result.errorcode>0)
				{
					Result.errorcode = -Result.errorcode;
				}
				if (Result.errorcode==0)
				{
					Result.errorcode=-1;
				}
				Result.errortext=failure.Message;
			}
			
			Result.receiptString = receiptstring;
			Result.receipt = receipt;
			Result.request = request;
			Result.transaction = transaction;
			
            OsIndependentMainEngine.GlobEngine.InvokeUI (()=>

            {
                OsIndependentMainEngine.GlobEngine.EvalueSoftpayResult(Result);
            }
                                             );
			
		}


		/// <summary>
		/// Set by each SoftpayDoVoid or SoftpayDoPay call and read later by ExtractReceipt in the
		/// callbacks, so the width from the latest call applies.
		/// </summary>
		private int LocalPrinterWidth;
		
        /// <summary>
        /// Cancels the transaction identified by TraceNr. The completion callback logs the outcome
        /// and reports it through EvalueSoftpayAnswer.
        /// </summary>
        public void SoftpayDoVoid(string TraceNr, string StornoKennzeichen, int PrinterWidth)
        {
			LocalPrinterWidth = PrinterWidth;

            var todo = new CancellationTransaction(
                TraceNr, 
                (requestRef, TransactionAction) => { return;},
                (manager, request, failure, transaction) =>
                {
                    var tx = transaction == null ? "no transaction" : transaction.ToString();

                    if (failure == null)
                    {
                        TLog.Info("Processed cancellation: " + tx);
                    }
                    else
                    {
                        if (request == null)
                        {
                            TLog.ErrorException("Could not get request id for refund", failure.AsFailureException());
                        }
                        else if (request.AbortAttempted != null)
                        {
                            TLog.ErrorException("Could not process refund, abort attempt unsuccessful: " + tx,
                                failure.AsFailureException(request));
                        }
                        else
                        {

                            TLog.ErrorException("Could not process refund: " + tx, failure.AsFailureException(request));
                        }
                    }

                    var receipt = transaction?.Receipt;
                    EvalueSoftpayAnswer(failure == null, receipt, ExtractReceipt(receipt), request, transaction, failure);
                });

            StartRequest(todo);
        }

		/// <summary>
		/// Marks the Softpay card module as active and deactivates the UI before asking the
		/// transaction manager for a request. In the callback the options are cast to transaction
		/// options and set to a local receipt and the display locale before Process is called, so
		/// these settings apply to the run.
		/// </summary>
		void StartRequest(Java.Lang.Object todo)
        {
            OsIndependentMainEngine.GlobEngine.SetCreditCardModulActive(true, "PrepareStartOfSoftpayActivity", OsIndependentMainEngine.PossibleActiveCreditCardTransaction.softpay);



			TLog.Info("Starte Softpay deaktiviere die UI");
            OsIndependentMainEngine.GlobEngine.DeactivateUi();
			
            SoftpayTransactionManager.RequestFor(todo, new RequestForCallback((request) =>
            {
                TLog.Info($"Got request id for payment: {request.Id} -> {request}");
                var options =
                    request.Options.JavaCast<ITransactionRequestOptions>();

                options.Receipt =
                    Tier.Local;
                options.CardHolderLocale = Java.Util.Locale.GetDefault(Java.Util.Locale.Category.Display);

                request.Process();
            }));

        }

        private string ExtractReceipt (IReceipt receipt)
        {
            var sret = "";

            if (receipt != null)
			{
				TLog.Info($"Receipt locale: {receipt.Locale}");

                // A width of 0 falls back to 24 columns. A null receipt leaves the result as "".
                if(LocalPrinterWidth == 0)
                {
                    sret = receipt.Format(24, false, new Java.Lang.Character('-'));
                }
                else
                {
                    sret = receipt.Format(LocalPrinterWidth, false, new Java.Lang.Character('-'));
                }

                TLog.Info(sret);
            }

            return sret;
        }

		/// <summary>
		/// Success path: formats the transaction's receipt, if there is one, and reports ok with no
		/// failure.
		/// </summary>
		void OkDoPay(IRequest request, ITransaction transaction)
		{
			TLog.Info($"OkDoPay: {request} -> {transaction.Store}: {transaction}");

            var receipt = transaction?.Receipt;
			var receiptString = ExtractReceipt (receipt);
            EvalueSoftpayAnswer (true,receipt, receiptString, request, transaction, null);
		}

		/// <summary>
		/// Failure path: logs the failure, still formats any receipt the failed transaction
		/// carries, and reports not-ok so that the failure's code becomes the negative error code.
		/// </summary>
		void FailureDoPay(IManager manager, IRequest request, IFailure failure, ITransaction transaction)
		{
			var failureString = $"FailureDoPay: {request}";

			if (request == null)
			{
				failureString = "Could not get request id for request:";
			}
			
			TLog.ErrorException($"{failureString} {failure}", failure.AsFailureException(request));
			var receipt = transaction?.Receipt;
			var receiptString = ExtractReceipt (receipt);
            EvalueSoftpayAnswer (false,receipt, receiptString, request, transaction, failure);
		}

		
        public void SoftpayDoPay(int amount, string yourReference, string subjectString, int PrinterWidth)
        {
			LocalPrinterWidth = PrinterWidth;

			// The sign selects the operation: -1250 becomes a refund with Amount(1250, "EUR"),
			// while 0 and positive amounts become a payment. Both use the same success and failure
			// handlers.
			if (amount < 0)
			{
				var transaction = new RefundTransaction(
					new Amount(-amount, "EUR"),
					null,
					(request, transaction) =>
					{
						OkDoPay(request, transaction);
					},
					(manager, request, failure, transaction) =>
					{
						FailureDoPay(manager, request, failure, transaction);
					}
				);
				
				StartRequest(transaction);
			}
			else
			{
				var transaction = new PaymentTransaction(
					new Amount(amount, "EUR"),
					null,
					(request, transaction) =>
					{
						OkDoPay(request, transaction);
					},
					(manager, request, failure, transaction) =>
					{
						FailureDoPay(manager, request, failure, transaction);
					}
				);
				
				StartRequest(transaction);
				
			}
        }

    }

}
