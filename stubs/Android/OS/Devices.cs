// Stand-in for the Android platform (host): device hardware the app reaches through Android.Media (ringtones),
// Android.Nfc / Android.Nfc.Tech and Android.Bluetooth. This machine has none of it: there is no NFC adapter
// unless the host sets NfcAdapter.Device, a Tag is a block memory the host creates, and the Bluetooth adapter has
// the bonded devices the host adds; bytes written to a device's socket collect in its Received stream.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;

namespace Android.Media
{
    [Flags]
    public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4 }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            switch (type)
            {
                case RingtoneType.Notification: return Android.Net.Uri.Parse("content://settings/system/notification_sound");
                case RingtoneType.Alarm: return Android.Net.Uri.Parse("content://settings/system/alarm_alert");
                default: return Android.Net.Uri.Parse("content://settings/system/ringtone");
            }
        }

        public static Ringtone GetRingtone(Context context, Android.Net.Uri ringtoneUri)
        {
            return new Ringtone(ringtoneUri);
        }
    }

    public class Ringtone : Java.Lang.Object
    {
        internal Ringtone(Android.Net.Uri uri)
        {
            Uri = uri;
        }

        public Android.Net.Uri Uri { get; }
        public bool IsPlaying { get; private set; }

        public void Play() { IsPlaying = true; }
        public void Stop() { IsPlaying = false; }
    }
}

namespace Android.Nfc
{
    public sealed class NfcAdapter : Java.Lang.Object
    {
        public const string ActionNdefDiscovered = "android.nfc.action.NDEF_DISCOVERED";
        public const string ActionTechDiscovered = "android.nfc.action.TECH_DISCOVERED";
        public const string ActionTagDiscovered = "android.nfc.action.TAG_DISCOVERED";
        public const string ExtraTag = "android.nfc.extra.TAG";

        Activity dispatchActivity;

        // The device's NFC adapter; null: no NFC hardware.
        public static NfcAdapter Device { get; set; }

        public bool IsEnabled { get; set; } = true;

        public static NfcAdapter GetDefaultAdapter(Context context)
        {
            return Device;
        }

        public void EnableForegroundDispatch(Activity activity, PendingIntent intent, IntentFilter[] filters, string[][] techLists)
        {
            dispatchActivity = activity;
        }

        public void DisableForegroundDispatch(Activity activity)
        {
            if (dispatchActivity == activity) dispatchActivity = null;
        }

        // A tag comes near the device: the activity with foreground dispatch gets it as a new intent.
        public bool DiscoverTag(Tag tag)
        {
            Activity activity = dispatchActivity;
            if (!IsEnabled || activity == null) return false;
            Intent intent = new Intent(ActionTagDiscovered);
            intent.PutExtra(ExtraTag, tag);
            activity.RunOnUiThread(() => activity.PerformNewIntent(intent));
            return true;
        }
    }

    // A MIFARE Classic 1K tag: its id and 64 blocks of 16 bytes, as it leaves the factory: every sector's trailer
    // (its last block) holds the transport keys A and B (FF..FF) and the default access bits.
    public sealed class Tag : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly byte[] id;
        internal readonly byte[][] Blocks = new byte[64][];

        public Tag(byte[] id)
        {
            this.id = id;
            for (int block = 0; block < Blocks.Length; block++)
                Blocks[block] = block % 4 == 3
                    ? new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x07, 0x80, 0x69, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }
                    : new byte[16];
        }

        public byte[] GetId()
        {
            return (byte[])id.Clone();
        }
    }
}

namespace Android.Nfc.Tech
{
    // Reading or writing a block needs an authentication of its sector first; a failed one ends the last.
    public sealed class MifareClassic : Java.Lang.Object
    {
        readonly Tag tag;
        int authenticatedSector = -1;

        MifareClassic(Tag tag)
        {
            this.tag = tag;
        }

        public bool IsConnected { get; private set; }

        public static MifareClassic Get(Tag tag)
        {
            return tag == null ? null : new MifareClassic(tag);
        }

        public void Connect()
        {
            IsConnected = true;
        }

        public void Close()
        {
            IsConnected = false;
            authenticatedSector = -1;
        }

        public byte[] ReadBlock(int blockIndex)
        {
            lock (tag.Blocks) return (byte[])CheckedBlock(blockIndex).Clone();
        }

        public void WriteBlock(int blockIndex, byte[] data)
        {
            if (data == null || data.Length != 16) throw new ArgumentException("must write 16-bytes");
            lock (tag.Blocks) Array.Copy(data, CheckedBlock(blockIndex), 16);
        }

        public bool AuthenticateSectorWithKeyA(int sectorIndex, byte[] key)
        {
            return Authenticate(sectorIndex, key, 0);
        }

        public bool AuthenticateSectorWithKeyB(int sectorIndex, byte[] key)
        {
            return Authenticate(sectorIndex, key, 10);
        }

        // A sector's keys are in its trailer block (the last of its 4): key A in bytes 0-5, key B in bytes 10-15.
        bool Authenticate(int sectorIndex, byte[] key, int keyOffset)
        {
            lock (tag.Blocks)
            {
                authenticatedSector = -1;
                byte[] trailer = Block(sectorIndex * 4 + 3);
                for (int i = 0; i < 6; i++)
                    if (trailer[keyOffset + i] != key[i]) return false;
                authenticatedSector = sectorIndex;
                return true;
            }
        }

        byte[] CheckedBlock(int blockIndex)
        {
            byte[] block = Block(blockIndex);
            if (blockIndex / 4 != authenticatedSector) throw new IOException("Transceive failed");
            return block;
        }

        byte[] Block(int blockIndex)
        {
            if (!IsConnected) throw new InvalidOperationException("Not connected");
            if (blockIndex < 0 || blockIndex >= tag.Blocks.Length) throw new IndexOutOfRangeException("block out of bounds: " + blockIndex);
            return tag.Blocks[blockIndex];
        }
    }
}

namespace Android.Bluetooth
{
    // The app encodes printer output in code page 437 (Encoding.GetEncoding(437)), which Android's runtime has; on
    // .NET the legacy code pages come from CodePagesEncodingProvider, registered when this assembly loads.
    static class CodePages
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }
    }

    public class BluetoothManager : Java.Lang.Object
    {
        internal BluetoothManager()
        {
        }

        public BluetoothAdapter Adapter
        {
            get { return BluetoothAdapter.DefaultAdapter; }
        }
    }

    public class BluetoothAdapter : Java.Lang.Object
    {
        readonly List<BluetoothDevice> bonded = new List<BluetoothDevice>();

        BluetoothAdapter()
        {
        }

        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        // The paired devices; the host adds them.
        public ICollection<BluetoothDevice> BondedDevices
        {
            get { return bonded; }
        }

        public BluetoothDevice GetRemoteDevice(string address)
        {
            return bonded.Find(device => device.Address == address) ?? new BluetoothDevice(null, address);
        }
    }

    public class BluetoothDevice : Java.Lang.Object
    {
        public BluetoothDevice(string name, string address)
        {
            Name = name;
            Address = address;
        }

        public string Name { get; }
        public string Address { get; }

        // Everything sent to the device over closed connections.
        public MemoryStream Received { get; } = new MemoryStream();

        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid)
        {
            return new BluetoothSocket(this);
        }
    }

    public class BluetoothSocket : Java.Lang.Object
    {
        readonly BluetoothDevice device;
        readonly MemoryStream output = new MemoryStream();

        internal BluetoothSocket(BluetoothDevice device)
        {
            this.device = device;
        }

        public bool IsConnected { get; private set; }
        public Stream InputStream { get; } = new MemoryStream();

        public Stream OutputStream
        {
            get { return output; }
        }

        public void Connect()
        {
            IsConnected = true;
        }

        public void Close()
        {
            if (IsConnected)
            {
                byte[] sent = output.ToArray();
                lock (device.Received) device.Received.Write(sent, 0, sent.Length);
            }
            IsConnected = false;
        }
    }
}
