/*
 * Launches Adyen deep links on Android for boarding and for sending Nexo requests. It builds the
 * URIs with the AppLinkBase builders and opens each one with a view intent. Each sender catches
 * its own exceptions, writes its own error code into Android_MainEngine.answer and reports the
 * text through EpayResponseException.
 */
using System;
using OsIndependentGuiLib;

namespace OrderClient_New
{
	public class AppLink : AppLinkBase, I_AppLink
	{

		public AppLink(EPayModels.AdyenTerminalConfigurationClass configuration)
		{
			Configuration = configuration;
		}

		public static void CallAppLink(Android.Net.Uri uri)
		{
			// The credit-card module is marked active with the epay transaction type before the
			// external app is opened.
			OsIndependentMainEngine.GlobEngine.SetCreditCardModulActive(true, "CallAppLink", OsIndependentMainEngine.PossibleActiveCreditCardTransaction.epay);
			Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
			TCoreLib.TLog.Info($"Call App Link: {uri}");
			intent.SetData(uri);
			MainActivity.CurrentActivity.StartActivity(intent);
		}


		public override string CalcCallBackBase()
		{
			// Fixed callback base URI, returned unchanged in live and test mode.
			return "merchantscheme://matrixneo";
		}



		public void GetBoardingRequestToken()
		{
			try
			{
				AppLink.CallAppLink(BuildBoardedCommand());
			}
			catch(Exception ex)
			{
				string ExceptionText = "AppLink GetBoardingRequestTokenWhenNeeded Exception " + ex.Message;
				Android_MainEngine.answer.FillEpayError(-136, ExceptionText);
				OsIndependentMainEngine.EpayResponseException(ExceptionText);
			}
		}



		public void SendBoardingTokenToApp(string BoardingToken)
		{
			try
			{
				// The token is UTF-8 encoded and then Base64 encoded, so "ab" becomes "YWI="
				// before it goes to BuildBoardCommand.
				string BoardTok64 = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(BoardingToken));
				AppLink.CallAppLink(BuildBoardCommand(BoardTok64));
			}
			catch (Exception ex)
			{
				string ExceptionText = "AppLink SendBoardingTokenToApp Exception " + ex.Message;
				Android_MainEngine.answer.FillEpayError(-127, ExceptionText);
				OsIndependentMainEngine.EpayResponseException(ExceptionText);
			}
		}


		public void SendNexoRequestViaDeepLink(Adyen.Model.TerminalApi.Message.SaleToPOIRequest saletopoimessage)
		{
			try
			{
				int MsgId;
				string TxId;
				// The message and transaction ids produced by BuildNexoRequest are not used here.
				AppLink.CallAppLink(BuildNexoRequest(saletopoimessage, out MsgId, out TxId));
			}
			catch (Exception ex)
			{
				string ExceptionText = "App Link SendNexoRequestViaDeepLink Exception " + ex.Message;
				Android_MainEngine.answer.FillEpayError(-128, ExceptionText);
				OsIndependentMainEngine.EpayResponseException(ExceptionText);
			}
		}

		protected override string BuildAdyenDeepLink(string command)
		{
			string AdyenDeepLink;
			// Live terminals get the Adyen base address followed by the command; all other
			// terminals get the test path under that address.
			if (OsIndependentMainEngine.GlobEngine.EPay.CurrentEPayTerminal.LiveMode)
			{
				AdyenDeepLink = "https://www.adyen.com/" + command;
			}
			else
			{
				AdyenDeepLink = "https://www.adyen.com/test/" + command;
			}

			return AdyenDeepLink;
		}

	}

}
