using System.Linq;
using Xunit;

namespace OrderClient.Tests.Background
{
    public class BridgeModeTests
    {
        // Waiter 2 of the stand-in has a password: the server asks for it by a callback, and the answer goes to /callback.
        [Fact]
        public void InBridgeModeTheTelegramsGoOverHttpAndTheCallbackAnswerToCallback()
        {
            using var app = new AppHost(start: false);
            Steps.Edit(app, "configuration.xml", Steps.Terminal, "<terminal><data key=\"waiter\" value=\"2\" /></terminal>");
            app.Host.Start();
            Steps.OpenPasswordSettings(app);
            app.Click("Setting_BridgeMode_Lbl");
            app.Click("Setting_Zurueck_Btn");
            Steps.StartOrderMode(app);
            foreach (string key in new[] { "AskNumber_1_Btn", "AskNumber_2_Btn", "AskNumber_3_Btn", "AskNumber_4_Btn", "AskNumber_Ok_Btn" })
            {
                app.Click(key);
            }
            app.Until(() => app.Engine.GetPosSystem().ActualWaiter.Id == 2);
            // Every other request uses /command; more than ten of them show the telegrams went
            // over HTTP.
            Assert.Equal(new[] { "/callback" }, app.Server.HttpPaths.Where(path => path != "/command"));
            Assert.True(app.Server.HttpPaths.Count > 10);
        }
    }
}
