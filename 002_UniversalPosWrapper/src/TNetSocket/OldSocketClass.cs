/*
 * Keeps one lazily opened TCP connection to a configured server address and port, and runs
 * request/answer exchanges over it. SendReceiveTelegramm serializes the request XML and writes it
 * as one line through the cached writer. It then polls the connection until the collected UTF-8
 * text contains the closing fortythreedataexchange tag, parses that text and maps each outcome to
 * a result code. The client, network stream, reader and writer are created on first use through a
 * chain of properties. ResetSocket drops all four together, so the next exchange reconnects, and
 * it shares the instance lock with SendReceiveTelegramm.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Xml;

namespace TNetSocket
{
    public class OldSocketClass : IDisposable, ISocketImplementation
    {
        /// <summary>
        /// Holds a char buffer whose length is fixed by the constructor argument.
        /// </summary>
        public class ArraySize
        {
            public char[] c2;

            public ArraySize(int counter)
            {
                c2 = new char[counter];
            }
        }

        /// <summary>
        /// Read by ReceiveSocket through TimeOut, where it is compared with a counter that grows by
        /// 0.1 per 100 ms wait, so the value acts as a number of seconds.
        /// </summary>
        private double m_timeout = 5.0;

        private string m_DestinationIp;

        private int m_DestinationPort;

        private NetworkStream m_stream;

        private StreamWriter m_streamw;

        private StreamReader m_streamr;

        private TcpClient m_Client;

        private long m_BytesSend;

        private long m_BytesReceived;

        private bool disposedValue;

        public string[] GetLocalIPs(bool GenerateIP = false)
        {
            string[] array = null;
            try
            {
                System.Net.IPAddress[] addressList = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList;
                if (addressList.Length != 0)
                {
                    array = new string[addressList.Length];
                    for (int i = 0; i < addressList.Length; i++)
                    {
                        array[i] = addressList[i].ToString();
                    }
                    return array;
                }
            }
            catch (Exception ex)
            {
                TCoreLib.TLog.ErrorException("Error in GetLocalIPs", ex);
                ResetSocket();
            }
            array = new string[1];
            if (GenerateIP)
            {
                array[0] = "192.168.1.1";
            }
            else
            {
                array[0] = "0.0.0.0";
            }
            return array;
        }

        public string GetLocalIP(bool GenerateIP = false)
        {
            try
            {
                System.Net.IPAddress[] addressList = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList;
                if (addressList.Length != 0)
                {
                    for (int i = 0; i < addressList.Length; i++)
                    {
                        string address = addressList[i].ToString();
                        if (address != "0.0.0.0" && !address.Contains(":"))
                        {
                            return address;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TCoreLib.TLog.ErrorException("Error in GetLocalIP", ex);
                m_Client = null;
            }
            if (GenerateIP)
            {
                return "127.0.0.1";
            }
            return "0.0.0.0";
        }

        /// <summary>
        /// Connects lazily: while m_Client is null, each read starts a connection to DestinationIp
        /// and DestinationPort and waits at most two seconds for it. EndConnect is called only when
        /// the wait completes in time, and a failure there is logged and falls through to the
        /// Connected check. An unconnected client is discarded, so the property returns null and
        /// the next access tries again. Once a connected client is cached, it is returned as is
        /// without checking the link.
        /// </summary>
        private TcpClient InternalClient
        {
            get
            {
                try
                {
                    if (m_Client == null)
                    {
                        int num = 2;
                        m_Client = new TcpClient();
                        IAsyncResult asyncResult = m_Client.BeginConnect(DestinationIp, DestinationPort, null, null);
                        try
                        {
                            if (asyncResult.AsyncWaitHandle.WaitOne(new TimeSpan(0, 0, num), false))
                            {
                                m_Client.EndConnect(asyncResult);
                            }
                        }
                        catch (Exception ex)
                        {
                            TCoreLib.TLog.ErrorException("Fehler im Verbindungsaufbau:" + ex.Message, ex);
                        }
                        if (!m_Client.Connected)
                        {
                            TCoreLib.TLog.Error("Achtung: VerbindungsFehler, Keine Connection zu Universal-Pos Server");
                            m_Client.Close();
                            m_Client = null;
                        }
                        return m_Client;
                    }
                }
                catch (Exception ex2)
                {
                    TCoreLib.TLog.ErrorException("Error in InternalClient", ex2);
                    m_Client = null;
                }
                return m_Client;
            }
        }

        /// <summary>
        /// Takes the stream from the client once and caches it, and the reader and writer below
        /// both wrap this same cached stream. It stays null while no connection can be made.
        /// </summary>
        private NetworkStream InternalNetworkStream
        {
            get
            {
                if (m_stream == null && InternalClient != null)
                {
                    m_stream = InternalClient.GetStream();
                }
                return m_stream;
            }
        }

        private StreamReader InternalStreamReader
        {
            get
            {
                if (m_streamr == null && InternalNetworkStream != null)
                {
                    m_streamr = new StreamReader(InternalNetworkStream);
                    // The read and write timeouts of one second are set on the shared stream when
                    // the reader or writer is first created.
                    m_streamr.BaseStream.ReadTimeout = 1000;
                }
                return m_streamr;
            }
        }

        private StreamWriter InternalStreamWriter
        {
            get
            {
                if (m_streamw == null && InternalNetworkStream != null)
                {
                    m_streamw = new StreamWriter(InternalNetworkStream);
                    m_streamw.BaseStream.WriteTimeout = 1000;
                }
                return m_streamw;
            }
        }

        /// <summary>
        /// Writes the first Size bytes one by one, each widened to a char, so they pass through the
        /// writer's text encoding rather than going out raw. Returns false when there is no
        /// connection or when writing or flushing throws.
        /// </summary>
        private bool SendSocket(byte[] Arr, int Size)
        {
            bool result = false;
            if (InternalStreamWriter == null)
            {
                return false;
            }
            try
            {
                for (int i = 0; i <= Size - 1; i++)
                {
                    InternalStreamWriter.Write((char)Arr[i]);
                }
                InternalStreamWriter.Flush();
                result = true;
            }
            catch (Exception ex)
            {
                TCoreLib.TLog.ErrorException("Error in SendSocket", ex);
            }
            return result;
        }

        /// <summary>
        /// Replaces every char above 0x7F with a hexadecimal XML character reference, so the line
        /// sent is plain ASCII. Example: 'ä' (0xE4) becomes &amp;#xe4;, while ASCII chars are
        /// copied unchanged.
        /// </summary>
        private static string EncodeNonAsciiCharacters(string value)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string text = value;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c > '\u007f')
                {
                    stringBuilder.Append("&#x" + ((int)c).ToString("x") + ";");
                }
                else
                {
                    stringBuilder.Append(c);
                }
            }
            return stringBuilder.ToString();
        }

        private static string DecodeEncodedNonAsciiCharacters(string value)
        {
            return System.Text.RegularExpressions.Regex.Replace(value, "\\\\u(?<Value>[a-zA-Z0-9]{4})", (System.Text.RegularExpressions.Match m) => ((char)int.Parse(m.Groups["Value"].Value, System.Globalization.NumberStyles.HexNumber)).ToString());
        }

        /// <summary>
        /// Encodes non-ASCII chars, appends a line terminator and flushes, so the receiving side
        /// gets one message per line. Any exception is logged together with the message and turns
        /// into false.
        /// </summary>
        private static bool SendSocket(StreamWriter sw, string SendMessage)
        {
            bool result = false;
            try
            {
                string text = EncodeNonAsciiCharacters(SendMessage);
                sw.WriteLine(text);
                sw.Flush();
                result = true;
            }
            catch (Exception ex)
            {
                TCoreLib.TLog.ErrorException("Error in SendSocket" + SendMessage, ex);
            }
            return result;
        }

        /// <summary>
        /// Wraps the given client's stream in a new writer used for this one message only.
        /// </summary>
        public static bool SendSocket(TcpClient Client, string SendMessage)
        {
            StreamWriter writer = new StreamWriter(Client.GetStream());
            return SendSocket(writer, SendMessage);
        }

        /// <summary>
        /// Returns false when no connection can be opened, which makes SendReceiveTelegramm report
        /// code -4.
        /// </summary>
        private bool SendSocket(string SendMessage)
        {
            if (InternalStreamWriter == null)
            {
                return false;
            }
            return SendSocket(InternalStreamWriter, SendMessage);
        }

        /// <summary>
        /// Closes the reader, writer, stream and client in that order and ignores any error. It
        /// then nulls all four fields regardless, so the lazy properties rebuild the whole chain on
        /// the next exchange. It waits for a running SendReceiveTelegramm, because both take the
        /// same instance lock.
        /// </summary>
        public void ResetSocket()
        {
            lock (this)
            {
                try
                {
                    if (m_streamr != null)
                    {
                        m_streamr.Close();
                        m_streamr = null;
                    }
                    if (m_streamw != null)
                    {
                        m_streamw.Close();
                        m_streamw = null;
                    }
                    if (m_stream != null)
                    {
                        m_stream.Close();
                        m_stream = null;
                    }
                    if (m_Client != null)
                    {
                        if (m_Client.GetStream() != null)
                        {
                            m_Client.GetStream().Close();
                        }
                        m_Client.Close();
                    }
                }
                catch (Exception)
                {
                }
                m_Client = null;
                m_stream = null;
                m_streamr = null;
                m_streamw = null;
                TCoreLib.TLog.Info("Socket Reset Finished");
            }
        }

        public double TimeOut
        {
            get
            {
                return m_timeout;
            }
            set
            {
                m_timeout = value;
            }
        }

        /// <summary>
        /// Uses the lazily connected client, which may open a new connection, together with the
        /// configured TimeOut.
        /// </summary>
        private string ReceiveSocket()
        {
            return ReceiveSocket(InternalClient, TimeOut);
        }

        /// <summary>
        /// Reads until the decoded text contains the closing fortythreedataexchange tag, and
        /// returns empty text for a null client or a timeout. Before each read it sleeps in 100 ms
        /// steps while no data is available, adding 0.1 to num2 each time, so num2 counts seconds:
        /// a timeout of 2 gives up after about 20 waits. Each read fills an 8192-byte buffer, which
        /// is trimmed to the byte count and appended to dst.
        /// </summary>
        public static string ReceiveSocket(TcpClient Client, double timeout)
        {
            string text = "";
            int num = 0;
            byte[] dst = null;
            byte[] array = new byte[8192];
            float num2 = 0f;
            if (Client == null)
            {
                return "";
            }
            try
            {
                // Only the stream is used here; the reader serves just to set a 5000 ms read
                // timeout on it.
                NetworkStream networkStream = new StreamReader(Client.GetStream())
                {
                    BaseStream = { ReadTimeout = 5000 }
                }.BaseStream as NetworkStream;
                while (!text.Contains("</fortythreedataexchange>"))
                {
                    for (num2 = 0f; !networkStream.DataAvailable && Convert.ToDouble(num2) <= timeout; num2 += 0.1f)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    if ((double)num2 >= timeout)
                    {
                        TCoreLib.TLog.Error("Timeout in ReceiveNewSocket");
                        return "";
                    }
                    try
                    {
                        num = networkStream.Read(array, 0, array.Length);
                    }
                    catch (Exception ex)
                    {
                        TCoreLib.TLog.ErrorException("Error while Reading Socket", ex);
                        return "";
                    }
                    TCoreLib.TLog.Info(TCoreLib.TConvertClass.IntToString(num) + " Bytes read");
                    Array.Resize(ref array, num);
                    if (dst == null)
                    {
                        dst = new byte[num];
                    }
                    else
                    {
                        Array.Resize(ref dst, dst.Length + num);
                    }
                    Array.Copy(array, 0, dst, dst.Length - num, array.Length);
                    array = new byte[8192];
                    // The whole collected buffer is decoded again after every read, so a
                    // multi-byte UTF-8 char split across two reads decodes correctly once both
                    // halves have arrived.
                    text = Encoding.UTF8.GetString(dst);
                }
            }
            catch (Exception ex2)
            {
                TCoreLib.TLog.ErrorException("Error in ReceiveNewSocket", ex2);
            }
            return text;
        }

        /// <summary>
        /// Runs one full exchange under the instance lock and reports it in ResultCode. The code is
        /// 0 when the answer parses and -3 when it does not, which includes the empty text left by
        /// a timeout. It is -4 when the request cannot be sent and -5 for any other exception. On
        /// success, EvalueResultTag gets ResultCode and ResultText by ref, which lets it replace
        /// them, and it supplies RequestCommand; otherwise RequestCommand is empty. AnswerXml is
        /// replaced by a new document even when the exchange fails.
        /// </summary>
        public bool SendReceiveTelegramm(XmlDocument AnfrageXml, ref XmlDocument AnswerXml, out int ResultCode, out string ResultText, out string RequestCommand)
        {
            bool flag = false;
            lock (this)
            {
                try
                {
                    string outerXml = AnfrageXml.OuterXml;
                    string text = null;
                    AnswerXml = new XmlDocument();
                    TCoreLib.TLog.Info("Sende: " + outerXml);
                    flag = SendSocket(outerXml);
                    if (flag)
                    {
                        TCoreLib.TLog.Info("Send Successful receiving ...");
                        text = ReceiveSocket();
                        // A prolog found after position 0 means more than one answer arrived, and
                        // only the text from the last prolog is kept. Example: for a prolog with
                        // answer A followed by a prolog with answer B, the text becomes the second
                        // prolog with B.
                        if (text.LastIndexOf("<?xml version=\"1.0\" encoding=\"UTF-8") > 0)
                        {
                            TCoreLib.TLog.Info("Doppeltes Telegramm:\n" + text);
                            text = text.Substring(text.LastIndexOf("<?xml version=\"1.0\" encoding=\"UTF-8"));
                        }
                        try
                        {
                            AnswerXml.PreserveWhitespace = false;
                            AnswerXml.LoadXml(text);
                            ResultCode = 0;
                            ResultText = "SendReceive o.k.";
                            flag = true;
                            TCoreLib.TLog.Info("Empfange: " + AnswerXml.OuterXml);
                        }
                        catch (Exception ex)
                        {
                            ResultCode = -3;
                            ResultText = "Error in SendReceiveTelegramm while Parsing XML-Answer" + text + "Exception: " + ex.Message;
                            TCoreLib.TLog.ErrorException("Error in SendReceiveTelegramm while Parsing XML-Answer" + text, ex);
                            flag = false;
                        }
                    }
                    else
                    {
                        ResultCode = -4;
                        ResultText = "Error in SendReceiveTelegramm Kann Telegramm nicht senden !";
                        TCoreLib.TLog.Error("Error in SendReceiveTelegramm Kann Telegramm nicht senden !");
                        flag = false;
                    }
                }
                catch (Exception ex2)
                {
                    ResultCode = -5;
                    ResultText = "Exception in SendReceiveTelegramm Exception: " + ex2.Message;
                    TCoreLib.TLog.ErrorException("Exception in SendReceiveTelegramm", ex2);
                    flag = false;
                }
                if (flag)
                {
                    UniversalPosWrapper.TelegrammBuilder.EvalueResultTag(AnswerXml, ref ResultCode, ref ResultText, out RequestCommand);
                }
                else
                {
                    RequestCommand = "";
                }
                return flag;
            }
        }

        /// <summary>
        /// Read by InternalClient only when a new connection is opened, so changing it while a
        /// client is cached has no effect until ResetSocket.
        /// </summary>
        public string DestinationIp
        {
            get
            {
                return m_DestinationIp;
            }
            set
            {
                m_DestinationIp = value;
            }
        }

        public int DestinationPort
        {
            get
            {
                return m_DestinationPort;
            }
            set
            {
                m_DestinationPort = value;
            }
        }

        public long BytesSend
        {
            get
            {
                return m_BytesSend;
            }
            set
            {
                m_BytesSend = value;
            }
        }

        public long BytesReceived
        {
            get
            {
                return m_BytesReceived;
            }
            set
            {
                m_BytesReceived = value;
            }
        }

        /// <summary>
        /// Both Dispose and the finalizer end here, and disposedValue makes ResetSocket run only
        /// once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposedValue)
            {
                return;
            }
            ResetSocket();
            disposedValue = true;
        }

        ~OldSocketClass()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
