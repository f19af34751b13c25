/*
 * Prints to a paired Bluetooth printer over an RFCOMM socket. A device is chosen by
 * case-insensitive name among the bonded devices and connected with a fixed service UUID. Its
 * socket and streams stay in fields until ResetConnection closes them. PrintText(List) connects if
 * needed and sends each line through the private PrintText, which expands printer sequences into
 * code page 437 bytes and retries with a reconnect; afterwards it pauses and disconnects.
 * PrintByteArray uses the same retry loop for raw bytes but leaves the connection open. The public
 * methods report failures through DoPrinterError and return false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TCoreLib;
using OsIndependentGuiLib;
using Android.Bluetooth;
using Java.Util;
using Android.Content;
using System.IO;
using System.Threading;
using UniversalPosWrapper;
using ZXing.Common;
using Android.Graphics;
using System.Net.Sockets;

namespace OrderClient_New
{
    public class Android_LocalPrinter : LocalDevicePrinter
    {
        /// <summary>
        /// Set only by a successful Connect and cleared by ResetConnection.
        /// </summary>
        public Boolean isConnected = false;//Member-Variable mit Connection-Status
        BluetoothAdapter mbTAdapter;
        BluetoothDevice mBTDevice;
        BluetoothSocket mBTSocket;
        Stream mBTOutputStream;
        Stream mBTInputStream;
        /// <summary>
        /// Encoding cached once for all instances by GetEncoding.
        /// </summary>
        static System.Text.Encoding m_Enc;




        public override void Disconnect()
        {
            try
            {
                ResetConnection();
            }
            catch (Exception E)
            {
                DoPrinterError("Exception in Bluetooth Disconnect:" + E.Message);
            }
        }

        private BluetoothAdapter GetDefaultBluetoothAdapter()
        {
            // "bluetooth" is the system service name of the Bluetooth manager.
            BluetoothManager btManager = (BluetoothManager)Android.App.Application.Context.GetSystemService("bluetooth");
            return btManager.Adapter;
        }
        /// <summary>
        /// Returns the names of the bonded devices. Any failure returns the names collected so far,
        /// possibly none, and reports nothing.
        /// </summary>
        public override List<string> GetAllDeviceName()
        {
            List<string> DevNameListe = new List<string>();
            try
            {
                BluetoothAdapter bluetoothAdapter = GetDefaultBluetoothAdapter();
                if (bluetoothAdapter != null && bluetoothAdapter.BondedDevices != null)
                {
                    foreach (BluetoothDevice device in bluetoothAdapter.BondedDevices)
                    {
                        DevNameListe.Add(device.Name);
                    }
                }
            }
            catch (Exception)
            {

            }
            return DevNameListe;
        }

        /// <summary>
        /// Closes the input stream, then the output stream, then the socket. A failed close is
        /// reported but does not stop the later steps, and each field is nulled either way, so
        /// repeated calls are harmless. It also fetches the adapter if needed, because
        /// GetDeviceByName relies on mbTAdapter.
        /// </summary>
        private void ResetConnection()
        {
            if (mbTAdapter == null)
            {
                mbTAdapter = GetDefaultBluetoothAdapter();
            }
            if (mBTInputStream != null)
            {
                try
                {
                    mBTInputStream.Close();
                }
                catch (Exception E)
                {
                    DoPrinterError("Exception Closing InputStream: " + E.Message);
                }

                mBTInputStream = null;
            }
            if (mBTOutputStream != null)
            {
                try
                {
                    mBTOutputStream.Close();
                }
                catch (Exception E)
                {
                    DoPrinterError("Exception Closing OutputStream: " + E.Message);
                }

                mBTOutputStream = null;
            }

            if (mBTSocket != null)
            {
                try
                {
                    mBTSocket.Close();
                }
                catch (Exception E)
                {
                    DoPrinterError("Exception Closing Socket: " + E.Message);
                }

                mBTSocket = null;
            }
            if (mBTDevice != null)
            {
                mBTDevice = null;
            }

            isConnected = false;
        }

        /// <summary>
        /// Returns a list of the bonded devices, or an empty list when there is no adapter or
        /// nothing is paired.
        /// </summary>
        private List<BluetoothDevice> BluetoothDevicesAvailable()
        {
            List<BluetoothDevice> DevListe = new List<BluetoothDevice>();;
            if (mbTAdapter != null && mbTAdapter.BondedDevices != null && mbTAdapter.BondedDevices.Count > 0)
            {
                return mbTAdapter.BondedDevices.ToList();

            }
            else
            {
                return DevListe;
            }
        }

        private BluetoothDevice GetDeviceByName(string DeviceName)
        {
            foreach (BluetoothDevice Dev in BluetoothDevicesAvailable())
            {
                // Both names are lower-cased before comparing, and the first match wins if names
                // repeat. The device is then looked up again by its address.
                if (Dev.Name.ToLower() == DeviceName.ToLower())
                {
                    return mbTAdapter.GetRemoteDevice(Dev.Address);
                }
            }
            return null;
        }
        /// <summary>
        /// Always begins with ResetConnection, so calling it while connected drops the old socket
        /// first. Each failing step reports an error and returns false; only full success sets
        /// isConnected.
        /// </summary>
        private bool Connect()
        {
            try
            {
                ResetConnection();

                if (DeviceName.Length == 0)
                {
                    DoPrinterError("Devicename not specified");
                    return false;
                }

                mBTDevice = GetDeviceByName(DeviceName);
                if (mBTDevice == null)
                {
                    DoPrinterError("Device with Name " + DeviceName + " not available");
                    return false;
                }
                UUID mDeviceUUID = UUID.FromString("00001101-0000-1000-8000-00805f9b34fb");
                mBTSocket = mBTDevice.CreateRfcommSocketToServiceRecord(mDeviceUUID);
                if (mBTSocket == null)
                {
                    DoPrinterError("Could not Connect to " + DeviceName);
                    return false;
                }
                // Blocks until the link is up or throws; an exception is reported and false is
                // returned.
                mBTSocket.Connect();

                mBTOutputStream = mBTSocket.OutputStream;
                mBTInputStream = mBTSocket.InputStream;
                isConnected = true;
                return true;

            }
            catch (Exception E)
            {
                DoPrinterError("Exception in Bluetooth Connect:" + E.Message);
                return false;

            }
        }

        private static System.Text.Encoding GetEncoding()
        {
            if (m_Enc == null)
            {
                // All text is encoded as code page 437.
                m_Enc = System.Text.Encoding.GetEncoding(437);
            }
            return m_Enc;
        }


        private static byte[] GetBytes(string str)
        {
            // Each "<cut>" marker becomes two line feeds before encoding.
            return GetEncoding().GetBytes(str.Replace("<cut>", "\n\n"));
        }


        /// <summary>
        /// Makes up to three attempts. If the socket is null or the write throws, Connect runs and
        /// the counter rises. For example, a null socket on the first pass, a reconnect, then a
        /// write on the second pass succeeds. If all three attempts fail, an IOException is thrown,
        /// which the public PrintText catches.
        /// </summary>
        void PrintText(String str)
        {
            int PrintRetries = 0;
            bool Printed = false;
            // Sets the shared static QR encoder mode in PrinterHelper before the line is expanded.
            // The setting stays in effect afterwards.
            TDeviceLib.PrinterHelper.QrEncodeType = TDeviceLib.PrinterHelper.PossibleQRCodeEncoders.BluetoothStarPrinter;
            do
            {
                try
                {
                    if (mBTSocket != null)
                    {
                        List<byte> ByteListe = new List<byte>();
                        // Fills ByteListe with the line's bytes, expanding the terminal's
                        // configured printer sequences and using code page 437.
                        TDeviceLib.PrinterHelper.ZeileReplaceSequences(str, ref ByteListe, OsIndependentMainEngine.GlobEngine.GetPosSystem().TerminalConfiguration.GetPrinterSequences(), GetEncoding());
                        byte[] Writedata = ByteListe.ToArray();


                        TLog.Info("Sending Lenght" + TConvertClass.IntToString(Writedata.Length));
                        mBTSocket.OutputStream.Write(Writedata, 0, Writedata.Length);
                        Printed = true;
                    }
                }
                catch (Exception E)
                {
                    DoPrinterError("Exception in Bluetooth PrintText:" + E.Message);
                }
                if (Printed == false)
                {
                    Connect();
                }
                PrintRetries++;
            }
            while (!Printed && (PrintRetries < 3));
            if (!Printed)
            {
                throw new IOException("Bluetooth PrintText could not send line");
            }
        }



        public override bool PrintText(List<String> TextListe)
        {
            bool ret = true;
            try
            {

                // An empty name is rejected here before any connection attempt.
                if (DeviceName == "")
                {
                    DoPrinterError("PrintText Devicename not specified");
                    return false;
                }
                if (isConnected == false)
                {
                    if (!Connect()) return false;
                }
                TLog.Info("Anzahl Zeilen:" + TConvertClass.IntToString(TextListe.Count));
                foreach (var item in TextListe)
                {
                    TLog.Info("Output:" + item);
                    PrintText(item);
                }
                // After the last line, pauses 500 ms before Disconnect closes the streams and
                // socket, so a successful call leaves no connection open.
                if (isConnected)
                {
                    Thread.Sleep(500);
                    Disconnect();
                }

            }
            catch (Exception E)
            {
                DoPrinterError("PrintText Exception: " + E.Message);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Does not connect up front. With no socket, the first pass does nothing except call
        /// Connect, so a disconnected printer uses up one of the three attempts. Returns false
        /// instead of throwing when every attempt fails.
        /// </summary>
        public override bool PrintByteArray(byte[] DruckDaten)
        {
            int PrintRetries = 0;
            bool Printed = false;
            do
            {
                try
                {



                    if (mBTSocket != null)
                    {


                        byte[] Writedata = DruckDaten;
                        TLog.Info("Sending Byte-Array with Lenght" + TConvertClass.IntToString(Writedata.Length));
                        mBTSocket.OutputStream.Write(Writedata, 0, Writedata.Length);
                        Printed = true;
                    }
                }
                catch (System.Exception E)
                {
                    DoPrinterError("Exception in Bluetooth PrintByteArray:" + E.Message);
                }
                if (Printed == false)
                {
                    Connect();
                }
                PrintRetries++;
            }
            while (!Printed && (PrintRetries < 3));


            return Printed;
        }
    }
}
