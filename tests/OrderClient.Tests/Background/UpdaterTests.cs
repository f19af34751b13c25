/*
 * Checks the in-app update path: with a file at the local path the updater computes, the settings
 * screen's update button starts one activity that views that file as an Android package. Without
 * the file, Update returns false and its result names the missing path.
 */
using System.IO;
using Android.Content;
using OrderClient_New;
using Xunit;

namespace OrderClient.Tests.Background
{
    public class UpdaterTests
    {
        // The update looks in the download folder under the application's root directory.
        [Fact]
        public void UpdateAppButtonHandsTheDownloadedFileToTheInstaller()
        {
            using var app = new AppHost();
            string apk = Android_Updater.CalcLocalFileName("matrixneo.apk");
            Directory.CreateDirectory(Path.GetDirectoryName(apk));
            File.WriteAllText(apk, "apk");
            Steps.OpenPasswordSettings(app);
            // The count before the click marks where the installer intent will land, so exactly
            // one new activity must follow.
            int started = Context.StartedActivities.Count;
            app.Click("Setting_UpdateApp_Btn");
            Assert.Equal(started + 1, Context.StartedActivities.Count);
            Intent installer = Context.StartedActivities[started];
            Assert.Equal(Intent.ActionView, installer.Action);
            Assert.Equal("file://" + apk, installer.Data.ToString());
            Assert.Equal("application/vnd.android.package-archive", installer.Type);
        }

        [Fact]
        public void UpdateWithoutTheDownloadedFileSaysSo()
        {
            Assert.False(Android_Updater.Update("matrixneo.apk", out string result));
            Assert.Equal("Could not find File:" + Android_Updater.CalcLocalFileName("matrixneo.apk"), result);
        }
    }
}
