/*
 * A user account with login, contact, profile and consent data. Strings start empty and
 * UserAppConsents as an empty list; Birthdate starts at DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Users
{
    public class User
    {
        public User()
        {
            Id = string.Empty;
            Username = string.Empty;
            Password = string.Empty;
            Email = string.Empty;
            CountryId = string.Empty;
            Gender = string.Empty;
            ProfilePic = string.Empty;
            UserAppConsents = new List<UserAppConsent>();
        }

        public string Id { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string CountryId { get; set; }
        public string Gender { get; set; }
        public DateTime Birthdate { get; set; }
        public string ProfilePic { get; set; }
        /// <summary>
        /// Nullable, so null means no relationship is set, distinct from every UserRelationship
        /// value.
        /// </summary>
        public UserRelationship? RelationshipWithCarer { get; set; }
        public bool SubscriptionRestricted { get; set; }
        public List<UserAppConsent> UserAppConsents { get; set; }
    }
}
