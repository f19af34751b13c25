// Starts the app the way the launcher does, in a fresh HOME, with its settings pointing at the POS server
// stand-in on a free loopback port. The app's engine is global, so tests that start it do not run in parallel.
using System;
using System.IO;
using Launcher;
using OsIndependentGuiLib;
using PosStandIn;
using TCoreLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OrderClient.Tests
{
    public sealed class AppHost : IDisposable
    {
        public readonly Host Host = new Host();
        public readonly PosServer Server;
        public readonly string Home = Path.Combine(Path.GetTempPath(), "orderclient-" + Guid.NewGuid().ToString("N"));
        public readonly int Port;

        // settings: the rest of orderclient_settings.txt after "ip§port", e.g. "§1235"; null writes no settings file.
        public AppHost(string settings = "§1235", bool start = true)
        {
            // The app's folder is SpecialFolder.Personal, on Unix $HOME/Documents; without it .NET answers "" (the working folder).
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", Home);
            string data = Path.Combine(Home, "posdata");
            CopyFolder(Path.Combine(AppContext.BaseDirectory, "posdata"), data);
            Server = new PosServer(data);
            Port = Server.Start(0);
            if (settings != null)
            {
                string file = TLog.BuildFileName("orderclient_settings.txt", AppSettingsClass.ApplicationName, TFile.PossibleFileType.Settings);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "127.0.0.1§" + Port + settings);
            }
            if (start) Host.Start();
        }

        public OsIndependentMainEngine Engine => OsIndependentMainEngine.GlobEngine;

        public string Screen => string.Join("\n", Host.Screen());

        // Touches each shown button (or list row) in turn; one not shown fails the test.
        public void Click(params string[] names)
        {
            foreach (string name in names) Assert.True(Host.Click(name), name + " is not shown:\n" + Screen);
        }

        // Clicks that run in tasks (start of the till, theme pick) end later: waits (bounded) until the condition holds.
        public void Until(Func<bool> condition, int seconds = 10)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds) Assert.Fail("timed out waiting; screen:\n" + Screen);
                System.Threading.Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            try { Host.Stop(); } catch (Exception) { }
            Server.Stop();
        }

        static void CopyFolder(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
