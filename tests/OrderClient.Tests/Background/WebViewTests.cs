/*
 * Checks that ChangeWebUrl loads the new address into the web view whose name matches, or into
 * every web view for "all", and leaves a differently named one at its start page. The terminal id,
 * 1 here, replaces {terminalid}.
 */
using System.Linq;
using Android.Views;
using Android.Webkit;
using Xunit;

namespace OrderClient.Tests.Background
{
    public class WebViewTests
    {
        [Theory]
        [InlineData("InfoWeb", "http://127.0.0.1:1/menu?terminal=1")]
        [InlineData("all", "http://127.0.0.1:1/menu?terminal=1")]
        [InlineData("OtherWeb", "http://127.0.0.1:1/start")]
        public void ThePosSystemChangesTheUrlOfTheNamedWebView(string webViewName, string url)
        {
            using var app = new AppHost(start: false);
            // The theme is edited before the host starts so the web view exists when the order
            // screen is built.
            Steps.Edit(app, "etc/newtheme.xml", "</guidefinition>",
                "<webview name=\"InfoWeb\" xpos=\"0\" ypos=\"0\" width=\"1\" height=\"1\" webpage=\"http://127.0.0.1:1/start\" /></guidefinition>");
            app.Host.Start();
            Steps.StartOrderMode(app);
            app.Engine.GetPosSystem().ChangeWebUrl("http://127.0.0.1:1/menu?terminal={terminalid}", webViewName);
            Assert.Equal(url, Steps.Views((ViewGroup)app.Host.Activity.Window.DecorView).OfType<WebView>().Single().Url);
        }
    }
}
