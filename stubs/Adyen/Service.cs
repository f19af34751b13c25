// Stand-in for the Adyen .NET API library (not served by any registry here): the Payments App
// boarding service and the Terminal Cloud API service. No service is reached, so no boarding token
// is issued.
using Adyen.Model.PaymentsApp;

namespace Adyen.Service
{
    public class PaymentsAppService
    {
        public PaymentsAppService(Client client)
        {
            Client = client;
        }

        public Client Client { get; }

        public BoardingTokenResponse GeneratePaymentsAppBoardingTokenForStore(string merchantId, string storeId, BoardingTokenRequest boardingTokenRequest)
        {
            return new BoardingTokenResponse();
        }

        public BoardingTokenResponse GeneratePaymentsAppBoardingTokenForMerchant(string merchantId, BoardingTokenRequest boardingTokenRequest)
        {
            return new BoardingTokenResponse();
        }
    }

    public class TerminalCloudApi
    {
        public TerminalCloudApi(Client client)
        {
            Client = client;
        }

        public Client Client { get; }
    }
}

namespace Adyen.Model.PaymentsApp
{
    public class BoardingTokenRequest
    {
        public BoardingTokenRequest(string boardingRequestToken = null)
        {
            BoardingRequestToken = boardingRequestToken;
        }

        public string BoardingRequestToken { get; set; }
    }

    public class BoardingTokenResponse
    {
        public string BoardingToken { get; set; }
        public string InstallationId { get; set; }
    }
}
