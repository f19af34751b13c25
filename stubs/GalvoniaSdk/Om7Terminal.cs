// Stand-in for the card-reader device SDK's Java side on an Om7 terminal (package com.fenvivia.galvonia.sdk),
// reached through the Android stand-in's JNI layer: Install registers with JavaSide the members the binding (001)
// calls, by the ids the binding writes. The terminal reports the name, serial number, product id and API level
// it was installed with; it has LEDs (each one's last colour in LedColors), a magnetic stripe reader whose reading
// session gets a swiped card (Swipe) and a barcode scanner whose listener gets a code read while it scans (Scan).
// Like the terminal's firmware it stays installed for the whole process; a later Install only changes the identity.
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace GalvoniaSdk
{
    public static unsafe class Om7Terminal
    {
        const string Sdk = "com/fenvivia/galvonia/sdk/";

        sealed class Session
        {
            public IntPtr Callback;
            public bool Reading;
        }

        static readonly object sync = new object();
        static readonly List<Session> sessions = new List<Session>();
        static IntPtr[] diodes;
        static IntPtr[] indicators;
        static IntPtr msrAdapter;
        static IntPtr scannerAdapter;
        static IntPtr scanListener;
        static string name, serialNumber, productId;
        static int apiLevel;

        public static int[] LedColors { get; private set; }

        public static void Install(string deviceName, string deviceSerialNumber, string deviceProductId, int deviceApiLevel, int ledCount)
        {
            lock (sync)
            {
                name = deviceName;
                serialNumber = deviceSerialNumber;
                productId = deviceProductId;
                apiLevel = deviceApiLevel;
                if (diodes != null) return;

                LedColors = new int[ledCount];
                diodes = new IntPtr[ledCount];
                indicators = new IntPtr[ledCount];
                for (int i = 0; i < ledCount; i++)
                {
                    diodes[i] = JavaSide.NewObject(Sdk + "LEDIndicator$Diode", i);
                    indicators[i] = JavaSide.NewObject(Sdk + "LEDIndicator", i);
                }
                msrAdapter = JavaSide.NewObject(Sdk + "msr/MSRAdapter", null);
                scannerAdapter = JavaSide.NewObject(Sdk + "barcode/BarcodeScannerAdapter", null);
            }

            JavaSide.Register(Sdk + "Device", "getName.()Ljava/lang/String;", (self, args) => String(name));
            JavaSide.Register(Sdk + "Device", "getSerialNumber.()Ljava/lang/String;", (self, args) => String(serialNumber));
            JavaSide.Register(Sdk + "Device", "getProductId.()Ljava/lang/String;", (self, args) => String(productId));
            JavaSide.Register(Sdk + "Device", "getApiLevel.()I", (self, args) => new JniArgumentValue(apiLevel));

            // values() gives a new array each time, as Java's does.
            JavaSide.Register(Sdk + "LEDIndicator$Diode", "values.()[Lcom/fenvivia/galvonia/sdk/LEDIndicator$Diode;",
                (self, args) => new JniArgumentValue(JavaSide.NewObject("[L" + Sdk + "LEDIndicator$Diode;", diodes.Clone())));
            JavaSide.Register(Sdk + "LEDIndicator", "getIndicator.(Lcom/fenvivia/galvonia/sdk/LEDIndicator$Diode;)Lcom/fenvivia/galvonia/sdk/LEDIndicator;",
                (self, args) => new JniArgumentValue(indicators[(int)JavaSide.GetValue(args[0].l)]));
            JavaSide.Register(Sdk + "LEDIndicator", "turnOn.(I)V", (self, args) =>
            {
                lock (sync) LedColors[(int)JavaSide.GetValue(self)] = args[0].i;
                return default(JniArgumentValue);
            });

            JavaSide.Register(Sdk + "msr/MSRAdapter", "getDefaultAdapter.()Lcom/fenvivia/galvonia/sdk/msr/MSRAdapter;", (self, args) => new JniArgumentValue(msrAdapter));
            JavaSide.Register(Sdk + "msr/MSRAdapter", "createSession.(Lcom/fenvivia/galvonia/sdk/msr/MSRSessionCallback;)Lcom/fenvivia/galvonia/sdk/msr/MSRSession;", (self, args) =>
            {
                var session = new Session { Callback = args[0].l };
                lock (sync) sessions.Add(session);
                return new JniArgumentValue(JavaSide.NewObject(Sdk + "msr/MSRSession", session));
            });
            JavaSide.Register(Sdk + "msr/MSRSession", "startReading.()V", (self, args) => SetReading(self, true));
            JavaSide.Register(Sdk + "msr/MSRSession", "cancelReading.()V", (self, args) => SetReading(self, false));

            JavaSide.Register(Sdk + "barcode/BarcodeScannerAdapter", "getDefaultAdapter.()Lcom/fenvivia/galvonia/sdk/barcode/BarcodeScannerAdapter;", (self, args) => new JniArgumentValue(scannerAdapter));
            JavaSide.Register(Sdk + "barcode/BarcodeScannerAdapter", "isScanning.()Z", (self, args) =>
            {
                lock (sync) return new JniArgumentValue(scanListener != IntPtr.Zero);
            });
            JavaSide.Register(Sdk + "barcode/BarcodeScannerAdapter", "startReading.(ILcom/fenvivia/galvonia/sdk/barcode/BarcodeConfig;Lcom/fenvivia/galvonia/sdk/barcode/BarcodeResultListener;)Z", (self, args) =>
            {
                lock (sync) scanListener = args[2].l;
                return new JniArgumentValue(args[2].l != IntPtr.Zero);
            });
            JavaSide.Register(Sdk + "barcode/BarcodeScannerAdapter", "cancelReading.(Lcom/fenvivia/galvonia/sdk/barcode/BarcodeResultListener;)V", (self, args) =>
            {
                lock (sync) if (scanListener == args[0].l) scanListener = IntPtr.Zero;
                return default(JniArgumentValue);
            });
        }

        // A card swiped through the reader: the reading session stops reading and gets each track as the head reads
        // it (start sentinel, data, end sentinel, LRC; an empty track is empty); false if no session reads.
        public static bool Swipe(string track1, string track2, string track3)
        {
            Session reading;
            lock (sync)
            {
                reading = sessions.Find(session => session.Reading);
                if (reading == null) return false;
                reading.Reading = false;
            }
            JavaSide.Call(reading.Callback, "onMSRData.(I[B[B[B)V", new JniArgumentValue(0),
                Track('%', track1), Track(';', track2), Track(';', track3));
            return true;
        }

        // A code read by the barcode scanner: the listener gets its result and the scan ends; false if it does not scan.
        public static bool Scan(string code)
        {
            IntPtr listener;
            lock (sync)
            {
                listener = scanListener;
                scanListener = IntPtr.Zero;
            }
            if (listener == IntPtr.Zero) return false;
            JavaSide.Call(listener, "onScanResult.(Lcom/fenvivia/galvonia/sdk/barcode/BarcodeResultData;)V",
                new JniArgumentValue(JavaSide.NewObject(Sdk + "barcode/BarcodeResultData", code)));
            return true;
        }

        static JniArgumentValue String(string text)
        {
            return new JniArgumentValue(JNIEnv.NewString(text));
        }

        static JniArgumentValue SetReading(IntPtr session, bool reading)
        {
            lock (sync) ((Session)JavaSide.GetValue(session)).Reading = reading;
            return default(JniArgumentValue);
        }

        static JniArgumentValue Track(char startSentinel, string track)
        {
            var bytes = new List<byte>();
            if (!string.IsNullOrEmpty(track))
            {
                bytes.Add((byte)startSentinel);
                bytes.AddRange(Encoding.ASCII.GetBytes(track));
                bytes.Add((byte)'?');
                byte lrc = 0;
                foreach (byte b in bytes) lrc ^= b;
                bytes.Add(lrc);
            }
            return new JniArgumentValue(JavaSide.NewObject("[B", bytes.ToArray()));
        }
    }
}
