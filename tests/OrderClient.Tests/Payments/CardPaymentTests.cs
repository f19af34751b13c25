using System;
using System.IO;
using System.Xml.Linq;
using OsIndependentGuiLib;
using PaymentApps;
using UniversalPosWrapper;
using Xunit;

namespace OrderClient.Tests.Payments
{
    // A table paid by card through each payment path: the POS server stand-in asks the app to take the payment, the
    // app runs it through the path its configuration picks, and the answer settles the table or leaves it open.
    public class CardPaymentTests
    {
        // Starts the app with the given <data key value/> entries added to the POS data's configuration.
        static AppHost Start(string terminal, string deviceSettings = "")
        {
            var app = new AppHost(start: false);
            string file = Path.Combine(app.Server.DataFolder, "configuration.xml");
            XElement configuration = XElement.Load(file);
            configuration.Element("terminal").Add(XElement.Parse("<x>" + terminal + "</x>").Elements());
            configuration.Element("devicesettings").Add(XElement.Parse("<x>" + deviceSettings + "</x>").Elements());
            configuration.Save(file);
            app.Host.Start();
            return app;
        }

        static string Terminal(int id)
        {
            return "<data key=\"epayterminals\" value=\"" + id + "\" />";
        }

        // Table 5 with quantity x Cola 0.3 (3.50), paid with the settlement.
        static void PayTable(AppHost app, int settlement, string tip = "", int quantity = 2)
        {
            app.Engine.SlotEngine.ExecuteFunction("internalstartkasse");
            app.Engine.GetPosSystem().SetWaiter(1);
            app.Engine.GetPosSystem().OpenTable(5, 1);
            app.Engine.GetPosSystem().OrderArticle(quantity, 1);
            var pay = new PaySettingsClass();
            pay.PayformId = settlement;
            app.Engine.GetPosSystem().PayTable(5, 1, "", tip, pay);
        }

        // Pays table 5 by card with the payment apps approving or declining: the answer reaches the server, which
        // settles the table only when it was approved.
        static void PayByCard(AppHost app, bool approve)
        {
            try
            {
                PaymentAppActivity.ApproveForTests = approve;
                PaymentAppActivity.CardBrand = "visa";
                PayTable(app, 3);
                app.Until(() => app.Server.CardAnswers.Count == 1);
                Assert.Equal(!approve, app.Server.TableIsOpen(5, 1));
            }
            finally
            {
                PaymentAppActivity.ApproveForTests = false;
                PaymentAppActivity.CardBrand = "";
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void VrPaymentAppTakesTheCardPayment(bool approve)
        {
            using var app = Start(Terminal(2));
            PayByCard(app, approve);
            Assert.StartsWith(approve ? "0;" : "-1;", app.Server.CardAnswers[0]);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WorldLineAppTakesTheCardPayment(bool approve)
        {
            using var app = Start(Terminal(3));
            PayByCard(app, approve);
            Assert.StartsWith(approve ? "0;" : "-1;", app.Server.CardAnswers[0]);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AdyenPaymentsAppTakesTheCardPayment(bool approve)
        {
            using var app = Start(Terminal(1));
            PayByCard(app, approve);
            Assert.StartsWith(approve ? "0;" : "-3;", app.Server.CardAnswers[0]);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EPaySpoolerTakesTheCardPayment(bool approve)
        {
            var spooler = new EPaySpooler(9);
            int port = spooler.Start(0);
            try
            {
                using var app = Start("", "<data key=\"epayserver\" value=\"http://127.0.0.1\" /><data key=\"epayport\" value=\"" + port + "\" />");
                PayByCard(app, approve);
                Assert.StartsWith(approve ? "0;" : EPaySpooler.DeclinedError + ";", app.Server.CardAnswers[0]);
                Assert.Equal(new[] { "epaygetdevicelist", "epaystartrequest", "epaygetrequeststatus" }, spooler.Requests.ConvertAll(r => (string)r["model"]));
            }
            finally
            {
                spooler.Stop();
            }
        }

        // A spooler that takes the request and then gives no readable status: the wait for the payment ends with an error.
        [Fact]
        public void EPayStatusThatNeverComesEndsTheWait()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new System.Net.HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            System.Threading.Tasks.Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    byte[] answer = System.Text.Encoding.UTF8.GetBytes(body.Contains("epaystartrequest") ? "{\"data\":{}}" : "busy");
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            });
            try
            {
                var epay = new EPayImplementationClass("http://127.0.0.1", port, 2);
                var wait = System.Threading.Tasks.Task.Run(() => epay.HandleCallback(new EPayImplementationClass.EpayCallbackRequestClass { SpoolerId = 9, Request = new EPay.Models.EPayPosRequestClass() }));
                Assert.True(wait.Wait(TimeSpan.FromSeconds(30)));
                Assert.Equal(-93, wait.Result.ErrorNumber);
            }
            finally
            {
                listener.Close();
            }
        }
    
        // Restoring a table paid by card voids the card payment first: the payment app's cancellation of the payment's
        // trace restores the table when approved and leaves it paid when declined.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void VoidOfTheCardPaymentRestoresThePaidTable(bool approve)
        {
            using var app = Start(Terminal(2));
            PayByCard(app, true);
            string trace = app.Server.CardAnswers[0].Split(';')[7];
            int started = Android.Content.Context.StartedActivities.Count;
            try
            {
                PaymentAppActivity.ApproveForTests = approve;
                app.Engine.GetPosSystem().RestorePaidTable(1);
                app.Until(() => app.Server.CardAnswers.Count == 2);
                Assert.Equal(approve, app.Server.TableIsOpen(5, 1));
                Assert.Contains("/cancellation?", Android.Content.Context.StartedActivities[started].Data.ToString());
                Assert.EndsWith("&identifier=" + trace, Android.Content.Context.StartedActivities[started].Data.ToString());
            }
            finally
            {
                PaymentAppActivity.ApproveForTests = false;
            }
        }

        // Android_SoftpayClass's integrator credential is a placeholder the product owner replaces: building the
        // Softpay client fails on it, so the payment stops before the SDK is asked and no answer reaches the server.
        // The outcome the SDK's callbacks would hand over (here a decline) reaches the server through the engine.
        [Fact]
        public void SoftpayPaymentStopsAtThePlaceholderIntegratorCredential()
        {
            using var app = Start("", "<data key=\"softpaymerchantidentifier\" value=\"merchant\" /><data key=\"softpaymerchantsecret\" value=\"test\" />");
            Assert.Throws<FormatException>(() => PayTable(app, 4));
            Assert.Empty(app.Server.CardAnswers);
            app.Engine.EvalueSoftpayResult(new SoftpayAnswerResult { errorcode = -1, errortext = "declined", receiptString = "" });
            app.Until(() => app.Server.CardAnswers.Count == 1);
            Assert.StartsWith("-1;", app.Server.CardAnswers[0]);
            Assert.True(app.Server.TableIsOpen(5, 1));
        }

        // The Bluecode typed at the app reaches the server as the card data; the payment then needs the merchant
        // credentials, which the stand-in data leaves out, so the app declines (-6). With them the app would call
        // Bluecode's merchant API, whose address is fixed in the code.
        [Fact]
        public void BluecodeReachesTheServerAndThePaymentNeedsMerchantCredentials()
        {
            using var app = Start("");
            PayTable(app, 5);
            Assert.Equal("bluecode", app.Engine.ActiveCallbackName);
            app.Engine.SlotEngine.ExecuteFunction("bluecode@" + BlueCodeBaseClass.MagicBarcodeDeclined);
            app.Until(() => app.Server.CardAnswers.Count == 1);
            Assert.StartsWith("-6;", app.Server.CardAnswers[0]);
            Assert.True(app.Server.TableIsOpen(5, 1));
        }

        // The request as the VR payment app gets it: amounts in minor units whether the server sends minor units
        // (protocol 0) or major units (protocol 2), the tip apart, and a negative amount as a refund.
        [Theory]
        [InlineData(2, "", "0", "/payment?", "amount=700&")]
        [InlineData(2, "1.50", "0", "/payment?", "amount=850&")]
        [InlineData(2, "1.50", "2", "/payment?", "amount=850&")]
        [InlineData(-2, "", "0", "/refund?", "amount=700&")]
        public void CardRequestReachesThePaymentAppInMinorUnits(int quantity, string tip, string protocol, string action, string amount)
        {
            using var app = Start(Terminal(2), "<data key=\"epayprotocol\" value=\"" + protocol + "\" />");
            int started = Android.Content.Context.StartedActivities.Count;
            PayTable(app, 3, tip, quantity);
            app.Until(() => app.Server.CardAnswers.Count == 1);
            string link = Android.Content.Context.StartedActivities[started].Data.ToString();
            Assert.Contains(action, link);
            Assert.Contains(amount, link);
            Assert.Equal(tip != "", link.EndsWith("&tip=150"));
        }

        // A request whose guid is in the answer cache is answered from the cache: no payment app is started again.
        [Fact]
        public void CachedAnswerIsSentAgainWithoutPaying()
        {
            using var app = Start(Terminal(2));
            PayByCard(app, false);
            int started = Android.Content.Context.StartedActivities.Count;
            var request = new EPay.Models.EPayPosRequestClass { Action = EPay.Models.EPayPosRequestClass.PossibleAction.PAY, Amount = 7, Guid = app.Engine.currentRunningEpayRequest.Guid };
            app.Engine.OsIndependentMainEngine_CallbackDoEPay(request);
            app.Until(() => app.Server.CardAnswers.Count == 2);
            Assert.Equal(app.Server.CardAnswers[0], app.Server.CardAnswers[1]);
            Assert.Equal(started, Android.Content.Context.StartedActivities.Count);
        }
    }
}
