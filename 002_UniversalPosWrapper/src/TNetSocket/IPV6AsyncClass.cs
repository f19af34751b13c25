/*
 * Wraps an IPV6SocketClass so that each telegram exchange runs on a background task while a
 * non-cancelable spinner dialog is shown. All connection properties and ResetSocket pass straight
 * through to the lazily created inner socket. SendReceiveTelegramm stores the request in a field,
 * starts the task, waits synchronously for its result, copies the returned values into its out and
 * ref parameters and then hides the dialog.
 */
using System.Threading.Tasks;
using System.Xml;

using Android.App;


using OrderClient_New;
using TNetSocket;
using UniversalPosWrapper;

namespace TNetSocket
{
	public class IPV6AsyncClass : ISocketImplementation
	{
		private IPV6SocketClass m_BaseSocket;
		/// <summary>
		/// Created on first access, so setting DestinationIp or any other property already builds
		/// the inner socket.
		/// </summary>
		private IPV6SocketClass BaseSocket {
			get {
				if (m_BaseSocket == null) {
					m_BaseSocket = new IPV6SocketClass();
				}
				return m_BaseSocket;
			}
		}
        
        
		public long BytesReceived {
			get {
				return this.BaseSocket.BytesReceived;
			}
			set {
				this.BaseSocket.BytesReceived = value;
			}
		}
        
		public long BytesSend {
			get {
				return this.BaseSocket.BytesSend;
			}
			set {
				this.BaseSocket.BytesSend = value;
			}
		}
        
		public string DestinationIp {
			get {
				return this.BaseSocket.DestinationIp;
			}
			set {
				this.BaseSocket.DestinationIp = value;
			}
		}
        
		public int DestinationPort {
			get {
				return this.BaseSocket.DestinationPort;
			}
			set {
				this.BaseSocket.DestinationPort = value;
			}
		}
        
		public double TimeOut {
			get {
				return this.BaseSocket.TimeOut;
			}
			set {
				this.BaseSocket.TimeOut = value;
			}
		}
        
        
        
		public void ResetSocket()
		{
			
			BaseSocket.ResetSocket();
		}
        
		private bool TaskFinished = false;
		/// <summary>
		/// Static: one dialog, built against the activity that is current at the first CreateDialog
		/// call, is reused by every instance and every later call.
		/// </summary>
		private static Android.App.ProgressDialog _progressDialog;
		public class SendReceiveTelegrammResult
		{
			public XmlDocument AnswerXml;
			public int ResultCode;
			public string ResultText;
			public string RequestCommand;
			public bool WasSuccess;
		}
		
		public static void CreateDialog()
		{
            
			if (_progressDialog == null) {
				// To ensure the alert blocks, we call setCancelable(false), which blocks the dialog from being destroyed by the back key.
				_progressDialog = new Android.App.ProgressDialog(MainActivity.GetCurrentActivity(), Android.Resource.Style.ThemeDialog);
				_progressDialog.Indeterminate = false;
				_progressDialog.SetMessage("Please wait while syncing");
				_progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
				_progressDialog.SetCancelable(false);
			}
			_progressDialog.Show();
		}
		public static void HideDialog()
		{
			if (_progressDialog != null) {
				// Hide rather than dismiss keeps the dialog object alive so that CreateDialog can
				// show it again.
				_progressDialog.Hide();
			}
		}
		
		/// <summary>
		/// Hands the request to InternalSendReceiveTelegramm, whose task delegate takes no
		/// arguments; it must be assigned before the task starts.
		/// </summary>
		System.Xml.XmlDocument requestXml;
		public bool SendReceiveTelegramm(System.Xml.XmlDocument AnfrageXml, ref System.Xml.XmlDocument AnswerXml, out int ResultCode, out string ResultText, out string RequestCommand)
		{
			CreateDialog();
			TaskCreationOptions op  = TaskCreationOptions.None;
			bool wasSuccess = false;
            
			requestXml = AnfrageXml;
			using (var Backgroundtask = new Task<SendReceiveTelegrammResult>(InternalSendReceiveTelegramm, op))
			{
				
				TaskFinished = false;
                
				Backgroundtask.Start();
                
				// Blocks the calling thread until the task has a result; an exception thrown
				// inside the task would be rethrown here.
				SendReceiveTelegrammResult theResult = Backgroundtask.GetAwaiter().GetResult();
				AnswerXml = theResult.AnswerXml;
				ResultCode = theResult.ResultCode;
				ResultText = theResult.ResultText;
				RequestCommand = theResult.RequestCommand;
				wasSuccess = theResult.WasSuccess;
                
			}
			HideDialog();
			return wasSuccess;
		}
		
		private SendReceiveTelegrammResult InternalSendReceiveTelegramm()
		{
			
			// Starts with an empty document; the inner socket replaces it with a new one once it
			// begins the exchange.
			System.Xml.XmlDocument AnswerXml = new System.Xml.XmlDocument();
            
			int ResultCode;
			string ResultText;
			string RequestCommand;
			bool ret = this.BaseSocket.SendReceiveTelegramm(requestXml, ref AnswerXml, out ResultCode, out ResultText, out RequestCommand);
			
			return  new SendReceiveTelegrammResult {
				AnswerXml =  AnswerXml, 
				ResultCode =  ResultCode, 
				ResultText =  ResultText, 
				RequestCommand =  RequestCommand, 
				WasSuccess =  ret
			};
		}
        
        
        
	}
}
