using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs L01-L07: the lab tests.</summary>
    public class LabTestTests
    {
        static Phone OpenLabResults()
        {
            var phone = Home.Open();
            phone.Tap("button: NavigationStringHealthRecord");
            phone.Tap("HeathRecordHomeViewSubHeading1");
            phone.Tap("row: NavigationStringLabResults");
            return phone;
        }

        [Fact]
        public void L02_L03_AddALabTestFromACategoryThenRemoveIt()
        {
            using var phone = OpenLabResults();
            Assert.Contains("ButtonAddLabTest", phone.Screen);

            phone.Tap("button: ButtonAddLabTest");
            phone.Tap("| Lipids");
            phone.Tap("| TC |");
            Assert.Contains("lab-cholesterol", phone.User().EnabledLabTests);
            phone.Do("back");
            var screen = phone.Do("back");
            Assert.Contains("(LabTestView)", screen);

            phone.Do("tap " + phone.Find("button: "));
            phone.Tap("| Lipids");
            phone.Tap("| TC |");
            Assert.DoesNotContain("lab-cholesterol", phone.User().EnabledLabTests);
        }

        [Fact]
        public void L02_SearchTheCatalogueFindsTestsByName()
        {
            using var phone = OpenLabResults();
            phone.Tap("button: ButtonAddLabTest");

            var screen = phone.Type("search \"Search\"", "LDL");

            Assert.Contains("LDL", screen);
            Assert.DoesNotContain("| TC", screen);
        }
    }
}
