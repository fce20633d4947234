/*
 * Holds an Id and a Name; the empty constructor leaves both null until assigned.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class SideEffect
    {
        public SideEffect() { }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
