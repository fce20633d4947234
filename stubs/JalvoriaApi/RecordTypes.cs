// Stands in for the app's back end: the health-record types a user keeps (the 12 record types
// plus lab-test results), how each is saved (id, owner, dates, names filled from the master data
// in seed.json) and how a stored record becomes a CustomDataType1 list row or a timeline entry.
// Records are kept as posted (the client's User* models, camelCased).
using System.Text.Json.Nodes;

namespace JalvoriaApi
{
    public sealed class RecordType
    {
        public string Key { get; init; }
        /// <summary>The date fields in order of preference (the record's date in lists, filters and the timeline).</summary>
        public string[] DateFields { get; init; }
        /// <summary>The fields naming the record; the first is filled from the master data when empty.</summary>
        public string[] NameFields { get; init; }
        public string IdField { get; init; }
        /// <summary>The master-data list (seed catalogue) IdField points into, and the customFields key it is copied to.</summary>
        public string Catalogue { get; init; }
        public string CustomField { get; init; }
        /// <summary>MedicalHistoryType of the timeline.</summary>
        public int HistoryType { get; init; }
        /// <summary>The HealthRecordCount property.</summary>
        public string CountKey { get; init; }
        /// <summary>The tracker whose severity/effectiveness entries the list rows open (Consts tracker ids).</summary>
        public string TrackerId { get; init; } = string.Empty;
    }

    public static class RecordTypes
    {
        public static readonly RecordType[] All =
        {
            new RecordType { Key = "allergies", DateFields = new[] { "startDate", "creationDate" }, NameFields = new[] { "allergyName" }, IdField = "allergyId", Catalogue = "allergies", CustomField = "allergy", HistoryType = 7, CountKey = "allergies", TrackerId = "1" },
            new RecordType { Key = "appointments", DateFields = new[] { "appointmentDate", "creationDate" }, NameFields = new[] { "title", "clinicName" }, HistoryType = 1, CountKey = "appointments" },
            new RecordType { Key = "conditions", DateFields = new[] { "startDate", "creationDate" }, NameFields = new[] { "conditionName" }, IdField = "conditionId", Catalogue = "conditions", CustomField = "condition", HistoryType = 5, CountKey = "conditions", TrackerId = "4" },
            new RecordType { Key = "familyhistory", DateFields = new[] { "creationDate" }, NameFields = new[] { "conditionName", "relationship" }, IdField = "conditionId", Catalogue = "conditions", CustomField = "condition", HistoryType = 20, CountKey = "familyHistory" },
            new RecordType { Key = "filevault", DateFields = new[] { "recordDate", "creationDate" }, NameFields = new[] { "title", "fileName", "name" }, HistoryType = 0, CountKey = "fileVault" },
            new RecordType { Key = "immunisations", DateFields = new[] { "immunisationDate", "creationDate" }, NameFields = new[] { "immunisationName" }, IdField = "immunisationId", Catalogue = "immunisations", CustomField = "immunisation", HistoryType = 6, CountKey = "immunisations" },
            new RecordType { Key = "journal", DateFields = new[] { "recordDate", "creationDate" }, NameFields = new[] { "title", "notes" }, HistoryType = 0, CountKey = "journal" },
            new RecordType { Key = "medicines", DateFields = new[] { "startDate", "creationDate" }, NameFields = new[] { "medicineName" }, IdField = "medicineId", Catalogue = "medicines", CustomField = "medicine", HistoryType = 10, CountKey = "medicines", TrackerId = "5" },
            new RecordType { Key = "observations", DateFields = new[] { "startDate", "creationDate" }, NameFields = new[] { "title" }, HistoryType = 4, CountKey = "observations" },
            new RecordType { Key = "procedures", DateFields = new[] { "procedureDate", "creationDate" }, NameFields = new[] { "procedureName" }, IdField = "procedureId", Catalogue = "procedures", CustomField = "procedure", HistoryType = 2, CountKey = "procedures" },
            new RecordType { Key = "sideeffects", DateFields = new[] { "startDate", "creationDate" }, NameFields = new[] { "sideEffectName" }, IdField = "sideEffectId", Catalogue = "sideEffects", CustomField = "sideEffect", HistoryType = 8, CountKey = "sideEffects", TrackerId = "3" },
            new RecordType { Key = "symptoms", DateFields = new[] { "startDate", "creationDate" }, NameFields = new[] { "symptomName" }, IdField = "symptomId", Catalogue = "symptoms", CustomField = "symptom", HistoryType = 9, CountKey = "symptoms", TrackerId = "2" },
            new RecordType { Key = "labtests", DateFields = new[] { "recordDate", "creationDate" }, NameFields = new[] { "labTestName" }, IdField = "labTestId", Catalogue = "labTests", CustomField = "labTest", HistoryType = 11, CountKey = "labTests" }
        };

        public static RecordType Get(string key)
        {
            return All.First(t => t.Key.Equals(key, StringComparison.OrdinalIgnoreCase));
        }

        public static DateTime? DateOf(RecordType type, JsonObject record)
        {
            return type.DateFields.Select(record.Date).FirstOrDefault(d => d.HasValue && d.Value.Year > 1900);
        }

        public static string Name(ApiStore store, string key, JsonObject record)
        {
            var type = Get(key);
            var name = type.NameFields.Select(record.Str).FirstOrDefault(n => n.Length > 0);
            return name ?? store.Item(type.Catalogue ?? string.Empty, record.Str(type.IdField ?? string.Empty))?.Str("name") ?? string.Empty;
        }

        /// <summary>
        /// Stores a posted record for the user: a new one gets an id, or the stored one with the
        /// same id is updated with what was posted. Names and customFields are filled from the
        /// master data the ids point to.
        /// </summary>
        public static JsonObject Save(ApiStore store, ApiUser user, string key, JsonObject posted)
        {
            var type = Get(key);
            var list = user.List(type.Key);
            var id = posted.Str("id");
            var record = id.Length == 0 ? null : list.FirstOrDefault(r => r.Str("id") == id);
            var now = DateTime.UtcNow;
            if (record == null)
            {
                record = new JsonObject();
                list.Add(record);
                posted["id"] = id.Length == 0 ? Api.NewId() : id;
                posted["creationDate"] = now;
            }
            else
            {
                posted.Remove("creationDate");
            }
            record.Merge(posted);
            record["userId"] = user.Id;
            record["lastUpdated"] = now;
            Enrich(store, type, record);
            return record;
        }

        static void Enrich(ApiStore store, RecordType type, JsonObject record)
        {
            var custom = record.Obj("customFields") ?? new JsonObject();
            record["customFields"] = custom;
            if (type.Catalogue != null && store.Item(type.Catalogue, record.Str(type.IdField)) is JsonObject item)
            {
                custom[type.CustomField] = item.Clone();
                if (record.Str(type.NameFields[0]).Length == 0)
                {
                    record[type.NameFields[0]] = item.Str("name");
                }
            }
            if (type.Key == "familyhistory" && store.Item("familyRelationships", record.Str("relationshipId")) is JsonObject relation)
            {
                custom["familyRelationship"] = relation.Clone();
                record["relationship"] = relation.Str("name");
            }
        }

        /// <summary>The record as a CustomDataType1 row of the list pages.</summary>
        public static JsonObject Row(ApiStore store, RecordType type, JsonObject record)
        {
            var row = new JsonObject
            {
                ["id"] = record.Str("id"),
                ["name"] = Name(store, type.Key, record),
                ["shortDescription"] = new[] { "specialistName", "clinicName", "relationship", "allergicReaction", "reaction", "description" }
                                           .Select(record.Str).FirstOrDefault(s => s.Length > 0) ?? string.Empty,
                ["description"] = record.Str("notes"),
                ["recordDate"] = DateOf(type, record) ?? Api.MinDate,
                ["trackerId"] = type.TrackerId,
                ["icon"] = string.Empty,
                ["isShowIcon"] = false,
                ["isShowCircle"] = true
            };
            if (record["isOnGoing"] != null)
            {
                row["statusName"] = record.Bool("isOnGoing") ? "Ongoing" : "Resolved";
                row["statusDate"] = record.Date("lastUpdated") ?? Api.MinDate;
            }
            var level = record.Str("latestSeverity").Length > 0 ? record.Int("latestSeverity") : record.Str("latestEffectiveness").Length > 0 ? record.Int("latestEffectiveness") : -1;
            if (level >= 0)
            {
                row["statusValue"] = level.ToString();
            }
            return row;
        }

        /// <summary>The record as an entry of the health-record timeline.</summary>
        public static JsonObject TimelineEntry(ApiStore store, RecordType type, JsonObject record)
        {
            var row = Row(store, type, record);
            return new JsonObject
            {
                ["id"] = row.Str("id"),
                ["recordType"] = type.HistoryType,
                ["recordDate"] = row["recordDate"]?.DeepClone(),
                ["icon"] = string.Empty,
                ["title"] = row.Str("name"),
                ["subTitle"] = row.Str("shortDescription"),
                ["description"] = row.Str("statusName"),
                ["privateNotes"] = record.Str("notes"),
                ["chart"] = new JsonArray()
            };
        }

        public static bool InRange(RecordType type, JsonObject record, DateTime? from, DateTime? to)
        {
            var date = DateOf(type, record);
            return !date.HasValue || ((!from.HasValue || date.Value >= from.Value) && (!to.HasValue || date.Value <= to.Value));
        }

        /// <summary>The user's records of a type, newest first.</summary>
        public static IEnumerable<JsonObject> Newest(ApiUser user, RecordType type)
        {
            return user.List(type.Key).OrderByDescending(r => DateOf(type, r) ?? DateTime.MinValue);
        }
    }
}
