// Stand-in for the POS server the order client talks to (not part of this code, served by no registry): a small
// working server speaking the client's protocol (shared/docs/PROTOCOL.md). It listens on 127.0.0.1 only, on one
// port for both transports: telegram lines over plain TCP (BridgeMode off; one request per line, answers start with
// <?xml version="1.0" encoding="UTF-8" ?> and end with "</fortythreedataexchange>\n", non-ASCII as &#x..;) and
// HTTP POST /command and /callback (BridgeMode on; the same telegrams as the body; any other path is answered
// alike, and HttpPaths keeps the paths posted to).
// Waiters, articles, families, settlements, room layout, menu cards, report lists and the configuration come from the data
// folder: lists/<command>.xml is the payload answering that list command, configuration.xml the <configuration> (its
// devicesettings/waitercallserver entry set to WaiterCallAddress),
// other files are served by getfile, stored by writefile and listed (name, size) by getfilelist. Open tables, their
// entries and the paid tables are kept in memory: orderarticle makes an entry from the article (by plu or ean),
// quantity and price; cancelentry lowers or removes it; paytable archives the table and answers tablepaid/
// tablearchived and a printerjob; reports sum the paid tables. A waiter with a password gets the getwaiterpassword
// callback (code 3013); ordering an article with a <parameters callback=..> child sends that callback, and the order
// is made once the client answers it with code 0, at the answer's amount if it has one, with the chosen item's text as a
// line of its display (CallbackAnswers keeps every callback answer). subsequentinvoiceprint
// prints a paid bill again. A settlement with device="epay" is paid by card: paytable asks the client to take the payment
// (callback requestexternaldevicedata, its data in the format of the configuration's epayprotocol: 0 key=value lines
// with amounts in minor units, 2 JSON); device="elpay" first asks for the card data (callback requestelpay, payformid
// = the settlement). The client's answer settles the table when it carries error number 0 (CardAnswers keeps each
// answer's data); otherwise the table stays open. Restoring a table paid by card (restorepaidtable) first asks the
// client to void the card payment (AKTION=VOID with the payment's trace). Any other command is answered with code 0 and an empty result (and
// logged).
// Error codes (positive: the client shows them as FunctionError): 7 unknown waiter, article, entry, table number or
// settlement; 8 wrong password; 13 no table open; 15 no waiter logged in; 21 card payment declined or cancelled;
// 316 file not found or not writable; -1 a telegram it cannot read or answer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace PosStandIn
{
    public class PosServer
    {
        private const string DateFormat = "dd.MM.yyyy HH:mm:ss";

        private class Entry
        {
            public string Id;
            public int Plu;
            public string Name;
            public string Choice = "";
            public double Quantity;
            public long Price;
            public int WaiterId;
            public string WaiterName;
            public string Timestamp;
        }

        private class Table
        {
            public int TableNo;
            public int PartyNo;
            public int WaiterId;
            public List<Entry> Entries = new List<Entry>();
            public int BillNo;
            public string Settlement = "";
            public string PaidAt = "";
            public long PaidAmount;
            public XElement CardPayment;
            public string CardTrace = "";
            public string Bill = "";
        }

        private class Session
        {
            public int WaiterId;
            public int PendingWaiterId;
            public XElement CardPayment;
            public XElement CardVoid;
            public XElement PendingOrder;
            public Table Table;
        }

        public readonly string DataFolder;
        private TcpListener Listener;
        private readonly List<TcpClient> Clients = new List<TcpClient>();
        private readonly object StateLock = new object();
        private readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        /// <summary>The path of every HTTP POST received (BridgeMode on), in order.</summary>
        public readonly List<string> HttpPaths = new List<string>();
        /// <summary>The data of every requestexternaldevicedata answer (the card payment's outcome), in order.</summary>
        public readonly List<string> CardAnswers = new List<string>();
        /// <summary>Every callback answer received (a command with a code), as "name code=C key=value ...", in order.</summary>
        public readonly List<string> CallbackAnswers = new List<string>();
        /// <summary>The address of the waiter-call server beside this one (Program.ServeWaiterCalls); "" when none runs.</summary>
        public string WaiterCallAddress = "";
        private readonly Dictionary<string, Table> OpenTables = new Dictionary<string, Table>();
        private readonly List<Table> PaidTables = new List<Table>();
        private int NextEntryId = 1;
        private int NextBillNo = 1;

        public PosServer(string dataFolder)
        {
            DataFolder = Path.GetFullPath(dataFolder);
        }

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
            lock (Clients)
            {
                foreach (TcpClient client in Clients)
                {
                    client.Close();
                }
            }
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = Listener.AcceptTcpClient();
                    lock (Clients)
                    {
                        Clients.Add(client);
                    }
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
            try
            {
                NetworkStream stream = client.GetStream();
                BufferedStream input = new BufferedStream(stream);
                string line;
                while ((line = ReadLine(input)) != null)
                {
                    if (line.StartsWith("POST ") || line.StartsWith("GET "))
                    {
                        if (!ServeHttp(line, input, stream))
                        {
                            break;
                        }
                    }
                    else if (line.Trim().Length > 0)
                    {
                        byte[] answer = Encoding.ASCII.GetBytes(Handle(line));
                        stream.Write(answer, 0, answer.Length);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (NotSupportedException)
            {
                // Stop closed the connection while it was being read
            }
            finally
            {
                client.Close();
                lock (Clients)
                {
                    Clients.Remove(client);
                }
            }
        }

        /// <summary>One HTTP request on the connection; false when the connection is to be closed.</summary>
        private bool ServeHttp(string requestLine, Stream input, Stream output)
        {
            int length = 0;
            bool close = false;
            string header;
            while ((header = ReadLine(input)) != null && header.Length > 0)
            {
                int colon = header.IndexOf(':');
                if (colon < 0)
                {
                    continue;
                }
                string key = header.Substring(0, colon).Trim().ToLowerInvariant();
                string value = header.Substring(colon + 1).Trim().ToLowerInvariant();
                if (key == "content-length")
                {
                    length = int.Parse(value, CultureInfo.InvariantCulture);
                }
                else if (key == "connection" && value == "close")
                {
                    close = true;
                }
                else if (key == "expect" && value == "100-continue")
                {
                    WriteAscii(output, "HTTP/1.1 100 Continue\r\n\r\n");
                }
            }
            // The body length comes only from Content-Length, so a request sent with
            // Transfer-Encoding: chunked is read here as an empty body, although HTTP/1.1 allows a
            // client to send either.
            byte[] body = new byte[length];
            for (int read = 0; read < length;)
            {
                int count = input.Read(body, read, length - read);
                if (count <= 0)
                {
                    return false;
                }
                read += count;
            }

            string status = "200 OK";
            string answer = "";
            if (requestLine.StartsWith("POST "))
            {
                Log("HTTP " + requestLine.Split(' ')[1]);
                lock (HttpPaths)
                {
                    HttpPaths.Add(requestLine.Split(' ')[1]);
                }
                answer = Handle(Encoding.UTF8.GetString(body));
            }
            else
            {
                status = "404 Not Found";
            }
            byte[] content = Encoding.UTF8.GetBytes(answer);
            WriteAscii(output, "HTTP/1.1 " + status + "\r\nContent-Type: application/xml; charset=utf-8\r\nContent-Length: " + content.Length + "\r\n" + (close ? "Connection: close\r\n" : "") + "\r\n");
            output.Write(content, 0, content.Length);
            // The connection stays open after an HTTP/1.0 request unless that request sends
            // Connection: close, whereas HTTP/1.0 closes the connection by default.
            return !close;
        }

        private static string ReadLine(Stream input)
        {
            MemoryStream bytes = new MemoryStream();
            int next;
            while ((next = input.ReadByte()) != -1 && next != '\n')
            {
                bytes.WriteByte((byte)next);
            }
            if (next == -1 && bytes.Length == 0)
            {
                return null;
            }
            return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
        }

        private static void WriteAscii(Stream output, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            output.Write(bytes, 0, bytes.Length);
        }

        private static void Log(string text)
        {
            Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + text);
        }

        /// <summary>Answers one request telegram with the whole answer text (envelope, result, trailing newline).</summary>
        public string Handle(string telegram)
        {
            string device = "0";
            string name = "";
            XElement result;
            try
            {
                XElement universalPos = XElement.Parse(telegram).Element("universalpos");
                device = Text(universalPos, "deviceid");
                XElement command = universalPos.Element("command");
                name = Text(command, "name");
                string code = (string)command.Attribute("code");
                XElement parameters = command.Element("parameters") ?? new XElement("parameters");
                string shown = string.Join(" ", parameters.Attributes().Select(a => a.Name + "=" + a.Value));
                Log("> " + device + " " + name + (code != null ? " code=" + code : "") + " " + (shown.Length > 200 ? shown.Substring(0, 200) + "..." : shown));
                lock (StateLock)
                {
                    if (code != null)
                    {
                        CallbackAnswers.Add((name + " code=" + code + " " + shown).Trim());
                    }
                    result = Dispatch(device, name, code, parameters);
                }
            }
            catch (Exception ex)
            {
                result = Result(-1, "cannot answer the telegram: " + ex.Message, name);
            }
            Log("< " + device + " " + Text(result, "command") + " code=" + Text(result, "code") + " " + Text(result, "text"));

            XElement answerUniversalPos = new XElement("universalpos", new XAttribute("deviceid", device));
            XElement configuration = result.Element("configuration");
            if (configuration != null)
            {
                answerUniversalPos.Add(new XAttribute("posterminalid", (string)configuration.Attribute("posterminalid") ?? "1"));
            }
            answerUniversalPos.Add(result);
            string xml = new XElement("fortythreedataexchange", answerUniversalPos).ToString(SaveOptions.DisableFormatting);
            StringBuilder answer = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
            foreach (Rune rune in xml.EnumerateRunes())
            {
                if (rune.Value > 127)
                {
                    answer.Append("&#x").Append(rune.Value.ToString("x", CultureInfo.InvariantCulture)).Append(';');
                }
                else
                {
                    answer.Append((char)rune.Value);
                }
            }
            return answer.Append('\n').ToString();
        }

        private XElement Dispatch(string device, string name, string code, XElement parameters)
        {
            Session session;
            if (!Sessions.TryGetValue(device, out session))
            {
                session = new Session();
                Sessions.Add(device, session);
            }
            if (code != null && name == Text(session.PendingOrder?.Element("parameters"), "callback"))
            {
                // the answer to the callback of an article being ordered: accepted, it is ordered with the answer's value
                XElement order = session.PendingOrder;
                session.PendingOrder = null;
                return code == "0" ? OrderArticle(session, order, parameters) : Ok(name);
            }

            switch (name)
            {
                case "resumedevice":
                    return Ok(name, new XElement("status", new XAttribute("waiterid", session.WaiterId)));
                case "logondevice":
                case "setcallbacks":
                case "suspenddevice":
                    return Ok(name);
                case "getconfiguration":
                    XElement configuration = XElement.Load(Path.Combine(DataFolder, "configuration.xml"));
                    // the configuration's waiter-call server is the one beside this server, if it runs
                    configuration.Descendants("data").FirstOrDefault(d => Text(d, "key") == "waitercallserver")?.SetAttributeValue("value", WaiterCallAddress);
                    return Ok(name, configuration);
                case "loginwaiter":
                    return LoginWaiter(session, parameters);
                case "getwaiterpassword":
                    return WaiterPassword(session, code, parameters);
                case "logoutwaiter":
                    CloseTable(session);
                    session.WaiterId = 0;
                    return Ok(name);
                case "opentable":
                    return OpenTable(session, parameters);
                case "orderarticle":
                    return OrderArticle(session, parameters);
                case "cancelentry":
                    return CancelEntry(parameters);
                case "paytable":
                    return PayTable(session, parameters, false);
                case "requestelpay":
                    return code == "0" ? CardPaymentCallback(session, Text(parameters, "track1")) : CardPaymentDeclined(session, "cancelled");
                case "requestexternaldevicedata":
                    return CardPaymentAnswer(session, code, parameters);
                case "restorepaidtable":
                    return RestorePaidTable(session, parameters, false);
                case "closetables":
                    CloseTable(session);
                    return Ok(name);
                case "subsequentinvoiceprint":
                    Table billed = PaidTables.FirstOrDefault(t => t.BillNo == Int(parameters, "archiveid"));
                    if (billed == null)
                    {
                        return Result(7, "unknown bill " + Text(parameters, "archiveid"), name);
                    }
                    return Ok(name, new XElement("actions", new XElement("printerjob", "Copy<crlf>" + billed.Bill)));
                case "getopentableslist":
                    return Ok(name, new XElement("tables", OpenTables.Values
                        .Where(t => Text(parameters, "waiterid") == "" || t.WaiterId == Int(parameters, "waiterid"))
                        .Select(t => new XElement("table", new XAttribute("tableno", t.TableNo), new XAttribute("partyno", t.PartyNo),
                            new XAttribute("amount", TableAmount(t)), new XAttribute("waiterid", t.WaiterId), new XAttribute("waitername", WaiterName(t.WaiterId))))));
                case "getpaidtableslist":
                    return Ok(name, new XElement("tables", PaidTables.Select(t => new XElement("table", new XAttribute("tableno", t.TableNo),
                        new XAttribute("partyno", t.PartyNo), new XAttribute("amount", t.PaidAmount), new XAttribute("billno", t.BillNo),
                        new XAttribute("archiveid", t.BillNo), new XAttribute("date", t.PaidAt), new XAttribute("settlement", t.Settlement)))));
                case "getpaidtablecontent":
                    Table paid = PaidTables.FirstOrDefault(t => t.BillNo == Int(parameters, "billno"));
                    if (paid == null)
                    {
                        return Result(7, "unknown bill " + Text(parameters, "billno"), name);
                    }
                    return Ok(name, TableElement(paid, new XElement("pay", new XAttribute("id", "bill" + paid.BillNo),
                        new XAttribute("tableno", paid.TableNo), new XAttribute("partyno", paid.PartyNo), new XAttribute("amount", paid.PaidAmount))));
                case "getreport":
                    return Ok(name, new XElement("report", Report(ReportName("getreportslist", Int(parameters, "reportid")), Int(parameters, "reportwaiterid"),
                        Text(parameters, "paidtables") == "" || Flag(parameters, "paidtables"), Flag(parameters, "opentables"))));
                case "getbatchreport":
                    return Ok(name, new XElement("report", Report(ReportName("getbatchreportlist", Int(parameters, "id")), 0, true, false)));
                case "getfile":
                    return GetFile(parameters);
                case "writefile":
                    return WriteFile(parameters);
                case "getfilelist":
                    string folder = DataPath(Text(parameters, "path"));
                    return Ok(name, new XElement("files", folder == null || !Directory.Exists(folder) ? null : Directory.GetFiles(folder, Text(parameters, "types"))
                        .Select(f => new XElement("file", new XAttribute("name", Path.GetFileName(f)), new XAttribute("size", new FileInfo(f).Length)))));
                case "printtext":
                    Log("printer: " + Text(parameters, "text").Replace("\n", "\n    "));
                    return Ok(name);
            }

            XElement list = name.All(char.IsLetterOrDigit) ? LoadList(name) : null;
            if (list == null)
            {
                Log("no handler and no lists/" + name + ".xml: empty answer");
            }
            return Ok(name, list);
        }

        private XElement LoginWaiter(Session session, XElement parameters)
        {
            string key = (string)parameters.Attribute("waiterkey");
            XElement waiter = key != null
                ? Rows("getwaiterlist", "waiter").FirstOrDefault(w => Text(w, "waiterkey") == key)
                : Rows("getwaiterlist", "waiter").FirstOrDefault(w => Int(w, "id") == Int(parameters, "id"));
            if (waiter == null)
            {
                return Result(7, "unknown waiter " + (key ?? Text(parameters, "id")), "loginwaiter");
            }
            if (key == null && Text(waiter, "password") != "")
            {
                session.PendingWaiterId = Int(waiter, "id");
                return Result(3013, "password", "loginwaiter", new XElement("parameters",
                    new XAttribute("callback", "getwaiterpassword"), new XAttribute("text", "Password for " + Text(waiter, "name"))));
            }
            return Login(session, waiter);
        }

        private XElement WaiterPassword(Session session, string code, XElement parameters)
        {
            XElement waiter = Rows("getwaiterlist", "waiter").FirstOrDefault(w => Int(w, "id") == session.PendingWaiterId);
            session.PendingWaiterId = 0;
            if (code != "0")
            {
                return Ok("getwaiterpassword");
            }
            if (waiter == null)
            {
                return Result(7, "no waiter waits for a password", "loginwaiter");
            }
            if (Text(waiter, "password") != Text(parameters, "password"))
            {
                return Result(8, "wrong password", "loginwaiter");
            }
            return Login(session, waiter);
        }

        private XElement Login(Session session, XElement waiter)
        {
            if (session.WaiterId != Int(waiter, "id"))
            {
                CloseTable(session);
            }
            session.WaiterId = Int(waiter, "id");
            return Ok("loginwaiter", new XElement("waiter", new XAttribute("id", session.WaiterId), new XAttribute("name", Text(waiter, "name"))));
        }

        private XElement OpenTable(Session session, XElement parameters)
        {
            if (session.WaiterId == 0)
            {
                return Result(15, "no waiter logged in", "opentable");
            }
            int tableNo = Int(parameters, "tableno");
            int partyNo = Int(parameters, "partyno");
            if (tableNo <= 0)
            {
                return Result(7, "unknown table number " + Text(parameters, "tableno"), "opentable");
            }
            CloseTable(session);
            Table table;
            if (!OpenTables.TryGetValue(tableNo + "/" + partyNo, out table))
            {
                table = new Table { TableNo = tableNo, PartyNo = partyNo, WaiterId = session.WaiterId };
                OpenTables.Add(tableNo + "/" + partyNo, table);
            }
            session.Table = table;
            return Ok("opentable", TableElement(table, null));
        }

        /// <summary>Leaves the session's table; a table without entries is dropped.</summary>
        private void CloseTable(Session session)
        {
            if (session.Table != null && session.Table.Entries.Count == 0)
            {
                OpenTables.Remove(session.Table.TableNo + "/" + session.Table.PartyNo);
            }
            session.Table = null;
        }

        /// <summary>An accepted callback's answer: its typed amount is the price, its chosen item goes with the line.</summary>
        private XElement OrderArticle(Session session, XElement parameters, XElement answer = null)
        {
            if (session.Table == null)
            {
                return Result(13, "no table open", "orderarticle");
            }
            string ean = Text(parameters, "ean");
            XElement article = Rows("getarticlelist", "article").FirstOrDefault(a =>
                parameters.Attribute("plu") != null ? Int(a, "plu") == Int(parameters, "plu") : ean != "" && Text(a, "ean") == ean);
            if (article == null)
            {
                return Result(7, "unknown article " + (Text(parameters, "plu") + " " + ean).Trim(), "orderarticle");
            }
            if (article.Element("parameters") != null && parameters.Element("parameters") == null)
            {
                // an article with a callback is ordered once the client answers it
                session.PendingOrder = new XElement("parameters", parameters.Attributes(), article.Element("parameters"));
                return Result(3013, Text(article.Element("parameters"), "text"), "orderarticle", new XElement(article.Element("parameters")));
            }
            Entry entry = new Entry
            {
                Id = (NextEntryId++).ToString(CultureInfo.InvariantCulture),
                Plu = Int(article, "plu"),
                Name = Text(article, "name"),
                Choice = Text(article.Descendants("item").FirstOrDefault(i => Text(i, "id") == Text(answer, "id")), "text"),
                Quantity = Number(parameters, "quantity"),
                Price = Minor(answer, "amount", Int(article, "price")),
                WaiterId = session.WaiterId,
                WaiterName = WaiterName(session.WaiterId),
                Timestamp = DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture)
            };
            session.Table.Entries.Add(entry);
            return Ok("orderarticle", new XElement("actions", EntryElement("articleordered", session.Table, entry)));
        }

        /// <summary>Without a quantity (or with the whole quantity) the entry goes; otherwise the quantity is lowered.</summary>
        private XElement CancelEntry(XElement parameters)
        {
            string id = Text(parameters, "id");
            Table table = OpenTables.Values.FirstOrDefault(t => t.Entries.Any(e => e.Id == id));
            if (table == null)
            {
                return Result(7, "unknown entry " + id, "cancelentry");
            }
            Entry entry = table.Entries.First(e => e.Id == id);
            double quantity = Number(parameters, "quantity");
            if (quantity <= 0 || quantity >= entry.Quantity)
            {
                table.Entries.Remove(entry);
                return Ok("cancelentry", new XElement("actions", new XElement("tableentryremoved", new XAttribute("id", id))));
            }
            entry.Quantity -= quantity;
            return Ok("cancelentry", new XElement("actions", EntryElement("articlechanged", table, entry)));
        }

        /// <summary>Whether the table is open (not paid).</summary>
        public bool TableIsOpen(int tableNo, int partyNo)
        {
            lock (StateLock)
            {
                return OpenTables.ContainsKey(tableNo + "/" + partyNo);
            }
        }

        /// <summary>Asks the client to take the card payment of the session's paytable.</summary>
        private XElement CardPaymentCallback(Session session, string track1)
        {
            XElement pay = session.CardPayment;
            Table table;
            if (pay == null || !OpenTables.TryGetValue(Int(pay, "tableno") + "/" + Int(pay, "partyno"), out table))
            {
                return Result(13, "no card payment is waiting", "paytable");
            }
            long tip = Minor(pay, "tipamount", 0);
            return CardRequest("PAY", TableAmount(table) + tip, tip, Int(pay, "settlementno"), track1, "");
        }

        /// <summary>The requestexternaldevicedata callback: amount (the tip included) and tip in minor units.</summary>
        private XElement CardRequest(string action, long amount, long tip, int payform, string track1, string trace)
        {
            string guid = Guid.NewGuid().ToString("N");
            XElement configuration = XElement.Load(Path.Combine(DataFolder, "configuration.xml"));
            string data;
            if (Text(configuration.Descendants("data").FirstOrDefault(d => Text(d, "key") == "epayprotocol"), "value") == "2")
            {
                data = "{\"action\":\"" + action + "\",\"amount\":" + Money(amount) + ",\"tip_amount\":" + Money(tip) + ",\"currency\":\"EUR\",\"payform_id\":"
                    + payform + ",\"track1\":\"" + track1 + "\",\"trace\":\"" + trace + "\",\"guid\":\"" + guid + "\"}";
            }
            else
            {
                data = "AKTION=" + action + "\r\nBETRAG=" + amount + "\r\nTIP=" + tip + "\r\nCURRENCY=EUR\r\nPAYFORMID=" + payform
                    + "\r\nSPUR1=" + track1 + "\r\nTRACE=" + trace + "\r\nGUID=" + guid;
            }
            return Result(3013, "card payment", "paytable", new XElement("parameters", new XAttribute("callback", "requestexternaldevicedata"),
                new XAttribute("text", "Card " + action + " " + Money(amount)), new XAttribute("data", data)));
        }

        /// <summary>A table paid by card is restored once its card payment is voided.</summary>
        private XElement RestorePaidTable(Session session, XElement parameters, bool voided)
        {
            Table table = PaidTables.FirstOrDefault(t => t.BillNo == Int(parameters, "billno"));
            if (table == null)
            {
                return Result(7, "unknown bill " + Text(parameters, "billno"), "restorepaidtable");
            }
            if (!voided && table.CardTrace != "")
            {
                session.CardVoid = parameters;
                return CardRequest("VOID", table.PaidAmount, 0, Int(table.CardPayment, "settlementno"), "", table.CardTrace);
            }
            PaidTables.Remove(table);
            table.CardTrace = "";
            OpenTables[table.TableNo + "/" + table.PartyNo] = table;
            return Ok("restorepaidtable", TableElement(table, null));
        }

        /// <summary>Error number 0 in the answer (the first field of the key=value answer, error_number of JSON) settles the table.</summary>
        private XElement CardPaymentAnswer(Session session, string code, XElement parameters)
        {
            string data = Text(parameters, "data");
            CardAnswers.Add(data);
            foreach (XElement printerJob in parameters.Descendants("printerjob"))
            {
                Log("printer " + Text(printerJob, "printerid") + ": " + Text(printerJob, "text").Replace("\n", "\n    "));
            }
            // Both key=value answers of the client hold the trace as their 8th field.
            bool json = data.TrimStart().StartsWith("{");
            string errorNumber = json ? System.Text.Json.Nodes.JsonNode.Parse(data)?["error_number"]?.ToString() : data.Split(';')[0];
            string trace = json ? System.Text.Json.Nodes.JsonNode.Parse(data)?["trace_number"]?.ToString() : data.Split(';').ElementAtOrDefault(7);
            XElement pay = session.CardPayment;
            XElement restore = session.CardVoid;
            if (code != "0" || errorNumber != "0" || (pay == null && restore == null))
            {
                return CardPaymentDeclined(session, data);
            }
            session.CardPayment = null;
            session.CardVoid = null;
            if (restore != null)
            {
                return RestorePaidTable(session, restore, true);
            }
            Table table = OpenTables[Int(pay, "tableno") + "/" + Int(pay, "partyno")];
            table.CardPayment = pay;
            table.CardTrace = trace ?? "";
            return PayTable(session, pay, true);
        }

        private XElement CardPaymentDeclined(Session session, string reason)
        {
            session.CardPayment = null;
            session.CardVoid = null;
            return Result(21, "card payment declined: " + reason.Trim(), "paytable");
        }

        private XElement PayTable(Session deviceSession, XElement parameters, bool paidByCard)
        {
            Table table;
            if (!OpenTables.TryGetValue(Int(parameters, "tableno") + "/" + Int(parameters, "partyno"), out table))
            {
                return Result(13, "table " + Text(parameters, "tableno") + "/" + Text(parameters, "partyno") + " is not open", "paytable");
            }
            XElement settlement = Rows("getsettlementtypelist", "settlement").FirstOrDefault(s => Int(s, "id") == Int(parameters, "settlementno"));
            if (settlement == null)
            {
                return Result(7, "unknown settlement " + Text(parameters, "settlementno"), "paytable");
            }
            if (!paidByCard && Text(settlement, "device") != "")
            {
                deviceSession.CardPayment = parameters;
                if (Text(settlement, "device") == "elpay")
                {
                    return Result(3013, "card data", "paytable", new XElement("parameters", new XAttribute("callback", "requestelpay"),
                        new XAttribute("text", Text(settlement, "name")), new XAttribute("payformid", Text(settlement, "id"))));
                }
                return CardPaymentCallback(deviceSession, "");
            }
            long amount = TableAmount(table);
            long tip = Minor(parameters, "tipamount", 0);
            long given = Minor(parameters, "givenamount", amount + tip);
            table.BillNo = NextBillNo++;
            table.Settlement = Text(settlement, "name");
            table.PaidAt = DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);
            table.PaidAmount = amount;
            OpenTables.Remove(table.TableNo + "/" + table.PartyNo);
            PaidTables.Add(table);
            foreach (Session session in Sessions.Values.Where(s => s.Table == table))
            {
                session.Table = null;
            }

            XElement actions = new XElement("actions",
                new XElement("tablepaid", new XAttribute("id", (NextEntryId++).ToString(CultureInfo.InvariantCulture)),
                    new XAttribute("tableno", table.TableNo), new XAttribute("partyno", table.PartyNo), new XAttribute("amount", amount)),
                new XElement("tablearchived", new XAttribute("payamount", Money(amount)), new XAttribute("givenamount", Money(given)),
                    new XAttribute("tipamount", Money(tip)), new XAttribute("tablemaxamount", Money(amount))));
            List<string> receipt = new List<string> { "Bill " + table.BillNo, "Table " + table.TableNo + "/" + table.PartyNo + "  " + table.PaidAt, "" };
            receipt.AddRange(table.Entries.Select(e => Line(Quantity(e.Quantity) + " x " + e.Name, EntryAmount(e))));
            receipt.Add("");
            receipt.Add(Line("Total", amount));
            receipt.Add(Line(table.Settlement, given));
            if (tip != 0)
            {
                receipt.Add(Line("Tip", tip));
            }
            if (given > amount + tip)
            {
                receipt.Add(Line("Change", given - amount - tip));
            }
            table.Bill = string.Join("<crlf>", receipt);
            if (Flag(parameters, "printbill"))
            {
                actions.Add(new XElement("printerjob", table.Bill));
            }
            return Ok("paytable", actions);
        }

        /// <summary>Sums the paid tables (of one waiter, or all for 0) by settlement and article; open tables on request.</summary>
        private string Report(string title, int waiterId, bool paidTables, bool openTables)
        {
            List<Table> paid = PaidTables.Where(t => paidTables && (waiterId == 0 || t.WaiterId == waiterId)).ToList();
            List<string> lines = new List<string> { title, "Waiter: " + (waiterId == 0 ? "all" : WaiterName(waiterId)), "Paid tables: " + paid.Count };
            lines.AddRange(paid.GroupBy(t => t.Settlement).Select(g => Line("  " + g.Key, g.Sum(t => t.PaidAmount))));
            lines.AddRange(paid.SelectMany(t => t.Entries).GroupBy(e => e.Name)
                .Select(g => Line("  " + Quantity(g.Sum(e => e.Quantity)) + " x " + g.Key, g.Sum(EntryAmount))));
            lines.Add(Line("Total", paid.Sum(t => t.PaidAmount)));
            if (openTables)
            {
                List<Table> open = OpenTables.Values.Where(t => waiterId == 0 || t.WaiterId == waiterId).ToList();
                lines.Add(Line("Open tables: " + open.Count, open.Sum(TableAmount)));
            }
            return string.Join("\n", lines);
        }

        private string ReportName(string listCommand, int reportId)
        {
            string reportName = Text(Rows(listCommand, "report").FirstOrDefault(r => Int(r, "id") == reportId), "name");
            return reportName != "" ? reportName : "Report " + reportId;
        }

        private XElement GetFile(XElement parameters)
        {
            string path = DataPath(Text(parameters, "filename"));
            if (path == null || !File.Exists(path))
            {
                return Result(316, "file not found: " + Text(parameters, "filename"), "getfile");
            }
            string timestamp = File.GetLastWriteTimeUtc(path).ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            XElement file = new XElement("file", new XAttribute("timestamp", timestamp));
            if (Flag(parameters, "zipped"))
            {
                // The client keeps the content it has for this timestamp.
                if (Text(parameters, "timestamp") != timestamp)
                {
                    MemoryStream zipped = new MemoryStream();
                    using (DeflateStream deflate = new DeflateStream(zipped, CompressionLevel.Optimal))
                    {
                        deflate.Write(File.ReadAllBytes(path));
                    }
                    file.Value = Convert.ToHexString(zipped.ToArray());
                }
            }
            else if (Flag(parameters, "binary"))
            {
                file.Value = Convert.ToHexString(File.ReadAllBytes(path));
            }
            else
            {
                file.Value = File.ReadAllText(path);
            }
            return Ok("getfile", file);
        }

        private XElement WriteFile(XElement parameters)
        {
            string path = DataPath(Text(parameters, "filename"));
            if (path == null)
            {
                return Result(316, "cannot write " + Text(parameters, "filename"), "writefile");
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (Flag(parameters, "binary"))
            {
                File.WriteAllBytes(path, Text(parameters, "data").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(h => Convert.ToByte(h, 16)).ToArray());
            }
            else
            {
                File.WriteAllText(path, Text(parameters, "data"));
            }
            return Ok("writefile");
        }

        /// <summary>The full path of a file of the data folder, or null for a name leading out of it.</summary>
        private string DataPath(string relative)
        {
            string full = Path.GetFullPath(Path.Combine(DataFolder, relative.Replace('\\', '/')));
            return full.StartsWith(DataFolder + Path.DirectorySeparatorChar) ? full : null;
        }

        private XElement LoadList(string command)
        {
            string path = Path.Combine(DataFolder, "lists", command + ".xml");
            return File.Exists(path) ? XElement.Load(path) : null;
        }

        private IEnumerable<XElement> Rows(string command, string row)
        {
            XElement list = LoadList(command);
            return list != null ? list.Elements(row) : Enumerable.Empty<XElement>();
        }

        private string WaiterName(int waiterId)
        {
            return Text(Rows("getwaiterlist", "waiter").FirstOrDefault(w => Int(w, "id") == waiterId), "name");
        }

        private static XElement TableElement(Table table, XElement extra)
        {
            return new XElement("table", new XAttribute("tableno", table.TableNo), new XAttribute("partyno", table.PartyNo),
                table.Entries.Select(e => EntryElement("order", table, e)), extra);
        }

        private static XElement EntryElement(string tag, Table table, Entry entry)
        {
            return new XElement(tag,
                new XAttribute("id", entry.Id),
                new XAttribute("tableno", table.TableNo),
                new XAttribute("partyno", table.PartyNo),
                new XAttribute("plu", entry.Plu),
                new XAttribute("quantity", Quantity(entry.Quantity)),
                new XAttribute("price", entry.Price),
                new XAttribute("display", Quantity(entry.Quantity) + " x " + entry.Name + (entry.Choice != "" ? "|" + entry.Choice : "") + "|" + Money(EntryAmount(entry))),
                new XAttribute("waiterid", entry.WaiterId),
                new XAttribute("waitername", entry.WaiterName),
                new XAttribute("timestamp", entry.Timestamp));
        }

        private static long EntryAmount(Entry entry)
        {
            return (long)Math.Round(entry.Quantity * entry.Price);
        }

        private static long TableAmount(Table table)
        {
            return table.Entries.Sum(EntryAmount);
        }

        private static XElement Ok(string command, params object[] content)
        {
            return Result(0, "ok", command, content);
        }

        private static XElement Result(int code, string text, string command, params object[] content)
        {
            return new XElement("result", new XAttribute("code", code), new XAttribute("text", text), new XAttribute("command", command), content);
        }

        private static string Text(XElement element, string attribute)
        {
            return (string)element?.Attribute(attribute) ?? "";
        }

        private static int Int(XElement element, string attribute)
        {
            int value;
            int.TryParse(Text(element, attribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        private static double Number(XElement element, string attribute)
        {
            double value;
            double.TryParse(Text(element, attribute).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            return value;
        }

        private static bool Flag(XElement element, string attribute)
        {
            string value = Text(element, attribute).ToLowerInvariant();
            return value == "1" || value == "yes" || value == "true";
        }

        /// <summary>An amount the client typed ("12,50", "12.50", "12"), in minor units.</summary>
        private static long Minor(XElement element, string attribute, long missing)
        {
            return Text(element, attribute) == "" ? missing : (long)Math.Round(Number(element, attribute) * 100);
        }

        private static string Money(long minor)
        {
            return (minor / 100m).ToString("0.00", CultureInfo.InvariantCulture);
        }

        private static string Quantity(double quantity)
        {
            return quantity.ToString(CultureInfo.InvariantCulture);
        }

        private static string Line(string text, long amount)
        {
            return text.PadRight(24) + Money(amount).PadLeft(10);
        }
    }
}
