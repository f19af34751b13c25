/*
 * Drives the app's start and settings screens through AppHost by touching buttons and typing keys,
 * then checks the GUI state variables, the shown screen and the settings file the app writes.
 * Enter waits until the current screen takes input, types the text and touches the button that
 * confirms it, so each entry follows the previous screen change. Tests that must change the
 * settings file or the server's data before the app reads them build AppHost with start: false and
 * start the Host themselves.
 */
using System;
using System.IO;
using OsIndependentGuiLib;
using TCoreLib;
using Xunit;

namespace OrderClient.Tests.App
{
    public class StartTests
    {
        static string SettingsFile => TLog.BuildFileName("orderclient_settings.txt", AppSettingsClass.ApplicationName, TFile.PossibleFileType.Settings);

        /// <summary>
        /// Reads the current state of a GUI category such as "Screen" or "SettingSubScreen".
        /// </summary>
        static string State(AppHost app, string category) => app.Engine.GuiVariables.GetCurrentStateValue(category);

        // Typed keys are dropped while a screen is just open, as touches are.
        static void Enter(AppHost app, string text, string button)
        {
            // AppHost.Until polls every 50 ms and fails the test after 10 seconds if the screen
            // never gets ready.
            app.Until(app.Engine.ScreenLongEnoughOpenToTouch);
            app.Host.Type(text);
            app.Click(button);
        }

        [Fact]
        public void StartScreenShowsItsButtons()
        {
            using var app = new AppHost();
            Assert.Contains("button Main_KasseStarten_Btn", app.Screen);
            Assert.Contains("button Main_Settings_Btn", app.Screen);
        }

        [Fact]
        public void SettingsAreSavedAndReadAtTheNextStart()
        {
            // Without the start, the file written next replaces AppHost's before the app first
            // reads it.
            using var app = new AppHost(start: false);
            File.WriteAllText(SettingsFile, "localhost§1§1235");
            app.Host.Start();
            app.Click("Main_Settings_Btn");
            // This file has no password field, and typing 0 is what opens the password page, as
            // the next assertion checks.
            Enter(app, "0", "Setting_Password_Lbl");
            Assert.Equal("WithPassword", State(app, "SettingSubScreen"));
            Enter(app, "127.0.0.1", "Setting_ServerIp_Lbl");
            Enter(app, app.Port.ToString(), "Setting_ServerPort_Lbl");
            Enter(app, "4711", "Setting_Device_Lbl");
            // Each touch toggles its setting; the saved line below holds the results True, False,
            // False.
            app.Click("Setting_BridgeMode_Lbl", "Setting_UseNfc_Lbl", "Setting_CheckNetworkConnectivity_Lbl");
            Enter(app, "4321", "Setting_SetPassword_Lbl");
            // No button of the app opens the position and size page; its slot does.
            app.Engine.SlotEngine.ExecuteFunction("onactivatestate@SettingSubScreen.Size");
            Enter(app, "10", "Setting_PosX_Btn");
            Enter(app, "20", "Setting_PosY_Btn");
            Enter(app, "800", "Setting_PosWidth_Btn");
            Enter(app, "600", "Setting_PosHeight_Btn");
            // Two backs leave the size page and the settings; Hauptmenu_Btn_us switches the
            // language, saved as ger and shown as Hauptmenu_Btn_ger after the restart.
            app.Click("Setting_Zurueck_Btn", "Setting_Zurueck_Btn", "Hauptmenu_Btn_us");
            // Field order as traced here: ip, port, device 4711, an empty field, x 10, y 20, width
            // 800, height 600, password 4321, language, then the bridge, NFC and connectivity
            // switches.
            Assert.Equal("127.0.0.1§" + app.Port + "§4711§§10§20§800§600§4321§ger§True§False§False", File.ReadAllText(SettingsFile));

            app.Host.Stop();
            // Restarting makes the app read the file written above.
            app.Host.Start();
            Assert.Contains("button Hauptmenu_Btn_ger", app.Screen);
            AppSettingsClass settings = app.Engine.AppSettings;
            Assert.Equal(("127.0.0.1", app.Port, 4711, 4321, true, false, false, 800), (settings.ServerIp, settings.ServerPort, settings.DeviceId, settings.MasterPasswort, settings.BridgeMode, settings.UseNfc, settings.CheckNetworkConnectivity, settings.PosWidth));
        }

        [Theory]
        [InlineData("4321", "WithPassword")]
        [InlineData("1111", "Normal")]
        public void OnlyTheMasterPasswordOpensTheSettings(string typed, string subScreen)
        {
            using var app = new AppHost("§1235§§0§0§0§0§4321");
            app.Click("Main_Settings_Btn");
            Enter(app, typed, "Setting_Password_Lbl");
            Assert.Equal(subScreen, State(app, "SettingSubScreen"));
        }

        // An entry confirmed with nothing typed is taken as 0.
        [Fact]
        public void AnEmptyDeviceIdIsSavedAsZero()
        {
            using var app = new AppHost();
            app.Click("Main_Settings_Btn");
            Enter(app, "0", "Setting_Password_Lbl");
            app.Click("Setting_Device_Lbl");
            // AppHost wrote device 1235, so a third field of 0 shows the confirm with nothing
            // typed rewrote the file at once.
            Assert.StartsWith("127.0.0.1§" + app.Port + "§0§", File.ReadAllText(SettingsFile));
        }

        [Fact]
        public void AnErrorIsShownAndCleared()
        {
            using var app = new AppHost();
            app.Engine.SlotEngine.ExecuteFunction("onshowerror@5.Paper out");
            Assert.Equal("InternalErrorScreen", State(app, "Screen"));
            // The text after the parameter is shown upper-cased: "Paper out" appears as PAPER OUT.
            Assert.Contains("PAPER OUT", app.Screen);
            app.Click("Error_Zurueck_Btn");
            Assert.Equal("StartScreen", State(app, "Screen"));
            app.Engine.SlotEngine.ExecuteFunction("internalclearerror");
            Assert.Equal("", app.Engine.GuiVariables.GetValue("errortext"));
        }

        // The server's theme offers a choice of themes: the start of the till shows it.
        [Fact]
        public void ThePrinterAndThemeScreensOpenAndClose()
        {
            using var app = new AppHost(start: false);
            File.WriteAllText(Path.Combine(app.Server.DataFolder, "etc", "newtheme.xml"), "<themes><themeselection><themeentry id=\"1\" themename=\"default\" display=\"Default\" /></themeselection></themes>");
            app.Host.Start();
            app.Click("Main_Settings_Btn");
            Enter(app, "0", "Setting_Password_Lbl");
            app.Click("Setting_Bluetooth_Btn");
            Assert.Equal("PrinterScreen", State(app, "Screen"));
            app.Click("Printer_Zurueck_Btn");
            Assert.Equal("SettingsScreen", State(app, "Screen"));
            app.Click("Setting_Zurueck_Btn", "Main_KasseStarten_Btn");
            // The till starts in a task, so the theme screen is waited for rather than asserted at
            // once.
            app.Until(() => State(app, "Screen") == "SelectThemeScreen");
            Assert.Contains("row: Default", app.Screen);
            app.Click("SelectTheme_Zurueck_Btn");
            Assert.Equal("StartScreen", State(app, "Screen"));
        }

        // Exit ends the logging and aborts the app's thread; .NET has no Thread.Abort.
        [Fact]
        public void ExitEndsTheApp()
        {
            using var app = new AppHost();
            app.Click("Main_Settings_Btn");
            Enter(app, "0", "Setting_Password_Lbl");
            // Host.Click is called directly so the exception reaches Record.Exception instead of
            // failing inside AppHost.Click.
            Assert.IsType<PlatformNotSupportedException>(Record.Exception(() => app.Host.Click("Setting_ProgrammEnde_Btn")));
            Assert.True(app.Engine.SlotEngine.AppExitIsRunning);
        }
    }
}
