/*
 * Builds the token sign-in page in code. InitializeComponent creates a three-row grid holding a
 * header, the study ID and token entries, and a footer with the sign-in button. It wraps that grid
 * in a ScrollView inside an AppModalTemplate bound to IsBusy and IsSuccess. Helper methods give
 * each entry a behavior that runs ValidateUserNameCommand on every text change, a trigger that
 * recolours the entry when invalid, and an ErrorMsg shown when validation fails. Translated and
 * orientation-dependent values go through SetMarkupBinding, and both focus handlers read the two
 * entry fields and ViewModel.
 */
using FFImageLoading.Forms;
using Jalvoria.Core.Behaviors;
using Jalvoria.Core.Converters;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Users;
using Jalvoria.Core.Views.Common;
using Jalvoria.Core.Views.Templates;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace Jalvoria.Core.Views.Users
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TokenLoginView : BaseContentPage
    {
        /// <summary>
        /// Read by the focus handlers, which check StudyId.Value and TokenNo.Value to decide which
        /// entries to touch.
        /// </summary>
        TokenLoginViewModel ViewModel;

        /// <summary>
        /// Assigned only inside InitializeComponent, so the focus handlers depend on it having run
        /// first.
        /// </summary>
        Grid mainContainer;
        Entry StudyIDEntryField;
        Jalvoria.Core.Controls.CustomWebView CustomWebView;
        Entry TokenEntryField;
        Label ShowToken;
        Button SignInButton;

        //Temporal fix to remove the cursor from the textbox StudyIDEntryField
        public void Entry_Focused(object sender, FocusEventArgs e)
        {
            // Only an entry whose bound value is null, empty or whitespace is touched, so entries
            // with text keep their state.
            if (string.IsNullOrWhiteSpace(ViewModel.StudyId.Value))
            {
                // Saving the transform, setting Lowercase and restoring it assigns the property
                // twice, leaving the final value unchanged (Uppercase, as built).
                TextTransform thisTransform = StudyIDEntryField.TextTransform;
                StudyIDEntryField.TextTransform = TextTransform.Lowercase;
                StudyIDEntryField.TextTransform = thisTransform;
            }
            if (string.IsNullOrWhiteSpace(ViewModel.TokenNo.Value))
            {
                TextTransform thisTransform = TokenEntryField.TextTransform;
                TokenEntryField.TextTransform = TextTransform.Lowercase;
                TokenEntryField.TextTransform = thisTransform;
            }
        }

        //Temporal fix to remove the cursor from the textbox StudyIDEntryField
        public void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            // Same toggle as Entry_Focused, repeated on losing focus; both entries subscribe to
            // both handlers.
            if (string.IsNullOrWhiteSpace(ViewModel.StudyId.Value))
            {
                TextTransform thisTransform = StudyIDEntryField.TextTransform;
                StudyIDEntryField.TextTransform = TextTransform.Lowercase;
                StudyIDEntryField.TextTransform = thisTransform;
            }
            if (string.IsNullOrWhiteSpace(ViewModel.TokenNo.Value))
            {
                TextTransform thisTransform = TokenEntryField.TextTransform;
                TokenEntryField.TextTransform = TextTransform.Lowercase;
                TokenEntryField.TextTransform = thisTransform;
            }
        }

        /// <summary>
        /// Resources are filled first because firstValidationErrorConverter is passed to both error
        /// labels. Header and footer rows are Auto and the fields row is Star, so the fields take
        /// the remaining height.
        /// </summary>
        void InitializeComponent()
        {
            var firstValidationErrorConverter = new FirstValidationErrorConverter();
            Resources = new ResourceDictionary();
            Resources.Add("FirstValidationErrorConverter", firstValidationErrorConverter);

            SetMarkupBinding(this, Page.TitleProperty, new UXDivers.Grial.TranslateExtension { Key = "LoginViewPageTitle" });
            SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, UXDivers.Grial.IOSSafeArea.Top | UXDivers.Grial.IOSSafeArea.Bottom);
            SetValue(UXDivers.Grial.Effects.IOSSafeAreaBottomSizeProperty, (double?)1d);
            SetValue(UXDivers.Grial.Effects.IOSSafeAreaTopSizeProperty, (double?)10d);
            SetValue(ViewModelLocator.AutoWireViewModelProperty, true);
            SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");

            var appModalTemplate = new AppModalTemplate();
            appModalTemplate.SetBinding(AppModalTemplate.IsBusyProperty, "IsBusy");
            appModalTemplate.SetBinding(AppModalTemplate.IsSuccessProperty, "IsSuccess");

            var contentGrid = new Grid
            {
                Padding = new Thickness(25, 30, 25, 30),
                RowSpacing = 30,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            SetMarkupBinding(contentGrid, View.MarginProperty, new UXDivers.Grial.OnOrientationThickness
            {
                Portrait = new Thickness(10, 0),
                LandscapePhone = new Thickness(100, 0),
                PortraitTablet = new Thickness(120, 0, 120, 20),
                LandscapeTablet = new Thickness(120, 0, 120, 20)
            });

            // Header: app name, page title and logo
            var headerLayout = new StackLayout { Spacing = 20 };
            Grid.SetRow(headerLayout, 0);

            var appNameLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            SetMarkupBinding(appNameLabel, Label.FontSizeProperty, new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 18,
                LandscapePhone = 18,
                PortraitTablet = 22,
                LandscapeTablet = 22
            });
            SetMarkupBinding(appNameLabel, Label.TextProperty, new UXDivers.Grial.TranslateExtension { Key = "StringResearchApp" });
            appNameLabel.SetDynamicResource(Label.TextColorProperty, "DarkGreyColor");
            headerLayout.Children.Add(appNameLabel);

            var titleLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)AppResource("LabelBoldStyle")
            };
            SetMarkupBinding(titleLabel, Label.FontSizeProperty, new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 28,
                LandscapePhone = 28,
                PortraitTablet = 32,
                LandscapeTablet = 32
            });
            SetMarkupBinding(titleLabel, Label.TextProperty, new UXDivers.Grial.TranslateExtension { Key = "LoginViewPageTitle" });
            titleLabel.SetDynamicResource(Label.TextColorProperty, "DarkGreyColor");
            headerLayout.Children.Add(titleLabel);

            var logoImage = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                Source = (ImageSource)AppResource("Logo3DBlueImage")
            };
            SetMarkupBinding(logoImage, View.MarginProperty, new UXDivers.Grial.OnOrientationThickness
            {
                Portrait = new Thickness(0, 20, 0, 10),
                LandscapePhone = new Thickness(0, 20, 0, 10),
                PortraitTablet = new Thickness(0, 80, 0, 10),
                LandscapeTablet = new Thickness(0, 80, 0, 10)
            });
            SetMarkupBinding(logoImage, VisualElement.WidthRequestProperty, new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 250,
                LandscapePhone = 250,
                PortraitTablet = 300,
                LandscapeTablet = 300
            });
            headerLayout.Children.Add(logoImage);
            contentGrid.Children.Add(headerLayout);

            // Login fields
            var fieldsLayout = new StackLayout { VerticalOptions = LayoutOptions.Center };
            Grid.SetRow(fieldsLayout, 1);
            SetMarkupBinding(fieldsLayout, StackLayout.SpacingProperty, new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 15,
                LandscapePhone = 15,
                PortraitTablet = 20,
                LandscapeTablet = 20
            });

            var contactProviderLabel = new Label
            {
                Margin = new Thickness(5, 0, 0, 5),
                Style = (Style)AppResource("LabelBoldStyle")
            };
            SetMarkupBinding(contactProviderLabel, Label.FontSizeProperty, new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 15,
                LandscapePhone = 15,
                PortraitTablet = 18,
                LandscapeTablet = 18
            });
            SetMarkupBinding(contactProviderLabel, Label.TextProperty, new UXDivers.Grial.TranslateExtension { Key = "TokenLoginViewLoginContactProvider" });
            contactProviderLabel.SetDynamicResource(Label.TextColorProperty, "DarkGreyColor");
            fieldsLayout.Children.Add(contactProviderLabel);

            StudyIDEntryField = new Entry
            {
                StyleId = "StudyIDEntryField",
                FontSize = 20,
                TextTransform = TextTransform.Uppercase
            };
            StudyIDEntryField.Focused += Entry_Focused;
            SetMarkupBinding(StudyIDEntryField, Entry.PlaceholderProperty, new UXDivers.Grial.TranslateExtension { Key = "StudyIDPlaceholder" });
            StudyIDEntryField.SetBinding(Entry.TextProperty, "StudyId.Value", BindingMode.TwoWay);
            StudyIDEntryField.Unfocused += Entry_Unfocused;
            StudyIDEntryField.Behaviors.Add(CreateValidationBehavior());
            StudyIDEntryField.Triggers.Add(CreateInvalidEntryTrigger("StudyId.IsValid"));
            fieldsLayout.Children.Add(StudyIDEntryField);

            fieldsLayout.Children.Add(CreateErrorMsg("StudyId.Errors", "StudyId.IsValid", firstValidationErrorConverter));

            var tokenGrid = new Grid();

            CustomWebView = new Jalvoria.Core.Controls.CustomWebView
            {
                StyleId = "CustomWebView",
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 1
            };
            tokenGrid.Children.Add(CustomWebView);

            TokenEntryField = new Entry
            {
                StyleId = "TokenEntryField",
                FontSize = 20,
                IsPassword = true,
                TextTransform = TextTransform.Uppercase
            };
            TokenEntryField.Focused += Entry_Focused;
            SetMarkupBinding(TokenEntryField, Entry.PlaceholderProperty, new UXDivers.Grial.TranslateExtension { Key = "TokenLoginViewLoginPlaceholder" });
            TokenEntryField.SetBinding(Entry.TextProperty, "TokenNo.Value", BindingMode.TwoWay);
            TokenEntryField.Unfocused += Entry_Unfocused;
            TokenEntryField.Behaviors.Add(CreateValidationBehavior());
            TokenEntryField.Triggers.Add(CreateInvalidEntryTrigger("TokenNo.IsValid"));
            tokenGrid.Children.Add(TokenEntryField);

            ShowToken = new Label
            {
                StyleId = "ShowToken",
                FontSize = 25,
                HorizontalOptions = LayoutOptions.End,
                Opacity = 0.3,
                Style = (Style)AppResource("FontIcon"),
                Text = "\uE964",
                TranslationX = -15,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(ShowToken, 0);
            var showTokenTap = new TapGestureRecognizer();
            showTokenTap.Tapped += ShowPassword_Tapped;
            ShowToken.GestureRecognizers.Add(showTokenTap);
            tokenGrid.Children.Add(ShowToken);

            fieldsLayout.Children.Add(tokenGrid);

            fieldsLayout.Children.Add(CreateErrorMsg("TokenNo.Errors", "TokenNo.IsValid", firstValidationErrorConverter));
            contentGrid.Children.Add(fieldsLayout);

            // Sign in button and footer
            var footerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 30
            };
            Grid.SetRow(footerLayout, 2);

            SignInButton = new Button
            {
                StyleId = "SignInButton",
                Style = (Style)AppResource("SecondaryActionButtonStyle")
            };
            SignInButton.SetBinding(Button.CommandProperty, "SignInCommand");
            SetMarkupBinding(SignInButton, View.HorizontalOptionsProperty, new UXDivers.Grial.OnOrientationLayoutOptions
            {
                PortraitPhone = LayoutOptions.Fill,
                LandscapePhone = LayoutOptions.Center,
                PortraitTablet = LayoutOptions.Fill,
                LandscapeTablet = LayoutOptions.Center
            });
            SetMarkupBinding(SignInButton, Button.TextProperty, new UXDivers.Grial.TranslateExtension { Key = "ButtonLogin" });
            SetMarkupBinding(SignInButton, VisualElement.WidthRequestProperty, new UXDivers.Grial.OnOrientationDouble
            {
                LandscapePhone = 200,
                LandscapeTablet = 400
            });
            footerLayout.Children.Add(SignInButton);

            var poweredByLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
            SetMarkupBinding(poweredByLabel, Label.FontSizeProperty, new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 16,
                LandscapePhone = 16,
                PortraitTablet = 18,
                LandscapeTablet = 18
            });
            SetMarkupBinding(poweredByLabel, Label.TextProperty, new UXDivers.Grial.TranslateExtension { Key = "StringPoweredBy" });
            poweredByLabel.SetDynamicResource(Label.TextColorProperty, "DarkGreyColor");
            footerLayout.Children.Add(poweredByLabel);
            contentGrid.Children.Add(footerLayout);

            mainContainer = new Grid { StyleId = "mainContainer" };
            mainContainer.Children.Add(contentGrid);

            appModalTemplate.Body = new ScrollView { Content = mainContainer };
            Content = appModalTemplate;
        }

        /// <summary>
        /// Each call returns a new behavior, so each entry gets its own instance.
        /// </summary>
        EventToCommandBehavior CreateValidationBehavior()
        {
            var behavior = new EventToCommandBehavior();
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, "ValidateUserNameCommand");
            behavior.SetValue(EventToCommandBehavior.EventNameProperty, "TextChanged");
            return behavior;
        }

        /// <summary>
        /// The setters apply only while the bound IsValid path matches the trigger Value.
        /// </summary>
        DataTrigger CreateInvalidEntryTrigger(string isValidPath)
        {
            var trigger = new DataTrigger(typeof(Entry))
            {
                Binding = new Binding(isValidPath),
                Value = "False"
            };
            // Colours are read once when the trigger is built, unlike the SetDynamicResource
            // colours elsewhere.
            trigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = AppResource("ErrorFieldBackgroundColor") });
            trigger.Setters.Add(new Setter { Property = UXDivers.Grial.EntryProperties.PlaceholderColorProperty, Value = AppResource("BaseTextColor") });
            trigger.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = AppResource("BaseTextColor") });
            return trigger;
        }

        /// <summary>
        /// Starts hidden; the message text is the errors collection passed through the given
        /// converter.
        /// </summary>
        ErrorMsg CreateErrorMsg(string errorsPath, string isValidPath, IValueConverter converter)
        {
            var errorMsg = new ErrorMsg
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            errorMsg.SetBinding(ErrorMsg.ErrorMsgTextProperty, new Binding(errorsPath, converter: converter));

            // The only setter turns visibility on, so leaving the trigger state returns the label
            // to hidden.
            var trigger = new DataTrigger(typeof(ErrorMsg))
            {
                Binding = new Binding(isValidPath),
                Value = "false"
            };
            trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            errorMsg.Triggers.Add(trigger);
            return errorMsg;
        }

        /// <summary>
        /// Lets Grial markup extensions resolve their Binding as they would from XAML, then applies
        /// it to the target.
        /// </summary>
        void SetMarkupBinding(BindableObject target, BindableProperty property, IMarkupExtension<Binding> extension)
        {
            var serviceProvider = new XamlServiceProvider();
            // The parent chain lists the target and then this page, and no name scope is supplied.
            serviceProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { target, this }, property, (Xamarin.Forms.Internals.INameScope)null));
            target.SetBinding(property, extension.ProvideValue(serviceProvider));
        }

        /// <summary>
        /// Uses the ResourceDictionary indexer on Application.Current, which throws
        /// KeyNotFoundException for an unknown key.
        /// </summary>
        static object AppResource(string key)
        {
            return Application.Current.Resources[key];
        }
    }
}
