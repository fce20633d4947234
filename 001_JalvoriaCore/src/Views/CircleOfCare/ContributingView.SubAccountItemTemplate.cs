/*
 * Builds the visual tree for one sub-account row in code: a rounded, shadowed card holding a
 * circular avatar, a name and two overlapping font icons, wrapped in a padded outer grid. The
 * avatar and name bind to BackgroundImage and Name on whatever binding context the row receives. A
 * single tap on the outer grid raises the page's SubAccounts_More_Tapped handler.
 */
using System;
using Xamarin.Forms;
using FFImageLoading.Forms;
using UXDivers.Grial;
using Jalvoria.Core.Controls;
using Jalvoria.Core.ViewModels.CircleOfCare;
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.Views.CircleOfCare
{
    public partial class ContributingView : BaseContentPage
    {
        /// <summary>
        /// Creates new controls on every call and returns the outer grid typed as object.
        /// </summary>
        private object LoadSubAccountItemTemplate()
        {
            var avatar = new CircleCachedImage
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 60d,
                WidthRequest = 60d,
                HorizontalOptions = LayoutOptions.Center
            };
            // Column 0 of the card is Auto width, so this 60-unit avatar sets that column's width.
            Grid.SetRow(avatar, 0);
            Grid.SetColumn(avatar, 0);
            // A dynamic resource, so the border colour follows later changes to
            // ListViewSeparatorColor; the font family below is read once at build time.
            avatar.SetDynamicResource(CircleCachedImage.BorderColorProperty, "ListViewSeparatorColor");
            avatar.SetValue(CircleCachedImage.BorderSizeProperty, 1d);
            avatar.SetBinding(CachedImage.SourceProperty, "BackgroundImage");

            var nameLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["AppSemiboldFontFamily"],
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Column 1 is the Star column, so the name takes the leftover width and is cut off
            // with an ellipsis when too long.
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "Name");

            var smallIcon = new Label
            {
                FontSize = 20d,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uE9BE",
                VerticalOptions = LayoutOptions.Center
            };
            smallIcon.SetDynamicResource(VisualElement.StyleProperty, "FontIcon");
            smallIcon.SetDynamicResource(Label.TextColorProperty, "BlackColor");

            var largeIcon = new Label
            {
                FontSize = 40d,
                HorizontalOptions = LayoutOptions.End,
                Text = "\uE9EA",
                VerticalOptions = LayoutOptions.Center
            };
            largeIcon.SetDynamicResource(VisualElement.StyleProperty, "FontIcon");
            largeIcon.SetDynamicResource(Label.TextColorProperty, "BlackColor");

            // Neither icon sets a row or column, so both sit in the same cell and overlap, one
            // centred and one aligned to the end.
            var iconGrid = new Grid();
            Grid.SetRow(iconGrid, 0);
            Grid.SetColumn(iconGrid, 2);
            iconGrid.Children.Add(smallIcon);
            iconGrid.Children.Add(largeIcon);

            var card = new CardView();
            card.SetValue(CardView.PaddingProperty, new Thickness(15d));
            card.SetValue(CardView.ColumnSpacingProperty, 20d);
            card.SetValue(CardView.CornerRadiusProperty, 12d);
            card.SetValue(CardView.RowSpacingProperty, 5d);
            card.SetValue(CardView.ShadowSizeProperty, 10f);
            card.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            card.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            card.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            card.Children.Add(avatar);
            card.Children.Add(nameLabel);
            card.Children.Add(iconGrid);

            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The sender the handler receives is the outer grid, because the recognizer is added
            // there.
            tapGesture.Tapped += SubAccounts_More_Tapped;

            // No top padding but 15 units at the bottom, giving 15 units of space below each card.
            var root = new Grid
            {
                Padding = new Thickness(15d, 0d, 15d, 15d)
            };
            root.GestureRecognizers.Add(tapGesture);
            root.Children.Add(card);
            return root;
        }
    }
}
