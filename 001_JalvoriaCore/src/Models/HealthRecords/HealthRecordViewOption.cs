/*
 * HealthRecordViewOption is one entry in a view's option list. It pairs an option type with the id
 * of the object it refers to and a string value.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class HealthRecordViewOption
    {
        public HealthRecordViewOption()
        {
            Id = string.Empty;
            ViewId = string.Empty;
            ObjectId = string.Empty;
            Value = string.Empty;
        }

        public string Id { get; set; }

        /// <summary>
        /// Serializers that honor IgnoreDataMember leave ViewId out.
        /// </summary>
        [IgnoreDataMember]
        public string ViewId { get; set; }

        /// <summary>
        /// The constructor does not set Type, so it holds the enum's default value until assigned.
        /// </summary>
        [Required]
        public HealthRecordViewOptionType Type { get; set; }

        [DefaultValue("")]
        public string ObjectId { get; set; }

        [DefaultValue("")]
        public string Value { get; set; }

        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
    }
}
