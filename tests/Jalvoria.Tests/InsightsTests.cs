using System.Linq;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs I01-I09: insights, the My Health dashboard, its panels and the charts.</summary>
    public class InsightsTests
    {
        const string SleepPanelId = "17F4A75B-3E3A-4DCD-8740-B461053CDE6C";

        [Fact]
        public void I01_I03_I04_MyChartsLinkOpensTheDashboardAndHidingAPanelIsStored()
        {
            using var phone = Home.Open();

            var screen = phone.Do("link https://app.studyportal.example/studyapp/Pages/MyCharts.aspx");
            Assert.Contains("(DashboardView)", screen);
            phone.Tap("button: ");
            Assert.Contains("(MyHealthMenuView)", phone.Screen);

            phone.Tap("row: Sleep");
            Assert.Equal("0", phone.User().PanelSettings.Single(s => s.Str("healthPanelId") == SleepPanelId).Str("value"));
            phone.Tap("row: Sleep");
            Assert.Equal("1", phone.User().PanelSettings.Single(s => s.Str("healthPanelId") == SleepPanelId).Str("value"));

            phone.Do("back");
            screen = phone.Do("back");
            Assert.Contains("(InsightsHomeView)", screen);
            Assert.Contains("InsightsHomeViewConditionInsights", screen);
            Assert.Contains("InsightsHomeViewMyHealthInsights", screen);
        }
    }
}
