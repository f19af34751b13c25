// Stand-in for the payment apps installed on the device beside the order client (VR payment, WorldLine, the Adyen
// Payments App): each is an activity that Android (stubs/Android) starts for the intents its filters take, and each
// answers the way the order client's code reads it: a deep link back to the client's scheme, or an activity result.
// No payment service is reached: a payment, refund or cancellation is declined, unless test code sets ApproveForTests.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace PaymentApps
{
    public abstract class PaymentAppActivity : Activity
    {
        // Only test code sets this; then the apps approve instead of decline.
        public static bool ApproveForTests;

        // The brand of the card the customer presents (as the apps name brands, e.g. "visa"); "" for an unknown card.
        public static string CardBrand = "";

        private static int LastTransaction;

        // Installs the apps on the device: Android then starts them for the intents they take.
        public static void Install()
        {
            Context.InstallPackage(typeof(PaymentAppActivity).Assembly);
        }

        protected static string NextTransactionId()
        {
            return "T" + System.Threading.Interlocked.Increment(ref LastTransaction).ToString("000000");
        }

        // The query of a link, "a=1&b=2", as key and (still encoded) value.
        protected static Dictionary<string, string> Query(string link)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            int question = link.IndexOf('?');
            if (question < 0)
            {
                return query;
            }
            foreach (string pair in link.Substring(question + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                query[equals < 0 ? pair : pair.Substring(0, equals)] = equals < 0 ? "" : pair.Substring(equals + 1);
            }
            return query;
        }

        // A value of the query, decoded as Android's Uri.getQueryParameter decodes it ('+' is a space).
        protected static string Value(Dictionary<string, string> query, string key)
        {
            string value;
            return query.TryGetValue(key, out value) ? System.Uri.UnescapeDataString(value.Replace('+', ' ')) : "";
        }

        // A receipt of the transaction from what the request asked for.
        protected static string Receipt(string title, string kind, long minorUnits, string currency, string transaction, bool approved)
        {
            return string.Join("\n", title, kind, (minorUnits / 100m).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + currency,
                CardBrand, "Transaction " + transaction, approved ? "Approved" : "Declined");
        }

        // Opens a link of another app (the order client's answer scheme) as Android would.
        protected void OpenLink(string link)
        {
            StartActivity(new Intent(Intent.ActionView).SetData(Android.Net.Uri.Parse(link)));
        }
    }
}
