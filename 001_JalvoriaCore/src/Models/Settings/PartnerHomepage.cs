/*
 * Banner texts, image and link of a partner home page, plus its CustomLink tiles. Every string
 * starts empty and Links starts as an empty list, so a new instance has no null members.
 */
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Settings
{
    public class PartnerHomepage
    {
        public PartnerHomepage()
        {
            BannerImage = string.Empty;
            BannerSuperText = string.Empty;
            BannerTitle = string.Empty;
            BannerText = string.Empty;
            BannerUrl = string.Empty;
            Links = new List<CustomLink>();
        }

        public string BannerImage { get; set; }
        public string BannerSuperText { get; set; }
        public string BannerTitle { get; set; }
        public string BannerText { get; set; }
        public string BannerUrl { get; set; }
        public List<CustomLink> Links { get; set; }
    }
}
