using Xunit;

namespace OrderClient.Tests.App
{
    public class StartTests
    {
        [Fact]
        public void StartScreenShowsItsButtons()
        {
            using var app = new AppHost();
            Assert.Contains("button Main_KasseStarten_Btn", app.Screen);
            Assert.Contains("button Main_Settings_Btn", app.Screen);
        }
    }
}
