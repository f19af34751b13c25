// The till's steps through the app as a user takes them: start the till (its terminal waiter, Ben, logs in with his
// password), open a table by number, order through the scanner, and read the shown screen.
using System;
using System.Linq;
using OsIndependentGuiLib;
using Xunit;

namespace OrderClient.Tests.Till
{
    static class Till
    {
        public static string Screen(AppHost app) => app.Engine.GuiVariables.GetCurrentStateValue("Screen");

        // Keys of a pad ("AskNumber", "SelectTable" ...), then its OK.
        public static void Enter(AppHost app, string pad, string keys)
        {
            app.Click(keys.Select(key => pad + "_" + (key == '.' ? "Point" : key.ToString().ToUpperInvariant()) + "_Btn").Append(pad + "_Ok_Btn").ToArray());
        }

        public static void Start(AppHost app, string password = "1234", string screen = "OpenTable")
        {
            app.Until(app.Engine.ScreenLongEnoughOpenToTouch);
            app.Click("Main_KasseStarten_Btn");
            app.Until(() => Screen(app) == "AskNumber");
            Enter(app, "AskNumber", password);
            app.Until(() => Screen(app) == screen);
        }

        public static void OpenTable(AppHost app, string number)
        {
            Enter(app, "SelectTable", number);
            app.Until(() => Screen(app) == "Order");
        }

        // The nothing-set EAN context is set as a slot would; the device's camera scanner reads the code.
        public static void Scan(AppHost app, string code)
        {
            app.Engine.GlobScanner.CurrentContext = OsIndependentScanner.PossibleScanningContext.EanPlu;
            app.Engine.GlobScanner.DoScan("");
            Assert.True(app.Host.Scan(code));
        }

        public static string Amount(AppHost app) => app.Host.Screen().Single(line => line.Contains("Order_Amount_Lbl")).Split(": ")[1];
    }
}
