/*
 * Describes one owner/contributor link: ids, usernames and profile pictures for both sides,
 * invitation status, permissions and display details. The constructor makes strings empty, sets
 * status to AwaitingResponse, Active to true and Deleted to false, and attaches an all-false
 * ContributorPermission, so a new link starts pending with no access granted.
 */
using System;
using Xamarin.Forms;

namespace Jalvoria.Core.Models.Contributors
{
    public class ContributorUser
    {
        public ContributorUser()
        {
            OwnerUserId = string.Empty;
            ContributingUserId = string.Empty;
            OwnerUsername = string.Empty;
            ContributingUsername = string.Empty;
            OwnerProfilePic = string.Empty;
            ContributingProfilePic = string.Empty;
            Description = string.Empty;
            InvitationStatus = ContributorInvitationType.AwaitingResponse;
            Deleted = false;
            Active = true;
            LatestActivityMessage = string.Empty;
            Email = string.Empty;
            ShowDisplayName = false;
            // Both timestamps use local DateTime.Now, not UTC, and come from two separate calls,
            // so they can differ slightly.
            CreationDate = DateTime.Now;
            LastUpdated = DateTime.Now;
            // Color.Accent is the platform accent colour supplied by Xamarin.Forms.
            BackgroundColor = Color.Accent;
            Permissions = new ContributorPermission();
        }
        
        /// <summary>
        /// Id is the only string the constructor leaves null.
        /// </summary>
        public string Id { get; set; }
        public string OwnerUserId { get; set; }
        public string ContributingUserId { get; set; }
        public string OwnerUsername { get; set; }
        public string ContributingUsername { get; set; }
        public string OwnerProfilePic { get; set; }
        public string ContributingProfilePic { get; set; }
        public string LatestActivityMessage { get; set; }
        public bool ShowDisplayName { get; set; }
        public string Email { get; set; }
        public bool Deleted { get; set; }
        public bool Active { get; set; }
        public string Description { get; set; }
        public ContributorInvitationType InvitationStatus { get; set; }
        public ContributorPermission Permissions { get; set; }
        /// <summary>
        /// internal set: only code in this assembly can assign the dates, so elsewhere they keep
        /// the constructor values.
        /// </summary>
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
        public Color BackgroundColor { get; set; }

    }
}
