/*
 * Exchanges XML telegrams with a server over one persistent TCP connection, reconnecting on
 * demand. The Client getter opens the connection lazily, first by host name or address and,
 * failing that, through a DNS lookup; ResetSocket closes it and clears the field so the next
 * access reconnects. SendReceiveTelegramm serializes callers with a lock, sends through
 * SendSocket, collects the reply through ReceiveSocket until the closing data exchange tag
 * appears, and parses it. Codes: 0 for success (then refined by EvalueResultTag), -3 for a parse
 * error, -4 for a send failure, -5 for any other exception.
 */
using System;
using System.Text;
using System.Threading;
using System.Xml;

using TCoreLib;

using UniversalPosWrapper;

namespace TNetSocket
{
	public class IPV6SocketClass : ISocketImplementation
	{
		private string m_DestinationIp;
		private int m_DestinationPort;
		private double m_timeout;
		
		/// <summary>
		/// Used as the TcpClient receive buffer size and as the size of both the drain buffer and
		/// the read buffer.
		/// </summary>
		private const int ReceiveBufferSize = 32767;
        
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
				// An unset timeout of 0 becomes 5 seconds, which ReceiveSocket turns into a 5000
				// ms timeout for the first read.
				if (this.m_timeout == 0) {
					this.m_timeout = 5;
				}
				return this.m_timeout;
			}
			set {
				this.m_timeout = value;
			}
		}
        
        
		/// <summary>
		/// Replaces every char above 127 with a hexadecimal character reference so the text
		/// survives the ASCII encoding in StringToByteArray; for example 'ü' (0xFC) becomes
		/// "&amp;#xfc;", while plain ASCII is copied unchanged.
		/// </summary>
		private static string EncodeNonAsciiCharacters(string value)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in value) {
				if (c > 127) {
					// This character is too big for ASCII
					string encodedValue = "&#x" + ((int)c).ToString("x") + ";";
					sb.Append(encodedValue);
				} else {
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
        
		private byte[] StringToByteArray(string str)
		{
			
			System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
			
			byte[] arr = enc.GetBytes(str);
			return  arr;
		}
        
		private System.Net.Sockets.TcpClient m_Client;
		/// <summary>
		/// Errors are logged, not thrown: the getter can return null or an unconnected client, and
		/// callers check for both.
		/// </summary>
		private System.Net.Sockets.TcpClient Client {
			get {
				if (m_Client == null) {
                    
					try {
                        
						try {
							TLog.Info("Creating new TcpClient-Connection zo IP:" + DestinationIp + " on port:" + TConvertClass.IntToString(DestinationPort));
							m_Client = new System.Net.Sockets.TcpClient(DestinationIp, DestinationPort);
							m_Client.NoDelay = true;
							m_Client.ReceiveBufferSize = ReceiveBufferSize;
						} catch (System.Exception ex) {
							TLog.ErrorException("Error Connecting to Host",ex);
						}
                        
						// Fallback when the direct connect failed: it searches the DNS addresses
						// for one whose text contains DestinationIp, which matches when
						// DestinationIp is itself an address literal such as an IPv6 address, and
						// connects using that address family.
						if (m_Client == null || !m_Client.Connected) {
                            
							System.Net.IPAddress AdressIPV6 = null;
                            
							foreach (System.Net.IPAddress I in System.Net.Dns.GetHostEntry(DestinationIp).AddressList) {
								if (I.ToString().Contains(DestinationIp)) {
									AdressIPV6 = I;
								}
							}
							TLog.Info("Creating new TcpClient-Connection to IP:" + DestinationIp + " on port:" + TConvertClass.IntToString(DestinationPort));
							if (AdressIPV6 != null) {
								m_Client = new System.Net.Sockets.TcpClient(AdressIPV6.AddressFamily);

								if (m_Client == null) {
									TLog.Info("Could not create Client for this Adress!");
								}
                                
								System.Net.IPEndPoint ep = new System.Net.IPEndPoint(AdressIPV6, DestinationPort);
                                
								if (ep != null) {
									m_Client.Connect(ep);
									m_Client.ReceiveBufferSize = ReceiveBufferSize;
								}
							} else {
								TLog.Error("Server-Named:" + DestinationIp + "not available in network");
							}
						}
					} catch (System.Exception ex) {
						TLog.ErrorException("Error in CreatingClient",ex);
					}
				}
				
				return m_Client;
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
        
		/// <summary>
		/// Stream and client are closed in separate try blocks so that a failure closing one still
		/// lets the other be closed.
		/// </summary>
		public void ResetSocket()
		{
			TLog.Info("Resetting Socket ...");
			if (m_Client != null) {

				try {
					if (this.m_Client.GetStream() != null) {
						TLog.Info("Closing Socket Stream ...");
						this.m_Client.GetStream().Close();
						TLog.Info("Socket Stream Closed...");
					}
				}
				catch (System.Exception ex)
				{
					TLog.ErrorException("Error in ResetSocket 1 ",ex);
				}
				try {
					if (this.m_Client != null) {
						TLog.Info("Closing TcpClient ...");
						this.m_Client.Close();
						TLog.Info("TcpClient Closed ...");
					}
				}
				catch (System.Exception ex)
				{
					TLog.ErrorException("Error in ResetSocket 2 ",ex);
				}
			}
			// Clearing the field makes the next Client access open a fresh connection.
			m_Client = null;
			TLog.Info("Socket Reset completed.");
			// Pauses half a second after every reset, even when no client existed.
			System.Threading.Thread.Sleep(500);
		}
		
		public bool SendReceiveTelegramm(System.Xml.XmlDocument AnfrageXml, ref System.Xml.XmlDocument AnswerXml, out int ResultCode, out string ResultText, out string RequestCommand)
		{
			bool result = false;
			// Holding the instance lock for the whole exchange keeps one caller's request and
			// answer from interleaving with another's on the shared connection.
			lock (this) {
				try {
					
					string TxString = AnfrageXml.OuterXml;
					
					string ReceiveString = null;
					
					AnswerXml = new XmlDocument();
					TLog.Info("Sende: " + TxString);
                    
					result = SendSocket(TxString);
                    
					if (result) {
						TLog.Info("Send Successful receiving ...");
						ReceiveString = ReceiveSocket();
                        
						// If a second XML declaration appears after position 0, only the text from
						// the last one is kept; a single telegram starting at position 0 is left
						// as is.
						if (ReceiveString.LastIndexOf("<?xml version=\"1.0\" encoding=\"UTF-8") > 0) {
							TLog.Info("Doppeltes Telegramm:\n" + ReceiveString);
							ReceiveString = ReceiveString.Substring(ReceiveString.LastIndexOf("<?xml version=\"1.0\" encoding=\"UTF-8"));
						}
						try {
							AnswerXml.PreserveWhitespace = false;
							// An empty string from ReceiveSocket, which it returns after a
							// disconnect, timeout or read error, fails to load here and ends as
							// code -3.
							AnswerXml.LoadXml(ReceiveString);
							ResultCode = 0;
							ResultText = "SendReceive o.k.";
							result = true;
							TLog.Info("Empfange: " + AnswerXml.OuterXml);
						} catch (System.Exception ex) {
							ResultCode = -3;
							ResultText = "Error in SendReceiveTelegramm while Parsing XML-Answer" + ReceiveString + "Exception: " + ex.Message;
							TLog.ErrorException("Error in SendReceiveTelegramm while Parsing XML-Answer" + ReceiveString,ex);
							result = false;
						}
						
					} else {
						ResultCode = -4;
						ResultText = "Error in SendReceiveTelegramm Kann Telegramm nicht senden !";
						TLog.Error("Error in SendReceiveTelegramm Kann Telegramm nicht senden !");
						result = false;
						
					}
				} catch (System.Exception ex) {
                    
					ResultCode = -5;
					ResultText = "Exception in SendReceiveTelegramm Exception: " + ex.Message;
                    
					TLog.ErrorException("Exception in SendReceiveTelegramm",ex);
					result = false;
				}
				if (result) {
					UniversalPosWrapper.TelegrammBuilder.EvalueResultTag(AnswerXml, ref ResultCode, ref ResultText, out RequestCommand);
				} else {
					RequestCommand = "";	
				}
			}
			return result;
		}
        
		private bool SendSocket(string SendMessage)
		{
			// Reading Client here may open the connection.
			if (Client == null)
				return false;
            
			try {
				if (Client.Connected) {
                    
					//Den vorhandenen Puffer Clearen
                    
                    
					byte[] Buffer = new byte[ReceiveBufferSize];
					// Drains any bytes already waiting so that stale data from an earlier exchange
					// is not read as this answer.
					while (Client.GetStream().DataAvailable) {
						Client.GetStream().Read(Buffer, 0, Buffer.Length);
					}
					// Appends CRLF as the telegram terminator, escapes non-ASCII chars, then
					// encodes as ASCII so that each char becomes exactly one byte.
					byte[] buffer = StringToByteArray(EncodeNonAsciiCharacters(SendMessage + "\r\n"));
					int sendOffset = 0;
					int sendTotal = buffer.Length;
					Client.GetStream().Write(buffer, sendOffset, sendTotal - sendOffset);
					Client.GetStream().Flush();
					if (!Client.Connected)
						return false;
					return true;
				} else {
					// A disconnected client is reset so that the next call reconnects.
					ResetSocket();
					return false;
					
				}
			} catch {
				return false;
			}
			
		}
		//REGION OUTSOCKET
		private string ReceiveSocket()
		{
			string result = "";
            
			StringBuilder totalReceived = new StringBuilder();
			int bufferRead = 0;
			
			byte[] Buffer = new byte[ReceiveBufferSize];
			int BufferRead = 0;
			// A single Decoder keeps its state across reads, so a multi-byte UTF-8 sequence split
			// between two reads is still decoded correctly.
			Decoder decoder = Encoding.UTF8.GetDecoder();
			char[] Chars = new char[Encoding.UTF8.GetMaxCharCount(Buffer.Length)];
			
			if (Client != null) {
				int bytesRead = 0;
				Client.ReceiveBufferSize = Buffer.Length;
				// TimeOut is in seconds; for example 5 gives a 5000 ms ReceiveTimeout for the
				// first read, and once data arrives the timeout drops to 2000 ms for the following
				// reads.
				Client.ReceiveTimeout = TConvertClass.FloatToInt((float)(TimeOut * 1000));
				// Reads until the accumulated text contains the closing exchange tag; a closed
				// connection, a read error or a timeout leaves the loop early with an empty string
				// and a reset.
				while (!result.Contains("</fortythreedataexchange>")) {
					if (Client.Connected) {
						try {
							
							bufferRead = this.Client.GetStream().Read(Buffer, 0, Buffer.Length);
							if (bufferRead > 0) {
								TLog.Info(TConvertClass.IntToString(bufferRead) + " Bytes read");
								BufferRead = BufferRead + bufferRead;
								Client.ReceiveTimeout = 2000;
								bytesRead += 1;
								int charCount = decoder.GetChars(Buffer, 0, bufferRead, Chars, 0);
								totalReceived.Append(Chars, 0, charCount);
								result = totalReceived.ToString();
							} else {
								// nothing read: the server closed the connection
								TLog.Error("Error Client Disconnected");
								ResetSocket();
								return "";
							}
						}
						catch (System.Exception ex)
						{
							TLog.ErrorException("Error while Reading Socket",ex);
							ResetSocket();
							return "";
						}
					}else{
						TLog.Error("Error Client Disconnected");
						ResetSocket();
						return "";
					}
				}
				
				
				// Requires the exact declaration at the start and the closing tag followed by "\n"
				// at the end; on a mismatch the socket is reset, but the text is still returned
				// for the caller to parse.
				if (!(result.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>"))) {
					TLog.Error("Error Telegram doesn't start with valid start-Tag: Throwing away:" + result);
					ResetSocket();
					return result;
				}
				if (!(result.EndsWith("</fortythreedataexchange>\n"))) {
					TLog.Error("Error Telegram doesn't end with valid End-Tag: Throwing away:" + result);
					ResetSocket();
					return result;
				}
                    
			}
			// Reports the total byte count of the answer, summed over all reads.
			TLog.Info("Answersize:" + TConvertClass.IntToString(BufferRead) + " Bytes");
			return result;
		}
		//END REGION OUTSOCKET
	}
}
