/*
 * Builds the row shown for each health record shared with the user, in code rather than XAML. The
 * outer grid gives the row its 100-unit height and spacing, and it sends a single tap to
 * ViewHealthRecordSharedWithMe_Tapped. Inside it, a card has two columns: a stack of labels for
 * the name and expiry details, and a chevron on the right. All bindings use relative paths, so
 * they read from whatever BindingContext the row inherits.
 */
using System;
using Jalvoria.Core.ViewModels.CircleOfCare;
using UXDivers.Grial;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.CircleOfCare
{
    public partial class HealthRecordSharingView : BaseContentPage
    {
        /// <summary>
        /// Each call returns a new grid with its own tap handler, so rows never share view
        /// instances.
        /// </summary>
        private object CreateSharedWithMeItem()
        {
            var grid = new Grid { HeightRequest = 100, Padding = new Thickness(15, 0, 15, 15) };

            /**
             * Tappable
             */
            var tapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The handler is attached to the outer grid, so a tap on the padding around the card
            // also counts.
            tapGestureRecognizer.Tapped += ViewHealthRecordSharedWithMe_Tapped;
            grid.GestureRecognizers.Add(tapGestureRecognizer);

            // The star column takes the remaining width for the text, and the auto column is only
            // as wide as the chevron.
            var cardView = new CardView
            {
                Padding = new Thickness(15),
                ColumnSpacing = 20,
                CornerRadius = 12,
                RowSpacing = 5,
                ShadowSize = 10,
                ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = GridLength.Auto } }
            };

            /**
             * Stacklayout -> name, expiry
             */
            var stackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(stackLayout, 0);
            Grid.SetColumn(stackLayout, 0);

            var label = new Label
            {
                FontFamily = (string)Application.Current.Resources["AppSemiboldFontFamily"],
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, new Binding { Path = "Name" });
            stackLayout.Children.Add(label);

            var expiryStatusLabel = new Label
            {
                FontSize = 14,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            // TextToBoolConverter drives visibility from the same ExpireString value shown as
            // text, so an item with no status text takes up no line.
            expiryStatusLabel.SetBinding(IsVisibleProperty, new Binding { Path = "ExpireString", Converter = (IValueConverter)Application.Current.Resources["TextToBoolConverter"] });
            expiryStatusLabel.SetBinding(Label.TextProperty, new Binding { Path = "ExpireString" });
            stackLayout.Children.Add(expiryStatusLabel);

            var expiryLabel = new Label
            {
                FontSize = 14,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The expiry date follows the same rule, so either line or both can appear.
            expiryLabel.SetBinding(IsVisibleProperty, new Binding { Path = "ExpiryDate", Converter = (IValueConverter)Application.Current.Resources["TextToBoolConverter"] });
            expiryLabel.SetBinding(Label.TextProperty, new Binding { Path = "ExpiryDate" });
            stackLayout.Children.Add(expiryLabel);
            cardView.Children.Add(stackLayout);

            /**
             * Chevron
             */
            var image = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(image, 0);
            Grid.SetColumn(image, 1);
            // A dynamic resource lets the chevron's style be changed at runtime without rebuilding
            // the row.
            image.SetDynamicResource(StyleProperty, "CardsListItemTemplateChevronStyle");
            cardView.Children.Add(image);

            grid.Children.Add(cardView);
            return grid;
        }
    }
}
