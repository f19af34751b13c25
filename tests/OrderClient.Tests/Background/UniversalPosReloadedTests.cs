/*
 * Checks that UpTransfer posts a list request to a UniversalPos REST address and returns the
 * answer, once with a peer that serves one request and once with nothing listening there.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UniversalPosReloaded;
using UniversalPosWrapper;
using Xunit;

namespace OrderClient.Tests.Background
{
    public class UniversalPosReloadedTests
    {
        // The peer (UniversalPos' REST API) plays its part here: it reads the MessagePack+LZ4 request and answers "sorted".
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void UpTransferCarriesTheListRequestAndItsAnswer(bool peerListens)
        {
            // A listener opened and closed at once gives a free port; without peerListens nothing
            // listens there.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string address = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            using var peer = new HttpListener();
            peer.Prefixes.Add(address);
            UpRequestTelegramm received = null;
            if (peerListens)
            {
                peer.Start();
                Task.Run(() =>
                {
                    // Serves a single request: the body is read as a string and decoded, and an OK
                    // answer with content "sorted" is written back.
                    HttpListenerContext context = peer.GetContext();
                    received = MessagePackHelper.StringToMessagePackObject<UpRequestTelegramm>(new StreamReader(context.Request.InputStream).ReadToEnd());
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(MessagePackHelper.MessagePackObjectToString(UpAnswerBuilder.BuildOkAnswer("sorted"))));
                    context.Response.Close();
                });
            }

            // The request goes to the universalpos path under the address; the peer's prefix on
            // the root also covers that path.
            var transfer = new UpTransfer { ZielUrL = address + "universalpos" };
            UpRequestTelegramm request = new UpRequestBuilder().BuildGetStammdatumTelegramm<PosDataSortingClass>(1235);
            Assert.Equal(peerListens, transfer.SendReceive(request, out UpAnswerTelegramm answer));
            // On failure the answer is still returned, with empty content.
            Assert.Equal(peerListens ? "sorted" : "", answer.Content);
            if (peerListens)
            {
                // The request for PosDataSortingClass becomes getlistcommand with listtype
                // getposdatasortings, plus a serialized dummy object whose GetListCommand is the
                // same.
                Assert.Equal("getlistcommand", received.Command);
                Assert.Equal(1235, received.DeviceId);
                Assert.Equal("getposdatasortings", received.GetParameter("listtype", ""));
                Assert.Equal("getposdatasortings", MessagePackHelper.StringToMessagePackObject<PosDataSortingClass>(received.GetParameter("dummyobject", "")).StringConstansts.GetListCommand);
            }
        }
    }
}
