/*
 * Builds the health record filters page in code rather than XAML. InitializeComponent first loads
 * a resource dictionary, a switch style and three converters into the page resources, then binds
 * the title and the form template's commands and state to the auto-wired view model. It then
 * stacks a navigation bar, a subtitle and three cards in a scrollable two-row grid. Each card
 * comes from its own factory method, and those factories look up styles by key through
 * FindStaticResource, which throws when a key is absent, so the resources must be in place before
 * the cards are built. Two cards keep their collapse button and content stack in fields so that
 * the Clicked handlers subscribed here can reach them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Jalvoria.Core.Converters;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Views.Templates;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    public partial class HealthRecordFiltersView : BaseContentPage
    {
        /// <summary>
        /// Used as the Text of every button that CreateCollapseButton makes.
        /// </summary>
        private const string CollapseIcon = "\uEA08";

        /// <summary>
        /// Form template that wraps the whole page. Its cancel and save commands and its busy and
        /// success flags are bound by name to the view model's properties.
        /// </summary>
        private AppFormTemplate PageTemplate;
        /// <summary>
        /// Profile card returned by CreateProfileCard, kept so the page can reach it after
        /// construction.
        /// </summary>
        private CardView ProfileOuterBlockStackLayout;
        /// <summary>
        /// Holds the grid of profile filter switches, so the profile collapse handler can reach the
        /// block it shows or hides.
        /// </summary>
        private StackLayout ProfileContentBlockStackLayout;
        /// <summary>
        /// Content stack of the plan of care card. Nothing is added to it here.
        /// </summary>
        private StackLayout UpCommingAppointmentsContentBlockStackLayout;
        /// <summary>
        /// Set in CreateProfileCard, which also subscribes its Clicked handler.
        /// </summary>
        private Button ProfileFilterCollapseButton;
        /// <summary>
        /// Set in CreatePlanOfCareCard, which also subscribes its Clicked handler.
        /// </summary>
        private Button UpcomingAppointmentsFilterCollapseButton;

        /// <summary>
        /// Builds the page. The resources are added before the three card factories run, because
        /// CreateProfileCard fetches PseudoTableSectionSwitchStyle by key. Row 0 of the layout grid
        /// is 30 units high and holds both the navigation bar and the subtitle stack in the same
        /// cell. Row 1 takes the remaining height for the cards.
        /// </summary>
        private void InitializeComponent()
        {
            var filterResources = new ResourceDictionary();
            filterResources.SetAndLoadSource(
                new Uri("/src/SegmentedTabResources.xaml;assembly=Jalvoria.Core", UriKind.RelativeOrAbsolute),
                "src/SegmentedTabResources.xaml",
                typeof(HealthRecordFiltersView).GetTypeInfo().Assembly,
                null);

            var switchStyle = new Style(typeof(Switch));
            switchStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });
            switchStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            filterResources.Add("PseudoTableSectionSwitchStyle", switchStyle);

            SetBinding(TitleProperty, Translate("HealthRecordFiltersViewTitle"));
            SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Top | IOSSafeArea.Bottom);
            SetValue(UXDivers.Grial.Effects.IOSSafeAreaBottomSizeProperty, (double?)1d);
            SetValue(UXDivers.Grial.Effects.IOSSafeAreaTopSizeProperty, (double?)10d);
            SetValue(ViewModelLocator.AutoWireViewModelProperty, true);
            SetDynamicResource(BackgroundColorProperty, "BasePageColor");

            Resources.Add(filterResources);
            Resources.Add("ItemTappedConverter", new ItemTappedEventArgsConverter());
            Resources.Add("SelectedItemConverter", new SelectedItemEventArgsToSelectedItemConverter());
            Resources.Add("InverseBoolConverter", new InverseBoolConverter());

            PageTemplate = new AppFormTemplate();
            PageTemplate.SetBinding(AppFormTemplate.CancelCommandProperty, "CancelCommand");
            PageTemplate.SetBinding(AppFormTemplate.IsBusyProperty, "IsBusy");
            PageTemplate.SetBinding(AppFormTemplate.IsSuccessProperty, "IsSuccess");
            PageTemplate.SetBinding(AppFormTemplate.SaveCommandProperty, "SaveCommand");
            PageTemplate.SetValue(AppFormTemplate.ShowDeleteProperty, false);

            var layoutGrid = new Grid();
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            layoutGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var navigationBar = new GrialNavigationBar();
            navigationBar.SetValue(GrialNavigationBar.UseNavigationPageBarBackgroundColorProperty, true);
            navigationBar.SetValue(GrialNavigationBar.UseNavigationPageBarBackgroundGradientProperty, true);
            layoutGrid.Children.Add(navigationBar, 0, 0);

            var subTitleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White
            };
            subTitleLabel.SetBinding(Label.TextProperty, Translate("HealthRecordFiltersViewSubTitle"));

            var headerLayout = new StackLayout
            {
                Padding = new Thickness(18, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            headerLayout.Children.Add(subTitleLabel);
            layoutGrid.Children.Add(headerLayout, 0, 0);

            var contentLayout = new StackLayout
            {
                Margin = new Thickness(20),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 2,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            contentLayout.Children.Add(CreateDateRangeCard());
            contentLayout.Children.Add(CreateProfileCard());
            contentLayout.Children.Add(CreatePlanOfCareCard());
            layoutGrid.Children.Add(contentLayout, 0, 1);

            PageTemplate.Body = new ScrollView { Content = layoutGrid };
            Content = PageTemplate;
        }

        /// <summary>
        /// Builds the date range card: a title row over a two-by-two grid with the labels in row 0
        /// and the pickers in row 1. Neither picker is bound here, so the dates it shows are not
        /// passed to the view model by this method.
        /// </summary>
        private CardView CreateDateRangeCard()
        {
            var titleLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 20),
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelBoldStyle");
            // The title is uppercased by ToUpperConverter. If that key is in neither the page nor
            // the application resources, the lookup throws and the page is not built.
            titleLabel.SetBinding(Label.TextProperty, Translate("StringDateRange", (IValueConverter)FindStaticResource("ToUpperConverter")));

            var collapseButton = CreateCollapseButton();
            // Hidden and given no Clicked handler, so this card cannot be collapsed. The button
            // still takes up the title grid's second column.
            collapseButton.IsVisible = false;

            var titleGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // Two equal star columns split the title row in half: the label on the left, the
            // button on the right.
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.Children.Add(titleLabel, 0, 0);
            titleGrid.Children.Add(collapseButton, 1, 0);

            var fromLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            fromLabel.SetBinding(Label.TextProperty, Translate("StringFromDate"));

            // The format shows two-digit month, then two-digit day, then four-digit year,
            // separated by hyphens. The "to" picker sets no Format and so uses the platform
            // default.
            var fromDatePicker = new DatePicker
            {
                BackgroundColor = Color.Transparent,
                Format = "MM-dd-yyyy",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            var toLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            toLabel.SetBinding(Label.TextProperty, Translate("StringToDate"));

            var toDatePicker = new DatePicker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var dateGrid = new Grid
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            dateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            dateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // Children.Add(view, left, top) takes the column first and the row second, so each
            // label sits directly above its picker.
            dateGrid.Children.Add(fromLabel, 0, 0);
            dateGrid.Children.Add(fromDatePicker, 0, 1);
            dateGrid.Children.Add(toLabel, 1, 0);
            dateGrid.Children.Add(toDatePicker, 1, 1);

            var cardLayout = new StackLayout
            {
                Padding = new Thickness(20),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            cardLayout.Children.Add(titleGrid);
            cardLayout.Children.Add(dateGrid);

            var card = new CardView
            {
                Margin = new Thickness(0, 0, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // Same 10-unit corner radius as the other two cards.
            card.SetValue(CardView.CornerRadiusProperty, 10d);
            card.Children.Add(cardLayout);
            return card;
        }

        /// <summary>
        /// Builds the profile card. It stores the card, its content stack and its collapse button
        /// in fields and subscribes the button's Clicked handler.
        /// </summary>
        private CardView CreateProfileCard()
        {
            var titleLabel = new Label { VerticalOptions = LayoutOptions.Center };
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelBoldStyle");
            titleLabel.SetBinding(Label.TextProperty, Translate("StringYourBasicInfo", (IValueConverter)FindStaticResource("ToUpperConverter")));

            ProfileFilterCollapseButton = CreateCollapseButton();
            ProfileFilterCollapseButton.Clicked += ProfileFilterCollapseButton_Clicked;

            var titleGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.Children.Add(titleLabel, 0, 0);
            titleGrid.Children.Add(ProfileFilterCollapseButton, 1, 0);

            var titleLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            titleLayout.Children.Add(titleGrid);

            var optionsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 20,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // Four auto columns hold two options per row. Each option takes a switch column and
            // the label column to its right.
            for (var column = 0; column < 4; column++)
            {
                optionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }
            // Seven rows: one for "Show all", five rows of paired options and one for "Donor
            // status".
            for (var row = 0; row < 7; row++)
            {
                optionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            // With columnSpan 2 at column 0, AddFilterOption places the switch across columns 0
            // and 1 and the label across columns 1 and 2, so nothing else sits in that row.
            var showAllSwitch = AddFilterOption(optionsGrid, 0, 0, "Show all", 2);
            // Only this switch gets the style, which is looked up in the resources that
            // InitializeComponent added.
            showAllSwitch.Style = (Style)FindStaticResource("PseudoTableSectionSwitchStyle");
            // With the default span, column 0 puts the switch in column 0 and the label in column
            // 1. Column 2 puts the switch in column 2 and the label in column 3.
            AddFilterOption(optionsGrid, 1, 0, "Medical no.");
            AddFilterOption(optionsGrid, 1, 2, "Name");
            AddFilterOption(optionsGrid, 2, 0, "Age/date of birth");
            AddFilterOption(optionsGrid, 2, 2, "Country of birth");
            AddFilterOption(optionsGrid, 3, 0, "Ethnicity");
            AddFilterOption(optionsGrid, 3, 2, "Email address");
            AddFilterOption(optionsGrid, 4, 0, "Contact Tel No.");
            AddFilterOption(optionsGrid, 4, 2, "Weight");
            AddFilterOption(optionsGrid, 5, 0, "Height");
            AddFilterOption(optionsGrid, 5, 2, "Blood Type");
            AddFilterOption(optionsGrid, 6, 0, "Donor status", 2);

            // The 20-unit top margin separates the options from the title row.
            ProfileContentBlockStackLayout = new StackLayout
            {
                Margin = new Thickness(0, 20, 0, 0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            ProfileContentBlockStackLayout.Children.Add(optionsGrid);

            // CardView is used as a grid here. It defines two auto rows, with the title in row 0
            // and the options in row 1.
            ProfileOuterBlockStackLayout = new CardView
            {
                Margin = new Thickness(0, 0, 0, 10),
                Padding = new Thickness(20),
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            ProfileOuterBlockStackLayout.SetValue(CardView.CornerRadiusProperty, 10d);
            ProfileOuterBlockStackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ProfileOuterBlockStackLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The row is set as an attached property before Children.Add(view) is called. That
            // overload takes no coordinates, so the view keeps the row it was given here.
            Grid.SetRow(titleLayout, 0);
            ProfileOuterBlockStackLayout.Children.Add(titleLayout);
            Grid.SetRow(ProfileContentBlockStackLayout, 1);
            ProfileOuterBlockStackLayout.Children.Add(ProfileContentBlockStackLayout);
            return ProfileOuterBlockStackLayout;
        }

        /// <summary>
        /// Builds the plan of care card and stores its collapse button and its empty content stack
        /// in fields for the button's Clicked handler.
        /// </summary>
        private CardView CreatePlanOfCareCard()
        {
            var titleLabel = new Label { VerticalOptions = LayoutOptions.Center };
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelBoldStyle");
            titleLabel.SetBinding(Label.TextProperty, Translate("StringPlanOfCare", (IValueConverter)FindStaticResource("ToUpperConverter")));

            UpcomingAppointmentsFilterCollapseButton = CreateCollapseButton();
            UpcomingAppointmentsFilterCollapseButton.Clicked += UpcomingAppointmentsFilterCollapseButton_Clicked;

            var titleGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // A 3:1 star split gives the label three quarters of the width. For example, 400 units
            // becomes 300 for the label and 100 for the button.
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.Children.Add(titleLabel, 0, 0);
            titleGrid.Children.Add(UpcomingAppointmentsFilterCollapseButton, 1, 0);

            var titleLayout = new StackLayout
            {
                Padding = new Thickness(20),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            titleLayout.Children.Add(titleGrid);

            UpCommingAppointmentsContentBlockStackLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0
            };

            var card = new CardView
            {
                Margin = new Thickness(0, 0, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            card.SetValue(CardView.CornerRadiusProperty, 10d);
            card.Children.Add(titleLayout);
            card.Children.Add(UpCommingAppointmentsContentBlockStackLayout);
            return card;
        }

        /// <summary>
        /// Every card factory gets its collapse button from here. The style lookup throws
        /// KeyNotFoundException if CircleUpDownButtonFlatStyle is not found.
        /// </summary>
        private Button CreateCollapseButton()
        {
            var button = new Button
            {
                HorizontalOptions = LayoutOptions.End,
                Style = (Style)FindStaticResource("CircleUpDownButtonFlatStyle"),
                Text = CollapseIcon,
                VerticalOptions = LayoutOptions.End
            };
            // Places the button in column 1 by default. The callers' Children.Add calls with
            // explicit coordinates also set column 1.
            Grid.SetColumn(button, 1);
            return button;
        }

        /// <summary>
        /// Adds a switch and its label to one row and returns the switch so the caller can style
        /// it. The right and bottom bounds passed to Children.Add are exclusive.
        /// </summary>
        private static Switch AddFilterOption(Grid grid, int row, int column, string text, int columnSpan = 1)
        {
            var optionSwitch = new Switch
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // Example: column 2 with span 1 gives left 2 and right 3, so the switch fills column 2
            // only.
            grid.Children.Add(optionSwitch, column, column + columnSpan, row, row + 1);

            var optionLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = text,
                VerticalOptions = LayoutOptions.Center
            };
            // The label starts one column after the switch's first column. In the same example it
            // gets left 3 and right 4, which is column 3.
            grid.Children.Add(optionLabel, column + 1, column + 1 + columnSpan, row, row + 1);
            return optionSwitch;
        }

        /// <summary>
        /// Turns a translation key into a binding by creating TranslateExtension directly and
        /// calling ProvideValue with no service provider. The optional converter, such as
        /// ToUpperConverter, is applied to the translated text.
        /// </summary>
        private static BindingBase Translate(string key, IValueConverter converter = null)
        {
            var extension = new TranslateExtension { Key = key, Converter = converter };
            return ((IMarkupExtension<Binding>)extension).ProvideValue(null);
        }

        /// <summary>
        /// Looks in the page's resources first and then in the application's. If the key is in
        /// neither, or there is no current application, it throws instead of returning null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
