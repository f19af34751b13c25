/*
 * Sends one XML request telegram as an HTTP POST to a bridge endpoint and parses the reply body as
 * the answer document. A process-wide semaphore lets only one exchange run at a time across all
 * instances. The outcome is reported through ResultCode and ResultText: 0 on success, which
 * TelegrammBuilder.EvalueResultTag may then refine while also supplying RequestCommand; negative
 * codes mark an empty body, a non-OK status or an exception.
 */
using System.Xml;

using TCoreLib;
using TNetSocket;
using UniversalPosWrapper;

namespace TNetSocket
{
	public class HttpBridge : ISocketImplementation
	{
		
		private string m_DestinationIp;
		private int m_DestinationPort;
		private double m_timeout = 1000;
		/// <summary>
		/// Static, so the single permit is shared by every HttpBridge instance; the Lock getter
		/// creates it on first use with one slot.
		/// </summary>
		private static System.Threading.SemaphoreSlim m_Lock;
		private static System.Threading.SemaphoreSlim Lock
		{
			get
			{
				if (m_Lock == null)
				{
					m_Lock = new System.Threading.SemaphoreSlim(1);
				}
				
				return m_Lock;
			}
            
		}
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
        
		public double TimeOut {
			get {
				return m_timeout;
			}
			set {
				m_timeout = value;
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
		}
        
		
		private string destinationUrl()
		{
			return "http://" + this.DestinationIp + ":" + TCoreLib.TConvertClass.IntToString(this.DestinationPort) + "/universalposbridge";
		}
        
		public bool SendReceiveTelegramm(XmlDocument AnfrageXml, ref XmlDocument AnswerXml, out int ResultCode, out string ResultText, out string RequestCommand)
		{
			bool result = false;
			ResultCode = -99;
			ResultText = "Http Bridge not implemented completed";
			// Blocks until no other exchange holds the permit; it is released near the end of the
			// method, after the result tag has been evaluated.
			Lock.Wait();
			try
			{
				TCoreLib.TLog.Info("Sende: " + AnfrageXml.OuterXml);
				System.Net.HttpWebRequest httpWReq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(this.destinationUrl());
				
				// ContentLength is set from this byte array rather than from the string length,
				// because non-ASCII characters take more than one UTF-8 byte.
				var data = System.Text.Encoding.UTF8.GetBytes(AnfrageXml.OuterXml);
                
				httpWReq.ContentType = "text/xml; encoding=utf-8";
				httpWReq.ContentLength = data.Length;
				httpWReq.Method = "POST";
				System.IO.Stream stream = httpWReq.GetRequestStream();
				stream.Write(data, 0, data.Length);
				stream.Close();
				// For error statuses HttpWebRequest.GetResponse throws a WebException, so those
				// reach the catch block as code -2; the -4 branch covers other non-OK statuses it
				// returns normally.
				System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)httpWReq.GetResponse();
				
				if (response.StatusCode == System.Net.HttpStatusCode.OK)
				{
					string responseString = new System.IO.StreamReader(response.GetResponseStream()).ReadToEnd();
                    
					AnswerXml = new XmlDocument();
					AnswerXml.PreserveWhitespace = false;
					// An empty body leaves AnswerXml as a fresh, empty document and yields code
					// -7.
					if (responseString == "")
					{
						ResultCode = -7;
						ResultText = "Leere Antwort von der Bridge|UniversalPos antwortet nicht ?";
						TCoreLib.TLog.Error(ResultText);
						result = false;
					} else {
						AnswerXml.LoadXml(responseString);
						ResultCode = 0;
						ResultText = "SendReceive o.k.";
						result = true;
					}
					TCoreLib.TLog.Info("Empfange: " + AnswerXml.OuterXml);
				} else {
					ResultCode = -4;
					ResultText = "Could not Post Request:" + response.StatusCode.ToString();
					result = false;
				}
                
			}
			catch (System.Exception ex)
			{
				ResultCode = -2;
				ResultText = "Exception:" + ex.Message;
				TCoreLib.TLog.Error("Error in SendReceiveTelegramm" + ex.StackTrace);
				result = false;
			}
			// Only a parsed answer goes to EvalueResultTag, which may change ResultCode and
			// ResultText; every failure path gets an empty RequestCommand.
			if (result) {
				UniversalPosWrapper.TelegrammBuilder.EvalueResultTag(AnswerXml, ref ResultCode, ref ResultText, out RequestCommand);					
			} else {
				RequestCommand = "";	
			}
			Lock.Release();
			return result;
		}
	}
}
