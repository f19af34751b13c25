using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using TCoreLib;
using Xunit;

namespace OrderClient.Tests.Background
{
    public class LogTests
    {
        static string LogFile(AppHost app, string name)
        {
            // Logs and the settings file share Documents/OrderClient under the test's HOME.
            return Path.Combine(app.Home, "Documents", "OrderClient", name);
        }

        [Fact]
        public void SaveLogFilesButtonUploadsTheLogsToThePosServer()
        {
            using var app = new AppHost();
            File.WriteAllText(LogFile(app, "log_2026_01_01.txt"), "first day äöü\n");
            app.Click("Main_Settings_Btn");
            app.Click("Setting_SaveLogFiles_Btn");
            // The uploaded name gets device 1235 after "log_": log_2026_01_01.txt becomes
            // log_1235_2026_01_01.txt; bytes are compared so the umlauts also check the encoding.
            Assert.Equal(File.ReadAllBytes(LogFile(app, "log_2026_01_01.txt")), File.ReadAllBytes(Path.Combine(app.Server.DataFolder, "var", "log", "log_1235_2026_01_01.txt")));
        }

        [Fact]
        public void SavingAgainSendsOnlyLogsWhoseSizeTheServerDoesNotHave()
        {
            using var app = new AppHost();
            string uploaded = Path.Combine(app.Server.DataFolder, "var", "log", "log_1235_2026_01_01.txt");
            File.WriteAllText(LogFile(app, "log_2026_01_01.txt"), "first day\n");
            app.Engine.SlotEngine.ExecuteFunction("internalsavealllogs");
            // "FIRST DAY\n" has the same 10 bytes as the local log, so the next save leaves it;
            // after "more\n" the local size is 15 and the file is sent again.
            File.WriteAllText(uploaded, "FIRST DAY\n");
            app.Engine.SlotEngine.ExecuteFunction("internalsavealllogs");
            Assert.Equal("FIRST DAY\n", File.ReadAllText(uploaded));
            File.AppendAllText(LogFile(app, "log_2026_01_01.txt"), "more\n");
            app.Engine.SlotEngine.ExecuteFunction("internalsavealllogs");
            Assert.Equal("first day\nmore\n", File.ReadAllText(uploaded));
        }

        [Fact]
        public void DeleteLogFilesButtonRemovesOnlyTheLogs()
        {
            using var app = new AppHost();
            File.WriteAllText(LogFile(app, "log_2026_01_01.txt"), "first day\n");
            Steps.OpenPasswordSettings(app);
            app.Click("Setting_ToLogFileSubScreen");
            app.Click("Setting_DeleteLogFiles_Btn");
            Assert.False(File.Exists(LogFile(app, "log_2026_01_01.txt")));
            Assert.True(File.Exists(LogFile(app, "orderclient_settings.txt")));
            // Deleting the logs leaves logging enabled.
            Assert.False(TLog.LogsDisabled);
        }

        [Fact]
        public void LogLinesGoOverUdpToTheServerAddress()
        {
            // Bound before the app starts so its first lines are not missed; the 10-second timeout
            // makes Receive throw rather than hang.
            using var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 10043));
            udp.Client.ReceiveTimeout = 10000;
            using var app = new AppHost("§4711");
            IPEndPoint sender = null;
            string line;
            do
            {
                line = Encoding.UTF8.GetString(udp.Receive(ref sender));
            }
            while (!line.StartsWith("MatrixNeo###4711###"));
            Assert.Matches("^MatrixNeo###4711###(Info|Error)###", line);
        }
    }
}
