// The slot engine's rules: a slot text of several lines, an unknown slot, a slot missing its parameter.
using Xunit;

namespace OrderClient.Tests.App
{
    public class SlotTests
    {
        static string LineEdit(AppHost app) => app.Engine.GuiVariables.GetValue("lineedit");

        [Fact]
        public void TheLinesRunInOrderAndAnUnknownSlotIsSkipped()
        {
            using var app = new AppHost();
            app.Engine.SlotEngine.ExecuteFunction("ondigithit@1\n\nnosuchslot@2\n ondigithit@3 ");
            Assert.Equal("13", LineEdit(app));
        }

        // Without a parameter a slot takes the line edit.
        [Fact]
        public void ASlotWithoutItsParameterTakesTheLineEdit()
        {
            using var app = new AppHost();
            app.Engine.SlotEngine.ExecuteFunction("ondigithit@8\nondigithit@0\ninternalenterport");
            Assert.Equal(80, app.Engine.AppSettings.ServerPort);
        }

        [Theory]
        [InlineData("4242§127.0.0.1§1313", 4242)]
        [InlineData("4242", 1235)]
        public void TheDemoServerSlotNeedsIdHostAndPort(string parameter, int deviceId)
        {
            using var app = new AppHost();
            app.Engine.SlotEngine.ExecuteFunction("internaldemoserver1@" + parameter);
            Assert.Equal(deviceId, app.Engine.AppSettings.DeviceId);
        }
    }
}
