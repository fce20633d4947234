/*
 * LabTest defines a lab test with its names, category id, unit, reference value, panels and a
 * per-user enabled flag. The constructor gives every member except CustomFields an empty string,
 * an empty list or false.
 */
using System.Collections.Generic;

namespace Jalvoria.Core.Models.LabTests
{
    public class LabTest
    {
        public LabTest()
        {
            Id = string.Empty;
            Name = string.Empty;
            FullName = string.Empty;
            Description = string.Empty;
            CategoryId = string.Empty;
            LabTestPanels = new List<LabTestPanel>();
            Unit = string.Empty;
            ReferenceValue = string.Empty;
            EnabledByUser = false;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Description { get; set; }
        public string CategoryId { get; set; }
        public List<LabTestPanel> LabTestPanels { get; set; }
        public string Unit { get; set; }
        public string ReferenceValue { get; set; }
        public bool EnabledByUser { get; set; }
        /// <summary>
        /// CustomFields holds the category as an object alongside CategoryId. The constructor does
        /// not set it, so it stays null until assigned.
        /// </summary>
        public LabTestCustomField CustomFields { get; set; }
    }

    public class LabTestCustomField
    {
        public LabTestCategory Category { get; set; }

        public LabTestCustomField()
        {
        }
    }

    public class LabTestCategory
    {
        public LabTestCategory()
        {
        }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
