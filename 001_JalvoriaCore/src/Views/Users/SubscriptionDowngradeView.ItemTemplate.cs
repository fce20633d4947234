/*
 * Builds the row view for the page's item template in code. Each row is a two-column grid: the
 * left column shows the item's Title, and the right column holds a switch bound to the item's
 * Enabled and Id. The page's own BindingContext.UnselectAll flag decides whether a row shows the
 * switch with a plain title or only a struck-through title. Styles and converters come from
 * FindStaticResource, which checks the page's resources before the application's.
 */
using Jalvoria.Core.Controls;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    public partial class SubscriptionDowngradeView : BaseContentPage
    {
        private object LoadDataTemplate()
        {
            // Horizontal padding grows with screen size: 20 on a phone in portrait, 30 on a phone
            // in landscape, and 40 on tablets. Vertical padding stays 0.
            var padding = new OnOrientationThickness {
                Portrait = new Thickness (20, 0),
                LandscapePhone = new Thickness (30, 0),
                PortraitTablet = new Thickness (40, 0),
                LandscapeTablet = new Thickness (40, 0)
            };

            var tapGestureRecognizer = new TapGestureRecognizer {
                NumberOfTapsRequired = 1
            };
            // The recognizer is added to the grid below, so a tap anywhere on the row raises the
            // page's tap handler.
            tapGestureRecognizer.Tapped += OnTapGestureRecognizerTapped;

            var trackerViewSwitch = new ExtendedListSwitch {
                StyleId = "TrackerViewSwitch",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn (trackerViewSwitch, 1);
            trackerViewSwitch.SetBinding (Switch.IsToggledProperty, new Binding ("Enabled"));
            // With source set to the page, this path reads the page's view model, not the row
            // item. The inverse converter hides the switch while UnselectAll is true.
            trackerViewSwitch.SetBinding (VisualElement.IsVisibleProperty, new Binding ("BindingContext.UnselectAll", converter: (IValueConverter) FindStaticResource ("InverseBoolConverter"), source: this));
            trackerViewSwitch.Toggled += View_Toggled;
            trackerViewSwitch.SetBinding (ExtendedListSwitch.ValueProperty, new Binding ("Id"));

            var selectedLabel = new Label
            {
                StyleId = "SelectedLabel",
                Style = (Style) FindStaticResource ("LabelBoldStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn (selectedLabel, 0);
            selectedLabel.SetBinding (VisualElement.IsVisibleProperty, new Binding ("BindingContext.UnselectAll", converter: (IValueConverter) FindStaticResource ("InverseBoolConverter"), source: this));
            selectedLabel.SetBinding (Label.TextProperty, new Binding ("Title"));
            selectedLabel.SetDynamicResource (Label.TextColorProperty, "DarkGreyColor");

            // Both labels sit in column 0 and show the same Title. Since one binds UnselectAll
            // through the inverse converter and the other binds it directly, only one is visible:
            // the plain label when the flag is false, the struck-through label when it is true.
            var selectedLabel1 = new Label
            {
                StyleId = "SelectedLabel1",
                Style = (Style) FindStaticResource ("LabelBoldStyle"),
                TextDecorations = TextDecorations.Strikethrough,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn (selectedLabel1, 0);
            selectedLabel1.SetBinding (VisualElement.IsVisibleProperty, new Binding ("BindingContext.UnselectAll", source: this));
            selectedLabel1.SetBinding (Label.TextProperty, new Binding ("Title"));
            selectedLabel1.SetDynamicResource (Label.TextColorProperty, "DarkGreyColor");

            var grid = new Grid {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength (60) }
                },
                GestureRecognizers = {
                    tapGestureRecognizer
                }
            };
            // The orientation-dependent thickness is turned into a Binding and bound to Padding,
            // not assigned as a fixed value.
            grid.SetBinding (Xamarin.Forms.Layout.PaddingProperty, ((IMarkupExtension<Binding>) padding).ProvideValue (null));

            grid.Children.Add (trackerViewSwitch);
            grid.Children.Add (selectedLabel);
            grid.Children.Add (selectedLabel1);

            return grid;
        }

        private object FindStaticResource (string key)
        {
            // Page-level resources win. A key not found there is looked up in the application-wide
            // dictionary.
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }

}
