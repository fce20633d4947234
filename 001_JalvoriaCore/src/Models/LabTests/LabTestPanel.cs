/*
 * LabTestPanel holds an id, a short name and a full name, none of them set by default.
 */
namespace Jalvoria.Core.Models.LabTests
{
    public class LabTestPanel
    {
        public LabTestPanel()
        {
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
    }
}
