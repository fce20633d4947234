/*
 * Runs the same add, view-and-edit and delete flows over every record type in Types, each row
 * driving one type's list, form and stored list. In each pipe-separated column the on-screen label
 * comes before the bar and the stored key after it. The second field is typed as Label=value,
 * picked as Label#index, or left out when the column is empty. Store seeds a record with the keys
 * the form would post, so the edit and delete tests start from a known record.
 */
using System.Text.Json.Nodes;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs H13-H48: view, add, edit and delete for each record type after allergies, through the
    /// hub's list and the type's website form. Each row: the hub's row, the record type, the form's name
    /// field and its key, and the other required field ("Label=value" typed, "Label#i" picked).</summary>
    public class HealthRecordTypesTests
    {
        /// <summary>
        /// Columns are jobs, hub row, stored list, name field and other field; for example
        /// "Relationship#1|relationshipId" picks option 1 of the Relationship choice and stores it
        /// under relationshipId.
        /// </summary>
        public static TheoryData<string, string, string, string, string> Types => new TheoryData<string, string, string, string, string>
        {
            { "H13-H16", "NavigationStringAppointments", "appointments", "Title|title", "Date=2026-12-20|appointmentDate" },
            { "H17-H20", "NavigationStringConditions", "conditions", "Condition name|conditionName", "" },
            { "H21-H24", "NavigationStringSymptoms", "symptoms", "Symptom name|symptomName", "" },
            { "H25-H28", "NavigationStringMedicines", "medicines", "Medicine name|medicineName", "" },
            { "H29-H32", "NavigationStringSideEffects", "sideeffects", "Side effect name|sideEffectName", "" },
            { "H33-H36", "NavigationStringImmunisation", "immunisations", "Immunisation name|immunisationName", "Date=2026-10-01|immunisationDate" },
            { "H37-H40", "NavigationStringProcedures", "procedures", "Procedure name|procedureName", "Date=2026-10-01|procedureDate" },
            { "H41-H44", "NavigationStringObservations", "observations", "Title|title", "" },
            { "H45-H48", "NavigationStringFamilyHistory", "familyhistory", "Condition name|conditionName", "Relationship#1|relationshipId" },
        };


        static string OpenList(Phone phone, string row)
        {
            phone.GoHome();
            phone.Tap("NavigationStringBuildHealthRecord");
            return phone.Tap(row);
        }

        /// <summary>A record of the type as the form would store it.</summary>
        static JsonObject Store(Phone phone, string type, string name, string other, string value)
        {
            // The key comes from after the bar, so "Title|title" gives "title".
            var posted = new JsonObject { [name.Split('|')[1]] = value };
            if (other.Length > 0)
            {
                // A pick field is seeded with the id of the store's first family relationship; a
                // typed field gets the text after "=" in the label half.
                posted[other.Split('|')[1]] = other.Contains('#') ? phone.Store.List("familyRelationships")[0].Str("id") : other.Split('|')[0].Split('=')[1];
            }
            return RecordTypes.Save(phone.Store, phone.User(), type, posted);
        }

        [Theory]
        [MemberData(nameof(Types))]
        public void AddARecordThroughItsFormAndSeeItInTheList(string jobs, string row, string type, string name, string other)
        {
            using var phone = new Phone();
            OpenList(phone, row);
            phone.Tap("button: ");
            // The jobs text makes each row's value unique, for example "Alpha H13-H16".
            phone.Type($"web field \"{name.Split('|')[0]}\"", "Alpha " + jobs);
            if (other.Length > 0)
            {
                var field = other.Split('|')[0];
                // Find turns the label into its on-screen number; then "pick N i" chooses option
                // i, or "type N v" enters v.
                phone.Do(field.Contains('#') ? $"pick {phone.Find($"web choice \"{field.Split('#')[0]}\"")} {field.Split('#')[1]}" : $"type {phone.Find($"web field \"{field.Split('=')[0]}\"")} {field.Split('=')[1]}");
            }

            var screen = phone.Tap("ButtonSave");

            // Strips NavigationString from the hub row to name the list view, so
            // NavigationStringSideEffects gives (SideEffectsListView); the singular Immunisation
            // becomes (ImmunisationsListView).
            Assert.Contains($"({row.Replace("NavigationString", string.Empty).Replace("Immunisation", "Immunisations")}ListView)", screen);
            Assert.Contains("Alpha " + jobs, screen);
            Assert.Equal("Alpha " + jobs, Assert.Single(phone.User().List(type)).Str(name.Split('|')[1]));
        }

        [Theory]
        [MemberData(nameof(Types))]
        public void SeeAStoredRecordInTheListAndEditIt(string jobs, string row, string type, string name, string other)
        {
            using var phone = new Phone();
            var record = Store(phone, type, name, other, "Alpha " + jobs);
            // The seeded record must already be listed before it is edited.
            Assert.Contains("Alpha " + jobs, OpenList(phone, row));

            Assert.Contains($"web field \"{name.Split('|')[0]}\": Alpha", phone.Tap("Alpha " + jobs));
            phone.Type($"web field \"{name.Split('|')[0]}\"", "Beta " + jobs);
            var screen = phone.Tap("ButtonSave");

            Assert.Contains("Beta " + jobs, screen);
            var stored = Assert.Single(phone.User().List(type));
            // The same id shows that the edit changed the record in place.
            Assert.Equal(record.Str("id"), stored.Str("id"));
            Assert.Equal("Beta " + jobs, stored.Str(name.Split('|')[1]));
        }

        [Theory]
        [MemberData(nameof(Types))]
        public void DeleteARecord(string jobs, string row, string type, string name, string other)
        {
            using var phone = new Phone();
            Store(phone, type, name, other, "Alpha " + jobs);
            OpenList(phone, row);
            phone.Tap("Alpha " + jobs);
            phone.Tap("button: ");

            // Choice 1 confirms the delete.
            var screen = phone.Do("answer 1");

            Assert.DoesNotContain("Alpha " + jobs, screen);
            Assert.Empty(phone.User().List(type));
        }
    }
}
