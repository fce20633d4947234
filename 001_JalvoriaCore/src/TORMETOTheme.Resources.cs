/*
 * Fills this resource dictionary with a theme's named colors, sizes, platform-specific values, a
 * Switch style and linear gradients. Local color variables let gradients reuse colors stored under
 * other keys, and the two static helpers build each gradient.
 */
using System.Collections.Generic;
using UXDivers.Grial;
using Xamarin.Forms;

namespace Jalvoria.Core {

	public partial class TORMETOTheme : ResourceDictionary {

		private void InitializeComponent() {
			var accentColor = new Color(0.42352941632270813, 0.1725490242242813, 0.4745098054409027, 1);
			var accentColor200 = new Color(0.800000011920929, 0.5960784554481506, 0.7843137383460999, 1);
			var accentColor500 = new Color(0.5921568870544434, 0.239215686917305, 0.5686274766921997, 1);
			var complementColor = new Color(0.2235294133424759, 0.4745098054409027, 0.1725490242242813, 1);
			var baseTextColor = new Color(0.25882354378700256, 0.26274511218070984, 0.27843138575553894, 1);
			var brandBlockTextColor = new Color(1, 1, 1, 1);
			var pageBackgroundStartBackgroundColor = new Color(0.9529411792755127, 0.8980392217636108, 0.9764705896377563, 1);
			var pageBackgroundEndBackgroundColor = new Color(0.9372549057006836, 0.9411764740943909, 1, 1);
			var navigationBarStartBackgroundColor = new Color(0.8901960849761963, 0.9490196108818054, 0.9921568632125854, 1);
			var navigationBarEndBackgroundColor = new Color(0.8901960849761963, 0.9490196108818054, 0.9921568632125854, 1);
			var inverseTextColor = new Color(1, 1, 1, 1);
			var basePageColor = new Color(0.9529411792755127, 0.8980392217636108, 0.9764705896377563, 1);
			var mainWrapperBackgroundColor = new Color(0.9333333373069763, 0.9254902005195618, 0.9254902005195618, 1);
			var primaryActionButtonStartColor = new Color(0.42352941632270813, 0.1725490242242813, 0.4745098054409027, 1);
			var primaryActionButtonEndColor = new Color(0.42352941632270813, 0.1725490242242813, 0.4745098054409027, 1);

			Add("BaseButtonHeight", 44d);
			Add("BaseButtonCornerRadius", 22);
			Add("BaseButtonBorderWith", 0d);
			Add("BaseLargeButtonHeight", 53d);
			Add("BaseLargeButtonCornerRadius", 8);
			Add("BaseButtonBorderColor", Color.Transparent);
			Add("BlackColor", new Color(0, 0, 0, 1));
			Add("Black50", new Color(0.9607843160629272, 0.9607843160629272, 0.9607843160629272, 1));
			Add("Black100", new Color(0.9137254953384399, 0.9137254953384399, 0.9137254953384399, 1));
			Add("Black200", new Color(0.8509804010391235, 0.8509804010391235, 0.8509804010391235, 1));
			Add("Black300", new Color(0.7686274647712708, 0.7686274647712708, 0.7686274647712708, 1));
			Add("Black400", new Color(0.615686297416687, 0.615686297416687, 0.615686297416687, 1));
			Add("Black500", new Color(0.48235294222831726, 0.48235294222831726, 0.48235294222831726, 1));
			Add("Black600", new Color(0.3333333432674408, 0.3333333432674408, 0.3333333432674408, 1));
			Add("Black700", new Color(0.26274511218070984, 0.26274511218070984, 0.26274511218070984, 1));
			Add("Black800", new Color(0.25882354378700256, 0.26274511218070984, 0.27843138575553894, 1));
			Add("Black900", new Color(0, 0, 0, 1));
			Add("AccentColor", accentColor);
			Add("AccentColor50", new Color(0.9490196108818054, 0.9019607901573181, 0.9450980424880981, 1));
			Add("AccentColor100", new Color(0.8784313797950745, 0.7529411911964417, 0.8666666746139526, 1));
			Add("AccentColor200", accentColor200);
			Add("AccentColor300", new Color(0.7176470756530762, 0.43921568989753723, 0.6941176652908325, 1));
			Add("AccentColor400", new Color(0.6549019813537598, 0.3294117748737335, 0.6313725709915161, 1));
			Add("AccentColor500", accentColor500);
			Add("AccentColor600", new Color(0.545098066329956, 0.21960784494876862, 0.545098066329956, 1));
			Add("AccentColor700", new Color(0.48235294222831726, 0.1921568661928177, 0.5098039507865906, 1));
			Add("AccentColor800", new Color(0.42352941632270813, 0.1725490242242813, 0.4745098054409027, 1));
			Add("AccentColor900", new Color(0.32156863808631897, 0.1411764770746231, 0.40392157435417175, 1));
			Add("ComplementColor", complementColor);
			Add("ComplementColor50", new Color(0.9137254953384399, 0.95686274766922, 0.9098039269447327, 1));
			Add("ComplementColor100", new Color(0.7921568751335144, 0.8941176533699036, 0.7764706015586853, 1));
			Add("ComplementColor200", new Color(0.6627451181411743, 0.8274509906768799, 0.6392157077789307, 1));
			Add("ComplementColor300", new Color(0.5333333611488342, 0.7647058963775635, 0.4941176474094391, 1));
			Add("ComplementColor400", new Color(0.43529412150382996, 0.7176470756530762, 0.38823530077934265, 1));
			Add("ComplementColor500", new Color(0.3450980484485626, 0.6666666865348816, 0.2823529541492462, 1));
			Add("ComplementColor600", new Color(0.30980393290519714, 0.6117647290229797, 0.250980406999588, 1));
			Add("ComplementColor700", new Color(0.26274511218070984, 0.5411764979362488, 0.2078431397676468, 1));
			Add("ComplementColor800", new Color(0.2235294133424759, 0.4745098054409027, 0.1725490242242813, 1));
			Add("ComplementColor900", new Color(0.14509804546833038, 0.3529411852359772, 0.10588235408067703, 1));
			Add("AccentLightColor", new Color(0.8666666746139526, 0.929411768913269, 0.9882352948188782, 1));
			Add("BaseTextColor", baseTextColor);
			Add("ListViewSelectedItemBackgroundColor", new Color(0.8078431487083435, 0.8078431487083435, 0.8078431487083435, 1));
			Add("SplashBackgroundColor", new Color(0.32156863808631897, 0.3529411852359772, 0.7333333492279053, 1));
			Add("BrandBlockTextColor", brandBlockTextColor);
			Add("BrandBlockBackgroundColor", new Color(0.7254902124404907, 0.2078431397676468, 0.5098039507865906, 1));
			Add("PageBackgroundStartBackgroundColor", pageBackgroundStartBackgroundColor);
			Add("PageBackgroundEndBackgroundColor", pageBackgroundEndBackgroundColor);
			Add("NavigationBarStartBackgroundColor", navigationBarStartBackgroundColor);
			Add("NavigationBarEndBackgroundColor", navigationBarEndBackgroundColor);
			Add("NavigationBarTextColor", new Color(0.25882354378700256, 0.26274511218070984, 0.27843138575553894, 1));
			Add("MainMenuOverlayBackgroundColor", new Color(0.9450980424880981, 0.9529411792755127, 0.9607843160629272, 0.13333334028720856));
			Add("SecondaryPageBackgroundColor", new Color(1, 1, 1, 1));
			Add("SecondaryPageTextColor", new Color(0.4000000059604645, 0.4000000059604645, 0.4000000059604645, 1));
			Add("FormCardBackgroundColor", new Color(0.929411768913269, 0.9725490212440491, 0.9843137264251709, 1));
			Add("DataGridHeaderRowBackgroundColor", new Color(0.9647058844566345, 0.9686274528503418, 0.9764705896377563, 1));
			Add("DataGridHeaderTextColor", new Color(0.3294117748737335, 0.43529412150382996, 0.47843137383461, 1));
			Add("DataGridBackgroundColor", Color.White);
			Add("DataGridAltBackgroundColor", new Color(0.8627451062202454, 0.9098039269447327, 0.9176470637321472, 1));
			Add("DataGridCellTextColor", new Color(0.3294117748737335, 0.43529412150382996, 0.47843137383461, 1));
			Add("DialogsCornerRadius", 4d);
			Add("DialogsButtonCornerRadius", 16);
			Add("DialogsButtonWidthRequest", 126d);
			Add("DialogsButtonHeightRequest", 32d);
			Add("DialogsButtonMargin", new Thickness(5, 0));
			Add("DialogsShimBackgroundColor", new Color(0, 0, 0, 0.800000011920929));
			Add("CustomActionSheetShimBackgroundColor", new Color(0, 0, 0, 0.800000011920929));
			Add("CustomActionSheetBackgroundColor", new Color(0.9450980424880981, 0.9529411792755127, 0.9607843160629272, 1));
			Add("CustomActionSheetTextColor", new Color(0.4000000059604645, 0.4000000059604645, 0.4000000059604645, 1));
			Add("TagItemMargin", new Thickness(4, 2));
			Add("TagItemPadding", new Thickness(10, 0));
			Add("TagItemCornerRadius", 13d);
			Add("TagItemFontSize", 12d);
			Add("TagItemIconSize", 12d);
			Add("TagItemImageSize", 16d);
			Add("TagItemBackgroundColor", new Color(0.7333333492279053, 0.7333333492279053, 0.7333333492279053, 1));
			Add("TagItemTextColor", Color.White);
			Add("CircleActionButtonFlatBackgroundColor", new Color(0.5921568870544434, 0.239215686917305, 0.5686274766921997, 1));
			Add("CircleActionButtonFlatBorderColor", new Color(0.5921568870544434, 0.239215686917305, 0.5686274766921997, 1));
			Add("CircleActionButtonFlatIconColor", new Color(1, 1, 1, 1));
			Add("CircleActionButtonFlatTextColor", new Color(0.4000000059604645, 0.4000000059604645, 0.4000000059604645, 1));
			Add("InverseTextColor", inverseTextColor);
			Add("BrandColor", new Color(0.6784313917160034, 0.0784313753247261, 0.34117648005485535, 1));
			Add("BrandNameColor", new Color(1, 1, 1, 1));
			Add("BaseSemiLightTextColor", new Color(0.3764705955982208, 0.3764705955982208, 0.3764705955982208, 1));
			Add("BaseLightTextColor", new Color(0.7215686440467834, 0.7215686440467834, 0.7215686440467834, 1));
			Add("OverImageTextColor", new Color(1, 1, 1, 1));

			var overImageHighlightedColor = new OnPlatform<Color>();
			overImageHighlightedColor.Default = accentColor;
			Add("OverImageHighlightedColor", overImageHighlightedColor);

			Add("EcommercePromoTextColor", new Color(1, 1, 1, 1));
			Add("SocialHeaderTextColor", new Color(0.4000000059604645, 0.4000000059604645, 0.4000000059604645, 1));
			Add("ArticleHeaderBackgroundColor", new Color(0.9450980424880981, 0.9529411792755127, 0.9607843160629272, 1));
			Add("ListViewItemTextColor", new Color(0.4000000059604645, 0.4000000059604645, 0.4000000059604645, 1));
			Add("AboutHeaderBackgroundColor", new Color(1, 1, 1, 1));
			Add("BasePageColor", basePageColor);
			Add("BasePageColor2", new Color(1, 1, 1, 1));
			Add("BasePageColor3", new Color(1, 1, 1, 1));
			Add("BaseTabbedPageColor", new Color(0.9803921580314636, 0.9803921580314636, 0.9803921580314636, 1));
			Add("MainWrapperBackgroundColor", mainWrapperBackgroundColor);
			Add("CategoriesListIconColor", new Color(0, 0, 0, 0.3333333432674408));
			Add("DashboardIconColor", new Color(1, 1, 1, 1));
			Add("HighlightColor", new Color(0.9764705896377563, 0.41960784792900085, 0.04313725605607033, 1));
			Add("ComplementLightColor", new Color(0.8196078538894653, 0.9411764740943909, 0.9176470637321472, 1));
			Add("TranslucidBlack", new Color(0, 0, 0, 0.3333333432674408));
			Add("TranslucidWhite", new Color(1, 1, 1, 0.06666667014360428));
			Add("OkColor", new Color(0.2980392277240753, 0.686274528503418, 0.30980393290519714, 1));
			Add("ErrorColor", new Color(0.8078431487083435, 0.07450980693101883, 0.07450980693101883, 1));
			Add("WarningColor", new Color(1, 0.7568627595901489, 0.027450980618596077, 1));
			Add("NotificationColor", new Color(0.07058823853731155, 0.45490196347236633, 0.8196078538894653, 1));
			Add("DisabledColor", new Color(0.7333333492279053, 0.7333333492279053, 0.7333333492279053, 1));
			Add("AwaitingActionBackgroundDark", new Color(0.9058823585510254, 0.9058823585510254, 0.9058823585510254, 1));
			Add("AwaitingActionBackgroundLight", new Color(0.95686274766922, 0.95686274766922, 0.95686274766922, 1));
			Add("ErrorFieldBackgroundColor", new Color(0.9882352948188782, 0.545098066329956, 0.545098066329956, 1));
			Add("PrimaryActionButtonStartColor", primaryActionButtonStartColor);
			Add("PrimaryActionButtonEndColor", primaryActionButtonEndColor);
			Add("SaveButtonColor", new Color(0.13333334028720856, 0.7529411911964417, 0.3921568691730499, 1));
			Add("DeleteButtonColor", new Color(0.8352941274642944, 0, 0, 1));
			Add("TranslucidButtonColor", new Color(1, 1, 1, 0.20000000298023224));
			Add("PlaceholderColor", new Color(0.800000011920929, 0.800000011920929, 0.800000011920929, 1));
			Add("EntryAndEditorsBackgroundColor", new Color(1, 1, 1, 1));
			Add("EntryAndEditorsBorderColor", new Color(0.615686297416687, 0.615686297416687, 0.615686297416687, 1));
			Add("EntryAndEditorsBorderWidth", 1f);

			var entryAndEditorsHorizontalPadding = new OnPlatform<float>();
			entryAndEditorsHorizontalPadding.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "12" });
			entryAndEditorsHorizontalPadding.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = "12" });
			Add("EntryAndEditorsHorizontalPadding", entryAndEditorsHorizontalPadding);

			Add("EntryHeightRequest", 48d);
			Add("EntryBorderCornerRadiusCornerRadius", 8f);
			Add("EntryBorderStyle", UXDivers.Grial.BorderStyle.RoundRect);
			Add("EntryFontColor", new Color(0.3333333432674408, 0.3333333432674408, 0.3333333432674408, 1));
			Add("EntryFontSize", 18d);
			Add("EditorBorderStyle", UXDivers.Grial.BorderStyle.RoundRect);
			Add("EditorHeightRequest", 100d);
			Add("EditorFontSize", 18d);
			Add("EditorBorderCornerRadiusCornerRadius", 6f);
			Add("RoundedLabelBackgroundColor", new Color(0.42352941632270813, 0.1725490242242813, 0.4745098054409027, 1));
			Add("MainMenuHeaderBackgroundColor", new Color(0.21960784494876862, 0.30980393290519714, 0.38823530077934265, 1));
			Add("MainMenuBackgroundColor", new Color(1, 1, 1, 1));
			Add("MainMenuSubAccountBackgroundColor", new Color(0.6980392336845398, 0.8627451062202454, 0.9333333373069763, 1));
			Add("MainMenuSeparatorColor", Color.Transparent);
			Add("MainMenuTextColor", new Color(0.4000000059604645, 0.4000000059604645, 0.4000000059604645, 1));
			Add("MainMenuIconColor", new Color(0.5921568870544434, 0.5960784554481506, 0.5960784554481506, 1));
			Add("ListViewSeparatorColor", new Color(0.8274509906768799, 0.8274509906768799, 0.8274509906768799, 1));
			Add("BaseSeparatorColor", new Color(0.8274509906768799, 0.8274509906768799, 0.8274509906768799, 1));
			Add("ChatRightBalloonBackgroundColor", new Color(0.32156863808631897, 0.3529411852359772, 0.7333333492279053, 1));
			Add("ChatBalloonFooterTextColor", new Color(1, 1, 1, 1));
			Add("ChatRightTextColor", new Color(1, 1, 1, 1));
			Add("ChatLeftTextColor", new Color(1, 1, 1, 1));
			Add("AltTextColor", new Color(0.06666667014360428, 0.5764706134796143, 0.6352941393852234, 1));
			Add("ContentBoxBackgroundColor", new Color(1, 1, 1, 1));
			Add("ListDefaultBoxColor", new Color(0.8784313797950745, 0.8784313797950745, 0.8784313797950745, 1));
			Add("IconColor", new Color(0.3137255012989044, 0.5921568870544434, 0.6470588445663452, 1));
			Add("LightComplementColor", new Color(0.2235294133424759, 0.6235294342041016, 0.3960784375667572, 1));
			Add("LabelButtonColor", new Color(1, 1, 1, 1));
			Add("DisabledButtonColor", new Color(0.8745098114013672, 0.8745098114013672, 0.8745098114013672, 1));
			Add("LabelDisabledButtonColor", new Color(0.6470588445663452, 0.6470588445663452, 0.6470588445663452, 1));
			Add("PlaceholderColorEntry", new Color(0.4000000059604645, 0.4000000059604645, 0.4000000059604645, 1));
			Add("RoundedEntryBorderColor", new Color(0.8627451062202454, 0.8627451062202454, 0.8627451062202454, 1));
			Add("ReminderEntryBorderColor", new Color(0, 0, 0, 1));
			Add("ButtonBackgroundDisabledColor", new Color(0.8274509906768799, 0.8274509906768799, 0.8274509906768799, 1));
			Add("LightGreyColor", new Color(0.8901960849761963, 0.8901960849761963, 0.8901960849761963, 1));
			Add("DarkGreyColor", new Color(0.3764705955982208, 0.3764705955982208, 0.3764705955982208, 1));
			Add("DarkButtonColor", new Color(0.3764705955982208, 0.3764705955982208, 0.3764705955982208, 1));
			Add("Rag0", new Color(0.08235294371843338, 0.3960784375667572, 0.7529411911964417, 1));
			Add("Rag1", new Color(0.5803921818733215, 0.7529411911964417, 0.11764705926179886, 1));
			Add("Rag2", new Color(1, 0.8039215803146362, 0, 1));
			Add("Rag3", new Color(1, 0.5607843399047852, 0.007843137718737125, 1));
			Add("Rag4", new Color(0.9764705896377563, 0.33725491166114807, 0.30980393290519714, 1));
			Add("RagLight1", new Color(0.729411780834198, 0.9411764740943909, 0.729411780834198, 1));
			Add("RagLight2", new Color(0.9411764740943909, 0.929411768913269, 0.5686274766921997, 1));
			Add("RagLight3", new Color(0.9843137264251709, 0.8627451062202454, 0.5764706134796143, 1));
			Add("RagLight4", new Color(0.9843137264251709, 0.5764706134796143, 0.5764706134796143, 1));

			var switchOnColor = new OnPlatform<Color>();
			switchOnColor.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = accentColor });
			var switchStyle = new Style(typeof(Switch));
			switchStyle.ApplyToDerivedTypes = true;
			switchStyle.Setters.Add(new Setter { Property = Switch.OnColorProperty, Value = switchOnColor });
			Add(switchStyle);

			Add("MainMenuBackgroundImageOpacity", 0.25);
			Add("RatingsColor", new Color(1, 0.7019608020782471, 0, 1));
			Add("AndroidTabStripBackgroundColor", new Color(0, 0, 0, 0.06666667014360428));

			var androidBottomTabStripBackgroundColor = new OnPlatform<Color>();
			androidBottomTabStripBackgroundColor.Default = navigationBarEndBackgroundColor;
			Add("AndroidBottomTabStripBackgroundColor", androidBottomTabStripBackgroundColor);

			Add("AndroidTabItemDefaultTextColor", new Color(1, 1, 1, 0.46666666865348816));
			Add("AndroidTabItemSelectedTextColor", new Color(1, 1, 1, 1));
			Add("AndroidSelectedBackgroasundColor", new Color(1, 0.09019608050584793, 0.47843137383461, 1));

			var androidSelectedBackgroundColor = new OnPlatform<Color>();
			androidSelectedBackgroundColor.Default = accentColor;
			Add("AndroidSelectedBackgroundColor", androidSelectedBackgroundColor);

			Add("SimpleTabDefaultStateTextColor", new Color(0.6549019813537598, 0.6549019813537598, 0.6549019813537598, 1));

			Add("PageBackgroundGradient", CreateLinearGradient(180,
				CreateGradientColor(pageBackgroundStartBackgroundColor, position: 0),
				CreateGradientColor(pageBackgroundEndBackgroundColor, position: 1)));
			Add("NavigationBarGradient", CreateLinearGradient(180,
				CreateGradientColor(navigationBarStartBackgroundColor, position: 0),
				CreateGradientColor(navigationBarEndBackgroundColor, position: 1)));
			Add("FlowsNavigationBarGradient", CreateLinearGradient(180,
				CreateGradientColor(navigationBarStartBackgroundColor, position: 0),
				CreateGradientColor(navigationBarEndBackgroundColor, position: 1)));
			Add("MainMenuGradient", CreateLinearGradient(180,
				CreateGradientColor(accentColor500, position: 0),
				CreateGradientColor(accentColor200, position: 1)));
			Add("PageDarkGradient", CreateLinearGradient(180,
				CreateGradientColor(navigationBarStartBackgroundColor, position: 0),
				CreateGradientColor(navigationBarEndBackgroundColor, position: 1)));
			Add("PrimaryButtonGradient", CreateLinearGradient(90,
				CreateGradientColor(primaryActionButtonStartColor, position: 0),
				CreateGradientColor(primaryActionButtonEndColor, position: 1)));
			Add("FormsButtonGradient", CreateLinearGradient(90,
				CreateGradientColor(brandBlockTextColor, position: 0),
				CreateGradientColor(baseTextColor, position: 1)));
			Add("CustomActionSheetGradient", CreateLinearGradient(0,
				CreateGradientColor(inverseTextColor, opacity: 0),
				CreateGradientColor(inverseTextColor, opacity: 0.1)));
			Add("SimpleDialogBodyGradient", CreateLinearGradient(135,
				CreateGradientColor(basePageColor)));
			Add("SimpleDialogBodyInverseGradient", CreateLinearGradient(135,
				CreateGradientColor(navigationBarEndBackgroundColor, position: 0),
				CreateGradientColor(navigationBarStartBackgroundColor, position: 0.65)));
			Add("SimpleDialogTitleGradient", CreateLinearGradient(90,
				CreateGradientColor(primaryActionButtonStartColor, position: 0),
				CreateGradientColor(primaryActionButtonEndColor, position: 1)));
			Add("DashboardCardItemTemplateGradient", CreateLinearGradient(0,
				CreateGradientColor(basePageColor, opacity: 0),
				CreateGradientColor(basePageColor, opacity: 0.5)));
			Add("DashboardItemTemplateGradient", CreateLinearGradient(45,
				CreateGradientColor(accentColor, opacity: 0),
				CreateGradientColor(accentColor, opacity: 0.2)));
			Add("DashboardAppNotificationItemTemplateGradient", CreateLinearGradient(45,
				CreateGradientColor(accentColor, opacity: 0),
				CreateGradientColor(accentColor, opacity: 0.5)));
			Add("DashboardVariantItemTemplateGradient", CreateLinearGradient(45,
				CreateGradientColor(complementColor, opacity: 0),
				CreateGradientColor(complementColor, opacity: 0.5)));
			Add("DashboardItemTemplateImageGradient", CreateLinearGradient(45,
				CreateGradientColor(complementColor, opacity: 0),
				CreateGradientColor(complementColor, opacity: 0.95)));
			Add("CategoriesListItemTemplateGradient", CreateLinearGradient(0,
				CreateGradientColor(basePageColor, opacity: 0),
				CreateGradientColor(basePageColor, opacity: 0.1)));
			Add("WalkthroughFlatStepItemTemplateGradient", CreateLinearGradient(-45,
				CreateGradientColor(basePageColor, opacity: 0),
				CreateGradientColor(basePageColor, opacity: 0.25)));
			Add("LightBackgroundGradient", CreateLinearGradient(120,
				CreateGradientColor(new Color(0.9843137264251709, 0.9960784316062927, 1, 1), position: 0),
				CreateGradientColor(new Color(0.9372549057006836, 0.9450980424880981, 0.9529411792755127, 1), position: 1)));
			Add("ScrollViewBottomGradientMaskGradient", CreateLinearGradient(180,
				CreateGradientColor(mainWrapperBackgroundColor, position: 0, opacity: 0),
				CreateGradientColor(mainWrapperBackgroundColor, position: 0.5, opacity: 0.8),
				CreateGradientColor(mainWrapperBackgroundColor, position: 1, opacity: 1)));
		}

		private static GradientColor CreateGradientColor(Color color, double? position = null, double? opacity = null) {
			var gradientColor = new GradientColor();
			// Opacity and position are set only when passed, so an omitted one keeps its
			// GradientColor default.
			if (opacity.HasValue) {
				gradientColor.SetValue(GradientColor.OpacityProperty, opacity.Value);
			}
			if (position.HasValue) {
				gradientColor.SetValue(GradientColor.PositionProperty, position);
			}
			gradientColor.Color = color;
			return gradientColor;
		}

		private static LinearGradient CreateLinearGradient(double angle, params GradientColor[] colors) {
			var gradient = new LinearGradient();
			gradient.SetValue(LinearGradient.AngleProperty, angle);
			// Stops are added in argument order.
			foreach (var gradientColor in colors) {
				gradient.Colors.Add(gradientColor);
			}
			return gradient;
		}
	}
}
