/*
 * Builds, in code, the visual tree for one list item: a padded grid holding a three-column card,
 * with text bound to the item's Name, ExpireString and ExpiryDate, and a shared-state icon bound
 * to IsShared. CreateSharedWithOthersItem gives the nested builder the page as root before calling
 * LoadDataTemplate, because the two tap handlers and every resource lookup go through that page.
 * FindResource searches the page's resources first and then the application's, so the page can
 * override app-wide keys.
 */
using Xamarin.Forms;
using UXDivers.Grial;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.CircleOfCare
{
    public partial class HealthRecordSharingView : Jalvoria.Core.BaseContentPage
    {
        private object CreateSharedWithOthersItem()
        {
            // The root assignment in the initializer runs before LoadDataTemplate, which reads
            // root at once when wiring handlers; calling it with root unset would throw a
            // NullReferenceException there.
            return new SharedWithOthersItemTemplate { root = this }.LoadDataTemplate();
        }

        private sealed partial class SharedWithOthersItemTemplate
        {
            internal HealthRecordSharingView root;

            /// <summary>
            /// Each call builds a new, separate set of controls. The bindings name only property
            /// paths, so they resolve against whatever BindingContext the item receives later.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var container = new Grid();
                container.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(15, 0, 15, 15));
                // The fixed 100 height, minus the 15 bottom padding, leaves about 85 for the card,
                // which holds up to three stacked labels.
                container.SetValue(VisualElement.HeightRequestProperty, 100d);

                var card = new CardView();
                card.SetValue(CardView.PaddingProperty, new Thickness(15));
                card.SetValue(CardView.ColumnSpacingProperty, 20d);
                card.SetValue(CardView.CornerRadiusProperty, 12d);
                card.SetValue(CardView.RowSpacingProperty, 5d);
                card.SetValue(CardView.ShadowSizeProperty, 10f);
                // The star column takes whatever width the two auto columns leave, so long names
                // and dates are cut off by tail truncation instead of pushing the buttons out of
                // view.
                card.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                card.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                card.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // Recipient details
                var details = new StackLayout { VerticalOptions = LayoutOptions.Center };
                Grid.SetRow(details, 0);
                Grid.SetColumn(details, 0);

                var nameLabel = new Label
                {
                    FontFamily = (string)FindResource("AppSemiboldFontFamily"),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                details.Children.Add(nameLabel);

                var expireLabel = new Label { FontSize = 14 };
                // Visibility and text both come from ExpireString. The converter decides from that
                // same value whether the label shows at all, so the stack can collapse to fewer
                // rows.
                expireLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExpireString", converter: (IValueConverter)FindResource("TextToBoolConverter")));
                expireLabel.LineBreakMode = LineBreakMode.TailTruncation;
                expireLabel.SetBinding(Label.TextProperty, "ExpireString");
                expireLabel.VerticalTextAlignment = TextAlignment.Center;
                details.Children.Add(expireLabel);

                var expiryDateLabel = new Label { FontSize = 14 };
                expiryDateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExpiryDate", converter: (IValueConverter)FindResource("TextToBoolConverter")));
                expiryDateLabel.LineBreakMode = LineBreakMode.TailTruncation;
                expiryDateLabel.SetBinding(Label.TextProperty, "ExpiryDate");
                expiryDateLabel.VerticalTextAlignment = TextAlignment.Center;
                details.Children.Add(expiryDateLabel);

                card.Children.Add(details);

                // Shared state / edit button
                var editGrid = new Grid();
                Grid.SetRow(editGrid, 0);
                Grid.SetColumn(editGrid, 1);
                var editTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The recognizer sits on the whole editGrid, so a tap on any of its three stacked
                // labels reaches the page's handler.
                editTap.Tapped += root.EditSharedWithOthersViewButton_Tapped;
                editGrid.GestureRecognizers.Add(editTap);

                var notSharedIcon = new Label { FontSize = 44, HorizontalOptions = LayoutOptions.End };
                // This label uses the inverse converter, and sharedIcon below binds IsShared
                // directly. The two draw the same glyph and differ only in their colour resource,
                // so IsShared decides which colour shows.
                notSharedIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShared", converter: (IValueConverter)FindResource("InverseBoolConverter")));
                // SetDynamicResource keeps the style tied to the key, so a later change to
                // FontIconFill or a colour key restyles items that already exist.
                notSharedIcon.SetDynamicResource(VisualElement.StyleProperty, "FontIconFill");
                notSharedIcon.Text = "\uE9EA";
                notSharedIcon.SetDynamicResource(Label.TextColorProperty, "BlackColor");
                notSharedIcon.VerticalOptions = LayoutOptions.Center;
                editGrid.Children.Add(notSharedIcon);

                var sharedIcon = new Label { FontSize = 44, HorizontalOptions = LayoutOptions.End };
                sharedIcon.SetBinding(VisualElement.IsVisibleProperty, "IsShared");
                sharedIcon.SetDynamicResource(VisualElement.StyleProperty, "FontIconFill");
                sharedIcon.Text = "\uE9EA";
                sharedIcon.SetDynamicResource(Label.TextColorProperty, "OkColor");
                sharedIcon.VerticalOptions = LayoutOptions.Center;
                editGrid.Children.Add(sharedIcon);

                // With no row or column set, all of editGrid's children share one cell. Added
                // last, this smaller glyph renders above the two 44-size labels.
                var editIcon = new Label { FontSize = 20, HorizontalOptions = LayoutOptions.Center };
                editIcon.SetDynamicResource(VisualElement.StyleProperty, "FontIcon");
                editIcon.Text = "\uE9F2";
                editIcon.SetDynamicResource(Label.TextColorProperty, "InverseTextColor");
                editIcon.VerticalOptions = LayoutOptions.Center;
                editGrid.Children.Add(editIcon);

                card.Children.Add(editGrid);

                // More options button
                var moreGrid = new Grid();
                Grid.SetRow(moreGrid, 0);
                Grid.SetColumn(moreGrid, 2);
                var moreTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                moreTap.Tapped += root.MoreSharedWithOthersViewButton_Tapped;
                moreGrid.GestureRecognizers.Add(moreTap);

                var moreIcon = new Label { FontSize = 20, HorizontalOptions = LayoutOptions.Center };
                moreIcon.SetDynamicResource(VisualElement.StyleProperty, "FontIcon");
                moreIcon.Text = "\uE9BE";
                moreIcon.SetDynamicResource(Label.TextColorProperty, "BlackColor");
                moreIcon.VerticalOptions = LayoutOptions.Center;
                moreGrid.Children.Add(moreIcon);

                var moreBackground = new Label { FontSize = 40, HorizontalOptions = LayoutOptions.End };
                moreBackground.SetDynamicResource(VisualElement.StyleProperty, "FontIcon");
                moreBackground.Text = "\uE9EA";
                moreBackground.SetDynamicResource(Label.TextColorProperty, "BlackColor");
                moreBackground.VerticalOptions = LayoutOptions.Center;
                moreGrid.Children.Add(moreBackground);

                card.Children.Add(moreGrid);

                container.Children.Add(card);
                return container;
            }

            private object FindResource(string key)
            {
                // The page dictionary is checked for null before lookup. A key found there wins
                // over the application entry with the same name.
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                // The application dictionary's indexer is used without TryGetValue, so a key
                // missing from both dictionaries throws here while the item is being built.
                return Application.Current.Resources[key];
            }
        }
    }
}
