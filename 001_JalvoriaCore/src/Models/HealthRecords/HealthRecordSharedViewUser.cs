/*
 * HealthRecordSharedViewUser records one user that a health record view is shared with, together
 * with that view's id, a view counter, and access and audit dates.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class HealthRecordSharedViewUser
    {
        public HealthRecordSharedViewUser()
        {
            Id = string.Empty;
            UserId = string.Empty;
            ViewId = string.Empty;
            Email = string.Empty;
            UserName = string.Empty;
            ViewsCount = 0;
        }

        //HealthRecordSharedViewUser Properties
        public string Id { get; set; }
        /// <summary>
        /// Serializers that honor IgnoreDataMember leave ViewId out of the serialized form.
        /// </summary>
        [IgnoreDataMember]
        public string ViewId { get; set; }
        /// <summary>
        /// DefaultValue is only metadata. The empty strings and the zero come from the constructor,
        /// not from these attributes.
        /// </summary>
        [DefaultValue("")]
        public string UserId { get; set; }
        [DefaultValue("")]
        public string UserName { get; set; }
        [DefaultValue("")]
        public string Email { get; set; }
        [DefaultValue(0)]
        public int ViewsCount { get; set; }
        public DateTime? LastAccessDate { get; set; }
        /// <summary>
        /// CreationDate and LastUpdated have internal setters, so only code in this assembly can
        /// set them.
        /// </summary>
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
    }
}
