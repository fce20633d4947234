/*
 * Builds the page in code as two tabs, sub-accounts and contributing, whose lists bind to the view
 * model that the page's auto-wire flag provides. The constructor then watches that view model and
 * an app-wide refresh message. Tap handlers take the tapped row's UIDataCategory and run a view
 * model command. A 1x1 web view gets its Source bound only after CookiesLoadingSource becomes
 * non-blank.
 */
using System;
using System.Reflection;
using Jalvoria.Core.Controls;
using Jalvoria.Core.Converters;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.CircleOfCare;
using Jalvoria.Core.Views.Templates;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.CircleOfCare
{
	public partial class ContributingView : BaseContentPage
	{
		private ContributingView MainPage;
		private AppMainTemplate PageContent;
		private UXDivers.Grial.TabControl pageTabs;
		private CustomWebView cookiesWebView;

		public ContributingView()
		{
			InitializeComponent();

			// The cast relies on the BindingContext supplied through the auto-wire flag set inside
			// InitializeComponent, so it must come after that call.
			var viewModel = (ContributingViewModel)BindingContext;
			viewModel.PropertyChanged += (sender, e) =>
			{
				// Binding is deferred until a non-blank source exists, so the hidden web view
				// never navigates to an empty address.
				if (e.PropertyName == nameof(viewModel.CookiesLoadingSource) && !string.IsNullOrWhiteSpace(viewModel.CookiesLoadingSource))
				{
					cookiesWebView.SetBinding(WebView.SourceProperty, nameof(viewModel.CookiesLoadingSource));
				}
			};
			// Unsubscribing first keeps a recreated page from adding a second handler that would
			// reload data twice per message.
			MessagingCenter.Unsubscribe<App>(Application.Current, "RefreshContributingViewData");
			MessagingCenter.Subscribe<App>(Application.Current, "RefreshContributingViewData", async (App sender) => await viewModel.LoadDataAsync());
		}

		private void InitializeComponent()
		{
			MainPage = this;
			PageContent = new AppMainTemplate();
			pageTabs = new UXDivers.Grial.TabControl();

			var segmentedTabResources = new ResourceDictionary();
			segmentedTabResources.SetAndLoadSource(
				new Uri("/src/SegmentedTabResources.xaml;assembly=Jalvoria.Core", UriKind.RelativeOrAbsolute),
				"src/SegmentedTabResources.xaml",
				typeof(ContributingView).GetTypeInfo().Assembly,
				null);

			SetBinding(Page.TitleProperty, Translate("ContributingViewTitle"));
			SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Left | IOSSafeArea.Right);
			SetValue(UXDivers.Grial.Effects.IOSSafeAreaBottomSizeProperty, (double?)1d);
			SetValue(UXDivers.Grial.Effects.IOSSafeAreaTopSizeProperty, (double?)10d);
			SetValue(ViewModelLocator.AutoWireViewModelProperty, true);
			this.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
			NavigationPage.SetHasNavigationBar(this, false);

			Resources.Add(segmentedTabResources);
			Resources.Add("ItemTappedConverter", new ItemTappedEventArgsConverter());
			Resources.Add("SelectedItemConverter", new SelectedItemEventArgsToSelectedItemConverter());
			Resources.Add("ItemVisibilityConverter", new ItemVisibilityEventArgstemConverter());
			Resources.Add("DatetimeConverter", new DatetimeConverter());
			Resources.Add("InverseBoolConverter", new InverseBoolConverter());

			PageContent.SetBinding(AppMainTemplate.IsBusyProperty, new Binding("IsBusy"));
			PageContent.SetBinding(AppMainTemplate.IsSuccessProperty, new Binding("IsSuccess"));
			PageContent.TabSelectedIndex = 1;

			var body = new StackLayout();

			var pageTitle = new PageTitle();
			pageTitle.SetBinding(PageTitle.TitleProperty, Translate("ContributingViewTitle"));
			pageTitle.SetValue(PageTitle.ShowBackProperty, true);
			pageTitle.SetValue(PageTitle.TitlePaddingProperty, new Thickness(25d, 20d, 25d, 15d));
			body.Children.Add(pageTitle);

			pageTabs.Style = (Style)FindResource("SegmentedTabStyle");

			// Sub-accounts tab
			var subAccountTab = new UXDivers.Grial.TabItem();
			subAccountTab.SetBinding(UXDivers.Grial.TabItem.TextProperty, Translate("ContributingViewSubAccountTab"));

			var subAccountGrid = new Grid();

			var subAccountsList = new CollectionView();
			Grid.SetRow(subAccountsList, 0);
			subAccountsList.SetBinding(StructuredItemsView.HeaderProperty, new Binding("."));
			subAccountsList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("SubAccountsList"));
			subAccountsList.HeaderTemplate = new DataTemplate(LoadSubAccountsHeaderTemplate);
			subAccountsList.ItemTemplate = new DataTemplate(LoadSubAccountItemTemplate);
			subAccountGrid.Children.Add(subAccountsList);

			var addSubAccountButton = new Button();
			addSubAccountButton.Margin = new Thickness(20d);
			addSubAccountButton.SetBinding(Button.CommandProperty, new Binding("NavigateToAddSubAccountCommand"));
			addSubAccountButton.HorizontalOptions = LayoutOptions.End;
			addSubAccountButton.Style = (Style)FindResource("FloatingActionButtonStyle");
			addSubAccountButton.Text = "\uE9D1";
			addSubAccountButton.VerticalOptions = LayoutOptions.End;
			subAccountGrid.Children.Add(addSubAccountButton);

			subAccountTab.SetValue(UXDivers.Grial.TabItem.ContentProperty, subAccountGrid);
			pageTabs.Tabs.Add(subAccountTab);

			// Contributing tab
			var contributingTab = new UXDivers.Grial.TabItem();
			contributingTab.SetBinding(UXDivers.Grial.TabItem.TextProperty, Translate("ContributingViewContributingTab"));

			var contributingGrid = new Grid();

			var contributingList = new CollectionView();
			Grid.SetRow(contributingList, 0);
			contributingList.SetBinding(StructuredItemsView.HeaderProperty, new Binding("."));
			contributingList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ContributingList"));
			contributingList.HeaderTemplate = new DataTemplate(LoadContributingHeaderTemplate);
			contributingList.ItemTemplate = new DataTemplate(LoadContributingItemTemplate);
			contributingGrid.Children.Add(contributingList);

			contributingTab.SetValue(UXDivers.Grial.TabItem.ContentProperty, contributingGrid);
			pageTabs.Tabs.Add(contributingTab);

			body.Children.Add(pageTabs);

			// Loads the website's cookies for the account switched to; its Navigated goes home.
			cookiesWebView = new CustomWebView { HeightRequest = 1d, WidthRequest = 1d, HorizontalOptions = LayoutOptions.Center };
			cookiesWebView.SetBinding(CustomWebView.NavigatingCommandProperty, new Binding("NavigatingCommand"));
			cookiesWebView.SetBinding(CustomWebView.NavigatedCommandProperty, new Binding("NavigatedCommand"));
			body.Children.Add(cookiesWebView);
			PageContent.Body = body;
			Content = PageContent;
		}

		protected override async void OnAppearing()
		{
			// Data loads on first appearance only; later reloads come from the refresh message.
			if (!((ContributingViewModel)BindingContext).IsLoaded)
			{
				await ((ContributingViewModel)BindingContext).LoadDataAsync();
			}

			base.OnAppearing();
		}

		private void SubAccounts_More_Tapped(object sender, EventArgs e)
		{
			var model = (sender as VisualElement).BindingContext as UIDataCategory;
			((ContributingViewModel)BindingContext).ShowSubAccountOptionsMenuCommand.Execute(model);
		}

		private void OtherUsers_More_Tapped(object sender, EventArgs e)
		{
			var model = (sender as VisualElement).BindingContext as UIDataCategory;
			((ContributingViewModel)BindingContext).ShowOtherUsersOptionsMenuCommand.Execute(model.Contributing);
		}

		private void AcceptContributingRequest_Tapped(object sender, EventArgs e)
		{
			var model = (sender as VisualElement).BindingContext as UIDataCategory;
			((ContributingViewModel)BindingContext).AcceptInviteCommand.Execute(model.Contributing);
		}

		private void DeclineContributingRequest_Tapped(object sender, EventArgs e)
		{
			var model = (sender as VisualElement).BindingContext as UIDataCategory;
			((ContributingViewModel)BindingContext).DeclineInviteCommand.Execute(model.Contributing);
		}

		private static Binding Translate(string key)
		{
			return ((IMarkupExtension<Binding>)new TranslateExtension { Key = key }).ProvideValue(null);
		}

		private object FindResource(string key)
		{
			// Page resources, including the merged segmented-tab dictionary, are checked before
			// the application's.
			if (Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			return Application.Current?.Resources[key];
		}
	}
}
