// The client library's calls that no slot of the app reaches, made on the app's own PossystemWrapperClass after the
// till started, against the POS server stand-in.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UniversalPosWrapper;
using Xunit;
using static OrderClient.Tests.Till.Till;

namespace OrderClient.Tests.Till
{
    /// <summary>
    /// Each test builds its own AppHost and disposes it when done, so a paid table or a stopped
    /// server is not shared between tests.
    /// </summary>
    public class LibraryTests
    {
        // Two Cola ordered by plu on table 7 and paid cash.
        static PossystemWrapperClass PayTable(AppHost app)
        {
            Start(app);
            OpenTable(app, "7");
            PossystemWrapperClass pos = app.Engine.GetPosSystem();
            pos.OrderArticle(2, 1);
            pos.PayTable(7, 1, "", "", new PaySettingsClass { PayformId = 1 });
            return pos;
        }

        /// <summary>
        /// Joins the engine's report lines with newlines so a whole report can be searched with
        /// Contains.
        /// </summary>
        static string ReportText(AppHost app) => string.Join("\n", app.Engine.ReportTextList.Select(line => line.GetDisplayString()));

        [Fact]
        public void PayTableArchivesTheTableAndPrintsTheBillWhichPrintsAgainLater()
        {
            using var app = new AppHost();
            var printed = new List<string>();
            // The handler is attached before paying so the bill printed during payment is captured
            // as the first job.
            app.Engine.GetPosSystem().PrintJob += lines => printed.Add(string.Join("\n", lines));
            PossystemWrapperClass pos = PayTable(app);
            Assert.Empty(pos.TischInhalt.GetEntryList());
            // 7.00 is two Cola at 3.50, the price TillTests shows for one.
            Assert.Equal("7.00", app.Engine.GuiVariables.GetValue("lastpayamount"));
            Assert.Contains("2 x Cola 0.3", Assert.Single(printed));
            pos.SubSequentInvoicePrint(1);
            // The reprint arrives as the second print job and begins with Copy before the bill
            // number.
            Assert.StartsWith("Copy\nBill 1", printed[1]);
        }

        [Fact]
        public void ReportsSumThePaidTables()
        {
            using var app = new AppHost();
            PossystemWrapperClass pos = PayTable(app);
            pos.GetWalkReport(1, 1, "", "", 0, 0, true, false);
            // Paying table 7 gives the walk report one paid table and its articles.
            Assert.Contains("Paid tables: 1", ReportText(app));
            Assert.Contains("2 x Cola 0.3", ReportText(app));
            pos.GetBatchReport(1);
            // ReportTextList is read again after the batch report and must now begin with Day
            // closing.
            Assert.StartsWith("Day closing", ReportText(app));
        }

        [Fact]
        public void CloseAllTablesReturnsToTheTableScreen()
        {
            using var app = new AppHost();
            Start(app);
            OpenTable(app, "7");
            // The close is called while table 7 is open, and the engine returns to the OpenTable
            // screen without any click.
            app.Engine.GetPosSystem().CloseAllTables();
            Assert.Equal("OpenTable", Screen(app));
        }

        // A server answering with two results: the client reports it as a program error.
        [Fact]
        public void ASecondResultIsAProgramError()
        {
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint for
            // the client.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                using TcpClient peer = listener.AcceptTcpClient();
                // The thread waits for the first byte of the request before answering, without
                // parsing it.
                peer.GetStream().ReadByte();
                string result = "<result code=\"0\" text=\"ok\" command=\"resumedevice\" />";
                byte[] answer = Encoding.ASCII.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\" ?><fortythreedataexchange><universalpos deviceid=\"1235\">"
                    + result + result + "</universalpos></fortythreedataexchange>\n");
                peer.GetStream().Write(answer, 0, answer.Length);
                Thread.Sleep(1000);
            }) { IsBackground = true }.Start();
            var pos = new PossystemWrapperClass("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, 1235, false);
            var errors = new List<string>();
            // ResumeDevice reports through the ProgramError event; joining code and text lets the
            // assertion match the -2 and message that EvalueResultTag produces for two results.
            pos.ProgramError += (code, text) => errors.Add(code + " " + text);
            pos.ResumeDevice();
            // Stopping the listener releases the port, and the peer thread ends on its own after
            // its pause.
            listener.Stop();
            Assert.Equal(new[] { "-2 More than one Result: 2" }, errors);
        }
    }
}
