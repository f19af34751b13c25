// What the background tests do through the app: touch a shown button, start the order mode and wait until its
// background start is over, open the settings behind the master password, and change the POS stand-in's data before
// the app asks for it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Views;
using OrderClient_New;
using OsIndependentGuiLib;
using Xunit;

namespace OrderClient.Tests.Background
{
    static class Steps
    {
        // On Android 8 and later Main_KasseStarten_Btn starts the order mode in the background; its click is over
        // when the button's semaphore is free again. Until then the views change on that thread.
        public static void StartOrderMode(AppHost app)
        {
            OsIndependentButton button = Views((ViewGroup)app.Host.Activity.Window.DecorView).OfType<Android_ButtonBase>().Where(view => view.IsShown)
                .Select(view => (OsIndependentButton)typeof(Android_ButtonBase).GetField("ParentButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view))
                .First(parent => parent.Name == "Main_KasseStarten_Btn");
            var running = (SemaphoreSlim)typeof(OsIndependentButton).GetField("semaphore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button);
            app.Click("Main_KasseStarten_Btn");
            Assert.True(running.Wait(20000));
            running.Release();
        }

        public static IEnumerable<View> Views(ViewGroup group)
        {
            for (int i = 0; i < group.ChildCount; i++)
            {
                View view = group.GetChildAt(i);
                yield return view;
                if (view is ViewGroup inner)
                {
                    foreach (View child in Views(inner)) yield return child;
                }
            }
        }

        public static void OpenPasswordSettings(AppHost app)
        {
            app.Click("Main_Settings_Btn");
            app.Until(app.Engine.ScreenLongEnoughOpenToTouch);
            app.Host.Type(app.Engine.AppSettings.MasterPasswort.ToString());
            app.Click("Setting_Password_Lbl");
        }

        public static void Edit(AppHost app, string file, string pattern, string replacement)
        {
            string path = Path.Combine(app.Server.DataFolder, file);
            string text = File.ReadAllText(path);
            Assert.Matches(new Regex(pattern, RegexOptions.Singleline), text);
            File.WriteAllText(path, Regex.Replace(text, pattern, replacement, RegexOptions.Singleline));
        }

        // The terminal section of the configuration: the fixed waiter, if any.
        public const string Terminal = "<terminal( />|>.*?</terminal>)";
    }
}
