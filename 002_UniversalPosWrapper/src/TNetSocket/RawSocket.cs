/*
 * Sends an XML request over one lazily opened TCP connection and reads back an XML reply framed by
 * a closing fortythreedataexchange tag. SendReceiveTelegramm is the entry point: under a lock it
 * calls SendSocket, then ReceiveSocket, then parses the reply and hands it to TelegrammBuilder for
 * result evaluation. The address, endpoint and socket are cached in a chain (ipAddress feeds
 * remoteEP, which feeds Sender), each built on first read. ResetSocket clears all three, so any
 * failure makes the next call resolve the host and connect again.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.IO;
using TCoreLib;
using UniversalPosWrapper;

namespace TNetSocket
{
    public class RawSocket : ISocketImplementation
    {
        /// <summary>
        /// Changing this does not clear the cached address or socket; the new value only takes
        /// effect after ResetSocket.
        /// </summary>
        public string DestinationIp
        {
            get
            {
                return this.m_DestinationIp;
            }
            set
            {
                this.m_DestinationIp = value;
            }
        }

        public int DestinationPort
        {
            get
            {
                return this.m_DestinationPort;
            }
            set
            {
                this.m_DestinationPort = value;
            }
        }

        /// <summary>
        /// Seconds; ReceiveSocket multiplies it by 1000 for the first wait, so the default 5.0
        /// becomes 5000 ms.
        /// </summary>
        public double TimeOut
        {
            get
            {
                return this.m_timeout;
            }
            set
            {
                this.m_timeout = value;
            }
        }

        public long BytesSend
        {
            get
            {
                return this.m_BytesSend;
            }
            set
            {
                this.m_BytesSend = value;
            }
        }

        public long BytesReceived
        {
            get
            {
                return this.m_BytesReceived;
            }
            set
            {
                this.m_BytesReceived = value;
            }
        }

        private IPAddress ipAddress
        {
            get
            {
                if (this.m_ipAddress == null)
                {
                    foreach (IPAddress ipaddress in Dns.GetHostEntry(this.DestinationIp).AddressList)
                    {
                        if (ipaddress.ToString().Contains(this.DestinationIp) || (this.m_ipAddress == null && ipaddress.AddressFamily == AddressFamily.InterNetwork))
                        {
                            this.m_ipAddress = ipaddress;
                        }
                    }
                    TLog.Info(string.Concat(new string[]
                    {
                        "Creating new TcpClient-Connection to IP:",
                        this.m_DestinationIp,
                        " on port:",
                        TConvertClass.IntToString(this.DestinationPort)
                    }));
                    // Null is returned here; the IPEndPoint built from it then fails inside
                    // Sender's try block, so an unresolvable host ends up as an unconnected socket
                    // rather than an exception.
                    if (this.m_ipAddress == null)
                    {
                        TLog.Error("Server-Named:" + this.DestinationIp + "not available in network");
                    }
                }
                return this.m_ipAddress;
            }
            // Any assignment clears the cache whatever the value, so the next read resolves the
            // host again.
            set
            {
                this.m_ipAddress = null;
            }
        }

        private IPEndPoint remoteEP
        {
            get
            {
                if (this.m_remoteEP == null)
                {
                    this.m_remoteEP = new IPEndPoint(this.ipAddress, this.DestinationPort);
                }
                return this.m_remoteEP;
            }
            // Like ipAddress, any assignment just clears the cache.
            set
            {
                this.m_remoteEP = null;
            }
        }

        private Socket Sender
        {
            get
            {
                if (this.m_Sender == null)
                {
                    // Only this getter creates sockets, so reading Sender never yields null.
                    this.m_Sender = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    // DNS lookup and endpoint creation also run inside this try, through remoteEP.
                    // Any failure is dropped and the unconnected socket is still cached and
                    // returned; callers detect it through Connected.
                    try
                    {
                        this.m_Sender.Connect(this.remoteEP);
                    }
                    catch (Exception)
                    {
                    }
                }
                return this.m_Sender;
            }
            set
            {
                // Shuts down and closes the previous socket before storing the new value;
                // exceptions from either call are logged and the field is replaced anyway.
                if (this.m_Sender != null)
                {
                    try
                    {
                        this.m_Sender.Shutdown(SocketShutdown.Both);
                        this.m_Sender.Close();
                    }
                    catch (Exception e)
                    {
                        TLog.ErrorException(
                            "Could not connect to IP:" + this.m_DestinationIp + " on port:" +
                            TConvertClass.IntToString(this.DestinationPort), e);
                    }
                }
                this.m_Sender = value;
            }
        }

        /// <summary>
        /// Order matters only in that the socket is closed first; clearing the endpoint and address
        /// forces a fresh DNS lookup on the next Sender read. The calling thread then blocks for
        /// 500 ms before any reconnect.
        /// </summary>
        public void ResetSocket()
        {
            this.Sender = null;
            this.remoteEP = null;
            this.ipAddress = null;
            TLog.Info("Socket Reset completed.");
            Thread.Sleep(500);
        }

        /// <summary>
        /// Turns each char above 0x7F into a hexadecimal character reference so the later ASCII
        /// encoding loses nothing; for example U+00FC becomes "&amp;#xfc;". Works per UTF-16 char.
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
                    string text2 = "&#x";
                    string str = ((int)c).ToString("x");
                    stringBuilder.Append(text2 + str + ";");
                }
                else
                {
                    stringBuilder.Append(c);
                }
            }

            return stringBuilder.ToString();
        }

        private byte[] StringToByteArray(string str)
        {
            System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
            return ascii.GetBytes(str);
        }

        private string ByteArrayToString(byte[] arr)
        {
            System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
            return ascii.GetString(arr);
        }

        /// <summary>
        /// Returns true only when the socket was connected before and after the write. A
        /// disconnected socket triggers ResetSocket and false, which SendReceiveTelegramm reports
        /// as -4.
        /// </summary>
        private bool SendSocket(string SendMessage)
        {
            if (this.Sender == null)
            {
                return false;
            }
            try
            {
                if (this.Sender.Connected)
                {
                    byte[] array = new byte[this.ReceiveBufferSize];
                    // Discards bytes already waiting, such as a late reply to an earlier request,
                    // so they are not read as the answer to this one.
                    while (this.Sender.Available > 0)
                    {
                        this.Sender.Receive(array, this.Sender.Available, 0);
                        TLog.Error("Achtung: Alte Pakte weggeworfen ...");
                    }
                    // CRLF is appended before escaping, and the escaped text is pure ASCII, so
                    // StringToByteArray maps it one byte per char.
                    byte[] buffer = this.StringToByteArray(RawSocket.EncodeNonAsciiCharacters(SendMessage + "\r\n"));
                    this.Sender.Send(buffer);
                    if (!this.Sender.Connected)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    this.ResetSocket();
                }
                return false;
            }
            catch (Exception e)
            {
                TLog.ErrorException("Error while Sending Socket", e);
                return false;
            }
        }

        /// <summary>
        /// Accumulates chunks until the closing tag appears. It returns "" on timeout, disconnect
        /// or read error, each after ResetSocket. A reply that lacks the expected XML declaration
        /// or trailing tag-plus-newline is also reset but still returned.
        /// </summary>
        private string ReceiveSocket()
        {
            string text = "";
            StringBuilder stringBuilder = new StringBuilder();
            byte[] array = new byte[this.ReceiveBufferSize];
            int num2 = 0;
            int num3;
            if (this.Sender != null)
            {
                int num4 = 0;
                this.Sender.ReceiveBufferSize = array.Length;
                // The first wait uses TimeOut, for example 5.0 s giving 5000 ms.
                this.Sender.ReceiveTimeout = TConvertClass.FloatToInt((float)(this.TimeOut * 1000.0));
                while (!text.Contains("</fortythreedataexchange>"))
                {
                    if (this.Sender.Connected)
                    {
                        try
                        {
                            // Poll reuses ReceiveTimeout as its wait, so it waits the full TimeOut
                            // for the first chunk and only 200 ms for each later chunk.
                            if (this.Sender.Poll(TimeSpan.FromMilliseconds(this.Sender.ReceiveTimeout), SelectMode.SelectRead))
                            {
                                // A readable socket that returns 0 bytes means the peer closed the
                                // connection.
                                num3 = this.Sender.Receive(array, array.Length, 0);
                                if (num3 > 0)
                                {
                                    this.Sender.ReceiveTimeout = 200;
                                    TLog.Info(TConvertClass.IntToString(num3) + " Bytes read");
                                    num2 += num3;
                                    num4++;
                                    stringBuilder.Append(Encoding.UTF8.GetString(array, 0, num3));
                                    text = stringBuilder.ToString();
                                }
                                else
                                {
                                    TLog.Error("Error Client Disconnected");
                                    this.ResetSocket();
                                    return "";
                                }
                            }
                            else
                            {
                                TLog.Error("Timeout in ReceiveSocket");
                                this.ResetSocket();
                                return "";
                            }
                            continue;
                        }
                        catch (Exception e)
                        {
                            TLog.ErrorException("Error while Reading Socket", e);
                            this.ResetSocket();
                            return "";
                        }

                    }
                    else
                    {
                        TLog.Error("Error Client Disconnected");
                        this.ResetSocket();
                        return "";
                    }
                }
                // Checked only after the closing tag was seen. Text with extra bytes after the tag
                // and newline fails the end check.
                if (!text.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>"))
                {
                    TLog.Error("Error Telegram doesn't start with valid start-Tag: Throwing away:" + text);
                    this.ResetSocket();
                    return text;
                }
                if (!text.EndsWith("</fortythreedataexchange>\n"))
                {
                    TLog.Error("Error Telegram doesn't end with valid End-Tag: Throwing away:" + text);
                    this.ResetSocket();
                    return text;
                }
            }

            TLog.Info("Answersize:" + TConvertClass.IntToString(num2) + " Bytes");
            return text;
        }

        public bool SendReceiveTelegramm(XmlDocument AnfrageXml, ref XmlDocument AnswerXml, out int ResultCode,
            out string ResultText, out string RequestCommand)
        {
            bool flag = false;
            bool result;
            // Serialises callers on this instance, since they share one socket and the
            // drain-then-send sequence.
            lock (this)
            {
                try
                {
                    string outerXml = AnfrageXml.OuterXml;
                    string text = null;
                    // A fresh document replaces the caller's reference before sending, so on any
                    // failure the caller gets an empty document.
                    AnswerXml = new XmlDocument();
                    TLog.Info("Sende: " + outerXml);
                    flag = this.SendSocket(outerXml);
                    if (flag)
                    {
                        TLog.Info("Send Successful receiving ...");
                        text = this.ReceiveSocket();
                        // Two replies may have arrived together. A declaration at a position above
                        // 0 means an earlier telegram precedes it. For example,
                        // "<?xml…A…>\n<?xml…B…>" is cut to start at B's declaration.
                        if (text.LastIndexOf("<?xml version=\"1.0\" encoding=\"UTF-8") > 0)
                        {
                            TLog.Info("Doppeltes Telegramm:\n" + text);
                            text = text.Substring(text.LastIndexOf("<?xml version=\"1.0\" encoding=\"UTF-8"));
                        }
                        try
                        {
                            AnswerXml.PreserveWhitespace = false;
                            // An empty string from ReceiveSocket makes LoadXml throw, so timeouts
                            // and disconnects surface here as -3.
                            AnswerXml.LoadXml(text);
                            ResultCode = 0;
                            ResultText = "SendReceive o.k.";
                            flag = true;
                            TLog.Info("Empfange: " + AnswerXml.OuterXml);
                        }
                        catch (Exception e)
                        {
                            ResultCode = -3;
                            ResultText =
                                "Error in SendReceiveTelegramm while Parsing XML-Answer" + text + "Exception: " +
                                e.Message;
                            TLog.ErrorException("Error in SendReceiveTelegramm while Parsing XML-Answer" + text, e);
                            flag = false;
                        }
                    }
                    else
                    {
                        ResultCode = -4;
                        ResultText = "Error in SendReceiveTelegramm can't send telegram!";
                        TLog.Error("Error in SendReceiveTelegramm Kann Telegramm nicht senden !");
                        flag = false;
                    }
                }
                catch (Exception e)
                {
                    // Catches failures outside the inner parse block, such as a null request
                    // document.
                    ResultCode = -5;
                    ResultText = "Exception in SendReceiveTelegramm Exception: " + e.Message;
                    TLog.ErrorException("Exception in SendReceiveTelegramm", e);
                    flag = false;
                }
                if (flag)
                {
                    // Runs only after a successful parse; it may overwrite ResultCode and
                    // ResultText with values taken from the reply, and it supplies RequestCommand.
                    UniversalPosWrapper.TelegrammBuilder.EvalueResultTag(AnswerXml, ref ResultCode, ref ResultText,
                        out RequestCommand);
                }
                else
                {
                    RequestCommand = "";
                }
                result = flag;
            }

            return result;
        }

        private string m_DestinationIp;

        private int m_DestinationPort;

        private double m_timeout = 5.0;

        private long m_BytesSend = 0;

        private long m_BytesReceived = 0;

        /// <summary>
        /// Bytes; sizes both the drain buffer in SendSocket and the receive buffer and socket
        /// setting in ReceiveSocket.
        /// </summary>
        private int ReceiveBufferSize = 256000;

        private IPAddress m_ipAddress;

        private IPEndPoint m_remoteEP;

        private Socket m_Sender;
    }
    /// <summary>
    /// Has fields matching the reply document, result code, result text and request command that
    /// SendReceiveTelegramm returns through parameters, plus a flag named ret whose type matches
    /// its bool return.
    /// </summary>
    public class SendReceivePackageClass
    {
        public XmlDocument AnswerXml;

        public int ResultCode;

        public string ResultText;

        public string RequestCommand;

        public bool ret;
    }
}
