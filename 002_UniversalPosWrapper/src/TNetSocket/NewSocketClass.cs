/*
 * Exchanges XML telegrams with a server over TCP, and InitStream opens a connection before each
 * exchange whenever none is usable. SendReceiveTelegramm writes the escaped request as one line,
 * then polls the stream and appends reads until the accumulated UTF-8 text contains the closing
 * data exchange tag, and finally parses it. Codes: 0 on success (then refined by EvalueResultTag),
 * -2 when there is no connection, -3 for a parse error, -4 for a write or read error, -199 when no
 * data arrives within about two seconds; -99 is the value before any outcome is set.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

using TCoreLib;

using UniversalPosWrapper;

namespace TNetSocket
{
	public class NewSocketClass : ISocketImplementation
	{
		private System.Net.Sockets.TcpClient Client;
		private string m_DestinationIp;
		private int m_DestinationPort;
		private double m_timeout = 1000;
        
        
		public string DestinationIp {
			get {
				return this.m_DestinationIp;
			}
			set {
				this.m_DestinationIp = value;
			}
		}
        
		public int DestinationPort {
			get {
				return this.m_DestinationPort;
			}
			set {
				this.m_DestinationPort = value;
			}
		}
        
		public double TimeOut {
			get {
				return this.m_timeout;
			}
			set {
				this.m_timeout = value;
			}
		}
        
		private System.Int64 m_BytesSend;
		public System.Int64 BytesSend {
			get {
				return m_BytesSend;
			}
			set {
				m_BytesSend = value;
			}
		}
        
		private System.Int64 m_BytesReceived;
		public System.Int64 BytesReceived {
			get {
				return m_BytesReceived;
			}
			set {
				m_BytesReceived = value;
			}
		}
        
		public void ResetSocket()
		{
			if (Client != null) {
				Client.Close();
			}
			Client = null;
		}
        
		/// <summary>
		/// Drops a client that has lost its connection, then starts a new connect and waits at most
		/// serverSocketTimeout_s seconds; a client still not connected after that, or whose
		/// EndConnect threw, is closed and set to null, so the caller reports code -2.
		/// </summary>
		private void InitStream()
		{
			
			int serverSocketTimeout_s = 2;
			if ((Client != null && !Client.Connected)) {
				this.ResetSocket();
			}
			if (Client == null) {
				Client = new System.Net.Sockets.TcpClient();
				IAsyncResult result = Client.BeginConnect(DestinationIp, DestinationPort, null, null);
				try {
					if (result.AsyncWaitHandle.WaitOne(new System.TimeSpan(0, 0, serverSocketTimeout_s), false)) {
						Client.EndConnect(result);
					}
				}
				catch (System.Exception ex)
				{
					TCoreLib.TLog.ErrorException("Fehler im Verbindungsaufbau:" + ex.Message,ex);
				}
				if (!Client.Connected) {
					TLog.Error("Achtung: VerbindungsFehler, Keine Connection zu Universal-Pos Server");
					Client.Close();
					Client = null;
				}
                
			}
		}
        
		/// <summary>
		/// Same escaping as in the IPv6 socket: each char above 127 becomes a hexadecimal
		/// reference, for example 'é' (0xE9) becomes "&amp;#xe9;".
		/// </summary>
		private static string EncodeNonAsciiCharacters(string value)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in value) {
				if (c > 127) {
					// This character is too big for ASCII
					string encodedValue = "&#x" + ((int)c).ToString("x") + ";";
					sb.Append(encodedValue);
				}else{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
        
		public bool SendReceiveTelegramm(XmlDocument AnfrageXml, ref XmlDocument AnswerXml, out int ResultCode, out string ResultText, out string RequestCommand)
		{
			bool result = false;
			string ReceiveString = "";
			RequestCommand = "";
			ResultCode = -99;
			ResultText = "Not changed";
			InitStream();
            
			if (Client != null) {
				using (StreamWriter sWriter = new StreamWriter(Client.GetStream())) {
					
					if (!(sWriter == null)) {
						string SendString = AnfrageXml.OuterXml;
						
						AnswerXml = new XmlDocument();
						
						TLog.Info("Sende: " + SendString);
						string TXStrinToEncode = EncodeNonAsciiCharacters(SendString);
						try {
							// WriteLine appends the line terminator after the request, which marks
							// the end of the telegram.
							sWriter.WriteLine(TXStrinToEncode);
							sWriter.Flush();
						}
						catch (System.Exception e)
						{
							ResultCode = -4;
							ResultText = "Fehler beim senden";
							return false;
						}
						
						int bytesRead = 0;
						byte[] Buffer = null;
						byte[] TempBuffer = new byte[8192];
						
						float start_s = 0;
						double serverSocketTimeout_s = 2;
						int TotalBytesRead = 0;
						while (!(ReceiveString.Contains("</fortythreedataexchange>"))) {
							start_s = 0;
							
							// Polls every 100 ms while no data is waiting, adding 0.1 to start_s
							// each time; after roughly two seconds without data the check below
							// reports -199.
							while ((!Client.GetStream().DataAvailable && System.Convert.ToDouble(start_s) <= serverSocketTimeout_s)) {
								System.Threading.Thread.Sleep(100);
								start_s += 0.1f;
							}
							if (start_s >= serverSocketTimeout_s) {
								TCoreLib.TLog.Error("Timeout in ReceiveNewSocket");
								ResultCode = -199;
								ResultText = "Timeout in ReceiveNewSocket";
								return false;
							}
							try {
                                
								bytesRead = Client.GetStream().Read(TempBuffer, 0, TempBuffer.Length);
								
								
							}
							catch (System.Exception e)
							{
								TCoreLib.TLog.ErrorException("Error while Reading Socket",e);
								ResultCode = -4;
								ResultText = "Error while Reading Socket";
								return false;
							}
                            
							TCoreLib.TLog.Info(TConvertClass.IntToString(bytesRead) + " Bytes read");
							TotalBytesRead += bytesRead;
							// Grows Buffer to the running total and copies the new chunk after the
							// earlier bytes; for example reads of 8192 and then 100 bytes give an
							// 8292-byte buffer with the second chunk at offset 8192.
							if (Buffer == null)
								Buffer = new byte[bytesRead];
							else
								System.Array.Resize(ref Buffer, TotalBytesRead);
							
							System.Array.Copy(TempBuffer, 0, Buffer, TotalBytesRead - bytesRead, bytesRead);
							// Decoding the whole buffer again after each read means a UTF-8
							// sequence split across two reads is decoded correctly once both
							// halves are present.
							ReceiveString = Encoding.UTF8.GetString(Buffer, 0, TotalBytesRead);
							// Keeps only the text from the last XML declaration when one appears
							// after position 0.
							if (ReceiveString.LastIndexOf("<?xml version=\"1.0\" encoding=\"UTF-8") > 0) {
								ReceiveString = ReceiveString.Substring(ReceiveString.LastIndexOf("<?xml version=\"1.0\" encoding=\"UTF-8"));
							}
						}
						try {
							AnswerXml.PreserveWhitespace = false;
							AnswerXml.LoadXml(ReceiveString);
							ResultCode = 0;
							ResultText = "SendReceive o.k.";
							result = true;
							TCoreLib.TLog.Info("Empfange: " + AnswerXml.OuterXml);
						}
						catch (System.Exception e)
						{
							ResultCode = -3;
							ResultText = "Error in SendReceiveTelegramm while Parsing XML-Answer" + ReceiveString + "Exception: " + e.Message;
							TCoreLib.TLog.ErrorException("Error in SendReceiveTelegramm while Parsing XML-Answer" + ReceiveString,e);
							result = false;
						}
                        
						// On failure RequestCommand keeps its initial empty value.
						if (result) {
							UniversalPosWrapper.TelegrammBuilder.EvalueResultTag(AnswerXml, ref ResultCode, ref ResultText, out RequestCommand);
						}
                        
					}
				}
			} else {
				ResultCode = -2;
				ResultText = "Client ist null";
				TCoreLib.TLog.Error("Error in SendReceiveTelegramm Client ist null");
				result = false;
				
            }
			
			
            
			
            
			return result;
		}
        
        
	}
}
