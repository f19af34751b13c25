// Stand-in for the Softpay client SDK binding (not served by any registry here): the client, its
// options and the transaction manager. No payment service is reached: a request is processed here and
// answers declined, unless test code sets Softpay.ApproveForTests.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using IO.Softpay.Client.Domain;
using IO.Softpay.Client.Transaction;
using IO.Softpay.Client.Transaction.Action;

namespace IO.Softpay.Client
{
    public static class Softpay
    {
        // Only test code sets this; then processed transactions are approved instead of declined.
        public static bool ApproveForTests;

        public static IClient NewClient(ClientOptions options)
        {
            return new SoftpayClient(options);
        }
    }

    public class Integrator
    {
        public Integrator(string id, int[] credential)
        {
            Id = id;
            Credential = credential;
        }

        public string Id { get; }
        public int[] Credential { get; }
    }

    public class LogOptions
    {
        public LogOptions(LogPriority priority)
        {
            Priority = priority;
        }

        public LogPriority Priority { get; }
    }

    public class ClientOptions
    {
        public ClientOptions(Context context, Integrator integrator, object handler, object scheduler, LogOptions logOptions)
        {
            Context = context;
            Integrator = integrator;
            Handler = handler;
            Scheduler = scheduler;
            LogOptions = logOptions;
        }

        public Context Context { get; }
        public Integrator Integrator { get; }
        public object Handler { get; }
        public object Scheduler { get; }
        public LogOptions LogOptions { get; }
    }

    public interface IClient
    {
        ITransactionManager TransactionManager { get; }
    }

    public interface IManager
    {
    }

    public interface ITransactionManager : IManager
    {
        void RequestFor(Java.Lang.Object transaction, RequestForCallback callback);
    }

    public interface IRequest
    {
        string Id { get; }
        Java.Lang.Object Options { get; }
        bool? AbortAttempted { get; }
        void Process();
    }

    public interface IFailure
    {
        int Code { get; }
        string Message { get; }
        Exception AsFailureException();
        Exception AsFailureException(IRequest request);
    }

    public class RequestForCallback
    {
        private readonly Action<IRequest> onRequest;

        public RequestForCallback(Action<IRequest> onRequest)
        {
            this.onRequest = onRequest;
        }

        internal void Invoke(IRequest request)
        {
            onRequest(request);
        }
    }

    internal class SoftpayClient : IClient, ITransactionManager
    {
        public SoftpayClient(ClientOptions options)
        {
            Options = options;
        }

        public ClientOptions Options { get; }

        public ITransactionManager TransactionManager
        {
            get { return this; }
        }

        public void RequestFor(Java.Lang.Object transaction, RequestForCallback callback)
        {
            callback.Invoke(new Request(this, (TransactionAction)transaction));
        }
    }

    internal class Request : IRequest
    {
        private readonly IManager manager;
        private readonly TransactionAction transaction;
        private readonly TransactionRequestOptions options = new TransactionRequestOptions();

        public Request(IManager manager, TransactionAction transaction)
        {
            this.manager = manager;
            this.transaction = transaction;
            Id = Guid.NewGuid().ToString();
        }

        public string Id { get; }

        public Java.Lang.Object Options
        {
            get { return options; }
        }

        // No abort is ever attempted by this stand-in.
        public bool? AbortAttempted
        {
            get { return null; }
        }

        public void Process()
        {
            transaction.Process(manager, this, options);
        }

        public override string ToString()
        {
            return "Request " + Id;
        }
    }

    internal class Failure : IFailure
    {
        public Failure(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public int Code { get; }
        public string Message { get; }

        public Exception AsFailureException()
        {
            return new Exception(ToString());
        }

        public Exception AsFailureException(IRequest request)
        {
            return new Exception(ToString() + " (" + request + ")");
        }

        public override string ToString()
        {
            return "Failure " + Code + ": " + Message;
        }
    }
}
