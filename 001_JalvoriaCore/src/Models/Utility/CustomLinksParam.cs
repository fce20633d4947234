/*
 * Carries the link URL for the custom-link screen; it is empty by default.
 */
namespace Jalvoria.Core.Models.Utility
{
    public class CustomLinksParam
    {
        public string Url { get; set; } = "";
        public string ViewTitle { get; set; } = "";
    }
}
