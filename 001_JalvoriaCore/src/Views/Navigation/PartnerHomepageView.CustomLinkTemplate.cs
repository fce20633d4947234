/*
 * Builds each partner tile in code as a two-row grid: the star-sized top row holds a rounded
 * brand-coloured block with the bound image over it, and the auto-sized bottom row holds the bold
 * one-line title. FindResource looks in the page's resources before the application's.
 */
using Jalvoria.Core.ViewModels.Base;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Navigation
{
    public partial class PartnerHomepageView : BaseContentPage
    {
        private sealed partial class CustomLinkTemplateLoader
        {
            internal object[] parentValues;

            internal PartnerHomepageView root;

            internal object LoadDataTemplate()
            {
                // The factory runs once for each tile, so every item gets its own grid and children.
                var grid = new Grid
                {
                    HeightRequest = 150,
                    WidthRequest = 168,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Sets the tile's row in a parent Grid; it does not affect the tile's own rows.
                Grid.SetRow(grid, 1);
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // The colour is read once as the tile is built, so later resource changes do not
                // reach existing tiles. The cast throws if the resource is not a Color.
                var background = new BoxView
                {
                    BackgroundColor = (Color)root.FindResource("BrandBlockBackgroundColor"),
                    CornerRadius = 12,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(background, 0);
                grid.Children.Add(background);

                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                image.SetBinding(CachedImage.SourceProperty, "Image");
                // With no row set, the image goes in row 0 and is drawn over the block because it
                // is added after it.
                grid.Children.Add(image);

                var title = new Label
                {
                    Margin = new Thickness(7, 0, 0, 10),
                    FontSize = 15,
                    MaxLines = 1,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetRow(title, 1);
                // Dynamic, so the title picks up any later replacement of LabelBoldStyle.
                title.SetDynamicResource(VisualElement.StyleProperty, "LabelBoldStyle");
                title.SetBinding(Label.TextProperty, "Text");
                grid.Children.Add(title);

                return grid;
            }
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // This indexer throws when neither dictionary holds the key.
            return Application.Current.Resources[key];
        }
    }
}
