/*
 * Builds the page's view tree in code: it loads segmented tab styles, registers converters, and
 * creates two tabs. Each tab stacks a list and an empty-state card in one grid, shown by opposite
 * readings of one view-model flag.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;
using Jalvoria.Core;
using Jalvoria.Core.Controls;
using Jalvoria.Core.Converters;
using Jalvoria.Core.Views.Common;
using Jalvoria.Core.Views.Templates;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Helpers;
using Xamarin.Essentials;
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.Constants;
using Jalvoria.Core.Views.Profile;

namespace Jalvoria.Core.Views.CircleOfCare
{
    public partial class HealthRecordSharingView : BaseContentPage
    {
        private HealthRecordSharingView MainPage;
        private AppMainTemplate PageContent;
        private TabControl pageTabs;

        private void InitializeComponent()
        {
            MainPage = this;

            var segmentedTabResources = new ResourceDictionary();
            segmentedTabResources.SetAndLoadSource(
                new Uri("/src/SegmentedTabResources.xaml;assembly=Jalvoria.Core", UriKind.RelativeOrAbsolute),
                "src/SegmentedTabResources.xaml",
                typeof(HealthRecordSharingView).GetTypeInfo().Assembly,
                null);

            this.SetBinding(TitleProperty, "ViewTitle");
            SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Top | IOSSafeArea.Bottom);
            SetValue(UXDivers.Grial.Effects.IOSSafeAreaBottomSizeProperty, 1d);
            SetValue(UXDivers.Grial.Effects.IOSSafeAreaTopSizeProperty, 10d);
            SetValue(ViewModelLocator.AutoWireViewModelProperty, true);
            SetDynamicResource(BackgroundColorProperty, "BasePageColor");

            var inverseBoolConverter = new InverseBoolConverter();
            Resources.Add(segmentedTabResources);
            Resources.Add("ItemTappedConverter", new ItemTappedEventArgsConverter());
            Resources.Add("SelectedItemConverter", new SelectedItemEventArgsToSelectedItemConverter());
            Resources.Add("ItemVisibilityConverter", new ItemVisibilityEventArgstemConverter());
            Resources.Add("DatetimeConverter", new DatetimeConverter());
            Resources.Add("TextToBoolConverter", new TextToBoolConverter());
            Resources.Add("InverseBoolConverter", inverseBoolConverter);

            PageContent = new AppMainTemplate { TabSelectedIndex = 1 };
            PageContent.SetBinding(AppMainTemplate.IsBusyProperty, "IsBusy");
            PageContent.SetBinding(AppMainTemplate.IsSuccessProperty, "IsSuccess");

            var pageTitle = new PageTitle();
            pageTitle.SetBinding(PageTitle.TitleProperty, "ViewTitle");
            pageTitle.SetValue(PageTitle.ShowBackProperty, true);

            pageTabs = new TabControl { Style = (Style)segmentedTabResources["SegmentedTabStyle"] };

            // Shared with others
            var sharedWithOthersTab = new TabItem();
            sharedWithOthersTab.SetBinding(TabItem.TextProperty, Translate("HealthRecordSharingViewSharedWithOthers"));

            var sharedWithOthersList = new CollectionView();
            Grid.SetRow(sharedWithOthersList, 0);
            sharedWithOthersList.SetBinding(StructuredItemsView.HeaderProperty, new Binding("."));
            sharedWithOthersList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSavedViewNotFound", converter: inverseBoolConverter));
            sharedWithOthersList.SetBinding(ItemsView.ItemsSourceProperty, "SharedWithOthersList");
            sharedWithOthersList.HeaderTemplate = new DataTemplate(CreateSharedWithOthersHeader);
            sharedWithOthersList.ItemTemplate = new DataTemplate(CreateSharedWithOthersItem);

            var noSharedWithOthersCard = new CardView
            {
                Margin = new Thickness(10),
                Padding = new Thickness(0),
                CornerRadius = 0,
                HasShadow = false,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            noSharedWithOthersCard.SetBinding(VisualElement.IsVisibleProperty, "IsSavedViewNotFound");
            var noSharedWithOthersPlaceholder = new NoDataPlaceholder();
            noSharedWithOthersPlaceholder.SetBinding(BindingContextProperty, "NoRecordDataWithOthers");
            noSharedWithOthersCard.Children.Add(noSharedWithOthersPlaceholder);

            var sharedWithOthersGrid = new Grid();
            sharedWithOthersGrid.Children.Add(sharedWithOthersList);
            sharedWithOthersGrid.Children.Add(noSharedWithOthersCard);
            sharedWithOthersTab.Content = sharedWithOthersGrid;
            pageTabs.Tabs.Add(sharedWithOthersTab);

            // Shared with me
            var sharedWithMeTab = new TabItem();
            sharedWithMeTab.SetBinding(TabItem.TextProperty, Translate("HealthRecordSharingViewSharedWithMe"));

            var sharedWithMeList = new CollectionView();
            Grid.SetRow(sharedWithMeList, 0);
            sharedWithMeList.SetBinding(StructuredItemsView.HeaderProperty, new Binding("."));
            sharedWithMeList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSharedWithMeViewNotFound", converter: inverseBoolConverter));
            sharedWithMeList.SetBinding(ItemsView.ItemsSourceProperty, "SharedWithMeList");
            sharedWithMeList.HeaderTemplate = new DataTemplate(CreateSharedWithMeHeader);
            sharedWithMeList.ItemTemplate = new DataTemplate(CreateSharedWithMeItem);

            var noSharedWithMeCard = new CardView
            {
                Margin = new Thickness(15, 0, 15, 20),
                Padding = new Thickness(0, 15, 0, 0),
                CornerRadius = 12,
                HasShadow = false,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            noSharedWithMeCard.SetBinding(VisualElement.IsVisibleProperty, "IsSharedWithMeViewNotFound");
            var noSharedWithMePlaceholder = new NoDataPlaceholder();
            noSharedWithMePlaceholder.SetBinding(BindingContextProperty, "NoRecordDataWithMe");
            noSharedWithMeCard.Children.Add(noSharedWithMePlaceholder);

            var sharedWithMeGrid = new Grid();
            sharedWithMeGrid.Children.Add(sharedWithMeList);
            sharedWithMeGrid.Children.Add(noSharedWithMeCard);
            sharedWithMeTab.Content = sharedWithMeGrid;
            pageTabs.Tabs.Add(sharedWithMeTab);

            var body = new StackLayout();
            body.Children.Add(pageTitle);
            body.Children.Add(pageTabs);
            PageContent.Body = body;

            Content = PageContent;
        }

        private static BindingBase Translate(string key)
        {
            // Calling through the generic interface returns a typed Binding, so tab text can be
            // bound to the translated key.
            return ((IMarkupExtension<Binding>)new TranslateExtension { Key = key }).ProvideValue(null);
        }
    }
}
