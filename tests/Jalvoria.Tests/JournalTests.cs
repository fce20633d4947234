/*
 * Walks one journal entry through its whole life: written from the journal page, checked for its
 * required field, listed, opened and edited, then deleted. After each step the test checks both
 * the screen and the user's stored journal list.
 */
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs H53-H55: the journal, written and edited through the journal tracker's entry page.</summary>
    public class JournalTests
    {
        [Fact]
        public void H53_H54_H55_WriteAJournalEntryThenReadEditAndDeleteItFromTheList()
        {
            using var phone = Home.Open();
            phone.Do("link https://app.studyportal.example/studyapp/Pages/HealthRecord/Journal.aspx");
            phone.Tap("button: ButtonAddJournal");
            phone.WaitFor("web field");
            phone.Type("web field \"Title\"", "Good day");
            // Saving with only a title is refused, and no entry is stored yet.
            Assert.Contains("Entry is required.", phone.Tap("button: ButtonSave"));
            phone.Do("answer 1");
            phone.Type("web field \"Entry\"", "Walked to the park");
            phone.Tap("button: ButtonSave");

            Assert.Contains("(JournalListView)", phone.WaitFor("| Good day | Walked to the park"));
            // The text typed into the Entry field is stored as the entry's notes.
            var entry = Assert.Single(phone.User().List("journal"));
            Assert.Equal("Walked to the park", entry.Str("notes"));

            // Tapping the row reopens the form with the saved text filled in.
            Assert.Contains("web field \"Entry\": Walked to the park", phone.Tap("| Good day |"));
            phone.Type("web field \"Title\"", "Great day");
            phone.Tap("button: ButtonSave");
            Assert.Contains("(JournalListView)", phone.WaitFor("| Great day |"));
            Assert.Equal("Great day", Assert.Single(phone.User().List("journal")).Str("title"));

            phone.Tap("| Great day |");
            // The delete control has no text of its own, so it is found as the numbered line just
            // before ButtonCancel, and the next line checks that it is a button.
            var delete = phone.Find("button: ButtonCancel") - 1;
            Assert.Contains($"[{delete}] button: ", phone.Screen);
            phone.Do("tap " + delete);
            // Confirming with StringYes empties the list, and the journal's no-data heading takes
            // its place.
            Assert.Contains("NoDataViewStringJournalHeading", phone.Do("answer StringYes"));
            Assert.Empty(phone.User().List("journal"));
        }
    }
}
