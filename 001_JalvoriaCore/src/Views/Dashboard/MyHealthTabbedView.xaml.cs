/*
 * Code-behind for a tabbed page whose three web views (recent, all-time, goals) take their sources
 * from the view model. The constructor reads the view model from the BindingContext and subscribes
 * to its property changes and to tab selection. OnAppearing puts the auth cookie on each web view
 * before assigning the recent source, and the property-change handler then binds the recent view.
 * The other tabs load only when selected, and TabsLimit trims trailing tabs.
 */
using Jalvoria.Core.ViewModels.Dashboard;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyHealthTabbedView : BaseContentPage
    {
        MyHealthTabbedViewModel _viewModel;
        public MyHealthTabbedView()
        {
            InitializeComponent();

            // The XAML is expected to set the BindingContext during InitializeComponent, because
            // the next line dereferences it.
            _viewModel = BindingContext as MyHealthTabbedViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            pageTabs.TabSelected += PageTabs_TabSelected;

            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
        }

        private void PageTabs_TabSelected(object sender, UXDivers.Grial.TabSelectedEventArgs e)
        {
            // Each selection of tab 1 or 2 reassigns the URL and rebinds the source. Tab 0 is
            // loaded from OnAppearing instead.
            switch (pageTabs.SelectedIndex)
            {
                case 1:
                    _viewModel.IsBusy = true;
                    _viewModel.AllTimeSource = _viewModel.AllTimeUrl;
                    AllTimeWebView.SetBinding(Xamarin.Forms.WebView.SourceProperty, nameof(_viewModel.AllTimeSource));
                    break;
                case 2:
                    _viewModel.IsBusy = true;
                    _viewModel.GoalSource = _viewModel.GoalUrl;
                    GoalsWebView.SetBinding(Xamarin.Forms.WebView.SourceProperty, nameof(_viewModel.GoalSource));
                    break;
                default:
                    break;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The cookies are awaited before any source is assigned, so the first page load
            // already carries them.
            await RecentWebView.SetAuthCookie();
            await AllTimeWebView.SetAuthCookie();
            await GoalsWebView.SetAuthCookie();

            // The IsLoaded check keeps the recent page from reloading each time the page
            // reappears.
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                if (!string.IsNullOrWhiteSpace(_viewModel.RecentUrl))
                {
                    _viewModel.RecentSource = _viewModel.RecentUrl;
                }
            }
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_viewModel.RecentSource))
            {
                if (!String.IsNullOrEmpty(_viewModel.RecentSource))
                {
                    // The binding is created only once the source is non-empty.
                    RecentWebView.SetBinding(Xamarin.Forms.WebView.SourceProperty, nameof(_viewModel.RecentSource));
                }
            }
            else if (e.PropertyName == nameof(_viewModel.TabsLimit))
            {
                if (_viewModel.TabsLimit == 1)
                {
                    // Index 2 is removed before index 1, so the second call still targets the
                    // original second tab and leaves only the first.
                    pageTabs.Tabs.RemoveAt(2);
                    pageTabs.Tabs.RemoveAt(1);
                }
                else if (_viewModel.TabsLimit == 2)
                {
                    pageTabs.Tabs.RemoveAt(2);
                }
                else
                {
                }
            }
        }
    }
}
