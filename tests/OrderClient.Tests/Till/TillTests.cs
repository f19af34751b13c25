using System.IO;
using System.Linq;
using Xunit;
using static OrderClient.Tests.Till.Till;

namespace OrderClient.Tests.Till
{
    public class TillTests
    {
        [Fact]
        public void StartingTheTillLogsInTheTerminalWaiterWithHisPassword()
        {
            using var app = new AppHost();
            Start(app);
            Assert.Contains("button OpenTable_Waiter_Lbl: Ben", app.Screen);
            Assert.Equal(2, app.Engine.GetPosSystem().ActualWaiter.Id);
            Assert.Equal(new[] { "getwaiterpassword code=0 password=1234" }, app.Server.CallbackAnswers);
        }

        // Translations are put into the theme's XML before it is read, so their text must not break it.
        [Fact]
        public void TheThemeShowsItsTranslations()
        {
            using var app = new AppHost(start: false);
            string theme = Path.Combine(app.Server.DataFolder, "etc", "newtheme.xml");
            File.WriteAllText(theme, File.ReadAllText(theme)
                .Replace("<themes>", "<themes><languages><language id=\"ger\"><textstring id=\"tables\" translation=\"Tables &amp; parties\" /></language></languages>")
                .Replace("Table number (table.party)", "tr(tables)"));
            app.Host.Start();
            Start(app);
            Assert.Contains("button SelectTable_Title_Lbl: Tables & parties", app.Screen);
        }

        [Fact]
        public void AWrongPasswordShowsTheServersError()
        {
            using var app = new AppHost();
            Start(app, "99", "Error");
            Assert.Contains("wrong password", app.Screen);
            Assert.Equal(0, app.Engine.GetPosSystem().ActualWaiter.Id);
        }

        [Fact]
        public void LogoffLogsTheWaiterOut()
        {
            using var app = new AppHost();
            Start(app);
            app.Click("OpenTable_Logoff_Btn");
            app.Until(() => Screen(app) == "SelectWaiter");
            Assert.Equal(0, app.Engine.GetPosSystem().ActualWaiter.Id);
        }

        // Table 5 from the room layout gets an order from the menu card; opened by number after a restart of the app it
        // shows it.
        [Fact]
        public void ATableOpensFromTheRoomLayoutOrByNumberAndShowsItsContent()
        {
            using var app = new AppHost();
            Start(app);
            app.Click("OpenTable_Rooms_Btn", "Restaurant", "5");
            app.Until(() => Screen(app) == "Order");
            app.Click("Cola 0.3");
            app.Host.Stop();
            app.Host.Start();
            Start(app);
            OpenTable(app, "5");
            Assert.Contains("button Order_Table_Lbl: Table 5/1", app.Screen);
            Assert.Contains("row: 1 x Cola 0.3\n3.50", app.Screen);
            Assert.Equal("3.50", Amount(app));
        }

        [Fact]
        public void ScannedArticlesAreOrderedAndOneIsVoided()
        {
            using var app = new AppHost();
            Start(app);
            OpenTable(app, "7");
            Scan(app, "4000000000013");
            app.Until(() => Amount(app) == "3.50");
            Scan(app, "4000000000105");
            app.Until(() => Amount(app) == "18.00");
            Assert.Contains("row: 1 x Schnitzel\n14.50", app.Screen);
            var cola = app.Engine.GetPosSystem().TischInhalt.GetEntryList().Single(entry => entry.Plu == 1);
            app.Engine.GetPosSystem().VoidTableEntry(0, cola.InternalId);
            Assert.Equal("14.50", Amount(app));
            Assert.DoesNotContain("row: 1 x Cola", app.Screen);
        }

        [Fact]
        public void AnUnknownCodeShowsTheServersError()
        {
            using var app = new AppHost();
            Start(app);
            OpenTable(app, "7");
            Scan(app, "4000000009999");
            app.Until(() => Screen(app) == "Error");
            Assert.Contains("unknown article 4000000009999", app.Screen);
            app.Click("Error_Zurueck_Btn");
            Assert.Equal("Order", Screen(app));
        }

        // Articles of the stand-in's menu card whose order the server asks about: the asking screen opens, the answer
        // (the screen's where a slot answers it, else the client's call) goes back and the article is ordered with it.
        [Fact]
        public void TheServersCallbacksOpenTheirScreensAndTheAnswerGoesBack()
        {
            using var app = new AppHost();
            Start(app);
            OpenTable(app, "7");
            app.Click("Tip");
            app.Until(() => Screen(app) == "AskNumber");
            Enter(app, "AskTip", "2.5");
            app.Click("Food", "Steak");
            app.Until(() => Screen(app) == "AskListItem");
            app.Click("medium");
            app.Until(() => Amount(app) == "27.40");
            Assert.Matches("row: 1 x Tip\n2.50\n *row: 1 x Steak\nmedium\n24.90", app.Screen);
            app.Click("Birthday cake");
            app.Until(() => Screen(app) == "AskYesNo");
            Assert.Contains("The cake takes 30 minutes. Order it?", app.Screen);
            // No slot answers yes to a question: the client's call does, and the screen closes as such a slot would close it.
            app.Engine.GetPosSystem().CallBackYesNoAnswer(true, "confirmarticleorder");
            app.Engine.SlotEngine.ExecuteFunction("onsubscreenclose");
            app.Click("Catering");
            app.Until(() => Screen(app) == "DrawArea");
            app.Engine.GetPosSystem().CallBackRequestSignatureAnswer(true, app.Engine.DrawAreaCache.GetDrawArea("SignatureArea").GetDrawAreaContent(), "requestbillsignature");
            Assert.Equal(new[] { "gettipamount code=0 amount=2.5", "requestselection code=0 id=2", "confirmarticleorder code=0" },
                app.Server.CallbackAnswers.Skip(1).Take(3));
            Assert.StartsWith("requestbillsignature code=0 data=89,50,4e,47", app.Server.CallbackAnswers[4]);
            Assert.Equal(new[] { 32, 30, 31, 33 }, app.Engine.GetPosSystem().TischInhalt.GetEntryList().Select(entry => entry.Plu));
        }

        // The cancel of each asking screen (list, yes/no question, signature) rejects the server's callback.
        [Fact]
        public void ARejectedCallbackReachesTheServerAndOrdersNothing()
        {
            using var app = new AppHost();
            Start(app);
            OpenTable(app, "7");
            app.Click("Food", "Steak");
            app.Until(() => Screen(app) == "AskListItem");
            app.Click("AskListItem_Cancel_Btn", "Birthday cake");
            app.Until(() => Screen(app) == "AskYesNo");
            app.Click("AskYesNo_No_Btn", "Catering");
            app.Until(() => Screen(app) == "DrawArea");
            app.Click("DrawArea_Cancel_Btn");
            Assert.Equal("Order", Screen(app));
            Assert.Equal(new[] { "requestselection code=3010 id=0", "confirmarticleorder code=3010", "requestbillsignature code=3010 data=" },
                app.Server.CallbackAnswers.Skip(1));
            Assert.Empty(app.Engine.GetPosSystem().TischInhalt.GetEntryList());
        }

        // Dora's password has letters: the server's question opens the text screen.
        [Fact]
        public void ALetterPasswordIsTypedOnTheTextScreen()
        {
            using var app = new AppHost(start: false);
            string configuration = Path.Combine(app.Server.DataFolder, "configuration.xml");
            File.WriteAllText(configuration, File.ReadAllText(configuration).Replace("key=\"waiter\" value=\"2\"", "key=\"waiter\" value=\"4\""));
            app.Host.Start();
            app.Until(app.Engine.ScreenLongEnoughOpenToTouch);
            app.Click("Main_KasseStarten_Btn");
            app.Until(() => Screen(app) == "AskText");
            Enter(app, "AskText", "dora");
            app.Until(() => Screen(app) == "OpenTable");
            Assert.Contains("button OpenTable_Waiter_Lbl: Dora", app.Screen);
        }

        // The server goes away while a table is open: the order shows the client's error; once the server is back the
        // next order goes through.
        [Fact]
        public void ADroppedConnectionShowsTheErrorAndTheNextOrderGoesThrough()
        {
            using var app = new AppHost();
            Start(app);
            OpenTable(app, "7");
            app.Server.Stop();
            app.Click("Cola 0.3");
            Assert.Equal("Error", Screen(app));
            app.Server.Start(app.Port);
            app.Click("Error_Zurueck_Btn", "Cola 0.3");
            Assert.Equal("3.50", Amount(app));
        }

        // The server cannot be reached when the till starts: the client shows its error; once the server is back the
        // till starts.
        [Fact]
        public void AnUnreachableServerShowsTheErrorAndTheTillStartsOnceItIsBack()
        {
            using var app = new AppHost();
            app.Server.Stop();
            app.Until(app.Engine.ScreenLongEnoughOpenToTouch);
            app.Click("Main_KasseStarten_Btn");
            app.Until(() => Screen(app) == "InternalErrorScreen");
            Assert.Contains("[-4]", app.Screen);
            app.Click("Error_Zurueck_Btn");
            app.Server.Start(app.Port);
            Start(app);
        }
    }
}
