/*
 * Event holds an identifier and name, and both are null until assigned.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class Event
    {
        public Event()
        {
        }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
