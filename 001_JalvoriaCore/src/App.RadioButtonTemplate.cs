/*
 * Builds, in code, a control template root for a radio button: a two-column Grid with an
 * "Unchecked" and a "Checked" grid stacked in the first column and a ContentPresenter in the
 * second. Colours, icon size and icon colour come through TemplateBinding, so the control the
 * template is applied to must expose properties with exactly those names. Both state grids are
 * registered by name in a NameScope on the root, so they can be looked up by name from the
 * template.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Jalvoria.Core
{
    public partial class App : Application
    {

        #region Startup


        /// <summary>
        /// Resolves through DependencyService on every read, and nothing is cached here.
        /// </summary>
        public INavigationService NavigationService { get { return DependencyService.Get<INavigationService>(); } }

        /// <summary>
        /// App theme colour for the status bar - when true status bar has a white background, when false black background
        /// </summary>
        public static bool PrimaryColourIsDark { get; set; } = false;


        #endregion

        #region Radio button template

        private static Grid CreateRadioButtonTemplate()
        {
            var root = new Grid();
            // Setting the scope on the root ties the later RegisterName calls to this visual tree,
            // so "Unchecked" and "Checked" can be found from the template root.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(root, nameScope);
            // Column 0 sizes to the 26-unit indicator and column 1 to the presented content.
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // A CornerRadius of 13 on a 26 by 26 frame is half the width, so the frame draws as a
            // circle.
            var uncheckedFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 13f,
                HasShadow = false,
                HeightRequest = 26,
                WidthRequest = 26,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // TemplateBinding resolves against the templated control, so a misspelt property name
            // leaves the value unbound.
            uncheckedFrame.SetBinding(VisualElement.BackgroundColorProperty, new TemplateBinding("UncheckedBackgroundColor"));
            uncheckedFrame.SetBinding(Frame.OutlineColorProperty, new TemplateBinding("UncheckedBorderColor"));

            var uncheckedGrid = new Grid { StyleId = "Unchecked" };
            nameScope.RegisterName("Unchecked", uncheckedGrid);
            Grid.SetColumn(uncheckedGrid, 0);
            uncheckedGrid.Children.Add(uncheckedFrame);
            root.Children.Add(uncheckedGrid);

            // A 20 by 20 frame with radius 10 is a circle, and a margin of 3 on each side gives 3
            // + 20 + 3 = 26, centring this dot inside the 26-unit outer ring.
            var checkedInnerFrame = new Frame
            {
                Margin = new Thickness(3),
                CornerRadius = 10f,
                HasShadow = false,
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                OutlineColor = Color.Transparent
            };
            checkedInnerFrame.SetBinding(VisualElement.BackgroundColorProperty, new TemplateBinding("CheckedBackgroundColor"));

            // The transparent background means this frame draws only the CheckedBorderColor
            // outline around the inner dot.
            var checkedOuterFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                CornerRadius = 13f,
                HasShadow = false,
                HeightRequest = 26,
                WidthRequest = 26,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = checkedInnerFrame
            };
            checkedOuterFrame.SetBinding(Frame.OutlineColorProperty, new TemplateBinding("CheckedBorderColor"));

            var checkedIcon = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = "\uE93A"
            };
            checkedIcon.SetBinding(Label.FontSizeProperty, new TemplateBinding("IconFontSize"));
            // A dynamic resource is used so the icon style follows runtime changes to the
            // FontIconFill resource.
            checkedIcon.SetDynamicResource(VisualElement.StyleProperty, "FontIconFill");
            checkedIcon.SetBinding(Label.TextColorProperty, new TemplateBinding("IconColor"));

            // Both state grids share column 0, so they occupy one cell, and the later-added
            // checked grid draws over the unchecked one.
            var checkedGrid = new Grid { StyleId = "Checked" };
            nameScope.RegisterName("Checked", checkedGrid);
            Grid.SetColumn(checkedGrid, 0);
            checkedGrid.Children.Add(checkedOuterFrame);
            checkedGrid.Children.Add(checkedIcon);
            root.Children.Add(checkedGrid);

            // Shows the templated control's own content to the right of the indicator.
            var presenter = new ContentPresenter { VerticalOptions = LayoutOptions.Center };
            Grid.SetColumn(presenter, 1);
            root.Children.Add(presenter);

            return root;
        }

        #endregion

    }
}
