/*
 * Link to a payment app: fetching a boarding token, sending it to the app, sending a Terminal API
 * request by deep link and reading the answer, with the related state as properties.
 */
namespace OrderClient_New
{
	public interface I_AppLink
	{
		string BoardingToken { get; set; }
		int ReturnErrorCode { get; set; }
		string ReturnErrorMessage { get; set; }
		bool HaveValidBoardingToken { get; set; }
		bool BoardingProcessCompleted { get; set; }
		Adyen.Model.TerminalApi.SaleToPOIResponse CurrentSaleToPOIResponse { get; set; }
		Adyen.Security.EncryptionCredentialDetails encryptionCredentialDetails { get; set; }

		void GetBoardingRequestToken();
		void SendBoardingTokenToApp(string BoardingToken);
		void SendNexoRequestViaDeepLink(Adyen.Model.TerminalApi.Message.SaleToPOIRequest saletopoimessage);
		void EvalueDeepLinkAnswer(string deepLinkUrl);
	}
}
