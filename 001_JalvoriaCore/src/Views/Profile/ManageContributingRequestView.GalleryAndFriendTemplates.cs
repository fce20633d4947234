/*
 * Provides two static factories for item templates. Each returns a DataTemplate whose factory
 * builds a new view for every item. One shows an item's ImageName in a SocialGalleryImage, and the
 * other wraps a FriendItemTemplate in a ViewCell.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.Definitions;
using Jalvoria.Core.Definitions.Enums;
using Jalvoria.Core.Definitions.UIModels;
using Jalvoria.Core.Extensions;
using Jalvoria.Core.Services.ServiceResponses;
using Jalvoria.Core.Views.Templates;
using Polly;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    public partial class ManageContributingRequestView : BaseContentPage
    {
        private static DataTemplate CreateGalleryImageTemplate()
        {
            return new DataTemplate(() =>
            {
                var galleryImage = new SocialGalleryImage();
                // The path is resolved against each item's BindingContext, so the item type must
                // expose an ImageName property.
                galleryImage.SetBinding(SocialGalleryImage.ImageProperty, "ImageName");
                return galleryImage;
            });
        }

        private static DataTemplate CreateFriendItemTemplate()
        {
            // The ViewCell wrapper makes the template produce a Cell, which Cell-based lists such
            // as ListView require.
            return new DataTemplate(() => new ViewCell
            {
                View = new FriendItemTemplate()
            });
        }
    }
}
