/*
 * Runs the app's device paths through the host's simulated hardware. It covers a settings QR code
 * scanned from the settings screen, an EAN ordered into an open table, and card data through the
 * scanner and the magnetic reader. It also covers NFC tag ids, battery, network and vibration
 * state, and a receipt printed on the Bluetooth printer picked on the printer screen. Most tests
 * start their own AppHost and poll engine state with Until; OpenTable leads to the order screen
 * for table 5.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Android.Bluetooth;
using GalvoniaSdk;
using OsIndependentGuiLib;
using TCoreLib;
using UniversalPosWrapper;
using Xunit;

namespace OrderClient.Tests.Devices
{
    // The device jobs as the launcher plays them: codes, cards and tags reach the app's readers, print jobs its printer.
    public class DeviceJobTests
    {
        /// <summary>
        /// Other test classes also use this to see what a slot wrote into the line edit.
        /// </summary>
        internal static string LineEdit(AppHost app)
        {
            return app.Engine.GuiVariables.GetValue(GuiStringCollectionClass.LineEditString);
        }

        /// <summary>
        /// Starts the till through its slot function, then sets waiter 1 and opens table 5 directly
        /// on the POS system.
        /// </summary>
        static void OpenTable(AppHost app)
        {
            app.Engine.SlotEngine.ExecuteFunction("internalstartkasse");
            app.Engine.GetPosSystem().SetWaiter(1);
            app.Engine.GetPosSystem().OpenTable(5, 1);
        }

        /// <summary>
        /// The second code breaks off before its closing tag, so nothing is saved and the file must
        /// still begin as before. The first code is saved as ip, port, device id and printer joined
        /// with §.
        /// </summary>
        [Theory]
        [InlineData("<setting deviceid=\"7\" ip=\"127.0.0.1\" port=\"4711\" bluetoothprinter=\"BT-1\"/>", "127.0.0.1§4711§7§BT-1")]
        [InlineData("<setting deviceid=\"7\" ip=\"127.0.0.1\"", null)]
        public void ScannedSettingsCodeIsSaved(string code, string savedSettings)
        {
            using var app = new AppHost();
            string file = TLog.BuildFileName("orderclient_settings.txt", AppSettingsClass.ApplicationName, TFile.PossibleFileType.Settings);
            string before = File.ReadAllText(file);
            app.Engine.IgnoreScreenOpenDelay = 0;
            app.Host.Click("Main_Settings_Btn");
            Assert.True(app.Host.Click("Main_QR_Settings_Btn"));
            Assert.True(app.Host.Scan(code));
            // The scanner's context falls back to Undefined once the code has been handled, so the
            // file is checked only after that.
            app.Until(() => app.Engine.GlobScanner.CurrentContext == OsIndependentScanner.PossibleScanningContext.Undefined, 5);
            Assert.StartsWith(savedSettings ?? before, File.ReadAllText(file));
        }

        // Nothing in the app sets the EAN context yet (no slot does): the test opens the scanner as that slot would.
        [Fact]
        public void ScannedEanIsOrderedOnTheOrderScreen()
        {
            using var app = new AppHost();
            OpenTable(app);
            app.Engine.GlobScanner.CurrentContext = OsIndependentScanner.PossibleScanningContext.EanPlu;
            // DoScan opens a read; Host.Scan delivers a code only while a read is pending and
            // returns false otherwise.
            app.Engine.GlobScanner.DoScan("");
            Assert.True(app.Host.Scan("4000000000013"));
            // The item must be on screen and also be the first row after the TableList header.
            app.Until(() => app.Screen.Contains("Cola 0.3", StringComparison.Ordinal) && app.Host.Screen().SkipWhile(line => !line.Contains("list TableList")).Skip(1).First().Contains("Cola 0.3"), 5);
        }

        // The scanner is opened in the card context as a slot would (none does yet).
        [Fact]
        public void CardScannedInItsContextRunsItsMsrDefinition()
        {
            using var app = new AppHost();
            // With no start or end sequence, the whole of track 1 (here the scanned 4711) reaches
            // the slot as MSRDATA.
            app.Engine.MsrDefinitionEntryCache.SetItem("cardcode", new MsrDefinitionEntry { Name = "cardcode", UseTrack = 1, SlotFunction = "onsetlineedit@MSRDATA" });
            app.Engine.GlobScanner.CurrentContext = OsIndependentScanner.PossibleScanningContext.OnScanMsr;
            app.Engine.GlobScanner.CurrentContextParameter = "cardcode";
            app.Engine.GlobScanner.DoScan("");
            Assert.True(app.Host.Scan("4711"));
            app.Until(() => LineEdit(app) == "4711", 5);
        }

        // The MSR definition and the reading are set as a theme's slot would (no slot of the app starts the reader yet).
        [Fact]
        public void SwipedCardRunsItsMsrDefinition()
        {
            using var app = new AppHost();
            // Track 2 is cut at the "=" end sequence, so 4711=2512 gives the slot 4711.
            app.Engine.MsrDefinitionEntryCache.SetItem("waitercard", new MsrDefinitionEntry { Name = "waitercard", UseTrack = 2, EndSequence = "=", SlotFunction = "onsetlineedit@MSRDATA" });
            app.Engine.GlobMsrReader.SlotToExecuteWithMsrData = "waitercard";
            Assert.True(app.Engine.GlobMsrReader.MsrAvailable());
            // Before StartReadMsrCard the reader refuses any swipe.
            Assert.False(app.Host.Swipe("B4711^CHEF", "4711=2512", ""));

            app.Engine.GlobMsrReader.StartReadMsrCard();
            // LED 1 is green while a read is pending and off (0) once a card has been taken.
            Assert.Equal(0x00FF00, Om7Terminal.LedColors[1]);
            Assert.True(app.Host.Swipe("B4711^CHEF", "4711=2512", ""));
            Assert.Equal("4711", LineEdit(app));
            Assert.Equal(0, Om7Terminal.LedColors[1]);
            // Each start takes one card, so a second swipe is refused.
            Assert.False(app.Host.Swipe("B5123^BEN", "5123=2512", ""));
        }

        /// <summary>
        /// UUID gives the id in upper case and uuid in lower case; REVERTID reverses its four
        /// bytes, so 04 A1 B2 C3 becomes C3B2A104.
        /// </summary>
        [Theory]
        [InlineData("onsetlineedit@UUID", "04A1B2C3")]
        [InlineData("onsetlineedit@uuid", "04a1b2c3")]
        [InlineData("onsetlineedit@REVERTID", "C3B2A104")]
        public void HeldTagRunsTheUuidSlotOnce(string slot, string lineEdit)
        {
            using var app = new AppHost();
            app.Engine.GuiVariables.SetLineEditIsKeyboard(true);
            app.Engine.GlobNfcReader.SlotToExecuteWithUUID = slot;
            app.Engine.GlobNfcReader.StartReadNfcCard();
            Assert.True(app.Host.Nfc("04A1B2C3"));
            Assert.Equal(lineEdit, LineEdit(app));
            // The second tag is accepted but leaves the first result in place: the slot runs once
            // per StartReadNfcCard.
            Assert.True(app.Host.Nfc("11223344"));
            Assert.Equal(lineEdit, LineEdit(app));
        }

        [Fact]
        public void BatteryNetworkVibrateAndAlertReachTheApp()
        {
            // Battery and connectivity are static values shared by all tests, so the finally block
            // puts them back to full, Unknown and Internet.
            Xamarin.Essentials.Battery.ChargeLevel = 0.42;
            Xamarin.Essentials.Battery.State = Xamarin.Essentials.BatteryState.Charging;
            using var app = new AppHost();
            var vibrator = (Android.OS.Vibrator)app.Host.Activity.GetSystemService(Android.Content.Context.VibratorService);
            long vibrated = vibrator.VibratedMilliseconds;
            try
            {
                app.Until(() => app.Engine.GuiVariables.GetBatteryPercentage() == "42", 5);
                Assert.Equal("wird geladen", app.Engine.GuiVariables.GetBatteryState());
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.None;
                Assert.Equal("None", app.Engine.GuiVariables.GetConnectionState());
            }
            finally
            {
                Xamarin.Essentials.Connectivity.NetworkAccess = Xamarin.Essentials.NetworkAccess.Internet;
                Xamarin.Essentials.Battery.ChargeLevel = 1.0;
                Xamarin.Essentials.Battery.State = Xamarin.Essentials.BatteryState.Unknown;
            }
            Assert.Equal("Internet", app.Engine.GuiVariables.GetConnectionState());

            app.Engine.IgnoreScreenOpenDelay = 0;
            app.Host.Click("Main_Settings_Btn");
            // The click into settings vibrates 75 ms; AlertDevice then adds 500 ms, which arrives
            // asynchronously, hence the wait.
            Assert.Equal(vibrated + 75, vibrator.VibratedMilliseconds);
            app.Engine.AlertDevice();
            app.Until(() => vibrator.VibratedMilliseconds == vibrated + 75 + 500, 5);
        }

        [Fact]
        public void PayPrintsOnThePrinterChosenOnThePrinterScreen()
        {
            BluetoothDevice printer = Launcher.Host.Printer;
            // The printer outlives each AppHost, so only bytes after this mark belong to this
            // receipt.
            long printed = printer.Received.Length;
            using var app = new AppHost();
            Background.Steps.OpenPasswordSettings(app);
            app.Click("Setting_Bluetooth_Btn", "BT-PRINTER", "Printer_Zurueck_Btn");
            Assert.Contains("button Setting_Bluetooth_Btn2: BT-PRINTER", app.Screen);
            Assert.Equal("BT-Printer", app.Engine.GlobPrinter.DeviceName);

            OpenTable(app);
            app.Engine.GetPosSystem().OrderArticle(2, 1);
            app.Engine.GetPosSystem().PayTable(5, 1, "", "", new PaySettingsClass());
            app.Until(() => printer.Received.Length > printed, 5);
            string receipt = Encoding.GetEncoding(437).GetString(printer.Received.ToArray(), (int)printed, (int)(printer.Received.Length - printed));
            Assert.Contains("2 x Cola 0.3", receipt);
            Assert.Contains("Total", receipt);
        }

        // A "<" without a closing ">" is printed as it stands.
        [Fact]
        public void LineWithAnOpenTagIsPrintedAsText()
        {
            var bytes = new System.Collections.Generic.List<byte>();
            // The 5 s limit turns a hang in the sequence replacement into a failure instead of a
            // blocked run.
            Assert.True(System.Threading.Tasks.Task.Run(() => TDeviceLib.PrinterHelper.ZeileReplaceSequences("Kids <12", ref bytes, new TDeviceLib.PrinterSequencesClass(), Encoding.ASCII)).Wait(5000));
            Assert.Equal("Kids <12\r\n", Encoding.ASCII.GetString(bytes.ToArray()));
        }
    }
}
