/*
 * The user's answer to one AppConsent, named by AppConsentId, with the consent texts and the date
 * it was recorded; RecordDate starts at DateTime.MinValue.
 */
using System;

namespace Jalvoria.Core.Models.Users
{
    public class UserAppConsent
    {
        public UserAppConsent()
        {
            AppConsentId = string.Empty;
            ConsentTitle = string.Empty;
            ConsentDescription = string.Empty;
        }

        public string AppConsentId { get; set; }
        public DateTime RecordDate { get; set; }
        public string ConsentTitle { get; set; }
        public string ConsentDescription { get; set; }
        public bool ConsentValue { get; set; }
    }
}
