/*
 * UserLabTest records one user's result for a lab test on a given date, as both a number and a
 * LabTestResult. CustomFields can carry the full LabTest.
 */
using System;
using System.Runtime.Serialization;

namespace Jalvoria.Core.Models.LabTests
{
    public class UserLabTest
    {
        public UserLabTest()
        {
        }

        public string Id { get; set; }

        public string LabTestId { get; set; }

        /// <summary>
        /// Serializers that honor IgnoreDataMember leave UserId out.
        /// </summary>
        [IgnoreDataMember]
        public string UserId { get; set; }

        public DateTime RecordDate { get; set; }

        public double Value { get; set; }

        public LabTestResult Result { get; set; }

        public string[] ResultOptions { get; set; }

        public UserLabTestCustomField CustomFields { get; set; }
    }

    public class UserLabTestCustomField
    {
        public LabTest LabTest { get; set; }

        public UserLabTestCustomField()
        {
        }
    }
}
