/*
 * Mutable display item for a health record, with every text member, severity included, held as a
 * string that starts empty. Unlike UIHRDataItem, SeverityLevel is text and nothing here derives a
 * title, colour or slider from it; the setters are plain auto-properties with no
 * change-notification call of their own.
 */
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.Models.Generic
{
    public class UIHealthRecordDataItem : ExtendedBindableObject
    {
        public UIHealthRecordDataItem() : base(false)
        {
            this.Id = string.Empty;
            this.Date = string.Empty;
            this.Year = string.Empty;
            this.Title = string.Empty;
            this.SubTitle = string.Empty;
            this.ShortDescription = string.Empty;
            this.Description = string.Empty;
            this.SeverityDescription = string.Empty;
            this.SeverityLevel = string.Empty;
        }

        public string Id { get; set; }

        public string Date { get; set; }

        public string Year { get; set; }

        public string Title { get; set; }

        public string SubTitle { get; set; }

        public string ShortDescription { get; set; }

        public string Description { get; set; }

        public string SeverityDescription { get; set; }

        public string SeverityLevel { get; set; }
    }
}
