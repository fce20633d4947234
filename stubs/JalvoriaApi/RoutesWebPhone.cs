// Stands in for the app's website: the reminder part of the medicine, appointment, procedure and
// immunisation forms (RoutesWeb.cs). A reminder time given in the form becomes the record's reminder
// setting, as the notification routes keep them (RoutesNotification.cs): a medicine's every day from
// its start, the others' on the day of the appointment, the procedure or the next dose. A form posted
// without a time drops the record's reminder.
using System.Text.Json.Nodes;

namespace JalvoriaApi
{
    public static class RoutesWebPhone
    {
        /// <summary>The form's record type: the reminder's DataType and the field that dates a one-day reminder (none: daily).</summary>
        static readonly Dictionary<string, (int DataType, string Day)> Reminders = new Dictionary<string, (int, string)>
        {
            { "medicines", (10, null) },
            { "appointments", (1, "appointmentDate") },
            { "procedures", (2, "procedureDate") },
            { "immunisations", (6, "nextDueDate") }
        };

        public static void SetReminder(ApiUser user, WebForm form, JsonObject record)
        {
            if (!Reminders.TryGetValue(form.Type, out var reminder))
            {
                return;
            }
            var recordId = record.Str("id");
            user.ReminderSettings.RemoveAll(s => s.Str("recordId") == recordId && s.Int("dataType") == reminder.DataType);
            var time = record.Str("reminderTime");
            if (time.Length == 0)
            {
                return;
            }
            var setting = new JsonObject
            {
                ["id"] = Api.NewId(), ["dataType"] = reminder.DataType, ["recordId"] = recordId, ["times"] = time, ["schedule"] = 1,
                ["interval"] = 1, ["isReminder"] = true, ["pause"] = false, ["startDate"] = Api.IsoDate(record.Date("startDate") ?? DateTime.Today)
            };
            if (reminder.Day != null)
            {
                var day = Api.IsoDate(record.Date(reminder.Day) ?? DateTime.Today);
                setting["startDate"] = day;
                setting["endDate"] = day;
            }
            user.ReminderSettings.Add(setting);
        }
    }
}
