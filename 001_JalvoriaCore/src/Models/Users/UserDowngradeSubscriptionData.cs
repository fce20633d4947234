using System.Collections.Generic;

namespace Jalvoria.Core.Models.Users
{
    /// <summary>
    /// The records the user keeps or drops when moving to the basic plan, one list per limited
    /// feature. FamilyMemebers and SynWithDevices are spelled as the server names them.
    /// </summary>
    public class UserDowngradeSubscriptionData
    {
        public UserDowngradeSubscriptionData()
        {
            Conditions = new List<UserDataRecord>();
            SharedHealthRecords = new List<UserDataRecord>();
            FamilyMemebers = new List<UserDataRecord>();
            AdditionalTrackers = new List<UserDataRecord>();
            LabTestResults = new List<UserDataRecord>();
            SynWithDevices = new List<UserDataRecord>();
        }

        public List<UserDataRecord> Conditions { get; set; }
        public List<UserDataRecord> SharedHealthRecords { get; set; }
        public List<UserDataRecord> FamilyMemebers { get; set; }
        public List<UserDataRecord> AdditionalTrackers { get; set; }
        public List<UserDataRecord> LabTestResults { get; set; }
        public List<UserDataRecord> SynWithDevices { get; set; }
    }
}
