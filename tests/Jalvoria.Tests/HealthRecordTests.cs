/*
 * Exercises the allergy and document pages, which render as website forms inside the phone, and
 * checks both the screen and the user's stored lists. Records are seeded straight into the store
 * with RecordTypes.Save. Adds and edits go through the form fields and ButtonSave, so the form's
 * own saving is what gets tested. Delete opens an item, taps its unlabelled button and answers the
 * confirmation with 1. The last test bypasses the phone and calls the API server over HTTP to
 * check the form's refusals.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs H09-H12 (allergies) and H49-H52 (documents), added and edited in the website's forms.</summary>
    public class HealthRecordTests
    {
        /// <summary>
        /// The seeded participant whose token the HTTP test issues directly.
        /// </summary>
        const string Username = "participant-4821";


        /// <summary>Logs in, passes the consent and opens a record type's list from the footer's build-health-record page.</summary>
        static string OpenList(Phone phone, string row)
        {
            // Home first, because the hub is reached from the footer.
            phone.GoHome();
            phone.Tap("NavigationStringBuildHealthRecord");
            return phone.Tap(row);
        }

        static JsonObject Stored(Phone phone, string type, string name, string reaction = "")
        {
            // Saves through RecordTypes.Save, so the record gets the same shape and id the form
            // would give; the reaction defaults to empty.
            return RecordTypes.Save(phone.Store, phone.User(), type, new JsonObject { ["allergyName"] = name, ["allergicReaction"] = reaction });
        }

        [Fact]
        public void H09_TheAllergyListShowsTheStoredAllergies()
        {
            using var phone = new Phone();
            // The list row joins name and reaction with " | ", as the Peanuts check below expects;
            // Pollen is stored without a reaction.
            Stored(phone, "allergies", "Peanuts", "Hives");
            Stored(phone, "allergies", "Pollen");

            var screen = OpenList(phone, "NavigationStringAllergies");

            Assert.Contains("(AllergiesListView)", screen);
            Assert.Contains("Peanuts | Hives", screen);
            Assert.Contains("Pollen", screen);
        }

        [Fact]
        public void H10_AddAnAllergyThroughItsForm()
        {
            using var phone = new Phone();
            OpenList(phone, "NavigationStringAllergies");
            // The add control has no text, so it is tapped by the bare "button: " prefix.
            phone.Tap("button: ");
            phone.Type("web field \"Allergy name\"", "Peanuts");
            phone.Type("web field \"Reaction\"", "Hives");

            var screen = phone.Tap("ButtonSave");

            Assert.Contains("(AllergiesListView)", screen);
            Assert.Contains("Peanuts | Hives", screen);
            // Exactly one allergy must be stored, carrying the reaction typed into the form.
            var stored = Assert.Single(phone.User().List("allergies"));
            Assert.Equal("Hives", stored.Str("allergicReaction"));
        }

        [Fact]
        public void H11_EditAnAllergyInItsFilledForm()
        {
            using var phone = new Phone();
            var allergy = Stored(phone, "allergies", "Peanuts");
            OpenList(phone, "NavigationStringAllergies");

            // Tapping the row opens the form already filled with the stored name.
            Assert.Contains("web field \"Allergy name\": Peanuts", phone.Tap("Peanuts"));
            phone.Type("web field \"Allergy name\"", "Peanut oil");
            var screen = phone.Tap("ButtonSave");

            Assert.Contains("Peanut oil", screen);
            Assert.Equal("Peanut oil", Assert.Single(phone.User().List("allergies")).Str("allergyName"));
            // The same id before and after shows that the edit updated the record rather than
            // adding a second one.
            Assert.Equal(allergy.Str("id"), phone.User().List("allergies")[0].Str("id"));
        }

        [Fact]
        public void H12_DeleteAnAllergy()
        {
            using var phone = new Phone();
            Stored(phone, "allergies", "Peanuts");
            OpenList(phone, "NavigationStringAllergies");
            phone.Tap("Peanuts");
            // On the filled form the unlabelled button deletes, and it asks for confirmation
            // first.
            phone.Tap("button: ");

            // Answers the confirmation with choice 1, which confirms the delete.
            var screen = phone.Do("answer 1");

            Assert.DoesNotContain("Peanuts", screen);
            Assert.Empty(phone.User().List("allergies"));
        }

        [Fact]
        public void AFormLeftWithoutItsRequiredFieldShowsTheErrorAndStoresNothing()
        {
            using var phone = new Phone();
            OpenList(phone, "NavigationStringAllergies");
            phone.Tap("button: ");
            phone.Type("web field \"Reaction\"", "Hives");

            var screen = phone.Tap("ButtonSave");

            Assert.Contains("(AddAllergyView)", screen);
            // Saving without the required name keeps the form open, shows the error and keeps the
            // typed reaction.
            Assert.Contains("Allergy name is required.", screen);
            Assert.Contains("web field \"Reaction\": Hives", screen);
            Assert.Empty(phone.User().List("allergies"));
        }

        static string OpenDocuments(Phone phone)
        {
            phone.GoHome();
            // The documents page is reached by following its link from home rather than through
            // the hub.
            return phone.Do("link https://app.studyportal.example/studyapp/Pages/HealthRecord/FileVault.aspx");
        }

        [Fact]
        public void H49_H50_UploadADocumentAndSeeItInTheList()
        {
            using var phone = new Phone();
            // A real file holding four bytes, so the uploaded content can be compared after
            // saving.
            var file = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(file, "scan");
            OpenDocuments(phone);
            phone.Tap("button: ");
            phone.Type("web field \"Title\"", "Scan");
            phone.Type("web file \"File\"", file);

            var screen = phone.Tap("ButtonSave");

            Assert.Contains("(FileVaultListView)", screen);
            Assert.Contains("Scan", screen);
            var stored = Assert.Single(phone.User().List("filevault"));
            // The stored file name is the temp file's name without its folder.
            Assert.Equal(System.IO.Path.GetFileName(file), stored.Str("fileName"));
            // The last path segment of the stored URL is the key of the uploaded bytes in the
            // store's Files, which must decode back to the written text.
            Assert.Equal("scan", System.Text.Encoding.UTF8.GetString(phone.Store.Files[stored.Str("fileUrl").Split('/').Last()]));
        }

        [Fact]
        public void H51_H52_EditADocumentsDetailsThenDeleteIt()
        {
            using var phone = new Phone();
            // Seeds a document with only a title; editing its details needs no file.
            RecordTypes.Save(phone.Store, phone.User(), "filevault", new JsonObject { ["title"] = "Scan" });
            OpenDocuments(phone);
            phone.Tap("Scan");
            phone.Type("web field \"Title\"", "Letter");
            Assert.Contains("Letter", phone.Tap("ButtonSave"));
            Assert.Equal("Letter", Assert.Single(phone.User().List("filevault")).Str("title"));

            // Reopens the document by its new title, then deletes it and confirms.
            phone.Tap("Letter");
            phone.Tap("button: ");
            var screen = phone.Do("answer 1");

            Assert.DoesNotContain("Letter", screen);
            Assert.Empty(phone.User().List("filevault"));
        }

        [Fact]
        public async System.Threading.Tasks.Task AFormNamingAnUnknownRecordOrWithoutTheAppsCookiesIsRefused()
        {
            // Starts a real API server; the finally block stops it even when an assertion fails.
            var api = await JalvoriaApiServer.StartAsync();
            try
            {
                var store = JalvoriaApiServer.StoreOf(api);
                // Issues an access token for the participant straight from the store, skipping the
                // login pages.
                var token = store.IssueTokens(store.FindUser(Username)).Access;
                using var http = new HttpClient();
                var page = api.Urls.First() + "/Mobile/HealthRecord/AddAllergy.aspx";
                var unknown = new HttpRequestMessage(HttpMethod.Get, page + "?AllergyId=nope");
                // The page reads the token from a cookie named Token.
                unknown.Headers.Add("Cookie", "Token=" + token);

                // The GET names an allergy id that does not exist, while the POST below carries a
                // valid form but no cookie.
                var notFound = await http.SendAsync(unknown);
                var signedOut = await http.PostAsync(page, new FormUrlEncodedContent(new[] { new System.Collections.Generic.KeyValuePair<string, string>("allergyName", "Peanuts") }));

                Assert.Equal(HttpStatusCode.NotFound, notFound.StatusCode);
                Assert.Equal(HttpStatusCode.Unauthorized, signedOut.StatusCode);
                // Neither refused request may leave an allergy behind.
                Assert.Empty(store.FindUser(Username).List("allergies"));
            }
            finally
            {
                await api.StopAsync();
            }
        }
    }
}
