/*
 * Drives the simulated phone through the Apps and devices screens against a Google Fit data file
 * the tests write themselves, then checks what the store holds for the signed-in user. Each test
 * writes its readings as a JSON array into a temp file and points JALVORIA_GOOGLEFIT_FILE at it.
 * Unless told otherwise it also sets a Google account, and Dispose deletes the file afterwards.
 * Readings keeps only the tracker entries whose source is the Google Fit id, so the assertions
 * ignore every other entry. Tests that rewrite the file after connecting expect the app to read it
 * again on Sync now or on relaunch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs V01-V09: Google Fit and the connected devices.</summary>
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// Device id the app stores as each synced reading's source, and as the key in the user's
        /// device connections and added devices.
        /// </summary>
        const string GoogleFitId = "AB5FC525-8078-4FDD-BE96-058FFCEA9A3F";
        /// <summary>
        /// A single reading written without array brackets, so OpenDevices and the tests can join
        /// several readings with a comma.
        /// </summary>
        const string WeightReading = "{\"type\": \"com.google.weight\", \"start\": \"2026-12-10T08:00:00Z\", \"weight\": 72.5}";
        /// <summary>
        /// Two step deltas; V02 expects them to reach the store as one value, 4000 + 2500 = 6500.
        /// </summary>
        const string StepReadings = "{\"type\": \"com.google.step_count.delta\", \"start\": \"2026-12-10T09:00:00Z\", \"steps\": 4000}," +
            "{\"type\": \"com.google.step_count.delta\", \"start\": \"2026-12-10T17:00:00Z\", \"steps\": 2500}";

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own file;
        /// GetTempFileName creates it empty on disk.
        /// </summary>
        readonly string _fitFile = Path.GetTempFileName();

        /// <summary>The phone with Google Fit holding the readings and the person signing in with their account.</summary>
        Phone OpenDevices(string readings, string account = "ana@example.com")
        {
            // Readings arrive without brackets, so string.Empty becomes an empty array, [].
            File.WriteAllText(_fitFile, "[" + readings + "]");
            var environment = new Dictionary<string, string> { ["JALVORIA_GOOGLEFIT_FILE"] = _fitFile };
            // A null account leaves the sign-in variable unset, which the no-sign-in test relies
            // on to keep Connect from succeeding.
            if (account != null)
            {
                environment["JALVORIA_GOOGLE_ACCOUNT"] = account;
            }
            // Starts on the Trackers page, then opens add tracker and its Apps and devices entry,
            // so callers begin on the device view.
            var phone = Home.Trackers(environment);
            phone.Tap("button: ButtonAddTracker");
            phone.Tap("StringAppsAndDevices");
            return phone;
        }

        /// <summary>The phone with the legacy home menu in the footer's third slot, open on its Apps and devices entry.</summary>
        Phone OpenDevicesFromHomeMenu(string readings)
        {
            File.WriteAllText(_fitFile, "[" + readings + "]");
            var phone = new Phone(new Dictionary<string, string> { ["JALVORIA_GOOGLEFIT_FILE"] = _fitFile, ["JALVORIA_GOOGLE_ACCOUNT"] = "ana@example.com" });
            // Set before GoHome builds the footer, so the third slot carries this setting from the
            // first render.
            phone.Store.AppSettings["footerMenuThirdOption"] = "26";
            phone.GoHome();
            // The footer's third slot is numbered one before the More tab, so this taps that slot
            // rather than More.
            phone.Do("tap " + (phone.Find("button: NavigationTabMore") - 1));
            // The control sits one number before the Apps and devices label in the opened menu.
            phone.Do("tap " + (phone.Find("NavigationStringAppsAndDevices") - 1));
            return phone;
        }

        /// <summary>
        /// Calls phone.User() on every use, so WaitUntil lambdas built on it see entries the app
        /// saves later.
        /// </summary>
        static List<JsonObject> Readings(Phone phone) => phone.User().List("trackerentries").Where(r => r.Str("source") == GoogleFitId).ToList();

        [Fact]
        public void V01_AppsAndDevicesShowsGoogleFitReadyToConnect()
        {
            // An empty file with a sign-in set: the device view must start disconnected and offer
            // Connect.
            using var phone = OpenDevices(string.Empty);

            Assert.Contains("(DeviceView)", phone.Screen);
            Assert.Contains("DeviceViewDisconnectedTitle", phone.Screen);
            Assert.Contains("button: ButtonConnect", phone.Screen);
        }

        [Fact]
        public void V02_ConnectSignsInAndStoresWhatGoogleFitHolds()
        {
            using var phone = OpenDevices(WeightReading + "," + StepReadings);

            // Two taps on ButtonConnect, as every connecting test here does, before the connection
            // is awaited.
            phone.Tap("button: ButtonConnect");
            phone.Tap("button: ButtonConnect");
            // Connecting completes later, so WaitFor polls until the connected title shows and
            // returns that screen.
            var screen = phone.WaitFor("DeviceViewConnectedTitle");

            Assert.Contains("button: ButtonSyncNow", screen);
            // Status 1 is the connected state checked here; after Disconnect, V03 expects 0.
            Assert.Equal(1, phone.User().DeviceConnections[GoogleFitId].Int("status"));
            var readings = Readings(phone);
            Assert.Contains(readings, r => r.Str("trackerId") == "608b30ec-e137-431f-8280-b9afd0ba0444" && r.Str("value") == "72.5");
            // The value is stored as text; parsing with the invariant culture keeps the check
            // independent of the machine's decimal separator.
            Assert.Contains(readings, r => r.Str("trackerId") == "42749069-eebb-4c35-a46b-4d650e30b444" && double.Parse(r.Str("value"), System.Globalization.CultureInfo.InvariantCulture) == 6500);
        }

        [Fact]
        public void V03_V04_SyncNowStoresNewReadingsAndDisconnectEndsTheConnection()
        {
            using var phone = OpenDevices(string.Empty);
            phone.Tap("button: ButtonConnect");
            phone.Tap("button: ButtonConnect");
            phone.WaitFor("DeviceViewConnectedTitle");
            // The file was empty at connect time, so any weight reading found later can only have
            // come from Sync now.
            Assert.Empty(Readings(phone));
            // The status checks stop while the device list covers the page, and start again when it closes.
            Thread.Sleep(6000);
            phone.Do(string.Empty);
            phone.Tap("button: DeviceListMenuViewStringTitle");
            Thread.Sleep(6000);
            phone.Do(string.Empty);
            // Closes the device list so the status checks resume before Sync now is tapped.
            phone.Do("back");

            // Rewritten only after connecting, so the weight reading can arrive only through Sync
            // now.
            File.WriteAllText(_fitFile, "[" + WeightReading + "]");
            phone.Tap("button: ButtonSyncNow");
            // The sync saves in the background; wait for the first entry before asserting there is
            // exactly one.
            phone.WaitUntil(() => Readings(phone).Count > 0);
            Assert.Equal("72.5", Assert.Single(Readings(phone)).Str("value"));

            // Waits for Disconnect to be on screen before tapping it.
            phone.WaitFor("button: ButtonDisconnect");
            phone.Tap("button: ButtonDisconnect");
            var screen = phone.WaitFor("ButtonConnect");
            Assert.Contains("DeviceViewDisconnectedTitle", screen);
            // The indexer is used directly here because Disconnect keeps the connection record and
            // sets its status to 0.
            Assert.Equal(0, phone.User().DeviceConnections[GoogleFitId].Int("status"));
        }

        [Fact]
        public void V02_WithoutGoogleFitOrASignInNothingConnects()
        {
            using (var phone = OpenDevices(string.Empty, account: null))
            {
                phone.Tap("button: ButtonConnect");
                var screen = phone.Tap("button: ButtonConnect");

                Assert.Contains("DeviceViewDisconnectedTitle", screen);
                // Passes if no connection record was made at all, or if one exists without status
                // 1.
                Assert.False(phone.User().DeviceConnections.TryGetValue(GoogleFitId, out var connection) && connection.Int("status") == 1);
            }

            // Deleting the file, together with a phone built without any environment, leaves
            // Google Fit not installed, so the view offers to install it first.
            File.Delete(_fitFile);
            using (var phone = Home.Trackers())
            {
                phone.Tap("button: ButtonAddTracker");
                var screen = phone.Tap("StringAppsAndDevices");

                Assert.Contains("button: StringInstallFirst", screen);
            }
        }

        [Fact]
        public void V05_TheDeviceListAddsAndRemovesASupportedDevice()
        {
            using var phone = OpenDevices(string.Empty);

            var screen = phone.Tap("button: DeviceListMenuViewStringTitle");
            // The device list opens modally and lists other supported devices besides Google Fit.
            Assert.Contains("(DeviceListMenuView) (modal)", screen);
            Assert.Contains("Apple Health", screen);
            // A tap on a listed device toggles it: this tap adds it, the next tap removes it, and
            // each change is awaited before going on.
            phone.Tap("Google Fit");
            phone.WaitUntil(() => phone.User().AddedDevices.Contains(GoogleFitId));

            phone.Tap("Google Fit");
            phone.WaitUntil(() => !phone.User().AddedDevices.Contains(GoogleFitId));
        }

        [Fact]
        public void V06_AFoundDeviceIsAddedAndRemovedFromTheTrackerList()
        {
            using var phone = Home.Trackers();
            phone.Tap("button: ButtonAddTracker");

            // The add-tracker search finds Google Fit as a row, so the same toggling works outside
            // the device view.
            phone.Type("search \"Search\"", "google");
            phone.Tap("row: Google Fit");
            phone.WaitUntil(() => phone.User().AddedDevices.Contains(GoogleFitId));

            phone.Tap("row: Google Fit");
            phone.WaitUntil(() => !phone.User().AddedDevices.Contains(GoogleFitId));
            // Removing the device leaves a connection record, which the indexer requires, and that
            // record must not be in the connected state.
            Assert.NotEqual(1, phone.User().DeviceConnections[GoogleFitId].Int("status"));
        }

        [Fact]
        public void V07_TheNextStartSyncsWhatGoogleFitHoldsInTheBackground()
        {
            using var phone = OpenDevices(string.Empty);
            phone.Tap("button: ButtonConnect");
            phone.Tap("button: ButtonConnect");
            phone.WaitFor("DeviceViewConnectedTitle");

            File.WriteAllText(_fitFile, "[" + WeightReading + "]");
            // The new reading is only in the file written after connecting, so a stored entry
            // proves that the start-up sync ran.
            phone.Relaunch("JALVORIA_GOOGLEFIT_FILE=" + _fitFile);

            // The relaunch lands on the Today feed while the sync runs behind it.
            Assert.Contains("(TodayFeedView)", phone.Screen);
            phone.WaitUntil(() => Readings(phone).Count > 0);
            Assert.Equal("72.5", Assert.Single(Readings(phone)).Str("value"));
        }

        [Fact]
        public void V05_V06_ADeviceTheBackEndNoLongerKnowsIsNotAdded()
        {
            // Drops Google Fit from the back end's device catalogue once the row is already on
            // screen, so the app shows an id the store no longer knows; First throws if the id is
            // already missing.
            static void Forget(Phone phone)
            {
                var devices = (JsonArray)phone.Store.Catalogue["devices"];
                devices.Remove(devices.OfType<JsonObject>().First(d => d.Str("id") == GoogleFitId));
            }

            using (var phone = OpenDevicesFromHomeMenu(string.Empty))
            {
                phone.Tap("button: DeviceListMenuViewStringTitle");
                Forget(phone);
                phone.Tap("Google Fit");
                // An empty command before the check, so an add made late by the tap would still be
                // counted.
                phone.Do(string.Empty);
                Assert.Empty(phone.User().AddedDevices);
            }

            // The same check again, through the add-tracker search row instead of the device list.
            using (var phone = Home.Trackers())
            {
                phone.Tap("button: ButtonAddTracker");
                phone.Type("search \"Search\"", "google");
                Forget(phone);
                phone.Tap("row: Google Fit");
                phone.Do(string.Empty);
                Assert.Empty(phone.User().AddedDevices);
            }
        }

        public void Dispose()
        {
            // Runs after every test; File.Delete does not throw when the file is already gone, as
            // it is after the no-sign-in test.
            File.Delete(_fitFile);
        }
    }
}
