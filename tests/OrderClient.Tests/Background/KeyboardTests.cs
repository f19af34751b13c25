using Android.Views;
using OsIndependentGuiLib;
using Xunit;

namespace OrderClient.Tests.Background
{
    public class KeyboardTests
    {
        // Keys press the shown button that carries their (mapped) key: s the settings, digits and the period the (secret)
        // digit pad, Del (Backspace) the settings' back button.
        [Fact]
        public void KeysPressTheButtonsTheyAreMappedTo()
        {
            using var app = new AppHost();
            app.Until(app.Engine.ScreenLongEnoughOpenToTouch);
            app.Host.Type("s");
            app.Until(app.Engine.ScreenLongEnoughOpenToTouch);
            app.Host.Type("12.5");
            Assert.Equal("12.5", app.Engine.GuiVariables.GetValue(GuiStringCollectionClass.LineEditString));
            app.Host.Activity.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.Del));
            Assert.Contains("button Main_KasseStarten_Btn", app.Screen);
        }
    }
}
