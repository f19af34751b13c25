// Stand-in for the waiter-call server (the REST service that the order client's background service polls; not part
// of this code, served by no registry): GET /notifications/getnotifications?employeeid=N&readerid=N answers with the
// calls it holds for employee N, as JSON {"code":0,"message":"ok","notifications":[{"messageid","subject","message",
// "createtimestamp"}]}, and hands each call out once. Any other request gets 404. It listens on 127.0.0.1 only;
// Requests keeps the path and query of every request, in order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace PosStandIn
{
    public class WaiterCallServer
    {
        private class Call
        {
            public int EmployeeId;
            public string MessageId;
            public string Subject;
            public string Message;
            public DateTime Created;
        }

        private TcpListener Listener;
        private readonly List<Call> Calls = new List<Call>();
        public readonly List<string> Requests = new List<string>();

        /// <summary>Listens on 127.0.0.1:port (0 picks a free port) and returns the bound port.</summary>
        public int Start(int port)
        {
            Listener = new TcpListener(IPAddress.Loopback, port);
            Listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            return ((IPEndPoint)Listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            Listener.Stop();
        }

        /// <summary>Holds a call for the employee until the next poll for that employee.</summary>
        public void Add(int employeeId, string subject, string message, DateTime created)
        {
            lock (Calls)
            {
                Calls.Add(new Call { EmployeeId = employeeId, MessageId = Guid.NewGuid().ToString("N"), Subject = subject, Message = message, Created = created });
            }
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = Listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
                // stopped before the first accept
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                    string requestLine = reader.ReadLine() ?? "";
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    string[] parts = requestLine.Split(' ');
                    string target = parts.Length > 1 ? parts[1] : "";
                    lock (Requests)
                    {
                        Requests.Add(target);
                    }

                    string status = "404 Not Found";
                    string body = "";
                    int question = target.IndexOf('?');
                    if (parts[0] == "GET" && question >= 0 && target.Substring(0, question) == "/notifications/getnotifications")
                    {
                        status = "200 OK";
                        body = Notifications(target.Substring(question + 1));
                    }
                    byte[] content = Encoding.UTF8.GetBytes(body);
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
                        + content.Length + "\r\nConnection: close\r\n\r\n");
                    NetworkStream stream = client.GetStream();
                    stream.Write(head, 0, head.Length);
                    stream.Write(content, 0, content.Length);
                }
                catch (IOException)
                {
                }
            }
        }

        private string Notifications(string query)
        {
            Dictionary<string, string> parameters = query.Split('&').Select(p => p.Split('=', 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "");
            int employeeId;
            int.TryParse(parameters.GetValueOrDefault("employeeid", ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out employeeId);
            List<Call> handedOut;
            lock (Calls)
            {
                handedOut = Calls.Where(c => c.EmployeeId == employeeId).ToList();
                Calls.RemoveAll(handedOut.Contains);
            }
            return JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "code", 0 },
                { "message", "ok" },
                { "notifications", handedOut.Select(c => new Dictionary<string, object>
                    {
                        { "messageid", c.MessageId },
                        { "subject", c.Subject },
                        { "message", c.Message },
                        { "createtimestamp", c.Created.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) }
                    }) }
            });
        }
    }
}
