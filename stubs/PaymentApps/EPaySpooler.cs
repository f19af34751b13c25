// Stand-in for the EPay spooler, the HTTP service the order client hands card payments to when it drives no payment
// app itself: it listens on 127.0.0.1 and answers POST /getdata, whose JSON body names the model:
// - epaygetdevicelist: data.SpoolerDeviceList, its devices (Id, Name, Path, Protocol);
// - epaystartrequest: takes the Request (an EPay request: action, amount in major units, tip_amount, currency,
//   guid ...) for the device SpoolPathId and runs it; data.TransactionGuid;
// - epaygetrequeststatus: data.Finished and data.Result, the EPay answer (error_number 0 when approved) of the
//   device's last request.
// Requests keeps every body received. Declined unless ApproveForTests is set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace PaymentApps
{
    public class EPaySpooler
    {
        public const int DeclinedError = 5;

        private readonly JArray Devices = new JArray();
        private readonly Dictionary<int, JObject> Results = new Dictionary<int, JObject>();
        private HttpListener Listener;
        public readonly List<JObject> Requests = new List<JObject>();

        public EPaySpooler(params int[] deviceIds)
        {
            foreach (int id in deviceIds)
            {
                Devices.Add(new JObject { ["Id"] = id, ["Name"] = "Device " + id, ["Path"] = "spool" + id, ["Protocol"] = 2 });
            }
        }

        // Listens on 127.0.0.1:port (0 picks a free port) and returns the port.
        public int Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Listener = new HttpListener();
            Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            return port;
        }

        public void Stop()
        {
            Listener.Close();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = Listener.GetContext();
                    JObject answer;
                    try
                    {
                        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                        answer = Answer(JObject.Parse(body));
                    }
                    catch (Exception ex)
                    {
                        answer = new JObject { ["version"] = 1.0, ["errorcode"] = -1, ["errortext"] = ex.Message };
                    }
                    byte[] content = Encoding.UTF8.GetBytes(answer.ToString());
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(content, 0, content.Length);
                    context.Response.Close();
                }
            }
            catch (HttpListenerException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private JObject Answer(JObject request)
        {
            JObject data;
            lock (Requests)
            {
                Requests.Add(request);
                int device = (int?)request["SpoolPathId"] ?? 0;
                switch ((string)request["model"])
                {
                    case "epaygetdevicelist":
                        data = new JObject { ["SpoolerDeviceList"] = Devices };
                        break;
                    case "epaystartrequest":
                        Results[device] = Run((JObject)request["Request"] ?? new JObject());
                        data = new JObject { ["TransactionGuid"] = Guid.NewGuid().ToString() };
                        break;
                    case "epaygetrequeststatus":
                        JObject result;
                        data = Results.TryGetValue(device, out result)
                            ? new JObject { ["Finished"] = true, ["Result"] = result }
                            : new JObject { ["Finished"] = true, ["Result"] = new JObject { ["error_number"] = -1, ["error_text"] = "no request" } };
                        break;
                    default:
                        return new JObject { ["version"] = 1.0, ["errorcode"] = 1, ["errortext"] = "unknown model " + request["model"] };
                }
            }
            return new JObject { ["version"] = 1.0, ["errorcode"] = 0, ["errortext"] = "ok", ["data"] = data };
        }

        private static JObject Run(JObject request)
        {
            bool approved = PaymentAppActivity.ApproveForTests;
            long amount = (long)Math.Round(((double?)request["amount"] ?? 0) * 100);
            string transaction = "S" + Guid.NewGuid().ToString("N").Substring(0, 8);
            JObject result = new JObject
            {
                ["error_number"] = approved ? 0 : DeclinedError,
                ["error_detail_number"] = approved ? 0 : DeclinedError,
                ["error_text"] = approved ? "ok" : "declined",
                ["error_detail_text"] = approved ? "approved" : "no payment service is reachable",
                ["card_type"] = approved ? PaymentAppActivity.CardBrand : "",
                ["trace_number"] = approved ? transaction : "",
                ["receipt_number"] = approved ? transaction : "",
                ["tip"] = ((long)Math.Round(((double?)request["tip_amount"] ?? 0) * 100)).ToString(CultureInfo.InvariantCulture)
            };
            if (approved)
            {
                string receipt = string.Join("\n", "EPay", (string)request["action"], (amount / 100m).ToString("0.00", CultureInfo.InvariantCulture) + " " + (string)request["currency"],
                    "Transaction " + transaction, "Approved");
                result["printer_receipts"] = new JArray(receipt);
                result["merchant_receipts"] = new JArray(receipt);
            }
            return result;
        }
    }
}
