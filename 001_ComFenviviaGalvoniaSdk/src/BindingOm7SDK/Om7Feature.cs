using System;
using System.Linq;
using System.Text;

using Android.OS;
using Android.App;

using Com.Fenvivia.Galvonia.Sdk;
using Com.Fenvivia.Galvonia.Sdk.Msr;

namespace BindingOm7SDK
{
    public class Om7Feature
    {
        private static MSRAdapter m_Adapter;
        private static IMSRSession m_Session;
        private static IMSRSessionCallback m_CallBack;

        /// <summary>
        /// It checks the SerialNumber from Galvonia.Device Class
        /// It is false if the device is not OM7.
        /// </summary>
        /// <returns>true if the device is OM7</returns>
        public static bool IsGalvonia7Device()
        {
            bool isOm7 = (SerialNumber() != "");

            return isOm7;
        }
        /// <summary>
        /// It will return the number of LEDs from Galvonia.LEDIndicator.Diode.Values().Length
        /// It is zero if the device is not OM7.
        /// </summary>
        /// <returns></returns>
        public static int LedCount()
        {
            int c = 0;

            try
            {
                c = (int) LEDIndicator.Diode.Values().Length;

            } catch (Exception)
            {
                // Catch it here or let the caller handle it.
            }

            return c;
        }
        /// <summary>
        /// It will TurnOn the specific LED with given color,
        /// from Galvonia.LEDIndicator
        /// </summary>
        /// <param name="id">The Number of the LED to set</param>
        /// <param name="color">RGB Color</param>
        public static void LedSetColor(int id, int color)
        {
            try
            {
                int idx = 0; 
                foreach (LEDIndicator.Diode d in LEDIndicator.Diode.Values())
                {
                    if (idx == id)
                    {
                        LEDIndicator.GetIndicator(d).TurnOn(color);
                    }
                    idx++;
                }
            }
            catch (Exception ex)
            {
                // Catch it here or let the caller handle it.
                string s = ex.Message;
            }
        }

        public static void LedSetColor(int id, byte red, byte green, byte blue)
        {
            int rgb = (65536 * red) + (256 * green) + blue;

            LedSetColor(id, rgb);

        }

        /// <summary>
        /// It will return the device name from Galvonia.Device.Name
        /// It is empty if the device is not OM7.
        /// </summary>
        /// <returns>Device Name</returns>
        public static string DeviceName()
        {
            string strDeviceName = "";

            try
            {
                strDeviceName = Device.Name;

            }
            catch (Exception)
            {
                // Catch it here or let the caller handle it.
            }

            return strDeviceName;
        }

        /// <summary>
        /// It will return SerialNumber from Galvonia.Device.SerialNumber
        /// It is empty if the device is not OM7.
        /// </summary>
        /// <returns>SerialNumber</returns>
        public static string SerialNumber()
        {
            string strSerialNumber = "";

            try
            {
                strSerialNumber = Device.SerialNumber;
               
            }
            catch (Exception)
            {
                // Catch it here or let the caller handle it.
            }

            return strSerialNumber;
        }


        /// <summary>
        /// It will show the device ProductId from Galvonia.Device.ProductId
        /// It is empty if the device is not OM7.
        /// </summary>
        /// <returns>ProductId</returns>
        public static string ProductId()
        {
            string strProdId = "";

            try
            {
                strProdId = Device.ProductId;
               
            }
            catch (Exception)
            {
                // Catch it here or let the caller handle it.
            }

            return strProdId;
        }


        /// <summary>
        /// It will show the device ApiLevel from Galvonia.Device.ApiLevel
        /// It is -1 if the device is not OM7.
        /// </summary>
        /// <returns>ApiLevel</returns>
        public static int ApiLevel()
        {
            int iApiLevel = -1;

            try
            {
                iApiLevel = Device.ApiLevel;
            }
            catch (Exception)
            {
                // Catch it here or let the caller handle it.
            }

            return iApiLevel;
        }



        #region Magnetic Strip Reader Session Management

        /// <summary>
        /// This is the default Adapter for the device
        /// One each is created if non-existant
        /// </summary>
        private static MSRAdapter Adapter
        {
            get 
            {
                if (m_Adapter == null)
                {
                    m_Adapter = MSRAdapter.DefaultAdapter;
                }
                return m_Adapter;
            }
        }


        /// <summary>
        /// This is the MSR reading session
        /// One and only one Session can be active per OM7 device
        /// One each is created if non-existant
        /// </summary>
        private static IMSRSession Session
        {
            get
            {
                if (m_Session == null)
                {
                    m_Session =  Adapter.CreateSession(CallBack);
                }
                return m_Session;
            }
        }

        /// <summary>
        /// It shows If an OM7 device has the MSR device
        /// </summary>
        /// <returns>true if the MSR is available</returns>
        public static bool MsrAvailable()
        {
            bool msrIsFound = false;

            try
            {
                if (IsGalvonia7Device() && Adapter != null)
                {
                    msrIsFound = true;
                }
                
            }
            catch (Exception)
            {
                // Catch it here or let the caller handle it.
            }

            return msrIsFound;
        }
        public static void MsrStopRead()
        {
            if (m_Session != null)
            {
                m_Session.CancelReading();
                MsrCallback.MsrBusy = false;
            }

        }

        /// <summary>
        /// Starts the MSR reading session
        /// does nothing if MSR is not available
        /// </summary>
        public static void MsrStartRead()
        {
            try
            {
                if (MsrAvailable() && Adapter != null && Session != null)
                {
                    Session.StartReading();
                    MsrCallback.MsrBusy = true;
                }
            }
            catch (Exception)
            {
                // Catch it here or let the caller handle it.
                throw;
            }
        }


        private static IMSRSessionCallback CallBack
        {
            get
            {
                if (m_CallBack == null)
                {
                    m_CallBack = new MyMsrCallBack();
                }
                return m_CallBack;
            }
        }
   

        /// <summary>
        /// a SessionCallback object to access MSR specific functions
        /// </summary>
        public static MyMsrCallBack MsrCallback
        {
            get
            {
                return (MyMsrCallBack)CallBack;
            }
        }

        /// <summary>
        /// This is a MsrCallback Object to receive MSR data
        /// byte[] are converted to string by removing the sentinels and 3rd and last byte of each track
        /// </summary>
        public class MyMsrCallBack : Java.Lang.Object, IMSRSessionCallback
        {
            public delegate void ReadMsrCardEventHandler(System.String track1, System.String track2, System.String track3);
            public event ReadMsrCardEventHandler CardRead;

            public delegate void MsrBusyChangedEventHandler(bool IsBusy);

            /// <summary>
            /// This event shows if MSR is busy or it is idle now
            /// </summary>
            public event MsrBusyChangedEventHandler MsrBusyChanged;


            private bool m_MsrBusy;
            /// <summary>
            /// This shows if MSR is busy or it is idle now
            /// It triggers MsrBusyChanged Event Handler
            /// </summary>
            public bool MsrBusy
            {
                get { return m_MsrBusy; }
                internal set
                {
                    m_MsrBusy = value;

                    int c = 0; // Off if Idle
                    if (value) // Green if Busy
                        c = (255 * 256); // 65280

                    Om7Feature.LedSetColor(1, c);

                    if (this.MsrBusyChanged != null)
                    {
                        MsrBusyChanged(value);
                    }

                }
            }

            /// <summary>
            /// It removes Sentinel character from the track and removes 3rd and last byte
            /// </summary>
            /// <param name="track"></param>
            /// <returns></returns>
            private byte[] CutSentinels(byte[] track)
            {
                byte[] byteResult = new byte[0];

                if (track.Length >= 3)
                {
                    byteResult = new byte[track.Length - 3];

                    for (int i = 0; i < track.Length - 3; i++)
                        byteResult[i] = track[i + 1];
                }

                return byteResult;
            }

            /// <summary>
            /// It removes Sentinel character from the track and removes 3rd and last byte
            /// then it returns the result as a string
            /// </summary>
            /// <param name="arr"></param>
            /// <returns>track</returns>
            private string FromByteArrayCutSentinels(byte[] arr)
            {
                return System.Text.Encoding.ASCII.GetString(CutSentinels(arr));
            }

            public void OnMSRData(int direction, byte[] track1data, byte[] track2data, byte[] track3data)
            {
                string track1 = FromByteArrayCutSentinels(track1data);
                string track2 = FromByteArrayCutSentinels(track2data);
                string track3 = FromByteArrayCutSentinels(track3data);

                if (this.CardRead != null)
                {
                    CardRead(track1, track2, track3);
                }

                MsrBusy = false;

            }

            public void OnMSRError(string mainerror, int track1error, int track2error, int track3error, int direction)
            {
            }

            public void OnReadStatus(int readStatus)
            {
                switch (readStatus)
                {
                    case 1:
                        m_Session = null;
                        m_Adapter = null;
                        MsrBusy = false;
                        break;

                    default:
                        break;
                }
            }


            public void OnSessionCreated(int SessionId)
            {
            }

            public void OnSessionInvalidated()
            {
            }
        }
        #endregion
    }
}
