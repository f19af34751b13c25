using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Xml;
using PosStandIn;
using TNetSocket;
using Xunit;

namespace OrderClient.Tests.Background
{
    public class SocketTests
    {
        static ISocketImplementation Create(string kind)
        {
            switch (kind)
            {
                case "Old": return SocketFactory.CreateOldSocket();
                case "New": return SocketFactory.CreateNewSocket();
                case "Raw": return SocketFactory.CreateRawSocket();
                case "HttpBridge": return SocketFactory.CreateHttpBridge();
                // Any other kind, here "IPV6Async", gets the IPv6 async socket.
                default: return SocketFactory.CreateIPV6AsyncSocket();
            }
        }

        static PosServer StartServer(out int port)
        {
            string data = Path.Combine(Path.GetTempPath(), "orderclient-" + Guid.NewGuid().ToString("N"));
            // Only the waiter list is copied, which is all getwaiterlist needs; Start(0) returns
            // the port it listens on.
            Directory.CreateDirectory(Path.Combine(data, "lists"));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "posdata", "lists", "getwaiterlist.xml"), Path.Combine(data, "lists", "getwaiterlist.xml"));
            var server = new PosServer(data);
            port = server.Start(0);
            return server;
        }

        [Theory]
        [InlineData("Old")]
        [InlineData("New")]
        [InlineData("Raw")]
        [InlineData("HttpBridge")]
        [InlineData("IPV6Async")]
        [InlineData("Raw", "localhost")]
        public void EverySocketClassExchangesATelegram(string kind, string host = "127.0.0.1")
        {
            PosServer server = StartServer(out int port);
            try
            {
                ISocketImplementation socket = Create(kind);
                socket.DestinationIp = host;
                socket.DestinationPort = port;
                XmlDocument answer = new XmlDocument();
                // A getwaiterlist telegram for device 1235; code, text and command come back
                // through out parameters.
                bool sent = socket.SendReceiveTelegramm(global::TCoreLib.TelegrammBuilder.BuildSimpleCommand(1235, "getwaiterlist"), ref answer, out int code, out string text, out string command);
                Assert.True(sent, text);
                Assert.Equal(0, code);
                Assert.Equal("getwaiterlist", command);
                // Waiter 1 of the copied list is Anna, so the answer was parsed as XML.
                Assert.Equal("Anna", answer.SelectSingleNode("//waiter[@id='1']/@name").Value);
                // Only the HTTP bridge sends an HTTP request, to /universalposbridge; the other
                // classes leave HttpPaths empty.
                Assert.Equal(kind == "HttpBridge" ? new[] { "/universalposbridge" } : new string[0], server.HttpPaths);
            }
            finally
            {
                server.Stop();
            }
        }

        [Theory]
        [InlineData("Old", -4)]
        [InlineData("New", -2)]
        [InlineData("Raw", -4)]
        [InlineData("HttpBridge", -2)]
        public void AnUnreachablePeerGivesTheClassesErrorCode(string kind, int expected)
        {
            // A listener started and stopped at once yields a port nobody listens on, so the
            // connect fails.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            ISocketImplementation socket = Create(kind);
            socket.DestinationIp = "127.0.0.1";
            socket.DestinationPort = port;
            XmlDocument answer = new XmlDocument();
            Assert.False(socket.SendReceiveTelegramm(global::TCoreLib.TelegrammBuilder.BuildSimpleCommand(1235, "getwaiterlist"), ref answer, out int code, out string text, out string command));
            // The classes differ in code: -4 for Old and Raw, -2 for New and HttpBridge; the
            // command stays empty in each.
            Assert.Equal(expected, code);
            Assert.Equal("", command);
        }

        // A server that takes the request and never answers: the default timeout (5 seconds) ends the exchange.
        [Theory]
        [InlineData("Old")]
        [InlineData("Raw")]
        [InlineData("IPV6Async")]
        public void ASilentServerEndsTheExchangeAfterTheDefaultTimeout(string kind)
        {
            // The listener never accepts, so the request goes into the socket's backlog and no
            // answer ever comes.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                ISocketImplementation socket = Create(kind);
                socket.DestinationIp = "127.0.0.1";
                socket.DestinationPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                // Run in a task so that a hang fails the 30-second wait, well above the 5-second
                // timeout, instead of blocking the test.
                var exchange = Task.Run(() =>
                {
                    XmlDocument answer = new XmlDocument();
                    return socket.SendReceiveTelegramm(global::TCoreLib.TelegrammBuilder.BuildSimpleCommand(1235, "getwaiterlist"), ref answer, out int code, out string text, out string command);
                });
                Assert.True(exchange.Wait(TimeSpan.FromSeconds(30)));
                Assert.False(exchange.Result);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
