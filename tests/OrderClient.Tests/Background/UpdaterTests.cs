using System.IO;
using Android.Content;
using OrderClient_New;
using Xunit;

namespace OrderClient.Tests.Background
{
    public class UpdaterTests
    {
        // The update looks only at the device's download folder.
        const string Apk = "/storage/emulated/0/download/matrixNEO.matrixNEO.apk";

        [Fact]
        public void UpdateAppButtonHandsTheDownloadedFileToTheInstaller()
        {
            bool storageCreated = !Directory.Exists("/storage");
            Directory.CreateDirectory(Path.GetDirectoryName(Apk));
            File.WriteAllText(Apk, "apk");
            try
            {
                using var app = new AppHost();
                Steps.OpenPasswordSettings(app);
                int started = Context.StartedActivities.Count;
                app.Click("Setting_UpdateApp_Btn");
                Assert.Equal(started + 1, Context.StartedActivities.Count);
                Intent installer = Context.StartedActivities[started];
                Assert.Equal(Intent.ActionView, installer.Action);
                Assert.Equal("file://" + Apk, installer.Data.ToString());
                Assert.Equal("application/vnd.android.package-archive", installer.Type);
            }
            finally
            {
                File.Delete(Apk);
                if (storageCreated) Directory.Delete("/storage", true);
            }
        }

        [Fact]
        public void UpdateWithoutTheDownloadedFileSaysSo()
        {
            Assert.False(Android_Updater.Update("matrixneo.apk", out string result));
            Assert.Equal("Could not find File:" + Apk, result);
        }
    }
}
