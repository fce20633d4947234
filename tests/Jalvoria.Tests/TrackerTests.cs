using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>A phone past the login, the consents and the welcome screen, on its home page.</summary>
    internal static class Home
    {
        public static Phone Open(IDictionary<string, string> environment = null)
        {
            var phone = new Phone(environment);
            phone.GoHome();
            return phone;
        }

        public static ApiUser User(this Phone phone) => phone.Store.Users.Find(u => u.Username == "participant-4821");

        /// <summary>Looks at the screen again until it shows the text, as a person waits for it.</summary>
        public static string WaitFor(this Phone phone, string text)
        {
            phone.WaitUntil(() => phone.Screen.Contains(text));
            return phone.Screen;
        }

        public static void WaitUntil(this Phone phone, Func<bool> done)
        {
            for (int i = 0; i < 60 && !done(); i++)
            {
                Thread.Sleep(500);
                phone.Do(string.Empty);
            }
        }
    }

    /// <summary>Jobs T01-T15: the trackers.</summary>
    public class TrackerTests
    {
        [Fact]
        public void T04_T06_AddATrackerFromTheCatalogueShowsItAsATile()
        {
            using var phone = Home.Open();

            Assert.Contains("(NoDataView)", phone.Screen);
            phone.Tap("button: ButtonAddTracker");
            Assert.Contains("Body measurements | 0/5", phone.Screen);
            phone.Tap("Body measurements");
            phone.Tap("row: Weight");
            var screen = phone.Do("back");

            Assert.Contains("Body measurements | 1/5", screen);
            Assert.Contains("608b30ec-e137-431f-8280-b9afd0ba0444", phone.User().ActiveTrackers);
            screen = phone.Do("back");
            Assert.Contains("(TrackerView)", screen);
            Assert.Contains("Weight | StringNoData", screen);
        }

        [Fact]
        public void T02_T03_SearchAndFilterMyTrackersAndSwitchToWideTiles()
        {
            using var phone = Home.Open();
            phone.Tap("button: ButtonAddTracker");
            phone.Tap("Body measurements");
            phone.Tap("row: Weight");
            phone.Do("back");
            phone.Tap("Wellbeing");
            phone.Tap("Women's health");
            phone.Tap("row: ");
            phone.Do("back");
            phone.Do("back");
            phone.Do("back");
            Assert.Contains("tap: Weight", phone.Screen);

            var screen = phone.Type("search \"StringSearchMyTrackers\"", "wei");
            Assert.Contains("tap: Weight", screen);
            Assert.Equal(1, screen.Split("tap: ").Length - 1);
            screen = phone.Type("search \"StringSearchMyTrackers\"", "zzz");
            Assert.Contains("No Result Found", screen);
            phone.Type("search \"StringSearchMyTrackers\"", "");

            phone.Do("tap " + (phone.Find("search \"StringSearchMyTrackers\"") + 1));
            phone.Tap("tap: StringWideView");
            phone.Tap("tap: Body measurements");
            screen = phone.Tap("button: ButtonApply");
            Assert.DoesNotContain("tap: Weight", screen);

            phone.Do("tap " + (phone.Find("search \"StringSearchMyTrackers\"") + 1));
            Assert.Contains("StringWideView\n[7] switch: on", phone.Screen);
        }
    }
}
