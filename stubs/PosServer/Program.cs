// Stand-in for the POS server the order client talks to (see PosServer.cs): the console program.
//   dotnet run --project stubs/PosServer -- --port 1313 --data stubs/PosServer/data
// Listens on 127.0.0.1 only; logs every command received and answered on stderr; Ctrl+C stops it.
using System;
using System.Threading;

namespace PosStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 1313;
            string data = "data";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--data")
                {
                    data = args[i + 1];
                }
            }

            PosServer server = new PosServer(data);
            int boundPort = server.Start(port);
            Console.Error.WriteLine("POS stand-in on 127.0.0.1:" + boundPort + " (telegram lines and HTTP POST /command, /callback), data folder " + server.DataFolder);

            ManualResetEvent stopped = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stopped.Set();
            };
            stopped.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
