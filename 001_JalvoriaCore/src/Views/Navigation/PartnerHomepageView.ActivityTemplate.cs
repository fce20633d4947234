/*
 * Builds in code the view for one activity tile: a grid 110 units high with two rows. The first
 * row layers a centered icon glyph over a rounded accent-colored box, and the second row holds a
 * one-line name. The icon and name texts bind to Icon and Name on the grid's binding context.
 * Fixed resources come from FindResource, which checks the captured parent elements before the
 * application.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoria.Core;

namespace Jalvoria.Core.Views.Navigation {
    public partial class PartnerHomepageView : global::Jalvoria.Core.BaseContentPage {

        private sealed partial class ActivityTemplateLoader {

            /// <summary>
            /// FindResource scans these in array order, and the first element whose resources hold
            /// the key wins. When this is null, only application resources are searched.
            /// </summary>
            internal object[] parentValues;

            internal PartnerHomepageView root;

            internal object LoadDataTemplate() {
                var grid = new Grid {
                    HeightRequest = 110d,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The Star row takes whatever height is left after the Auto row has sized itself
                // to the name label.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // If AccentColor is found nowhere, FindResource returns null and unboxing it to
                // Color throws.
                var background = new BoxView {
                    BackgroundColor = (Color)FindResource("AccentColor"),
                    CornerRadius = new CornerRadius(12),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(background, 0);
                grid.Children.Add(background);

                var icon = new Label {
                    FontSize = 40,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)FindResource("JalvoriaFontIcon"),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The icon shares row 0 with the background and is added after it, so it draws on
                // top.
                Grid.SetRow(icon, 0);
                icon.SetBinding(Label.TextProperty, "Icon");
                // Dynamic resources follow later changes to the resource, while FindResource
                // values are read once at build time.
                icon.SetDynamicResource(Label.TextColorProperty, "InverseTextColor");
                grid.Children.Add(icon);

                var name = new Label {
                    Margin = new Thickness(7, 0, 0, 10),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Center,
                    MaxLines = 1,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetRow(name, 1);
                name.SetDynamicResource(VisualElement.StyleProperty, "LabelBoldStyle");
                name.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(name);

                return grid;
            }

            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }
        }
    }
}
