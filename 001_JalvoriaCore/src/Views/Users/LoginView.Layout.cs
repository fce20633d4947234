/*
 * Builds the login page's view tree in code. A modal template wraps a scroll view holding a
 * header, email and password entries whose text and error display follow view-model validation
 * state, and buttons bound to sign-in and navigation commands. Translated and
 * orientation-dependent values pass through BindExtension.
 */
using System;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    public partial class LoginView : BaseContentPage
    {
        private Grid mainContainer;
        private Label UserRegistrationErrorMessage;
        private Entry LoginEntryField;
        private Jalvoria.Core.Controls.CustomWebView CustomWebView;
        private Entry PasswordEntryField;
        private Label ShowPassword;
        private Button SignInButton;

        private void InitializeComponent()
        {
            var firstValidationErrorConverter = new Converters.FirstValidationErrorConverter();
            Resources = new ResourceDictionary { { "FirstValidationErrorConverter", firstValidationErrorConverter } };

            BindExtension(this, TitleProperty, new TranslateExtension { Key = "LoginViewPageTitle" });
            SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Top | IOSSafeArea.Bottom);
            SetValue(UXDivers.Grial.Effects.IOSSafeAreaBottomSizeProperty, 1d);
            SetValue(UXDivers.Grial.Effects.IOSSafeAreaTopSizeProperty, 10d);
            SetValue(Jalvoria.Core.ViewModels.Base.ViewModelLocator.AutoWireViewModelProperty, true);

            SetDynamicResource(BackgroundColorProperty, "BasePageColor");

            var appModalTemplate = new Templates.AppModalTemplate();
            appModalTemplate.SetBinding(Templates.AppModalTemplate.IsBusyProperty, "IsBusy");
            appModalTemplate.SetBinding(Templates.AppModalTemplate.IsSuccessProperty, "IsSuccess");

            mainContainer = new Grid();

            var contentGrid = new Grid();
            BindExtension(contentGrid, View.MarginProperty, new OnOrientationThickness { Portrait = new Thickness(10, 0), LandscapePhone = new Thickness(100, 0), PortraitTablet = new Thickness(120, 0, 120, 20), LandscapeTablet = new Thickness(120, 0, 120, 20) });
            contentGrid.Padding = new Thickness(25, 30, 25, 15);
            contentGrid.RowSpacing = 30;
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var welcomeMessageLayout = new StackLayout
            {
                Spacing = 20
            };

            var welcomeMessageLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center
            };
            BindExtension(welcomeMessageLabel, Label.FontSizeProperty, new OnOrientationDouble
            {
                PortraitPhone = 18,
                LandscapePhone = 18,
                PortraitTablet = 22,
                LandscapeTablet = 22
            });

            welcomeMessageLabel.SetBinding(Label.TextProperty, "AppName");
            welcomeMessageLabel.SetDynamicResource(Label.TextColorProperty, "DarkGreyColor");
            welcomeMessageLayout.Children.Add(welcomeMessageLabel);

            var labelOrganizationName = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center
            };
            BindExtension(labelOrganizationName, Label.FontSizeProperty, new OnOrientationDouble
            {
                PortraitPhone = 28,
                LandscapePhone = 28,
                PortraitTablet = 32,
                LandscapeTablet = 32
            });
            labelOrganizationName.Style = (Style)StaticResource("LabelBoldStyle");
            BindExtension(labelOrganizationName, Label.TextProperty, new TranslateExtension { Key = "LoginViewPageTitle" });
            labelOrganizationName.SetDynamicResource(Label.TextColorProperty, "DarkGreyColor");

            welcomeMessageLayout.Children.Add(labelOrganizationName);

            var image3DLogo = new FFImageLoading.Forms.CachedImage()
            {
                Aspect = Aspect.AspectFit,
                Source = (ImageSource)StaticResource("Logo3DImage")
            };
            Grid.SetRow(image3DLogo, 1);
            BindExtension(image3DLogo, View.MarginProperty, new OnOrientationThickness
            {
                Portrait = new Thickness(0, 20, 0, 10),
                LandscapePhone = new Thickness(0, 20, 0, 10),
                PortraitTablet = new Thickness(0, 80, 0, 10),
                LandscapeTablet = new Thickness(0, 80, 0, 10)
            });
            BindExtension(image3DLogo, VisualElement.WidthRequestProperty, new OnOrientationDouble { PortraitPhone = 250, LandscapePhone = 250, PortraitTablet = 300, LandscapeTablet = 300 });

            welcomeMessageLayout.Children.Add(image3DLogo);

            contentGrid.Children.Add(welcomeMessageLayout, 0, 0);

            var loginForm = new Grid
            {
                Padding = new Thickness(0),
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            BindExtension(loginForm, Grid.RowSpacingProperty, new OnOrientationDouble
            {
                PortraitPhone = 20,
                LandscapePhone = 20,
                PortraitTablet = 20,
                LandscapeTablet = 20
            });

            loginForm.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            loginForm.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var registerError = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            var errorHolder = new Frame
            {
                Margin = new Thickness(0, 0, 0, 15),
                Padding = new Thickness(10),
                BackgroundColor = Color.Red,
                CornerRadius = 2,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            errorHolder.SetBinding(VisualElement.IsVisibleProperty, "IsUserRegistrationError");

            UserRegistrationErrorMessage = new Label
            {
                Margin = 10,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            UserRegistrationErrorMessage.SetBinding(VisualElement.IsVisibleProperty, "IsUserRegistrationError");
            UserRegistrationErrorMessage.SetBinding(Label.TextProperty, "UserRegistrationErrorMessage");

            errorHolder.Content = UserRegistrationErrorMessage;
            registerError.Children.Add(errorHolder);

            LoginEntryField = new Entry();
            LoginEntryField.Focused += Entry_Focused;
            LoginEntryField.SetValue(InputView.KeyboardProperty, new KeyboardTypeConverter().ConvertFromInvariantString("Email"));
            BindExtension(LoginEntryField, Entry.PlaceholderProperty, new TranslateExtension { Key = "LabelEmail" });
            LoginEntryField.SetBinding(Entry.TextProperty, new Binding { Mode = BindingMode.OneWay, Path = "UserName.Value" });

            LoginEntryField.SetValue(InputView.TextTransformProperty, TextTransform.Lowercase);
            LoginEntryField.Unfocused += Entry_Unfocused;

            var validateUserNameBehavior = new Jalvoria.Core.Behaviors.EventToCommandBehavior();
            validateUserNameBehavior.SetBinding(Jalvoria.Core.Behaviors.EventToCommandBehavior.CommandProperty, "ValidateUserNameCommand");
            validateUserNameBehavior.SetValue(Jalvoria.Core.Behaviors.EventToCommandBehavior.EventNameProperty, "TextChanged");
            LoginEntryField.Behaviors.Add(validateUserNameBehavior);

            LoginEntryField.Triggers.Add(new DataTrigger(typeof(Entry))
            {
                Binding = new Binding("UserName.IsValid"),
                Value = "False",
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = StaticResource("ErrorFieldBackgroundColor")
                    },
                    new Setter
                    {
                        Property = UXDivers.Grial.EntryProperties.PlaceholderColorProperty,
                        Value = StaticResource("BaseTextColor")
                    },
                    new Setter
                    {
                        Property = Entry.TextColorProperty,
                        Value = StaticResource("BaseTextColor")
                    }
                }
            });

            registerError.Children.Add(LoginEntryField);

            var errorUserName = new Jalvoria.Core.Views.Common.ErrorMsg
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString("false")
            };
            errorUserName.SetBinding(Jalvoria.Core.Views.Common.ErrorMsg.ErrorMsgTextProperty, new Binding("UserName.Errors", converter: firstValidationErrorConverter));

            errorUserName.Triggers.Add(new DataTrigger(typeof(Jalvoria.Core.Views.Common.ErrorMsg))
            {
                Binding = new Binding("UserName.IsValid"),
                Value = "false",
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.IsVisibleProperty,
                        Value = true
                    }
                }
            });

            registerError.Children.Add(errorUserName);

            loginForm.Children.Add(registerError, 0, 0);

            var passwordLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            var passwordHolder = new Grid();

            CustomWebView = new Jalvoria.Core.Controls.CustomWebView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 1
            };
            passwordHolder.Children.Add(CustomWebView, 0, 0);

            PasswordEntryField = new Entry();
            PasswordEntryField.Focused += Entry_Focused;
            PasswordEntryField.SetValue(Entry.IsPasswordProperty, true);
            BindExtension(PasswordEntryField, Entry.PlaceholderProperty, new TranslateExtension { Key = "LabelPassword" });
            PasswordEntryField.SetBinding(Entry.TextProperty, new Binding { Mode = BindingMode.OneWay, Path = "Password.Value" });
            PasswordEntryField.Unfocused += Entry_Unfocused;

            var validatePasswordBehavior = new Jalvoria.Core.Behaviors.EventToCommandBehavior();
            validatePasswordBehavior.SetBinding(Jalvoria.Core.Behaviors.EventToCommandBehavior.CommandProperty, "ValidatePasswordCommand");
            validatePasswordBehavior.SetValue(Jalvoria.Core.Behaviors.EventToCommandBehavior.EventNameProperty, "TextChanged");
            PasswordEntryField.Behaviors.Add(validatePasswordBehavior);

            PasswordEntryField.Triggers.Add(new DataTrigger(typeof(Entry))
            {
                Binding = new Binding("Password.IsValid"),
                Value = "False",
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = StaticResource("ErrorFieldBackgroundColor")
                    },
                    new Setter
                    {
                        Property = UXDivers.Grial.EntryProperties.PlaceholderColorProperty,
                        Value = StaticResource("BaseTextColor")
                    },
                    new Setter
                    {
                        Property = Entry.TextColorProperty,
                        Value = StaticResource("BaseTextColor")
                    }
                }
            });

            passwordHolder.Children.Add(PasswordEntryField);

            ShowPassword = new Label();
            ShowPassword.SetValue(Grid.RowProperty, 0);
            ShowPassword.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("25"));
            ShowPassword.HorizontalOptions = LayoutOptions.End;
            ShowPassword.Opacity = 0.3;
            ShowPassword.Style = (Style)StaticResource("FontIcon");
            ShowPassword.Text = "\uE964";
            ShowPassword.TranslationX = -15;
            ShowPassword.VerticalOptions = LayoutOptions.FillAndExpand;
            ShowPassword.VerticalTextAlignment = TextAlignment.Center;
            var tapGestureRecognizer = new TapGestureRecognizer();

            tapGestureRecognizer.Tapped += ShowPassword_Tapped;

            ShowPassword.GestureRecognizers.Add(tapGestureRecognizer);

            passwordHolder.Children.Add(ShowPassword);

            passwordLayout.Children.Add(passwordHolder);

            var errorPassword = new Jalvoria.Core.Views.Common.ErrorMsg
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = (bool)new VisualElement.VisibilityConverter().ConvertFromInvariantString("False")
            };
            errorPassword.SetBinding(Jalvoria.Core.Views.Common.ErrorMsg.ErrorMsgTextProperty, new Binding("Password.Errors", converter: firstValidationErrorConverter));

            errorPassword.Triggers.Add(new DataTrigger(typeof(Jalvoria.Core.Views.Common.ErrorMsg))
            {
                Binding = new Binding("Password.IsValid"),
                Value = "false",
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.IsVisibleProperty,
                        Value = new VisualElement.VisibilityConverter().ConvertFromInvariantString("true")
                    }
                }
            });

            passwordLayout.Children.Add(errorPassword);

            loginForm.Children.Add(passwordLayout, 0, 1);

            contentGrid.Children.Add(loginForm, 0, 1);

            var buttonsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 20
            };

            SignInButton = new Button();
            SignInButton.SetBinding(Button.CommandProperty, "SignInCommand");
            BindExtension(SignInButton, View.HorizontalOptionsProperty, new OnOrientationLayoutOptions
                { PortraitPhone = LayoutOptions.Fill, LandscapePhone = LayoutOptions.Center, PortraitTablet = LayoutOptions.Fill, LandscapeTablet = LayoutOptions.Center });
            SignInButton.Style = (Style)StaticResource("SecondaryActionButtonStyle");
            BindExtension(SignInButton, Button.TextProperty, new TranslateExtension { Key = "ButtonLogin" });

            BindExtension(SignInButton, VisualElement.WidthRequestProperty, new OnOrientationDouble { LandscapePhone = 200, LandscapeTablet = 400 });

            buttonsLayout.Children.Add(SignInButton);

            var buttonsBottomHolder = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };

            buttonsBottomHolder.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            buttonsBottomHolder.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var forgotPasswordButton = new Button();
            forgotPasswordButton.SetValue(Grid.RowProperty, 0);
            forgotPasswordButton.SetValue(Grid.ColumnProperty, 0);
            forgotPasswordButton.SetValue(View.MarginProperty, new Thickness(10, 0, 0, 0));
            forgotPasswordButton.SetBinding(Button.CommandProperty, "NavigateForgottenPasswordCommand");
            forgotPasswordButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            forgotPasswordButton.SetValue(VisualElement.OpacityProperty, 0.6);
            forgotPasswordButton.Style = (Style)StaticResource("TransparentButtonStyle");
            BindExtension(forgotPasswordButton, Button.TextProperty, new TranslateExtension { Key = "ButtonForgottenPassword" });
            forgotPasswordButton.SetDynamicResource(Button.TextColorProperty, "DarkGreyColor");

            buttonsBottomHolder.Children.Add(forgotPasswordButton);

            var signUpButton = new Button();
            signUpButton.SetValue(Grid.RowProperty, 0);
            signUpButton.SetValue(Grid.ColumnProperty, 1);
            signUpButton.SetBinding(Button.CommandProperty, "NavigateToSignUpViewCommand");
            signUpButton.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            signUpButton.SetValue(VisualElement.OpacityProperty, 0.6);
            signUpButton.Style = (Style)StaticResource("TransparentButtonStyle");

            BindExtension(signUpButton, Button.TextProperty, new TranslateExtension { Key = "LoginViewNewUser" });
            signUpButton.SetDynamicResource(Button.TextColorProperty, "DarkGreyColor");
            signUpButton.Margin = new OnPlatform<Thickness>
            {
                Platforms =
                {
                    new On { Platform = new[] { "iOS" }, Value = "0,0,10,0" },
                    new On { Platform = new[] { "Android" }, Value = "0,0,0,0" }
                }
            };

            buttonsBottomHolder.Children.Add(signUpButton);

            buttonsLayout.Children.Add(buttonsBottomHolder);

            contentGrid.Children.Add(buttonsLayout, 0, 2);

            mainContainer.Children.Add(contentGrid);

            appModalTemplate.Body = new ScrollView { Content = mainContainer };

            Content = appModalTemplate;
        }

        /// <summary>
        /// Reads application-level resources, not this page's Resources dictionary.
        /// </summary>
        private static object StaticResource(string key)
        {
            return Application.Current.Resources[key];
        }

        private static void BindExtension(BindableObject target, BindableProperty property, IMarkupExtension<Binding> extension)
        {
            target.SetBinding(property, extension.ProvideValue(new ValueTargetProvider(target, property)));
        }

        private class ValueTargetProvider : IServiceProvider, IProvideValueTarget
        {
            public ValueTargetProvider(object targetObject, object targetProperty)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            /// <summary>
            /// Answers only requests for IProvideValueTarget and returns null for any other service
            /// type.
            /// </summary>
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
