/*
 * A dashboard tile for an item with Title, Icon, Badge, BackgroundColor and BackgroundImage
 * (DashboardMultipleTileItem): the colour and the faded image behind, the icon (optionally on a
 * circle of the item's colour), a badge when Badge is above zero, and the title in TextColor.
 * The layout is built in code; which parts show is set by the base's Show* properties.
 */
using Jalvoria.Core.Converters;
using Jalvoria.Core.Views.Common;

using Xamarin.Forms;

namespace Jalvoria.Core.Views.Templates
{
    /// <summary>
    /// Lays the parts into one grid, so later children draw over earlier ones: the colour, then the
    /// image, then the centred icon-and-title column. Colour, image, icon and title text bind to
    /// the item. Visibility of the backdrop layers and the text colour bind back to this tile's own
    /// properties.
    /// </summary>
    public class DashboardVariantItemTemplate : DashboardItemTemplateBase
    {
        public DashboardVariantItemTemplate()
        {
            // Both backdrop layers are InputTransparent so taps reach the tile. With
            // ShowBackgroundColor at its default false, no colour is drawn.
            var background = new BoxView { InputTransparent = true };
            background.SetBinding(BoxView.ColorProperty, "BackgroundColor");
            background.SetBinding(IsVisibleProperty, new Binding(nameof(ShowBackgroundColor), source: this));

            // At opacity 0.4 the colour layer underneath shows through when both layers are on.
            var backgroundImage = new Image { Aspect = Aspect.AspectFill, Opacity = 0.4, InputTransparent = true };
            backgroundImage.SetBinding(Image.SourceProperty, "BackgroundImage");
            backgroundImage.SetBinding(IsVisibleProperty, new Binding(nameof(ShowBackgroundImage), source: this));

            // A CornerRadius of 30, half the 60 width and height, makes the box a full circle. It
            // takes the same item BackgroundColor as the backdrop.
            var iconCircle = new BoxView { CornerRadius = 30, WidthRequest = 60, HeightRequest = 60, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            iconCircle.SetBinding(BoxView.ColorProperty, "BackgroundColor");
            iconCircle.SetBinding(IsVisibleProperty, new Binding(nameof(ShowiconColoredCircleBackground), source: this));

            var icon = new Label { FontSize = 32, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            // As a dynamic resource the style follows later changes to the
            // DashboardItemTemplateIcon key.
            icon.SetDynamicResource(StyleProperty, "DashboardItemTemplateIcon");
            icon.SetBinding(Label.TextProperty, "Icon");
            icon.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));

            // Placed at the top centre, then shifted 20 right and 4 up so it sits at the icon's
            // upper right.
            var badge = new Badge { BadgeTextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, TranslationX = 20, TranslationY = -4 };
            badge.SetDynamicResource(Badge.BadgeBackgroundColorProperty, "OkColor");
            badge.SetBinding(Badge.BadgeTextProperty, "Badge");
            badge.SetBinding(IsVisibleProperty, new Binding("Badge", converter: new CountToBoolConverter()));

            var title = new Label { FontSize = 16, HorizontalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center };
            title.SetBinding(Label.TextProperty, "Title");
            title.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));

            // Circle, icon and badge share one cell of the inner grid, so they overlap in that
            // order with the badge on top.
            Content = new Grid
            {
                Children =
                {
                    background,
                    backgroundImage,
                    new StackLayout
                    {
                        Spacing = 10,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Children =
                        {
                            new Grid { Children = { iconCircle, icon, badge } },
                            title
                        }
                    }
                }
            };
        }
    }
}
