/*
 * One consent the app asks the user for, with its display texts, sort order, link and whether it
 * is required. The five strings start empty; the flags start false and SortOrder at 0.
 */
namespace Jalvoria.Core.Models.Users
{
    public class AppConsent
    {
        public AppConsent()
        {
            Id = string.Empty;
            AppId = string.Empty;
            Title = string.Empty;
            Description = string.Empty;
            ConsentUrl = string.Empty;
        }

        public string Id { get; set; }
        public string AppId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int SortOrder { get; set; }
        public bool IsRequired { get; set; }
        public bool ConsentValue { get; set; }
        public bool IsJalvoriaConsent { get; set; }
        public string ConsentUrl { get; set; }
        public bool IsTitleVisible { get; set; }
        public bool IsDescriptionVisible { get; set; }
    }
}
