// Stand-in for the Adyen .NET API library (not served by any registry here): client configuration and
// the HTTP client. Nothing is sent anywhere; Request answers with an empty JSON object.
namespace Adyen
{
    public class Config
    {
        public string XApiKey { get; set; }
        public Model.Environment Environment { get; set; }
        public string CloudApiEndPoint { get; set; }
        public int Timeout { get; set; }
        public string ApplicationName { get; set; }
    }

    public class Client
    {
        public Client(Config config)
        {
            Config = config;
            HttpClient = new HttpClientWrapper(config);
        }

        public Config Config { get; }
        public HttpClientWrapper HttpClient { get; }
    }

    public class HttpClientWrapper
    {
        public HttpClientWrapper(Config config)
        {
            Config = config;
        }

        public Config Config { get; }

        // No outside service is reached: the answer is empty, so the caller gets no token or result.
        public string Request(string endpoint, string requestBody)
        {
            return "{}";
        }
    }
}

namespace Adyen.Model
{
    public enum Environment
    {
        Test,
        Live
    }
}
