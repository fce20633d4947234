/*
 * Builds the header shown above the contributing list entirely in code. A two-column grid puts a
 * translated heading and description on the left and an image spanning both rows on the right. The
 * grid is wrapped in a vertical stack, and a message below it appears only while the bound
 * IsContributingListEmpty value is true. All text comes from TranslateExtension bindings, and font
 * sizes depend on phone or tablet idiom.
 */
using FFImageLoading.Forms;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.CircleOfCare
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContributingView : BaseContentPage
    {
        private static object LoadContributingHeaderTemplate()
        {
            var headerGrid = new Grid
            {
                Padding = new Thickness(25d, 10d, 25d, 25d),
                ColumnSpacing = 5d,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                RowSpacing = 5d,
                VerticalOptions = LayoutOptions.Start
            };
            // A 2:1 star split gives the text two thirds of the width: at 355 wide, 50 of padding
            // and 5 of column spacing leave 300, so the columns get 200 and 100.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2d, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var headingLabel = new Label
            {
                FontSize = 21d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headingLabel, 0);
            Grid.SetColumn(headingLabel, 0);
            // The indexer needs LabelBoldStyle to exist in the application's resources, so the
            // header cannot be built without it.
            headingLabel.Style = (Style)Application.Current.Resources["LabelBoldStyle"];
            headingLabel.SetBinding(Label.TextProperty,
                ((IMarkupExtension<Binding>)new TranslateExtension { Key = "ContributingViewContributingHeading" }).ProvideValue(null));
            headingLabel.VerticalOptions = LayoutOptions.Center;
            // This replaces the FontSize of 21 set in the initializer, giving 21 on phone and 25
            // on tablet.
            headingLabel.FontSize = new OnIdiom<double> { Phone = 21d, Tablet = 25d };
            headerGrid.Children.Add(headingLabel);

            var descriptionLabel = new Label
            {
                Margin = new Thickness(0d, 0d, 0d, 15d),
                FontSize = 18d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.7
            };
            Grid.SetRow(descriptionLabel, 1);
            Grid.SetColumn(descriptionLabel, 0);
            descriptionLabel.SetBinding(Label.TextProperty,
                ((IMarkupExtension<Binding>)new TranslateExtension { Key = "ContributingViewContributingDescription" }).ProvideValue(null));
            descriptionLabel.VerticalOptions = LayoutOptions.Center;
            descriptionLabel.FontSize = new OnIdiom<double> { Phone = 18d, Tablet = 22d };
            headerGrid.Children.Add(descriptionLabel);

            var carerImage = new CachedImage
            {
                Margin = new Thickness(0d),
                DownsampleUseDipUnits = true,
                FadeAnimationEnabled = true,
                Source = "coc_be_my_carer.png"
            };
            Grid.SetRow(carerImage, 0);
            // Spanning both auto rows keeps the image beside the heading and the description.
            Grid.SetRowSpan(carerImage, 2);
            Grid.SetColumn(carerImage, 1);
            headerGrid.Children.Add(carerImage);

            // Stacking keeps the empty-list message below the grid rather than inside it.
            var layout = new StackLayout();
            layout.Children.Add(headerGrid);

            var emptyLabel = new Label
            {
                Margin = new Thickness(30d, 0d, 30d, 0d),
                HorizontalOptions = LayoutOptions.Center
            };
            // The path is resolved against the binding context the header inherits, so visibility
            // tracks the list state.
            emptyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsContributingListEmpty"));
            emptyLabel.SetBinding(Label.TextProperty,
                ((IMarkupExtension<Binding>)new TranslateExtension { Key = "ContributingViewContributingEmptyMsg" }).ProvideValue(null));
            emptyLabel.VerticalOptions = LayoutOptions.Center;
            layout.Children.Add(emptyLabel);

            return layout;
        }
    }
}
