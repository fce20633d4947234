/*
 * Builds the device page's whole visual tree in code and wires each control to the bound view
 * model by property name. InitializeComponent first attaches a name scope and page resources, then
 * nests a three-row grid inside a scroll view inside an AppModalTemplate. The middle row holds
 * three alternative views whose visibility comes from bindings. Orientation and SetMarkupBinding
 * turn per-orientation sizes and translation keys into bindings through a hand-built service
 * provider. FindStaticResource looks up styles and images, and RegisterName records controls in
 * the name scope before they are copied into the public fields at the end.
 */
using FFImageLoading.Forms;
using Jalvoria.Core.Controls;
using Jalvoria.Core.Converters;
using Jalvoria.Core.ViewModels;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Views.Templates;
using System.Collections.Generic;
using System.ComponentModel;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace Jalvoria.Core.Views.Devices
{
	public partial class DeviceView : BaseContentPage
	{

		/// <summary>
		/// Each public field below stays null until InitializeComponent finishes, because it is
		/// assigned from the matching local control only after the full tree is built.
		/// </summary>
		public Grid mainContainer;
		public CustomLoader loader;
		public Button ConnectButton;
		public Button CloseButton;
		public Button SyncNowButton;
		public Button DisconnectButton;
		public Button SyncNowDisabledButton;
		public Button CloseSmallButton;
		public Button DeviceMenuButton;

		/// <summary>
		/// Order matters here: the name scope must be attached before SetMarkupBinding reads it
		/// back, and Resources must be replaced before the first FindStaticResource call.
		/// </summary>
		private void InitializeComponent ()
		{
			// Reuses any name scope already on the page and otherwise creates one; SetNameScope
			// then makes it the scope that GetNameScope returns inside SetMarkupBinding and
			// RegisterName.
			var nameScope = NameScope.GetNameScope (this) ?? new NameScope ();
			NameScope.SetNameScope (this, nameScope);

			var inverseBoolConverter = new InverseBoolConverter ();
			var textToBoolConverter = new TextToBoolConverter ();
			// Replaces the page's Resources with a dictionary holding only the two converters, so
			// every style and image key requested later falls through to
			// Application.Current.Resources.
			Resources = new ResourceDictionary {
				{ "InverseBoolConverter", inverseBoolConverter },
				{ "TextToBoolConverter", textToBoolConverter },
			};
			SetValue (UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Top | IOSSafeArea.Bottom);
			SetValue (UXDivers.Grial.Effects.IOSSafeAreaBottomSizeProperty, 1d);
			SetValue (UXDivers.Grial.Effects.IOSSafeAreaTopSizeProperty, 10d);
			SetValue (ViewModelLocator.AutoWireViewModelProperty, true);

			var modalTemplate = new AppModalTemplate ();
			// IsBusy and IsSuccess resolve against the page's binding context, which the template
			// inherits once it becomes the page content at the end of this method.
			modalTemplate.SetBinding (AppModalTemplate.IsBusyProperty, "IsBusy");
			modalTemplate.SetBinding (AppModalTemplate.IsSuccessProperty, "IsSuccess");

			var scrollView = new ScrollView ();

			var container = new Grid ();
			RegisterName (nameScope, "mainContainer", container);

			var contentGrid = new Grid {
				Padding = new Thickness (30),
				RowSpacing = 30,
			};
			// Side margins depend on device and orientation: 10 on each side in portrait, 100 on a
			// landscape phone, and 120 on tablets, which also get a bottom margin of 20.
			SetMarkupBinding (contentGrid, View.MarginProperty, new OnOrientationThickness {
				Portrait = new Thickness (10, 0),
				LandscapePhone = new Thickness (100, 0),
				PortraitTablet = new Thickness (120, 0, 120, 20),
				LandscapeTablet = new Thickness (120, 0, 120, 20),
			});
			// Header and footer rows size to their content, and the star row takes whatever height
			// is left for the image, spinner or timer.
			contentGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			contentGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

			// Header: logo, title and description
			var headerLayout = new StackLayout { Spacing = 15 };
			Grid.SetRow (headerLayout, 0);

			var logoImage = new Image {
				Margin = new Thickness (0, 0, 0, 15),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 100,
			};
			logoImage.SetBinding (Image.SourceProperty, "LogoSource");
			headerLayout.Children.Add (logoImage);

			var titleLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
			SetMarkupBinding (titleLabel, Label.FontSizeProperty, Orientation (20, 20, 30, 30));
			titleLabel.Style = FindStaticResource<Style> ("LabelBoldStyle");
			titleLabel.SetBinding (Label.TextProperty, "Title");
			headerLayout.Children.Add (titleLabel);

			var descriptionLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
			SetMarkupBinding (descriptionLabel, Label.FontSizeProperty, Orientation (16, 16, 22, 22));
			// Visibility is derived from Description through the TextToBoolConverter instance
			// registered in Resources, so the label's presence follows the same value that fills
			// its text.
			descriptionLabel.SetBinding (VisualElement.IsVisibleProperty, new Binding ("Description", converter: textToBoolConverter));
			descriptionLabel.SetBinding (Label.TextProperty, "Description");
			descriptionLabel.SetDynamicResource (Label.TextColorProperty, "BaseSemiLightTextColor");
			headerLayout.Children.Add (descriptionLabel);

			contentGrid.Children.Add (headerLayout);

			// Static device image
			var deviceImage = new CachedImage { Aspect = Aspect.AspectFit };
			// Row 1 is shared by the static image, the spinner grid and the timer grid, which are
			// told apart only by their ShowStaticImage, ShowSpinner and ShowTimer bindings. If
			// several are true at once they overlap, and views added later draw above earlier
			// ones.
			Grid.SetRow (deviceImage, 1);
			deviceImage.SetBinding (VisualElement.IsVisibleProperty, "ShowStaticImage");
			// The image source is a fixed resource rather than a binding, so it does not change
			// with the view model.
			deviceImage.Source = FindStaticResource<ImageSource> ("DeviceWatchImage");
			contentGrid.Children.Add (deviceImage);

			// Spinner shown while synchronising
			var spinnerGrid = new Grid {
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
			};
			Grid.SetRow (spinnerGrid, 1);
			spinnerGrid.SetBinding (VisualElement.IsVisibleProperty, "ShowSpinner");

			var customLoader = new CustomLoader ();
			RegisterName (nameScope, "loader", customLoader);
			// The loader is 250 high on phones and 350 on tablets in either orientation.
			SetMarkupBinding (customLoader, VisualElement.HeightRequestProperty, Orientation (250, 250, 350, 350));
			customLoader.HorizontalOptions = LayoutOptions.Center;
			// Running and visible are set directly, so the loader's appearance is governed only by
			// the ShowSpinner binding on its parent grid.
			customLoader.SetValue (CustomLoader.IsRunningProperty, true);
			customLoader.IsVisible = true;
			customLoader.SetValue (CustomLoader.RotationLenghtProperty, 2000);
			customLoader.Source = FindStaticResource<ImageSource> ("SpinnerImage");
			customLoader.VerticalOptions = LayoutOptions.Center;
			spinnerGrid.Children.Add (customLoader);

			var synchronisingLabel = new Label {
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
			};
			SetMarkupBinding (synchronisingLabel, Label.FontSizeProperty, Orientation (16, 16, 18, 18));
			synchronisingLabel.Style = FindStaticResource<Style> ("LabelBoldStyle");
			// Passing the TranslateExtension through SetMarkupBinding turns the key into a binding
			// on Text rather than a one-off string.
			SetMarkupBinding (synchronisingLabel, Label.TextProperty, new TranslateExtension { Key = "StringSynchronising" });
			synchronisingLabel.SetDynamicResource (Label.TextColorProperty, "AccentColor");
			spinnerGrid.Children.Add (synchronisingLabel);

			contentGrid.Children.Add (spinnerGrid);

			// Countdown timer
			var timerGrid = new Grid {
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
			};
			Grid.SetRow (timerGrid, 1);
			timerGrid.SetBinding (VisualElement.IsVisibleProperty, "ShowTimer");

			// A corner radius of half the size makes each box a circle: the 240 outer circle with
			// radius 120 and the 180 inner circle with radius 90 leave a grey ring 30 wide around
			// the countdown.
			var outerCircle = new BoxView {
				CornerRadius = new CornerRadius (120),
				HeightRequest = 240,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 240,
			};
			outerCircle.SetDynamicResource (VisualElement.BackgroundColorProperty, "LightGreyColor");
			timerGrid.Children.Add (outerCircle);

			// Added after the outer circle, so it draws on top and covers the ring's centre in
			// white.
			var innerCircle = new BoxView {
				BackgroundColor = Color.White,
				CornerRadius = new CornerRadius (90),
				HeightRequest = 180,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 180,
			};
			timerGrid.Children.Add (innerCircle);

			var countdownLayout = new StackLayout {
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
			};

			var countdownLabel = new Label {
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center,
			};
			SetMarkupBinding (countdownLabel, Label.FontSizeProperty, Orientation (40, 40, 50, 50));
			countdownLabel.Style = FindStaticResource<Style> ("LabelBoldStyle");
			countdownLabel.SetBinding (Label.TextProperty, "SyncCountdown");
			countdownLabel.SetDynamicResource (Label.TextColorProperty, "BaseLightTextColor");
			countdownLayout.Children.Add (countdownLabel);

			var minutesLabel = new Label {
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				TextTransform = TextTransform.Lowercase,
				VerticalOptions = LayoutOptions.Center,
			};
			SetMarkupBinding (minutesLabel, Label.FontSizeProperty, Orientation (16, 16, 20, 20));
			// TextTransform lowercases whatever the translation returns, so the unit always reads
			// in lower case under the number.
			SetMarkupBinding (minutesLabel, Label.TextProperty, new TranslateExtension { Key = "StringMinutes" });
			minutesLabel.SetDynamicResource (Label.TextColorProperty, "BaseLightTextColor");
			countdownLayout.Children.Add (minutesLabel);

			timerGrid.Children.Add (countdownLayout);
			contentGrid.Children.Add (timerGrid);

			// Footer: description and actions
			var footerLayout = new StackLayout { Spacing = 15 };
			Grid.SetRow (footerLayout, 2);

			var footerLabel = new Label {
				Margin = new Thickness (0, 0, 0, 20),
				HorizontalTextAlignment = TextAlignment.Center,
			};
			SetMarkupBinding (footerLabel, Label.FontSizeProperty, Orientation (16, 16, 22, 22));
			// Unlike the header description, this label has no visibility binding, so it keeps its
			// margin even when FooterDescription is empty.
			footerLabel.SetBinding (Label.TextProperty, "FooterDescription");
			footerLayout.Children.Add (footerLabel);

			var connectButton = new Button { HorizontalOptions = LayoutOptions.Center };
			RegisterName (nameScope, "ConnectButton", connectButton);
			connectButton.SetBinding (Button.CommandProperty, "ConnectCommand");
			connectButton.SetBinding (VisualElement.IsVisibleProperty, "ShowConnectButton");
			connectButton.Style = FindStaticResource<Style> ("SecondaryActionButtonStyle");
			connectButton.SetBinding (Button.TextProperty, "ConnectButtonText");
			// The connect and close buttons are 300 wide on a portrait phone and 400 in every
			// other case.
			SetMarkupBinding (connectButton, VisualElement.WidthRequestProperty, Orientation (300, 400, 400, 400));
			footerLayout.Children.Add (connectButton);

			var closeButton = new Button { HorizontalOptions = LayoutOptions.Center };
			RegisterName (nameScope, "CloseButton", closeButton);
			// This button, the small close button and the activities button all invoke
			// CancelCommand, so closing behaves the same from each of them.
			closeButton.SetBinding (Button.CommandProperty, "CancelCommand");
			closeButton.SetBinding (VisualElement.IsVisibleProperty, "ShowCloseButton");
			closeButton.Style = FindStaticResource<Style> ("PrimaryActionButtonStyle");
			SetMarkupBinding (closeButton, Button.TextProperty, new TranslateExtension { Key = "ButtonClose" });
			SetMarkupBinding (closeButton, VisualElement.WidthRequestProperty, Orientation (300, 400, 400, 400));
			footerLayout.Children.Add (closeButton);

			var syncAndDisconnectLayout = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal,
				Spacing = 30,
			};
			// Shows the sync and disconnect pair as one row. Its sibling row below swaps in a
			// non-interactive sync button beside a close button.
			syncAndDisconnectLayout.SetBinding (VisualElement.IsVisibleProperty, "ShowSyncAndDisconnectButtons");

			var syncNowButton = new Button { HorizontalOptions = LayoutOptions.Start };
			RegisterName (nameScope, "SyncNowButton", syncNowButton);
			syncNowButton.SetBinding (Button.CommandProperty, "SyncNowCommand");
			syncNowButton.Style = FindStaticResource<Style> ("PrimaryActionButtonStyle");
			SetMarkupBinding (syncNowButton, Button.TextProperty, new TranslateExtension { Key = "ButtonSyncNow" });
			// On a portrait phone the pair takes 150 + 30 spacing + 150 = 330; elsewhere it takes
			// 300 + 30 + 300 = 630.
			SetMarkupBinding (syncNowButton, VisualElement.WidthRequestProperty, Orientation (150, 300, 300, 300));
			syncAndDisconnectLayout.Children.Add (syncNowButton);

			var disconnectButton = new Button { HorizontalOptions = LayoutOptions.End };
			RegisterName (nameScope, "DisconnectButton", disconnectButton);
			disconnectButton.SetBinding (Button.CommandProperty, "DisconnectCommand");
			disconnectButton.Style = FindStaticResource<Style> ("DarkActionButtonStyle");
			SetMarkupBinding (disconnectButton, Button.TextProperty, new TranslateExtension { Key = "ButtonDisconnect" });
			SetMarkupBinding (disconnectButton, VisualElement.WidthRequestProperty, Orientation (150, 300, 300, 300));
			syncAndDisconnectLayout.Children.Add (disconnectButton);

			footerLayout.Children.Add (syncAndDisconnectLayout);

			var syncAndCloseLayout = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Horizontal,
				Spacing = 30,
			};
			syncAndCloseLayout.SetBinding (VisualElement.IsVisibleProperty, "ShowSyncAndCloseButtons");

			// No command is bound, so this button only shows the disabled look in place of
			// SyncNowButton.
			var syncNowDisabledButton = new Button { HorizontalOptions = LayoutOptions.Start };
			RegisterName (nameScope, "SyncNowDisabledButton", syncNowDisabledButton);
			syncNowDisabledButton.Style = FindStaticResource<Style> ("DisabledButtonStyle");
			SetMarkupBinding (syncNowDisabledButton, Button.TextProperty, new TranslateExtension { Key = "ButtonSyncNow" });
			SetMarkupBinding (syncNowDisabledButton, VisualElement.WidthRequestProperty, Orientation (150, 300, 300, 300));
			syncAndCloseLayout.Children.Add (syncNowDisabledButton);

			var closeSmallButton = new Button { HorizontalOptions = LayoutOptions.Center };
			RegisterName (nameScope, "CloseSmallButton", closeSmallButton);
			closeSmallButton.SetBinding (Button.CommandProperty, "CancelCommand");
			closeSmallButton.Style = FindStaticResource<Style> ("PrimaryActionButtonStyle");
			SetMarkupBinding (closeSmallButton, Button.TextProperty, new TranslateExtension { Key = "ButtonClose" });
			SetMarkupBinding (closeSmallButton, VisualElement.WidthRequestProperty, Orientation (150, 300, 300, 300));
			syncAndCloseLayout.Children.Add (closeSmallButton);

			footerLayout.Children.Add (syncAndCloseLayout);

			// Starts hidden, has no visibility binding, and is neither named nor stored in a
			// field, so nothing in this method can show it.
			var seeActivitiesButton = new Button {
				HorizontalOptions = LayoutOptions.Center,
				IsVisible = false,
			};
			seeActivitiesButton.SetBinding (Button.CommandProperty, "CancelCommand");
			seeActivitiesButton.Style = FindStaticResource<Style> ("TransparentButtonStyle");
			SetMarkupBinding (seeActivitiesButton, Button.TextProperty, new TranslateExtension { Key = "ButtonSeeActivities" });
			seeActivitiesButton.SetDynamicResource (Button.TextColorProperty, "AccentColor");
			footerLayout.Children.Add (seeActivitiesButton);

			var deviceMenuButton = new Button { HorizontalOptions = LayoutOptions.Center };
			RegisterName (nameScope, "DeviceMenuButton", deviceMenuButton);
			// Handled by the page's DeviceMenuButton_Clicked event handler rather than by a
			// view-model command like the other buttons.
			deviceMenuButton.Clicked += DeviceMenuButton_Clicked;
			deviceMenuButton.Style = FindStaticResource<Style> ("TransparentButtonStyle");
			SetMarkupBinding (deviceMenuButton, Button.TextProperty, new TranslateExtension { Key = "DeviceListMenuViewStringTitle" });
			deviceMenuButton.SetDynamicResource (Button.TextColorProperty, "AccentColor");
			footerLayout.Children.Add (deviceMenuButton);

			contentGrid.Children.Add (footerLayout);
			container.Children.Add (contentGrid);

			// Close icon
			var closeIconLabel = new Label { HorizontalOptions = LayoutOptions.Center };
			// Added to container after contentGrid, so the icon draws above the content; tapping
			// it runs OnCloseButtonClicked.
			Grid.SetRow (closeIconLabel, 1);
			closeIconLabel.Style = FindStaticResource<Style> ("IconCloseLabelStyle");
			closeIconLabel.SetDynamicResource (Label.TextColorProperty, "BaseTextColor");
			var closeTapGesture = new TapGestureRecognizer ();
			closeTapGesture.Tapped += OnCloseButtonClicked;
			closeIconLabel.GestureRecognizers.Add (closeTapGesture);
			container.Children.Add (closeIconLabel);

			// The fields are filled only here, after every control is configured, so code reading
			// them sees finished controls.
			this.mainContainer = container;
			this.loader = customLoader;
			this.ConnectButton = connectButton;
			this.CloseButton = closeButton;
			this.SyncNowButton = syncNowButton;
			this.DisconnectButton = disconnectButton;
			this.SyncNowDisabledButton = syncNowDisabledButton;
			this.CloseSmallButton = closeSmallButton;
			this.DeviceMenuButton = deviceMenuButton;

			// Assembles the tree from the inside out: container into the scroll view, the scroll
			// view into the template body, and the template as the page content.
			scrollView.Content = container;
			modalTemplate.Body = scrollView;
			Content = modalTemplate;
		}

		/// <summary>
		/// Packs four sizes into one orientation-aware value. For example, Orientation(20, 20, 30,
		/// 30) gives the title 20 on phones in either orientation and 30 on tablets.
		/// </summary>
		private static OnOrientationDouble Orientation (double portraitPhone, double landscapePhone, double portraitTablet, double landscapeTablet)
		{
			return new OnOrientationDouble {
				PortraitPhone = portraitPhone,
				LandscapePhone = landscapePhone,
				PortraitTablet = portraitTablet,
				LandscapeTablet = landscapeTablet,
			};
		}

		/// <summary>
		/// Evaluates a markup extension as the XAML loader would: it builds a service provider,
		/// asks the extension for a Binding and applies it to the target property.
		/// </summary>
		private void SetMarkupBinding (BindableObject target, BindableProperty property, IMarkupExtension<Binding> extension)
		{
			// The object chain puts the target first and the page second, and the page's name
			// scope is passed along so the extension can resolve references.
			var valueTarget = new SimpleValueTargetProvider (new object [] { target, this }, property, NameScope.GetNameScope (this));
			var serviceProvider = new XamlServiceProvider ();
			serviceProvider.Add (typeof (IProvideValueTarget), valueTarget);
			// The same provider object answers both service types, so the extension sees one
			// consistent target and reference source.
			serviceProvider.Add (typeof (IReferenceProvider), valueTarget);
			target.SetBinding (property, extension.ProvideValue (serviceProvider));
		}

		/// <summary>
		/// Searches the page's Resources first and then the application's, and throws
		/// KeyNotFoundException if neither has the key.
		/// </summary>
		private T FindStaticResource<T> (string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue (key, out value))
				return (T)value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return (T)value;
			throw new KeyNotFoundException ($"StaticResource not found for key {key}");
		}

		/// <summary>
		/// Adds the element to the name scope under the given name and also uses that name as its
		/// StyleId.
		/// </summary>
		private static void RegisterName (INameScope nameScope, string name, Element element)
		{
			nameScope.RegisterName (name, element);
			// An existing StyleId is kept, so a value set earlier is not overwritten by the
			// registered name.
			if (element.StyleId == null)
				element.StyleId = name;
		}
	}
}
