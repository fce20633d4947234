/*
 * Builds the partner home page in code. A banner image sits under a header with the logos, the
 * avatar, the banner texts and a More button, and a grid of custom links and a grid of activities
 * follow it. All of this is inside a scroll view that becomes the body of AppMainTemplate and
 * shows only while IsBusy is false. As AbsoluteScrollY goes from zero to the image's height, the
 * banner fades and moves and the header scales down to 0.85.
 */
using FFImageLoading.Forms;
using Jalvoria.Core.Controls;
using Jalvoria.Core.Converters;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Views.Templates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Navigation {
    public partial class PartnerHomepageView : Jalvoria.Core.BaseContentPage {
        private AppMainTemplate template;
        private UXDivers.Grial.ScrollViewScrollBehavior scroll;
        private CachedImage img;
        private Grid MoreMenuHeaderTop;
        private Image MenuLogoImage;
        private Image MenuStudyLogoImage;
        private CircleCachedImage avatar;

        private void InitializeComponent() {
            var inverseBoolConverter = new InverseBoolConverter();
            var textToBoolConverter = new TextToBoolConverter();
            var resources = new ResourceDictionary();
            var partnerScrollView = new ScrollView();
            var pageGrid = new Grid();
            var bannerGrid = new Grid();
            var headerGrid = new Grid();
            var profileGrid = new Grid();
            var bannerTextLayout = new StackLayout();
            var bannerSuperTextLabel = new Label();
            var bannerTitleLabel = new Label();
            var bannerTextLabel = new Label();
            var moreButton = new Button();
            var curvedMask = new CurvedMask();
            var linksLayout = new StackLayout();
            var customLinksGrid = new UXDivers.Grial.GridView();
            var activitiesLayout = new StackLayout();
            var activitiesLabel = new Label();
            var activitiesGrid = new UXDivers.Grial.GridView();
            var animateOpacity = new UXDivers.Grial.AnimatedOpacity();
            var animateTranslateY = new UXDivers.Grial.AnimatedTranslationY();
            var animateScale = new UXDivers.Grial.AnimatedScale();

            template = new AppMainTemplate();
            scroll = new UXDivers.Grial.ScrollViewScrollBehavior();
            img = new CachedImage();
            MoreMenuHeaderTop = new Grid();
            MenuLogoImage = new Image();
            MenuStudyLogoImage = new Image();
            avatar = new CircleCachedImage();

            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            RegisterNamedElement(nameScope, "template", template);
            nameScope.RegisterName("scroll", scroll);
            RegisterNamedElement(nameScope, "img", img);
            RegisterNamedElement(nameScope, "MoreMenuHeaderTop", MoreMenuHeaderTop);
            RegisterNamedElement(nameScope, "MenuLogoImage", MenuLogoImage);
            RegisterNamedElement(nameScope, "MenuStudyLogoImage", MenuStudyLogoImage);
            RegisterNamedElement(nameScope, "avatar", avatar);

            Resources = resources;
            resources.Add("InverseBoolConverter", inverseBoolConverter);
            resources.Add("TextToBoolConverter", textToBoolConverter);
            SetBinding(Page.TitleProperty, Translate("NavigationMainMenu"));
            SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, UXDivers.Grial.IOSSafeArea.Top | UXDivers.Grial.IOSSafeArea.Bottom);
            SetValue(UXDivers.Grial.Effects.IOSSafeAreaBottomSizeProperty, 1d);
            SetValue(UXDivers.Grial.Effects.IOSSafeAreaTopSizeProperty, 10d);
            SetValue(ViewModelLocator.AutoWireViewModelProperty, true);
            BackgroundColor = GetResource<Color>("AccentColor");

            template.BackgroundColor = GetResource<Color>("AccentColor");
            template.SetBinding(AppMainTemplate.IsBusyProperty, new Binding("IsBusy"));
            template.TabSelectedIndex = 0;

            partnerScrollView.BackgroundColor = GetResource<Color>("AccentColor");
            partnerScrollView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: inverseBoolConverter));
            partnerScrollView.Behaviors.Add(scroll);

            pageGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor50");
            pageGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(340) });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            Grid.SetRow(bannerGrid, 0);
            bannerGrid.BackgroundColor = GetResource<Color>("AccentColor");
            bannerGrid.IsClippedToBounds = true;
            img.Aspect = Aspect.AspectFill;
            img.SetBinding(CachedImage.SourceProperty, new Binding("PageSettings.BannerImage"));

            animateOpacity.SetValue(UXDivers.Grial.AnimatedIntervalBaseBehavior.EasingProperty, UXDivers.Grial.EasingType.CubicOut);
            animateOpacity.SetValue(UXDivers.Grial.AnimatedDouble.EndProperty, 0d);
            animateOpacity.SetBinding(UXDivers.Grial.AnimatedBaseBehavior.ProgressProperty, new Binding("AbsoluteScrollY", source: scroll));
            animateOpacity.SetBinding(UXDivers.Grial.AnimatedIntervalBaseBehavior.ProgressEndProperty, new Binding("Height", source: img));
            animateOpacity.SetValue(UXDivers.Grial.AnimatedIntervalBaseBehavior.ProgressStartProperty, 0d);
            animateOpacity.SetValue(UXDivers.Grial.AnimatedDouble.StartProperty, 1d);
            img.Behaviors.Add(animateOpacity);

            animateTranslateY.SetValue(UXDivers.Grial.AnimatedIntervalBaseBehavior.EasingProperty, UXDivers.Grial.EasingType.BackOut);
            animateTranslateY.SetBinding(UXDivers.Grial.AnimatedDouble.EndProperty, new Binding("Height", source: img));
            animateTranslateY.SetValue(UXDivers.Grial.AnimatedDouble.MultiplyValueProperty, 0.5d);
            animateTranslateY.SetBinding(UXDivers.Grial.AnimatedBaseBehavior.ProgressProperty, new Binding("AbsoluteScrollY", source: scroll));
            animateTranslateY.SetBinding(UXDivers.Grial.AnimatedIntervalBaseBehavior.ProgressEndProperty, new Binding("Height", source: img));
            animateTranslateY.SetValue(UXDivers.Grial.AnimatedIntervalBaseBehavior.ProgressStartProperty, 0d);
            animateTranslateY.SetValue(UXDivers.Grial.AnimatedDouble.StartProperty, 0d);
            img.Behaviors.Add(animateTranslateY);

            bannerGrid.Children.Add(img);
            pageGrid.Children.Add(bannerGrid);

            Grid.SetRow(headerGrid, 0);
            animateScale.SetValue(UXDivers.Grial.AnimatedIntervalBaseBehavior.EasingProperty, UXDivers.Grial.EasingType.CubicOut);
            animateScale.SetValue(UXDivers.Grial.AnimatedDouble.EndProperty, 0.85d);
            animateScale.SetBinding(UXDivers.Grial.AnimatedBaseBehavior.ProgressProperty, new Binding("AbsoluteScrollY", source: scroll));
            animateScale.SetBinding(UXDivers.Grial.AnimatedIntervalBaseBehavior.ProgressEndProperty, new Binding("Height", source: img));
            animateScale.SetValue(UXDivers.Grial.AnimatedIntervalBaseBehavior.ProgressStartProperty, 0d);
            animateScale.SetValue(UXDivers.Grial.AnimatedDouble.StartProperty, 1d);
            headerGrid.Behaviors.Add(animateScale);
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            Grid.SetRow(MoreMenuHeaderTop, 0);
            MoreMenuHeaderTop.Margin = new Thickness(20d, 10d, 20d, 20d);
            MoreMenuHeaderTop.ColumnSpacing = 12d;
            MoreMenuHeaderTop.RowSpacing = 0d;
            MoreMenuHeaderTop.VerticalOptions = LayoutOptions.Start;
            MoreMenuHeaderTop.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Grid.SetRow(MenuLogoImage, 0);
            Grid.SetColumn(MenuLogoImage, 0);
            MenuLogoImage.HeightRequest = 62d;
            MenuLogoImage.HorizontalOptions = LayoutOptions.Start;
            MenuLogoImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInAppLogoVisible"));
            MenuLogoImage.SetBinding(Image.SourceProperty, new Binding("AppLogo"));
            MenuLogoImage.VerticalOptions = LayoutOptions.Center;
            MoreMenuHeaderTop.Children.Add(MenuLogoImage);

            Grid.SetRow(MenuStudyLogoImage, 0);
            Grid.SetColumn(MenuStudyLogoImage, 0);
            MenuStudyLogoImage.HeightRequest = 62d;
            MenuStudyLogoImage.HorizontalOptions = LayoutOptions.Start;
            MenuStudyLogoImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsStudyAppLogoVisible"));
            MenuStudyLogoImage.SetBinding(Image.SourceProperty, new Binding("StudyLogo"));
            MenuStudyLogoImage.VerticalOptions = LayoutOptions.Center;
            MenuStudyLogoImage.WidthRequest = 180d;
            MoreMenuHeaderTop.Children.Add(MenuStudyLogoImage);

            Grid.SetRow(profileGrid, 0);
            Grid.SetColumn(profileGrid, 1);
            profileGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsProfilePicVisible"));
            avatar.HeightRequest = 40d;
            avatar.HorizontalOptions = LayoutOptions.End;
            avatar.SetBinding(CachedImage.SourceProperty, new Binding("ProfilePhoto"));
            avatar.VerticalOptions = LayoutOptions.Center;
            avatar.WidthRequest = 40d;
            profileGrid.Children.Add(avatar);
            MoreMenuHeaderTop.Children.Add(profileGrid);
            headerGrid.Children.Add(MoreMenuHeaderTop);

            Grid.SetRow(bannerTextLayout, 1);
            bannerTextLayout.Margin = new Thickness(25d, 10d, 25d, 0d);
            bannerTextLayout.Spacing = 5d;
            bannerTextLayout.VerticalOptions = LayoutOptions.Start;

            bannerSuperTextLabel.FontSize = 13d;
            bannerSuperTextLabel.SetBinding(Label.TextProperty, new Binding("PageSettings.BannerSuperText"));
            bannerSuperTextLabel.TextColor = GetResource<Color>("InverseTextColor");
            bannerTextLayout.Children.Add(bannerSuperTextLabel);

            bannerTitleLabel.FontSize = 22d;
            bannerTitleLabel.Style = GetResource<Style>("LabelBoldStyle");
            bannerTitleLabel.SetBinding(Label.TextProperty, new Binding("PageSettings.BannerTitle"));
            bannerTitleLabel.TextColor = GetResource<Color>("InverseTextColor");
            bannerTextLayout.Children.Add(bannerTitleLabel);

            bannerTextLabel.Margin = new Thickness(0d, 10d, 0d, 0d);
            bannerTextLabel.SetBinding(Label.TextProperty, new Binding("PageSettings.BannerText"));
            bannerTextLabel.TextColor = GetResource<Color>("InverseTextColor");
            bannerTextLayout.Children.Add(bannerTextLabel);

            moreButton.Margin = new Thickness(0d, 25d, 0d, 0d);
            moreButton.BackgroundColor = GetResource<Color>("InverseTextColor");
            moreButton.SetBinding(Button.CommandProperty, new Binding("MoreNavigationCommand"));
            moreButton.FontAttributes = FontAttributes.Bold;
            moreButton.FontFamily = GetResource<string>("AppBoldFontFamily");
            moreButton.HorizontalOptions = LayoutOptions.End;
            moreButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("PageSettings.BannerUrl", converter: textToBoolConverter));
            moreButton.Style = GetResource<Style>("SecondaryActionButtonStyle");
            moreButton.SetBinding(Button.TextProperty, Translate("More"));
            moreButton.TextColor = GetResource<Color>("AccentColor");
            moreButton.WidthRequest = 90d;
            bannerTextLayout.Children.Add(moreButton);
            headerGrid.Children.Add(bannerTextLayout);
            pageGrid.Children.Add(headerGrid);

            Grid.SetRow(curvedMask, 0);
            curvedMask.Margin = new Thickness(-20d, 0d);
            curvedMask.SetDynamicResource(CurvedMask.MaskColorProperty, "AccentColor50");
            curvedMask.VerticalOptions = LayoutOptions.End;
            pageGrid.Children.Add(curvedMask);

            Grid.SetRow(linksLayout, 1);
            linksLayout.BackgroundColor = GetResource<Color>("AccentColor100");
            linksLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

            customLinksGrid.SetBinding(Xamarin.Forms.Layout.PaddingProperty, OrientationPadding());
            customLinksGrid.BackgroundColor = GetResource<Color>("AccentColor50");
            customLinksGrid.SetValue(UXDivers.Grial.GridView.ColumnCountProperty, 2);
            customLinksGrid.SetValue(Grid.ColumnSpacingProperty, 30d);
            customLinksGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            customLinksGrid.SetBinding(UXDivers.Grial.GridView.ItemClickCommandProperty, new Binding("CustomLinksNavigationCommand"));
            customLinksGrid.SetBinding(UXDivers.Grial.GridView.ItemsSourceProperty, new Binding("PageSettings.Links"));
            customLinksGrid.SetValue(Grid.RowSpacingProperty, 20d);
            customLinksGrid.VerticalOptions = LayoutOptions.Start;
            var customLinkTemplateLoader = new CustomLinkTemplateLoader();
            var customLinkTemplate = new DataTemplate(customLinkTemplateLoader.LoadDataTemplate);
            customLinkTemplateLoader.parentValues = new object[] { customLinkTemplate, customLinksGrid, linksLayout, pageGrid, partnerScrollView, template, this };
            customLinkTemplateLoader.root = this;
            customLinksGrid.SetValue(UXDivers.Grial.GridView.ItemTemplateProperty, customLinkTemplate);
            linksLayout.Children.Add(customLinksGrid);

            activitiesLayout.SetBinding(Xamarin.Forms.Layout.PaddingProperty, OrientationPadding());
            activitiesLayout.BackgroundColor = GetResource<Color>("AccentColor100");
            activitiesLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            activitiesLayout.Spacing = 20d;

            activitiesLabel.FontSize = 18d;
            activitiesLabel.Style = GetResource<Style>("LabelBoldStyle");
            activitiesLabel.SetBinding(Label.TextProperty, Translate("LabelMyActivities"));
            activitiesLayout.Children.Add(activitiesLabel);

            activitiesGrid.Padding = new Thickness(0d);
            activitiesGrid.SetValue(UXDivers.Grial.GridView.ColumnCountProperty, 3);
            activitiesGrid.SetValue(Grid.ColumnSpacingProperty, 20d);
            activitiesGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            activitiesGrid.SetBinding(UXDivers.Grial.GridView.ItemClickCommandProperty, new Binding("MyActivitiesNavigationCommand"));
            activitiesGrid.SetBinding(UXDivers.Grial.GridView.ItemsSourceProperty, new Binding("MyActivities"));
            activitiesGrid.SetValue(Grid.RowSpacingProperty, 20d);
            activitiesGrid.VerticalOptions = LayoutOptions.Start;
            var activityTemplateLoader = new ActivityTemplateLoader();
            var activityTemplate = new DataTemplate(activityTemplateLoader.LoadDataTemplate);
            activityTemplateLoader.parentValues = new object[] { activityTemplate, activitiesGrid, activitiesLayout, linksLayout, pageGrid, partnerScrollView, template, this };
            activityTemplateLoader.root = this;
            activitiesGrid.SetValue(UXDivers.Grial.GridView.ItemTemplateProperty, activityTemplate);
            activitiesLayout.Children.Add(activitiesGrid);
            linksLayout.Children.Add(activitiesLayout);
            pageGrid.Children.Add(linksLayout);

            partnerScrollView.Content = pageGrid;
            template.Body = partnerScrollView;
            SetValue(ContentPage.ContentProperty, template);
        }

        private static void RegisterNamedElement(Xamarin.Forms.Internals.INameScope nameScope, string name, Element element) {
            nameScope.RegisterName(name, element);
            // The name is copied into StyleId only when StyleId is unset, so a value set earlier
            // is kept.
            if (element.StyleId == null) {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Looks in the page's own resources first and falls back to the application-wide
        /// dictionary.
        /// </summary>
        private T GetResource<T>(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return (T)value;
            }
            return (T)Application.Current.Resources[key];
        }

        private static Binding Translate(string key) {
            IMarkupExtension<Binding> extension = new UXDivers.Grial.TranslateExtension { Key = key };
            return extension.ProvideValue(null);
        }

        /// <summary>
        /// Sides get 25 of padding in portrait, 150 on a landscape phone and 200 on tablets; top
        /// and bottom stay 20.
        /// </summary>
        private static Binding OrientationPadding() {
            IMarkupExtension<Binding> thickness = new UXDivers.Grial.OnOrientationThickness {
                Portrait = new Thickness(25d, 20d, 25d, 20d),
                LandscapePhone = new Thickness(150d, 20d, 150d, 20d),
                PortraitTablet = new Thickness(200d, 20d, 200d, 20d),
                LandscapeTablet = new Thickness(200d, 20d, 200d, 20d)
            };
            return thickness.ProvideValue(null);
        }
    }
}
