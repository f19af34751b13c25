// The host's part of Android for the app, through the Android stand-in: it creates MainActivity, runs its life
// cycle, shows the views on screen, and touches, types and presses back the way a user's input reaches the app;
// codes, cards and tags reach the device's readers.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Bluetooth;
using Android.Nfc;
using Android.Views;
using Android.Widget;
using GalvoniaSdk;
using OrderClient_New;
using ZXing.Mobile;

namespace Launcher
{
    public class Host
    {
        public MainActivity Activity { get; private set; }

        public static readonly BluetoothDevice Printer = new BluetoothDevice("BT-Printer", "00:11:22:33:44:55");

        public void Start()
        {
            // The device: an Om7 terminal (its SDK's Java side is part of its firmware) with an NFC reader.
            Om7Terminal.Install("OM7", "OM7-0001", "OM7", 30, 4);
            if (NfcAdapter.Device == null) NfcAdapter.Device = new NfcAdapter();
            // Paired with it: a Bluetooth printer.
            if (!BluetoothAdapter.DefaultAdapter.BondedDevices.Contains(Printer)) BluetoothAdapter.DefaultAdapter.BondedDevices.Add(Printer);
            // Installed: the app (its deep link activity takes the payment apps' answers) and the payment apps, the
            // Adyen Payments App boarded with the key of the stand-in POS data's Adyen terminal.
            Android.Content.Context.InstallPackage(typeof(MainActivity).Assembly);
            PaymentApps.PaymentAppActivity.Install();
            PaymentApps.AdyenPaymentsApp.Board("standin-installation", new Adyen.Security.EncryptionCredentialDetails { KeyIdentifier = "standin", KeyVersion = 1, AdyenCryptoVersion = 1, Password = "standin-passphrase" });
            // Android gives the app its own files folder; here it is the user's documents folder.
            System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
            Activity = new MainActivity();
            Activity.PerformCreate(null);
            Activity.PerformStart();
            Activity.PerformResume();
        }

        public void Stop()
        {
            Activity.PerformPause();
            Activity.PerformStop();
        }

        // Each shown button and list (with its rows) in screen order, as "kind name: text" lines, nested in its group box.
        public List<string> Screen()
        {
            var lines = new List<string>();
            Walk(Activity.FindViewById<FrameLayout>(Resource.Id.FrameLayoutInMain), "", lines, null);
            return lines;
        }

        // Touches the shown button whose name or text is given, or the list row showing that text; false if none is shown.
        public bool Click(string nameOrText)
        {
            var found = new List<View>();
            Walk(Activity.FindViewById<FrameLayout>(Resource.Id.FrameLayoutInMain), "", new List<string>(), view =>
                Name(view) == nameOrText || (view is TextView text && text.Text == nameOrText) ? view : null, found);
            if (found.Count == 0) return false;
            View target = found[0];
            // A user waits until a screen just opened takes touches.
            for (int i = 0; i < 40 && !OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine.ScreenLongEnoughOpenToTouch(); i++) System.Threading.Thread.Sleep(50);
            View rowView = target;
            while (rowView.Parent != null && !(rowView.Parent is ListView)) rowView = rowView.Parent;
            if (rowView.Parent is ListView list)
            {
                int row = 0;
                while (list.GetChildAt(row) != rowView) row++;
                int y = 0;
                while (y < list.Height && list.PointToPosition(1, y) != row) y++;
                if (y == list.Height) return false;   // scrolled out of sight
                Touch(list, 1, y);
            }
            else Touch(target, 1, 1);
            return true;
        }

        // Typed keys reach the app as a hardware keyboard's do.
        public void Type(string text)
        {
            foreach (char c in text.ToUpperInvariant())
            {
                Keycode code = char.IsDigit(c) ? Keycode.Num0 + (c - '0') : char.IsLetter(c) ? Keycode.A + (c - 'A') : c == '.' ? Keycode.Period : Keycode.Space;
                Activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, code));
                Activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, code));
            }
        }

        public void Back()
        {
            Activity.OnBackPressed();
        }

        // A code held in front of the device: the camera scanner's screen reads it when one is open, else the
        // terminal's barcode scanner when it scans; false if nothing reads it.
        public bool Scan(string code)
        {
            MobileBarcodeScanner scanner = MobileBarcodeScanner.Scanning;
            if (scanner == null) return Om7Terminal.Scan(code);
            scanner.Deliver(new ZXing.Result(code, null, null, ZXing.BarcodeFormat.QR_CODE));
            return true;
        }

        // A card swiped through the terminal's stripe reader; false if no reading session takes it.
        public bool Swipe(string track1, string track2, string track3)
        {
            return Om7Terminal.Swipe(track1, track2, track3);
        }

        // An NFC tag with the uid (hex) held to the device; false if no activity takes tags.
        public bool Nfc(string uid)
        {
            return NfcAdapter.Device.DiscoverTag(new Tag(Convert.FromHexString(uid)));
        }

        static void Touch(View view, float x, float y)
        {
            long now = Environment.TickCount64;
            view.DispatchTouchEvent(MotionEvent.Obtain(now, now, MotionEventActions.Down, x, y, 0));
            view.DispatchTouchEvent(MotionEvent.Obtain(now, now + 10, MotionEventActions.Up, x, y, 0));
        }

        // The app's name of a button or list; views carry no names of their own.
        static string Name(View view)
        {
            if (view is Android_ButtonBase)
                return ((OsIndependentGuiLib.OsIndependentButton)typeof(Android_ButtonBase).GetField("ParentButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).Name;
            if (view is Android_ListViewBase list && list.Adapter is Android_TableSource source) return source.Parent.Name;
            return null;
        }

        static void Walk(ViewGroup group, string indent, List<string> lines, Func<View, View> match, List<View> found = null)
        {
            for (int i = 0; i < group.ChildCount; i++)
            {
                View view = group.GetChildAt(i);
                if (!view.IsShown) continue;
                if (match != null && match(view) != null) found.Add(view);
                if (view is Android_GroupBoxBase box)
                {
                    lines.Add(indent + "groupbox");
                    Walk(box, indent + "  ", lines, match, found);
                }
                else if (view is Android_ButtonBase button) lines.Add(indent + "button " + Name(view) + ": " + button.Text);
                else if (view is ListView list)
                {
                    lines.Add(indent + "list " + Name(view));
                    Walk(list, indent + "  ", lines, match, found);
                }
                else if (view is TextView text) lines.Add(indent + "row: " + text.Text);
                else if (view is ViewGroup inner) Walk(inner, indent, lines, match, found);
            }
        }
    }
}
