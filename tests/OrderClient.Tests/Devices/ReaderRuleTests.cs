/*
 * Checks the rules under the device jobs directly, mostly without the UI: MSR definitions cutting
 * a card number from a track, the OM7 binding's LEDs and one barcode read per start, and
 * wallet-card reads and writes on a MIFARE tag. It also checks copying a wallet card, control
 * bytes for printer lines, and printing without a usable printer. WalletTag writes a tag block by
 * block; HoldToWalletReader passes it to the reader, and Read and SectionOf inspect the tag
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Nfc;
using Android.Nfc.Tech;
using BindingOm7SDK;
using Com.Fenvivia.Galvonia.Sdk.Barcode;
using GalvoniaSdk;
using Launcher;
using OrderClient_New;
using OsIndependentGuiLib;
using TDeviceLib;
using TWalletLib;
using Xunit;

namespace OrderClient.Tests.Devices
{
    // The rules and error paths the device jobs rest on: MSR definitions, the binding's calls, the wallet card, printing.
    public class ReaderRuleTests
    {
        /// <summary>
        /// WalletTag writes every block with this key A, and Read reads them back with it.
        /// </summary>
        static readonly byte[] TransportKey = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

        sealed class Listener : Java.Lang.Object, IBarcodeResultListener
        {
            public readonly List<BarcodeResultData> Results = new List<BarcodeResultData>();

            public void OnScanFailed()
            {
            }

            public void OnScanResult(BarcodeResultData p0)
            {
                Results.Add(p0);
            }
        }

        /// <summary>
        /// Track 2 cut at "=" and track 1 from "B" to "^" both give 4711. Start position 1 (counted
        /// from 0) with max length 2 gives 71, and fill length 6 filled left gives 004711. Track 3
        /// is empty, and track 0 yields nothing.
        /// </summary>
        [Theory]
        [InlineData(2, "", "=", -1, -1, 0, "4711")]
        [InlineData(1, "B", "^", -1, -1, 0, "4711")]
        [InlineData(2, "", "=", 1, 2, 0, "71")]
        [InlineData(2, "", "=", -1, -1, 6, "004711")]
        [InlineData(3, "", "", -1, -1, 0, "")]
        [InlineData(0, "", "", -1, -1, 0, "")]
        public void MsrDefinitionCutsTheCardNumberFromItsTrack(int track, string start, string end, int startPosition, int maxLength, int fillLength, string lineEdit)
        {
            using var app = new AppHost();
            app.Engine.GuiVariables.SetLineEditIsKeyboard(true);
            app.Engine.MsrDefinitionEntryCache.SetItem("card", new MsrDefinitionEntry { Name = "card", UseTrack = track, StartSequence = start, EndSequence = end,
                StartPosition = startPosition, MaxLength = maxLength, FillLen = fillLength, FillMode = "left", SlotFunction = "onsetlineedit@MSRDATA" });
            app.Engine.GlobMsrReader.SlotToExecuteWithMsrData = "card";
            app.Engine.GlobMsrReader.CallCardRead("B4711^CHEF", "4711=2512", "");
            Assert.Equal(lineEdit, DeviceJobTests.LineEdit(app));
        }

        [Fact]
        public void BindingCallsReachTheTerminalsLedsAndScanner()
        {
            Om7Terminal.Install("OM7", "OM7-0001", "OM7", 30, 4);
            Assert.True(Om7Feature.IsGalvonia7Device());
            Assert.Equal(4, Om7Feature.LedCount());
            Om7Feature.LedSetColor(2, 255, 0, 0);
            // The red, green and blue values are packed as 0xRRGGBB.
            Assert.Equal(0xFF0000, Om7Terminal.LedColors[2]);

            BarcodeScannerAdapter scanner = BarcodeScannerAdapter.DefaultAdapter;
            var listener = new Listener();
            Assert.True(scanner.StartReading(0, null, listener));
            Assert.True(scanner.IsScanning);
            Assert.True(new Host().Scan("4000000000013"));
            // The scanner stops after delivering one result; after CancelReading no code is taken
            // at all.
            Assert.Single(listener.Results);
            Assert.False(scanner.IsScanning);
            scanner.StartReading(0, null, listener);
            scanner.CancelReading(listener);
            Assert.False(new Host().Scan("4000000000013"));
        }

        // A wallet card: its section block (uid, magic number, section A) and its data in section A, written with the
        // factory keys; sector 0 may be locked with keys the app does not know.
        static Tag WalletTag(int creditSaldo, bool foreignKeys)
        {
            var tag = new Tag(Convert.FromHexString("04A1B2C3"));
            var card = new WalletCard { CanCredit = true, CreditMax = 100000, MagicNumber = 268704130, Uid = "04A1B2C3" };
            card.CreditSaldo = creditSaldo;
            card.IncrementCounter();
            var section = new byte[16];
            Array.Copy(tag.GetId(), section, 4);
            // Byte 15 of the section block stays 0 here; SectionOf reads that byte to see which
            // section is current.
            Array.Copy(BitConverter.GetBytes(268704130u), 0, section, 11, 4);
            var blocks = new Dictionary<int, byte[]> { { 1, section } };
            for (int block = 0; block < 16; block++)
                blocks[MifareHelperClass.VirtualBlockToPhysicalBlock(block, 3)] = card.RawData.Skip(block * 16).Take(16).ToArray();
            if (foreignKeys)
                blocks[3] = new byte[] { 0x11, 0x11, 0x11, 0x11, 0x11, 0x11, 0xFF, 0x07, 0x80, 0x69, 0x22, 0x22, 0x22, 0x22, 0x22, 0x22 };
            MifareClassic mifare = MifareClassic.Get(tag);
            mifare.Connect();
            foreach (KeyValuePair<int, byte[]> block in blocks)
            {
                // block.Key / 4 is the block's sector, since each sector of a MIFARE Classic 1K
                // card holds four blocks.
                mifare.AuthenticateSectorWithKeyA(block.Key / 4, TransportKey);
                mifare.WriteBlock(block.Key, block.Value);
            }
            return tag;
        }

        static int HoldToWalletReader(Tag tag)
        {
            var intent = new Intent(NfcAdapter.ActionTagDiscovered);
            intent.PutExtra(NfcAdapter.ExtraTag, tag);
            var reader = new Android_WalletReader();
            reader.TestNfcPlayThings(intent);
            // The balance returned is the one the reader holds after it has read, and written
            // back, the card.
            return reader.ReadWalletCard().CreditSaldo;
        }

        static byte SectionOf(Tag tag)
        {
            MifareClassic mifare = MifareClassic.Get(tag);
            mifare.Connect();
            mifare.AuthenticateSectorWithKeyB(0, new byte[6]);
            return mifare.ReadBlock(1)[15];
        }

        [Fact]
        public void WalletCardIsReadAndWrittenToItsOtherSection()
        {
            Tag tag = WalletTag(500, false);
            // Each hold raises the balance by 11 (500, 511, 522), and the section byte flips from
            // 0 to 1 and back as the card alternates sections.
            Assert.Equal(511, HoldToWalletReader(tag));
            Assert.Equal(1, SectionOf(tag));
            Assert.Equal(522, HoldToWalletReader(tag));
            Assert.Equal(0, SectionOf(tag));
        }

        [Fact]
        public void WalletCardWithForeignKeysIsNeitherReadNorWritten()
        {
            Tag tag = WalletTag(500, true);
            // Every data block from sector 1 on, trailers (block % 4 == 3) left out, is compared
            // before and after: with sector 0 locked the reader returns 0 and changes nothing.
            var before = Enumerable.Range(4, 60).Where(block => block % 4 != 3).Select(block => Read(tag, block)).ToList();
            Assert.Equal(0, HoldToWalletReader(tag));
            Assert.Equal(before, Enumerable.Range(4, 60).Where(block => block % 4 != 3).Select(block => Read(tag, block)).ToList());
        }

        // A card is written by copying its data into the card read from the tag, limits before balances.
        [Fact]
        public void CopyingACardIntoAFreshCardKeepsItsBalances()
        {
            var source = new WalletCard { CanPoints = true, CanCredit = true, PointsMax = 100, CreditMax = 100000 };
            source.PointsSaldo = 50;
            source.CreditSaldo = 500;
            var copy = new WalletCard();
            WalletCard.Copy(source, copy);
            Assert.Equal((50, 500), ((int)copy.PointsSaldo, copy.CreditSaldo));
        }

        static string Read(Tag tag, int block)
        {
            MifareClassic mifare = MifareClassic.Get(tag);
            mifare.Connect();
            mifare.AuthenticateSectorWithKeyA(block / 4, TransportKey);
            return Convert.ToHexString(mifare.ReadBlock(block));
        }

        /// <summary>
        /// Plain text ends with CR LF; tags listed in the sequences become their bytes; an unknown
        /// tag is dropped and crlf=10 changes the line end; toqrcode uses the encoder set in
        /// QrEncodeType.
        /// </summary>
        [Theory]
        [InlineData("Total", "", "546F74616C0D0A")]
        [InlineData("<bold>Total<normal>", "bold=0x1B;0x45\nnormal=0x1B;0x46", "1B45546F74616C1B460D0A")]
        [InlineData("<unknown>Total", "crlf=10", "546F74616C0A")]
        [InlineData("<toqrcode@AB>", "", "1D5A021B5A005105020041420A0D0A")]
        public void PrinterLineGetsItsSequences(string line, string sequences, string bytes)
        {
            var printerSequences = new PrinterSequencesClass();
            printerSequences.FillFromContentLines(sequences.Split('\n').ToList());
            // QrEncodeType is static, so this setting stays for later tests.
            PrinterHelper.QrEncodeType = PrinterHelper.PossibleQRCodeEncoders.BluetoothStarPrinter;
            var output = new List<byte>();
            PrinterHelper.ZeileReplaceSequences(line, ref output, printerSequences, Encoding.ASCII);
            Assert.Equal(bytes, Convert.ToHexString(output.ToArray()));
        }

        /// <summary>
        /// Both an empty name and an unknown device fail before printing, and the last PrinterError
        /// message names the cause.
        /// </summary>
        [Theory]
        [InlineData("", "PrintText Devicename not specified")]
        [InlineData("No-Such-Printer", "Device with Name No-Such-Printer not available")]
        public void PrintWithoutItsPrinterFails(string deviceName, string error)
        {
            var printer = new Android_LocalPrinter { DeviceName = deviceName };
            var errors = new List<string>();
            printer.PrinterError += errors.Add;
            Assert.False(printer.PrintText(new List<string> { "Total" }));
            Assert.Equal(error, errors.Last());
        }
    }
}
