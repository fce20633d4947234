/*
 * Builds the "shared with me" header for the health record sharing page in code rather than XAML.
 * The result is a grid with two rows and two columns: a bold title and a faded description stacked
 * on the left, with their text bound through translation keys, and an image spanning both rows on
 * the right. CreateSharedWithMeHeader creates a new nested template on each call and returns its
 * grid as an object.
 */
using FFImageLoading.Forms;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.CircleOfCare
{
    public partial class HealthRecordSharingView : BaseContentPage
    {
        private object CreateSharedWithMeHeader()
        {
            // Each call builds a new grid, so no header view is shared between callers.
            return new SharedWithMeTemplate().LoadDataTemplate();
        }

        private sealed partial class SharedWithMeTemplate
        {
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    Padding = new Thickness(25, 10, 25, 25),
                    ColumnSpacing = 5,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    RowSpacing = 5,
                    VerticalOptions = LayoutOptions.Start
                };
                // The star widths split the space 2:1, giving the text column two thirds of the
                // width and the image one third.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Both rows size to their content, so the grid's height follows the text.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var titleLabel = new Label
                {
                    FontSize = 21,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 0);
                // As a dynamic resource, the style is looked up in the resources at runtime and
                // follows later changes to that resource.
                titleLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelBoldStyle");
                titleLabel.SetBinding(Label.TextProperty, Translate("HealthRecordSharingViewSharedWithMe"));
                titleLabel.VerticalOptions = LayoutOptions.Center;
                // This replaces the size set in the initializer with one chosen by device idiom:
                // 21 on phones and 25 on tablets.
                titleLabel.FontSize = new OnIdiom<double> { Phone = 21, Tablet = 25 };
                grid.Children.Add(titleLabel);

                var descriptionLabel = new Label
                {
                    Margin = new Thickness(0, 0, 0, 15),
                    FontSize = 18,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Opacity = 0.7
                };
                Grid.SetRow(descriptionLabel, 1);
                Grid.SetColumn(descriptionLabel, 0);
                descriptionLabel.SetBinding(Label.TextProperty, Translate("HealthRecordSharingViewSharedWithMeDescription"));
                descriptionLabel.VerticalOptions = LayoutOptions.Center;
                descriptionLabel.FontSize = new OnIdiom<double> { Phone = 18, Tablet = 22 };
                grid.Children.Add(descriptionLabel);

                var image = new CachedImage
                {
                    Margin = new Thickness(0),
                    DownsampleUseDipUnits = true,
                    FadeAnimationEnabled = true,
                    Source = "coc_shared_record.png"
                };
                Grid.SetRow(image, 0);
                // Spanning both rows keeps the image beside both the title and the description.
                Grid.SetRowSpan(image, 2);
                Grid.SetColumn(image, 1);
                grid.Children.Add(image);

                return grid;
            }

            private static Binding Translate(string key)
            {
                // Casting to the generic interface yields a typed Binding instead of an object.
                return ((IMarkupExtension<Binding>)new TranslateExtension { Key = key }).ProvideValue(null);
            }
        }
    }
}
