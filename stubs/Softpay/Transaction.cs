// Stand-in for the Softpay client SDK binding (not served by any registry here): the payment, refund
// and cancellation transactions with their callbacks, and the options of a transaction request.
// Processing answers declined; only when test code sets Softpay.ApproveForTests is the transaction
// approved with values taken from the request.
using System.Collections.Generic;
using Android.Runtime;
using IO.Softpay.Client.Domain;

namespace IO.Softpay.Client.Transaction
{
    public interface ITransactionRequestOptions : IJavaObject
    {
        Tier Receipt { get; set; }
        Java.Util.Locale CardHolderLocale { get; set; }
    }

    internal class TransactionRequestOptions : Java.Lang.Object, ITransactionRequestOptions
    {
        public Tier Receipt { get; set; }
        public Java.Util.Locale CardHolderLocale { get; set; }
    }
}

namespace IO.Softpay.Client.Transaction.Action
{
    public abstract class TransactionAction : Java.Lang.Object
    {
        public const int DeclinedCode = 1;

        private readonly System.Action<IRequest, ITransaction> onSuccess;
        private readonly System.Action<IManager, IRequest, IFailure, ITransaction> onFailure;

        protected TransactionAction(System.Action<IRequest, ITransaction> onSuccess, System.Action<IManager, IRequest, IFailure, ITransaction> onFailure)
        {
            this.onSuccess = onSuccess;
            this.onFailure = onFailure;
        }

        internal abstract string Kind { get; }
        internal abstract Amount RequestedAmount { get; }
        internal abstract IEnumerable<string> Details { get; }

        internal void Process(IManager manager, IRequest request, TransactionRequestOptions options)
        {
            if (Softpay.ApproveForTests)
            {
                onSuccess(request, new CompletedTransaction(request.Id, Kind, RequestedAmount, options.CardHolderLocale, Details));
            }
            else
            {
                onFailure(manager, request, new Failure(DeclinedCode, Kind + " declined: no payment service is reachable"), null);
            }
        }
    }

    public class PaymentTransaction : TransactionAction
    {
        public PaymentTransaction(Amount amount, string posReference, System.Action<IRequest, ITransaction> onSuccess, System.Action<IManager, IRequest, IFailure, ITransaction> onFailure)
            : base(onSuccess, onFailure)
        {
            Amount = amount;
            PosReference = posReference;
        }

        public Amount Amount { get; }
        public string PosReference { get; }

        internal override string Kind
        {
            get { return "Payment"; }
        }

        internal override Amount RequestedAmount
        {
            get { return Amount; }
        }

        internal override IEnumerable<string> Details
        {
            get { return PosReference == null ? new string[0] : new[] { "Reference: " + PosReference }; }
        }
    }

    public class RefundTransaction : PaymentTransaction
    {
        public RefundTransaction(Amount amount, string posReference, System.Action<IRequest, ITransaction> onSuccess, System.Action<IManager, IRequest, IFailure, ITransaction> onFailure)
            : base(amount, posReference, onSuccess, onFailure)
        {
        }

        internal override string Kind
        {
            get { return "Refund"; }
        }
    }

    public class CancellationTransaction : TransactionAction
    {
        public CancellationTransaction(string requestId, System.Action<IRequest, ITransaction> onSuccess, System.Action<IManager, IRequest, IFailure, ITransaction> onFailure)
            : base(onSuccess, onFailure)
        {
            RequestId = requestId;
        }

        // The request id of the transaction to cancel.
        public string RequestId { get; }

        internal override string Kind
        {
            get { return "Cancellation"; }
        }

        internal override Amount RequestedAmount
        {
            get { return null; }
        }

        internal override IEnumerable<string> Details
        {
            get { return new[] { "Cancelled request: " + RequestId }; }
        }
    }
}
