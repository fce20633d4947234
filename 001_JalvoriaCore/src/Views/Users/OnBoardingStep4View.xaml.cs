/*
 * Builds the fourth onboarding page in code. Age and gender pickers are bound two-way to the view
 * model, run validation commands when the selection changes, and use triggers to show errors when
 * IsValid is false. While the gender picker is focused, its arrow's font family gains a "-Var"
 * suffix.
 */
using FFImageLoading.Forms;
using Jalvoria.Core.Behaviors;
using Jalvoria.Core.Converters;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Users;
using Jalvoria.Core.Views.Common;
using Jalvoria.Core.Views.Templates;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
	public partial class OnBoardingStep4View : BaseContentPage
	{
		private Grid mainContainer;
		private Picker AgePicker;
		private Picker GenderPicker;
		private Button NextButton;
		private Label GenderPickerArrow;

		public OnBoardingStep4View()
		{
			InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasNavigationBar(this, false);
		}

		/// <summary>
		/// The arrow label shares the picker's grid cell, so tapping it opens the picker.
		/// </summary>
		private void AgePickerArrow_Tapped(object sender, System.EventArgs e)
		{
			AgePicker.Focus();
		}

		private void GenderPickerArrow_Tapped(object sender, System.EventArgs e)
		{
			GenderPicker.Focus();
		}

        private void Picker_Unfocused(object sender, FocusEventArgs e)
        {
            // The cast assumes the view model is already wired as BindingContext; once a gender
            // with a non-null key is chosen, the suffix stays.
            if (((OnBoardingStep4ViewModel)BindingContext).SelectedGender.Value.Key == null)
            {
                GenderPickerArrow.FontFamily = GenderPickerArrow.FontFamily.Replace("-Var", "");
            }
        }

        private void Picker_Focused(object sender, FocusEventArgs e)
        {
            // This check stops repeated focus events from adding the suffix twice.
            if (GenderPickerArrow.FontFamily?.EndsWith("-Var") != true)
            {
                GenderPickerArrow.FontFamily = string.Concat(GenderPickerArrow.FontFamily, "-Var");
            }
        }

		private void InitializeComponent()
		{
			Resources = new ResourceDictionary
			{
				{ "FirstValidationErrorConverter", new FirstValidationErrorConverter() }
			};

			SetBinding(TitleProperty, Provide(new TranslateExtension { Key = "OnBoardingStep2ViewPageTitle" }));
			SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Left | IOSSafeArea.Right);
			SetValue(UXDivers.Grial.Effects.IOSSafeAreaBottomSizeProperty, (double?)1d);
			SetValue(UXDivers.Grial.Effects.IOSSafeAreaTopSizeProperty, (double?)10d);
			SetValue(ViewModelLocator.AutoWireViewModelProperty, true);
			SetDynamicResource(BackgroundColorProperty, "BasePageColor3");

			var modalTemplate = new AppModalTemplate();
			modalTemplate.SetBinding(AppModalTemplate.IsBusyProperty, new Binding("IsBusy"));
			modalTemplate.SetBinding(AppModalTemplate.IsSuccessProperty, new Binding("IsSuccess"));

			var scrollView = new ScrollView();

			mainContainer = new Grid();

			var backgroundBox = new BoxView();
			backgroundBox.SetDynamicResource(BackgroundColorProperty, "BasePageColor3");
			mainContainer.Children.Add(backgroundBox);

			var contentGrid = new Grid
			{
				Padding = new Thickness(25, 30, 25, 15),
				RowSpacing = 30
			};
			contentGrid.SetBinding(View.MarginProperty, Provide(new OnOrientationThickness
			{
				Portrait = new Thickness(10, 0),
				LandscapePhone = new Thickness(100, 0),
				PortraitTablet = new Thickness(120, 0, 120, 20),
				LandscapeTablet = new Thickness(120, 0, 120, 20)
			}));
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// Header
			var headerLayout = new StackLayout { Spacing = 20 };
			Grid.SetRow(headerLayout, 0);

			var titleLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
			titleLabel.SetBinding(Label.FontSizeProperty, Provide(new OnOrientationDouble
			{
				PortraitPhone = 20,
				LandscapePhone = 20,
				PortraitTablet = 28,
				LandscapeTablet = 28
			}));
			titleLabel.Style = (Style)StaticResource("LabelBoldStyle");
			titleLabel.SetBinding(Label.TextProperty, Provide(new TranslateExtension { Key = "OnBoardingStep4ViewPageTitle" }));
			titleLabel.SetDynamicResource(Label.TextColorProperty, "DarkGreyColor");
			headerLayout.Children.Add(titleLabel);

			var descriptionLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
			descriptionLabel.SetBinding(Label.FontSizeProperty, Provide(new OnOrientationDouble
			{
				PortraitPhone = 18,
				LandscapePhone = 18,
				PortraitTablet = 22,
				LandscapeTablet = 22
			}));
			descriptionLabel.SetBinding(Label.TextProperty, Provide(new TranslateExtension { Key = "OnBoardingStep4ViewPageDescription" }));
			descriptionLabel.SetDynamicResource(Label.TextColorProperty, "DarkGreyColor");
			headerLayout.Children.Add(descriptionLabel);

			contentGrid.Children.Add(headerLayout);

			// Image
			var image = new CachedImage
			{
				Aspect = Aspect.AspectFit,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(image, 1);
			image.SetBinding(View.MarginProperty, Provide(new OnOrientationThickness
			{
				Portrait = new Thickness(0, 20, 0, 10),
				LandscapePhone = new Thickness(0, 20, 0, 10),
				PortraitTablet = new Thickness(0, 80, 0, 10),
				LandscapeTablet = new Thickness(0, 80, 0, 10)
			}));
			image.SetBinding(HeightRequestProperty, Provide(new OnOrientationDouble
			{
				PortraitPhone = 250,
				LandscapePhone = 250
			}));
			image.Source = (ImageSource)StaticResource("OnBoardAgeGenderImage");
			contentGrid.Children.Add(image);

			// Pickers
			var pickersGrid = new Grid
			{
				Padding = new Thickness(0),
				ColumnSpacing = 20,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(pickersGrid, 2);
			pickersGrid.SetBinding(Grid.RowSpacingProperty, Provide(new OnOrientationDouble
			{
				PortraitPhone = 30,
				LandscapePhone = 30,
				PortraitTablet = 40,
				LandscapeTablet = 40
			}));
			pickersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			pickersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			pickersGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			pickersGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// Age picker
			var ageGrid = new Grid();
			Grid.SetRow(ageGrid, 0);
			Grid.SetColumn(ageGrid, 0);

			AgePicker = new Picker
			{
				ItemDisplayBinding = new Binding("Value"),
				Opacity = 0.8,
				SelectedIndex = 0,
				VerticalOptions = LayoutOptions.Start
			};
			AgePicker.SetBinding(Picker.TitleProperty, Provide(new TranslateExtension { Key = "LabelAge" }));
			AgePicker.SetBinding(Picker.ItemsSourceProperty, new Binding("AgeList"));
			AgePicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedAge.Value", BindingMode.TwoWay));
			AgePicker.SetValue(Picker.VerticalTextAlignmentProperty, TextAlignment.Center);

			var ageBehavior = new EventToCommandBehavior();
			ageBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ValidateAgeCommand"));
			ageBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "SelectedIndexChanged");
			AgePicker.Behaviors.Add(ageBehavior);

			var ageErrorTrigger = new DataTrigger(typeof(Picker))
			{
				Binding = new Binding("SelectedAge.IsValid"),
				Value = "False"
			};
			ageErrorTrigger.Setters.Add(new Setter { Property = BackgroundColorProperty, Value = StaticResource("ErrorFieldBackgroundColor") });
			ageErrorTrigger.Setters.Add(new Setter { Property = PickerProperties.PlaceholderColorProperty, Value = StaticResource("BaseTextColor") });
			ageErrorTrigger.Setters.Add(new Setter { Property = Picker.TextColorProperty, Value = StaticResource("BaseTextColor") });
			AgePicker.Triggers.Add(ageErrorTrigger);

			ageGrid.Children.Add(AgePicker);

			var ageArrow = new Label
			{
				Margin = new Thickness(0, 0, 10, 0),
				FontSize = 20,
				HorizontalTextAlignment = TextAlignment.End,
				Style = (Style)StaticResource("FontIconFill"),
				Text = "\uE93B",
				VerticalOptions = LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			ageArrow.SetDynamicResource(Label.TextColorProperty, "BaseLightTextColor");
			var ageArrowTap = new TapGestureRecognizer();
			ageArrowTap.Tapped += AgePickerArrow_Tapped;
			ageArrow.GestureRecognizers.Add(ageArrowTap);
			ageGrid.Children.Add(ageArrow);

			pickersGrid.Children.Add(ageGrid);

			// Gender picker
			var genderGrid = new Grid();
			Grid.SetRow(genderGrid, 0);
			Grid.SetColumn(genderGrid, 1);

			GenderPicker = new Picker
			{
				ItemDisplayBinding = new Binding("Value"),
				Opacity = 0.8,
				SelectedIndex = 0,
				VerticalOptions = LayoutOptions.Start
			};
			GenderPicker.SetBinding(Picker.TitleProperty, Provide(new TranslateExtension { Key = "LabelGender" }));
			GenderPicker.Focused += Picker_Focused;
			GenderPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("GenderList"));
			GenderPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedGender.Value", BindingMode.TwoWay));
			GenderPicker.Unfocused += Picker_Unfocused;

			var genderBehavior = new EventToCommandBehavior();
			genderBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ValidateGenderCommand"));
			genderBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "SelectedIndexChanged");
			GenderPicker.Behaviors.Add(genderBehavior);

			var genderErrorTrigger = new DataTrigger(typeof(Picker))
			{
				Binding = new Binding("SelectedGender.IsValid"),
				Value = "False"
			};
			genderErrorTrigger.Setters.Add(new Setter { Property = BackgroundColorProperty, Value = StaticResource("ErrorFieldBackgroundColor") });
			genderErrorTrigger.Setters.Add(new Setter { Property = PickerProperties.PlaceholderColorProperty, Value = StaticResource("BaseTextColor") });
			genderErrorTrigger.Setters.Add(new Setter { Property = Picker.TextColorProperty, Value = StaticResource("BaseTextColor") });
			GenderPicker.Triggers.Add(genderErrorTrigger);

			genderGrid.Children.Add(GenderPicker);

			GenderPickerArrow = new Label
			{
				Margin = new Thickness(0, 0, 10, 0),
				FontSize = 20,
				HorizontalTextAlignment = TextAlignment.End,
				Style = (Style)StaticResource("FontIconFill"),
				Text = "\uE93B",
				VerticalOptions = LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			GenderPickerArrow.SetDynamicResource(Label.TextColorProperty, "BaseLightTextColor");
			var genderArrowTap = new TapGestureRecognizer();
			genderArrowTap.Tapped += GenderPickerArrow_Tapped;
			GenderPickerArrow.GestureRecognizers.Add(genderArrowTap);
			genderGrid.Children.Add(GenderPickerArrow);

			pickersGrid.Children.Add(genderGrid);

			// Validation messages
			var messagesLayout = new StackLayout { Spacing = 15 };
			Grid.SetRow(messagesLayout, 1);
			Grid.SetColumnSpan(messagesLayout, 2);

			var genderError = new ErrorMsg
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false
			};
			genderError.SetBinding(ErrorMsg.ErrorMsgTextProperty, new Binding("SelectedGender.Errors", converter: (IValueConverter)StaticResource("FirstValidationErrorConverter")));
			var genderErrorVisibleTrigger = new DataTrigger(typeof(ErrorMsg))
			{
				Binding = new Binding("SelectedGender.IsValid"),
				Value = "false"
			};
			genderErrorVisibleTrigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = true });
			genderError.Triggers.Add(genderErrorVisibleTrigger);
			messagesLayout.Children.Add(genderError);

			var ageError = new ErrorMsg
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false
			};
			ageError.SetBinding(ErrorMsg.ErrorMsgTextProperty, new Binding("SelectedAge.Errors", converter: (IValueConverter)StaticResource("FirstValidationErrorConverter")));
			var ageErrorVisibleTrigger = new DataTrigger(typeof(ErrorMsg))
			{
				Binding = new Binding("SelectedAge.IsValid"),
				Value = "false"
			};
			ageErrorVisibleTrigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = true });
			ageError.Triggers.Add(ageErrorVisibleTrigger);
			messagesLayout.Children.Add(ageError);

			var ageLimitLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
			ageLimitLabel.SetBinding(Label.FontSizeProperty, Provide(new OnOrientationDouble
			{
				PortraitPhone = 17,
				LandscapePhone = 17,
				PortraitTablet = 20,
				LandscapeTablet = 20
			}));
			ageLimitLabel.SetBinding(Label.TextProperty, Provide(new TranslateExtension { Key = "LabelAgeLimitMsg" }));
			ageLimitLabel.SetDynamicResource(Label.TextColorProperty, "Black400");
			messagesLayout.Children.Add(ageLimitLabel);

			pickersGrid.Children.Add(messagesLayout);

			contentGrid.Children.Add(pickersGrid);

			// Buttons
			var buttonsLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 15
			};
			Grid.SetRow(buttonsLayout, 3);

			NextButton = new Button();
			NextButton.SetBinding(Button.CommandProperty, new Binding("NavigateToNextStepCommand"));
			NextButton.SetBinding(View.HorizontalOptionsProperty, Provide(new OnOrientationLayoutOptions
			{
				PortraitPhone = LayoutOptions.Fill,
				LandscapePhone = LayoutOptions.Center,
				PortraitTablet = LayoutOptions.Fill,
				LandscapeTablet = LayoutOptions.Center
			}));
			NextButton.Style = (Style)StaticResource("PrimaryActionButtonStyle");
			NextButton.SetBinding(Button.TextProperty, new Binding("StepName"));
			NextButton.SetBinding(WidthRequestProperty, Provide(new OnOrientationDouble
			{
				LandscapePhone = 200,
				LandscapeTablet = 400
			}));
			buttonsLayout.Children.Add(NextButton);

			var backButton = new Button
			{
				HorizontalOptions = LayoutOptions.Center,
				Opacity = 0.6
			};
			backButton.SetBinding(Button.CommandProperty, new Binding("NavigateToPreviousStepCommand"));
			backButton.SetBinding(IsVisibleProperty, new Binding("HasPrevious"));
			backButton.Style = (Style)StaticResource("TransparentButtonStyle");
			backButton.SetBinding(Button.TextProperty, Provide(new TranslateExtension { Key = "ButtonBack" }));
			backButton.SetDynamicResource(Button.TextColorProperty, "DarkGreyColor");
			buttonsLayout.Children.Add(backButton);

			contentGrid.Children.Add(buttonsLayout);

			mainContainer.Children.Add(contentGrid);

			scrollView.Content = mainContainer;
			modalTemplate.Body = scrollView;
			Content = modalTemplate;
		}

		private object StaticResource(string key)
		{
			// Page resources take precedence over application resources with the same key.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}

			return Application.Current.Resources[key];
		}

		private static Binding Provide(IMarkupExtension<Binding> extension)
		{
			return extension.ProvideValue(null);
		}
    }
}
