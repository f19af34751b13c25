// Stand-in for the Softpay client SDK binding (not served by any registry here): domain types of a
// processed transaction (amount, card application, state and receipt).
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace IO.Softpay.Client.Domain
{
    public class Amount
    {
        public Amount(long minorUnits, string currency)
        {
            MinorUnits = minorUnits;
            Currency = currency;
        }

        public long MinorUnits { get; }
        public string Currency { get; }

        public override string ToString()
        {
            return (MinorUnits / 100m).ToString("0.00", CultureInfo.InvariantCulture) + " " + Currency;
        }
    }

    public enum Tier
    {
        Local
    }

    public enum TransactionState
    {
        Completed
    }

    public interface IAid
    {
        string Scheme { get; }
    }

    public interface IReceipt
    {
        Java.Util.Locale Locale { get; }
        string Format(int width, bool merchantCopy, Java.Lang.Character fill);
    }

    public interface ITransaction
    {
        string RequestId { get; }
        IAid Aid { get; }
        TransactionState State { get; }
        string Store { get; }
        IReceipt Receipt { get; }
    }

    internal class Aid : IAid
    {
        // No card is read by this stand-in, so there is no scheme.
        public string Scheme
        {
            get { return ""; }
        }
    }

    internal class Receipt : IReceipt
    {
        private readonly List<string> lines;

        public Receipt(Java.Util.Locale locale, List<string> lines)
        {
            Locale = locale;
            this.lines = lines;
        }

        public Java.Util.Locale Locale { get; }

        public string Format(int width, bool merchantCopy, Java.Lang.Character fill)
        {
            StringBuilder text = new StringBuilder();
            string separator = new string(fill.CharValue(), width);
            text.AppendLine(separator);
            foreach (string line in lines)
            {
                text.AppendLine(line.Length > width ? line.Substring(0, width) : line);
            }
            if (merchantCopy)
            {
                text.AppendLine("Merchant copy");
            }
            text.AppendLine(separator);
            return text.ToString();
        }
    }

    internal class CompletedTransaction : ITransaction
    {
        private readonly string kind;
        private readonly Amount amount;

        public CompletedTransaction(string requestId, string kind, Amount amount, Java.Util.Locale locale, IEnumerable<string> details)
        {
            RequestId = requestId;
            this.kind = kind;
            this.amount = amount;
            List<string> lines = new List<string> { kind };
            if (amount != null)
            {
                lines.Add(amount.ToString());
            }
            lines.AddRange(details);
            lines.Add("Request: " + requestId);
            lines.Add(State.ToString());
            Receipt = new Receipt(locale, lines);
        }

        public string RequestId { get; }
        public IAid Aid { get; } = new Aid();
        public TransactionState State
        {
            get { return TransactionState.Completed; }
        }
        public string Store
        {
            get { return null; }
        }
        public IReceipt Receipt { get; }

        public override string ToString()
        {
            return kind + " " + RequestId + " " + State + (amount == null ? "" : " " + amount);
        }
    }
}
