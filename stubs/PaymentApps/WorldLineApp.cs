// Stand-in for the WorldLine payment app: it takes the PROCESS_TRANSACTION intent (extras WPI_SERVICE_TYPE,
// WPI_REQUEST as JSON with amounts in minor units, WPI_VERSION, WPI_SESSION_ID) and finishes with a result intent
// carrying the same service type, version and session and WPI_RESPONSE, the JSON the order client reads
// (result WPI_RESULT_SUCCESS or WPI_RESULT_FAILURE). Declined unless ApproveForTests is set.
using Android.App;
using Android.Content;
using Android.OS;
using Newtonsoft.Json.Linq;

namespace PaymentApps
{
    [Activity(Label = "WorldLine", Exported = true)]
    [IntentFilter(new[] { "com.worldline.payment.action.PROCESS_TRANSACTION" }, Categories = new[] { Intent.CategoryDefault })]
    public class WorldLineApp : PaymentAppActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            string serviceType = Intent.GetStringExtra("WPI_SERVICE_TYPE") ?? "";
            JObject request = JObject.Parse(Intent.GetStringExtra("WPI_REQUEST") ?? "{}");
            bool approved = ApproveForTests;
            long requested = (long?)request["requestedAmount"] ?? 0;
            long tip = (long?)request["tipAmount"] ?? 0;
            string currency = (string)request["currency"] ?? "EUR";

            JObject response = new JObject
            {
                ["result"] = approved ? "WPI_RESULT_SUCCESS" : "WPI_RESULT_FAILURE",
                ["reference"] = request["reference"],
                ["currency"] = currency
            };
            if (approved)
            {
                // A cancellation names the payment it cancels; a payment gets a new reference.
                string transaction = (string)request["paymentSolutionReference"] ?? NextTransactionId();
                string receipt = Receipt("WorldLine", serviceType, requested + tip, currency, transaction, true);
                response["paymentSolutionReference"] = transaction;
                response["authorizedAmount"] = (requested + tip).ToString(System.Globalization.CultureInfo.InvariantCulture);
                response["brandName"] = CardBrand;
                response["formattedReceipt"] = new JObject { ["client"] = receipt, ["merchant"] = receipt };
                response["remark"] = "approved";
            }
            else
            {
                response["errorCondition"] = "DECLINED";
                response["remark"] = "no payment service is reachable";
            }

            Intent result = new Intent();
            result.PutExtra("WPI_SERVICE_TYPE", serviceType);
            result.PutExtra("WPI_RESPONSE", response.ToString());
            result.PutExtra("WPI_VERSION", Intent.GetStringExtra("WPI_VERSION") ?? "");
            result.PutExtra("WPI_SESSION_ID", Intent.GetStringExtra("WPI_SESSION_ID") ?? "");
            SetResult(Result.Ok, result);
            Finish();
        }
    }
}
