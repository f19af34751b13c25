// Stand-in for the VR payment app: it takes vrpayme://<version>/<payment|refund|cancellation|clearing>?... links
// (amounts in minor units, callbackScheme, userReference, identifier of the payment to cancel) and answers with the
// link <callbackScheme>://<type>/?version=..&status=..&amount=..&identifier=..&userReference=.. that the order client
// reads (status 0 success, 1 failure; amount in major units). Declined unless ApproveForTests is set.
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;

namespace PaymentApps
{
    [Activity(Label = "VR payment", Exported = true)]
    [IntentFilter(new[] { Intent.ActionView }, DataScheme = "vrpayme", Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    public class VrPayApp : PaymentAppActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            string link = Intent.Data.ToString();
            string[] path = link.Substring("vrpayme://".Length).Split('?')[0].Split('/');
            string version = path[0];
            string type = path.Length > 1 ? path[1] : "";
            Dictionary<string, string> query = Query(link);
            bool approved = ApproveForTests;
            long amount;
            long.TryParse(Value(query, "amount"), NumberStyles.Integer, CultureInfo.InvariantCulture, out amount);

            List<string> answer = new List<string> { "version=" + version, "status=" + (approved ? "0" : "1") };
            if (type != "clearing")
            {
                answer.Add("amount=" + (amount / 100m).ToString("0.00", CultureInfo.InvariantCulture));
            }
            // The payment to cancel keeps its identifier; a new payment or refund gets one when approved.
            string identifier = type == "cancellation" ? Value(query, "identifier") : approved ? NextTransactionId() : "";
            if (identifier != "")
            {
                answer.Add("identifier=" + identifier);
            }
            if (approved && type != "clearing")
            {
                string receipt = Receipt("VR payment", type, amount, "EUR", identifier, true);
                answer.Add("cardBrand=" + System.Uri.EscapeDataString(CardBrand));
                answer.Add("receipt=" + System.Uri.EscapeDataString(receipt));
                answer.Add("customerReceipt=" + System.Uri.EscapeDataString(receipt));
            }
            if (Value(query, "userReference") != "")
            {
                answer.Add("userReference=" + Value(query, "userReference"));
            }
            answer.Add("type=" + type);
            OpenLink(Value(query, "callbackScheme") + "://" + type + "/?" + string.Join("&", answer));
            Finish();
        }
    }
}
