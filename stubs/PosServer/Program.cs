// Stand-in for the POS server the order client talks to (see PosServer.cs): the console program.
//   dotnet run --project stubs/PosServer -- --port 1313 --data stubs/PosServer/data [--callport 1314]
// Listens on 127.0.0.1 only; logs every command received and answered on stderr; Ctrl+C stops it.
// Beside it runs the waiter-call server (WaiterCallServer.cs) on --callport (default: the POS port + 1); the
// configuration the client gets names it as devicesettings/waitercallserver. A line typed at the console
//   call <employee id> <subject>|<message line>|<message line> ...
// hands that server a call for the employee.
using System;
using System.Threading;

namespace PosStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 1313;
            int callPort = -1;
            string data = "data";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--callport")
                {
                    callPort = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--data")
                {
                    data = args[i + 1];
                }
            }

            PosServer server = new PosServer(data);
            int boundPort = server.Start(port);
            Console.Error.WriteLine("POS stand-in on 127.0.0.1:" + boundPort + " (telegram lines and HTTP POST /command, /callback), data folder " + server.DataFolder);
            WaiterCallServer calls = ServeWaiterCalls(server, callPort >= 0 ? callPort : port == 0 ? 0 : port + 1);
            Console.Error.WriteLine("waiter calls on " + server.WaiterCallAddress + "; type: call <employee id> <subject>|<message line>|...");
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    Command(calls, line);
                }
            }) { IsBackground = true }.Start();

            ManualResetEvent stopped = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stopped.Set();
            };
            stopped.WaitOne();
            calls.Stop();
            server.Stop();
            return 0;
        }

        /// <summary>Starts the waiter-call server on 127.0.0.1:port (0: a free one) and names it in the server's configuration.</summary>
        public static WaiterCallServer ServeWaiterCalls(PosServer server, int port)
        {
            WaiterCallServer calls = new WaiterCallServer();
            server.WaiterCallAddress = "http://127.0.0.1:" + calls.Start(port);
            return calls;
        }

        /// <summary>One console line: "call &lt;employee id&gt; &lt;subject&gt;|&lt;message line&gt;|..." hands the call over.</summary>
        public static void Command(WaiterCallServer calls, string line)
        {
            string[] words = line.Trim().Split(' ', 3);
            int employeeId;
            if (words.Length < 3 || words[0] != "call" || !int.TryParse(words[1], out employeeId))
            {
                if (line.Trim() != "")
                {
                    Console.Error.WriteLine("unknown command; type: call <employee id> <subject>|<message line>|...");
                }
                return;
            }
            string[] parts = words[2].Split('|');
            calls.Add(employeeId, parts[0], string.Join("\n", parts, 1, parts.Length - 1), DateTime.Now);
            Console.Error.WriteLine("call for employee " + employeeId + ": " + parts[0]);
        }
    }
}
