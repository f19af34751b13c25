// What the background tests do through the app: touch a shown button once the screen takes touches, wait for a
// state, open the settings behind the master password, and change the POS stand-in's data before the app asks for it.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace OrderClient.Tests.Background
{
    static class Steps
    {
        public static void Click(AppHost app, string name)
        {
            Until(app.Engine.ScreenLongEnoughOpenToTouch);
            Assert.True(app.Host.Click(name), name + " is not shown:\n" + app.Screen);
        }

        public static void Until(Func<bool> condition, int seconds = 10)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                Thread.Sleep(50);
            }
        }

        public static void OpenPasswordSettings(AppHost app)
        {
            Click(app, "Main_Settings_Btn");
            Until(app.Engine.ScreenLongEnoughOpenToTouch);
            app.Host.Type(app.Engine.AppSettings.MasterPasswort.ToString());
            Click(app, "Setting_Password_Lbl");
        }

        public static void Edit(AppHost app, string file, string oldText, string newText)
        {
            string path = Path.Combine(app.Server.DataFolder, file);
            string text = File.ReadAllText(path);
            Assert.Contains(oldText, text);
            File.WriteAllText(path, text.Replace(oldText, newText));
        }
    }
}
