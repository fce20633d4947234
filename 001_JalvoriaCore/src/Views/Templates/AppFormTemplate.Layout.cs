/*
 * Builds the form template's view tree in code as a single full-height grid. Later children draw
 * over earlier ones: a gradient background, a hidden one-unit web view, the body host, busy and
 * success overlays, and two 70-high bottom bars. Every dynamic element binds to the template's own
 * properties, so flags like IsBusy or ShowButtons show or hide the overlays and buttons.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CardView = UXDivers.Grial.CardView;
using CustomActivityIndicator = Jalvoria.Core.Controls.CustomActivityIndicator;
using GrialEffects = UXDivers.Grial.Effects;
using IOSSafeArea = UXDivers.Grial.IOSSafeArea;
using OnOrientationDouble = UXDivers.Grial.OnOrientationDouble;
using TranslateExtension = UXDivers.Grial.TranslateExtension;

namespace Jalvoria.Core.Views.Templates
{
    public partial class AppFormTemplate : ContentView
    {
        private AppFormTemplate Root;
        private Grid MainGrid;
        private CustomWebView CustomWebView;
        private ContentView BodyContent;
        private CustomActivityIndicator customActivityIndicator;
        private CardView cvShadow;
        private Button DeleteButton;
        private Button CancelButton;
        private Button SaveDraftButton;
        private Button PreviousButton;
        private Button NextButton;
        private Button SaveButton;
        private Button ReceivedButton;
        private Button SentButton;
        private Button NewMessageButton;

        private void InitializeComponent()
        {
            Root = this;
            Root.SetValue(GrialEffects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Left | IOSSafeArea.Top | IOSSafeArea.Right);
            Root.SetValue(GrialEffects.IOSSafeAreaTopSizeProperty, (double?)30d);

            MainGrid = new Grid
            {
                BackgroundColor = GetResource<Color>("BasePageColor2"),
                ColumnSpacing = 0,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            MainGrid.SetValue(GrialEffects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Bottom);
            MainGrid.SetValue(GrialEffects.IOSSafeAreaBottomSizeProperty, (double?)20d);

            var background = new BoxView();
            background.SetDynamicResource(GrialEffects.BackgroundGradientProperty, "PageBackgroundGradient");
            MainGrid.Children.Add(background);

            var webViewHost = new Grid { IsVisible = false };
            CustomWebView = new CustomWebView
            {
                HeightRequest = 1,
                WidthRequest = 1,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(CustomWebView, 0);
            webViewHost.Children.Add(CustomWebView);
            MainGrid.Children.Add(webViewHost);

            var bodyLayout = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            BodyContent = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            bodyLayout.Children.Add(BodyContent);
            MainGrid.Children.Add(bodyLayout);

            customActivityIndicator = new CustomActivityIndicator
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            customActivityIndicator.SetBinding(VisualElement.IsVisibleProperty, BindToRoot("IsBusy"));
            customActivityIndicator.SetBinding(CustomActivityIndicator.ShowProperty, BindToRoot("IsBusy"));
            MainGrid.Children.Add(customActivityIndicator);

            var successBox = new SuccessBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            successBox.SetBinding(VisualElement.IsVisibleProperty, BindToRoot("IsSuccess"));
            successBox.SetBinding(SuccessBox.ShowProperty, BindToRoot("IsSuccess"));
            MainGrid.Children.Add(successBox);

            var shadowGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 70),
                BackgroundColor = Color.White,
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.End
            };
            shadowGrid.SetBinding(VisualElement.IsVisibleProperty, BindToRoot("ShowButtons"));
            cvShadow = new CardView();
            cvShadow.SetValue(CardView.PaddingProperty, new Thickness(2));
            cvShadow.SetValue(CardView.CornerRadiusProperty, 0d);
            cvShadow.SetValue(CardView.ShadowOpacityProperty, 1f);
            if (Device.RuntimePlatform == Device.Android)
            {
                cvShadow.ShadowSize = 15f;
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                cvShadow.ShadowSize = 3f;
            }
            cvShadow.Children.Add(new Label { Text = "Jalvoria", TextColor = Color.White });
            shadowGrid.Children.Add(cvShadow);
            MainGrid.Children.Add(shadowGrid);

            var buttonsGrid = new Grid
            {
                HeightRequest = 70,
                VerticalOptions = LayoutOptions.End
            };
            buttonsGrid.SetBinding(VisualElement.IsVisibleProperty, BindToRoot("ShowButtons"));
            buttonsGrid.Children.Add(new BoxView { BackgroundColor = Color.White });

            var buttonsContainer = new StackLayout
            {
                Margin = new Thickness(10, 0),
                Spacing = 0
            };
            var buttonsRow = new StackLayout
            {
                Padding = new Thickness(10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 15,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            DeleteButton = new Button
            {
                Style = GetResource<Style>("IconButtonStyle"),
                Text = "\uEA15"
            };
            DeleteButton.SetBinding(Button.CommandProperty, BindToRoot("DeleteCommand"));
            DeleteButton.SetBinding(VisualElement.IsVisibleProperty, BindToRoot("ShowDelete"));
            buttonsRow.Children.Add(DeleteButton);

            CancelButton = new Button
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = GetResource<Style>("OutlineButtonStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            CancelButton.SetBinding(Button.CommandProperty, BindToRoot("CancelCommand"));
            CancelButton.SetBinding(VisualElement.IsVisibleProperty, BindToRoot("ShowCancel"));
            CancelButton.SetBinding(Button.TextProperty, Translate("ButtonCancel"));
            buttonsRow.Children.Add(CancelButton);

            SaveDraftButton = new Button
            {
                Margin = new Thickness(0, 0, 20, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = GetResource<Style>("DarkButtonStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            SaveDraftButton.SetBinding(Button.CommandProperty, BindToRoot("SaveDraftCommand"));
            SaveDraftButton.SetBinding(VisualElement.IsVisibleProperty, BindToRoot("ShowSaveDraft"));
            SaveDraftButton.SetBinding(Button.TextProperty, BindToRoot("SaveDraftButtonText"));
            buttonsRow.Children.Add(SaveDraftButton);

            PreviousButton = new Button
            {
                FontFamily = GetResource<string>("IconsFontFamily"),
                HorizontalOptions = LayoutOptions.Start,
                Style = GetResource<Style>("DisabledButtonStyle"),
                Text = "\uE911",
                VerticalOptions = LayoutOptions.Center
            };
            PreviousButton.SetBinding(Button.CommandProperty, BindToRoot("PreviousStepCommand"));
            PreviousButton.SetBinding(VisualElement.IsVisibleProperty, BindToRoot("ShowStepsButton"));
            PreviousButton.SetBinding(VisualElement.WidthRequestProperty, StepButtonWidth());
            buttonsRow.Children.Add(PreviousButton);

            NextButton = new Button
            {
                FontFamily = GetResource<string>("IconsFontFamily"),
                HorizontalOptions = LayoutOptions.Start,
                Style = GetResource<Style>("PrimaryActionButtonStyle"),
                Text = "\uE912",
                VerticalOptions = LayoutOptions.Center
            };
            NextButton.SetBinding(Button.CommandProperty, BindToRoot("NextStepCommand"));
            NextButton.SetBinding(VisualElement.IsVisibleProperty, BindToRoot("ShowStepsButton"));
            NextButton.SetBinding(VisualElement.WidthRequestProperty, StepButtonWidth());
            buttonsRow.Children.Add(NextButton);

            SaveButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = GetResource<Style>("PrimaryActionButtonStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            SaveButton.SetBinding(Button.CommandProperty, BindToRoot("SaveCommand"));
            SaveButton.SetBinding(VisualElement.IsVisibleProperty, BindToRoot("ShowSave"));
            SaveButton.SetBinding(Button.TextProperty, BindToRoot("SaveButtonText"));
            buttonsRow.Children.Add(SaveButton);

            buttonsContainer.Children.Add(buttonsRow);
            buttonsGrid.Children.Add(buttonsContainer);
            MainGrid.Children.Add(buttonsGrid);

            var inboxGrid = new Grid
            {
                HeightRequest = 70,
                VerticalOptions = LayoutOptions.End
            };
            inboxGrid.SetBinding(VisualElement.IsVisibleProperty, BindToRoot("ShowInboxButtons"));
            inboxGrid.Children.Add(new BoxView { BackgroundColor = Color.White });

            var inboxContainer = new StackLayout { Spacing = 0 };
            var inboxRow = new StackLayout
            {
                Padding = new Thickness(10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 15,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            ReceivedButton = new Button
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = GetResource<Style>("OutlineButtonStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            ReceivedButton.SetBinding(Button.CommandProperty, BindToRoot("NavigateToReceivedCommand"));
            ReceivedButton.SetBinding(Button.TextProperty, Translate("ButtonReceived"));
            inboxRow.Children.Add(ReceivedButton);

            SentButton = new Button
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = GetResource<Style>("OutlineButtonStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            SentButton.SetBinding(Button.CommandProperty, BindToRoot("NavigateToSentCommand"));
            SentButton.SetBinding(Button.TextProperty, Translate("ButtonSent"));
            inboxRow.Children.Add(SentButton);

            NewMessageButton = new Button
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = GetResource<Style>("OutlineButtonStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            NewMessageButton.SetBinding(Button.CommandProperty, BindToRoot("NavigateToNewMessageCommand"));
            NewMessageButton.SetBinding(Button.TextProperty, Translate("ButtonNewMessage"));
            inboxRow.Children.Add(NewMessageButton);

            inboxContainer.Children.Add(inboxRow);
            inboxGrid.Children.Add(inboxContainer);
            MainGrid.Children.Add(inboxGrid);

            Content = MainGrid;
        }

        private Binding BindToRoot(string path)
        {
            // Using the template itself as the source, rather than the inherited BindingContext,
            // makes every binding read the template's own properties.
            return new Binding(path, source: Root);
        }

        private static T GetResource<T>(string key)
        {
            // A missing key throws, as does a value that is not of type T.
            return (T)Application.Current.Resources[key];
        }

        private static Binding Translate(string key)
        {
            // No service provider is passed, so the extension must build its binding from the key
            // alone.
            return ((IMarkupExtension<Binding>)new TranslateExtension { Key = key }).ProvideValue(null);
        }

        private static Binding StepButtonWidth()
        {
            // The step buttons are 70 wide on a portrait phone and 100 in every other case.
            var width = new OnOrientationDouble
            {
                PortraitPhone = 70d,
                LandscapePhone = 100d,
                PortraitTablet = 100d,
                LandscapeTablet = 100d
            };
            return ((IMarkupExtension<Binding>)width).ProvideValue(null);
        }
    }
}
