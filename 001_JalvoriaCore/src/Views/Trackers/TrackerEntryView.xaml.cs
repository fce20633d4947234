/*
 * Hosts a tracker entry page with tabs: a web form on the first tab and a lazily loaded
 * information page on the second. The constructor takes the view model from the XAML binding
 * context and subscribes to its property changes and to tab selection. OnAppearing sets the auth
 * cookie, loads the entry URL on first load and wires the form template's commands. Property
 * changes then drive the page: they bind the web view source, toggle the form buttons, swap in a
 * close toolbar item and collapse the tab strip for multi-step forms. After the information page
 * finishes navigating, scripts hide its surrounding page chrome.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Trackers;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using UXDivers.Grial;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.Views.Trackers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackerEntryView : BaseContentPage
    {
        TrackerEntryViewModel _viewModel;
        protected readonly INavigationService NavigationService;

        public TrackerEntryView()
        {
            InitializeComponent();

            // The XAML must set BindingContext to a TrackerEntryViewModel; otherwise _viewModel is
            // null and the subscription below throws.
            _viewModel = (BindingContext as TrackerEntryViewModel);
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationService = ViewModelLocator.Resolve<INavigationService>();
            pageTabs.TabSelected += pageTabs_TabSelected;
            NavigationPage.SetBackButtonTitle(this, "");
            // Buttons stay hidden until a TrackerId or IsEntryLimitReached change arrives, or
            // until tab 0 is selected.
            TrakerEntryFormTemplate.ShowButtons = false;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // IsModal is true when the page reappears after a modal closed; the flag is reset and
            // the web view keeps its current page without reloading.
            if (!_viewModel.IsModal)
            {
                // The cookie is awaited before the source is assigned, so the first request for
                // the form carries it.
                await CustomWebView1.SetAuthCookie();
                if (!_viewModel.IsLoaded)
                {
                    _viewModel.IsBusy = true;
                    if (!string.IsNullOrWhiteSpace(_viewModel.NewTrackerEntryUrl))
                    {
                        // Assigning the source raises PropertyChanged, which makes the handler
                        // bind CustomWebView1 to it. In this class, IsBusy is only cleared again
                        // in WebViewOnNavigated.
                        _viewModel.NewTrackerEntrySource = _viewModel.NewTrackerEntryUrl;
                    }
                }
            }
            else
            {
                _viewModel.IsModal = false;
            }
            // Commands are reassigned on every appearance, including the modal-return path.
            TrakerEntryFormTemplate.SaveCommand = _viewModel.JsActionNewSaveCommand;
            TrakerEntryFormTemplate.CancelCommand = _viewModel.JsActionCancelCommand;
            TrakerEntryFormTemplate.NextStepCommand = _viewModel.NextStepCommand;
            TrakerEntryFormTemplate.PreviousStepCommand = _viewModel.PreviousStepCommand;
            TrakerEntryFormTemplate.DeleteCommand = _viewModel.DeleteDraftCommand;
            TrakerEntryFormTemplate.SaveDraftCommand = _viewModel.JsActionSaveDraftCommand;
        }

        void InitializekEvent(System.Object sender, System.EventArgs e)
        {
        }

        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The web view is bound only once the source is non-empty, so it never navigates to an
            // empty source. Each change is handled by the first matching branch only.
            if (e.PropertyName == "NewTrackerEntrySource" && !string.IsNullOrEmpty(_viewModel.NewTrackerEntrySource))
            {
                CustomWebView1.SetBinding(WebView.SourceProperty, "NewTrackerEntrySource");
            }
            else if ((e.PropertyName == "TrackerId" || e.PropertyName == "IsEntryLimitReached") && _viewModel.TrackerId != "9826cd89-c5a4-4212-a18d-d5aae3b7c99b")
            {
                //if Nutrition then do not disable SAVE BUTTON because Nutrition does not have EntryLImits
                TrakerEntryFormTemplate.ShowButtons = !_viewModel.IsEntryLimitReached;
            }
            else if (e.PropertyName == "TrackerId" && _viewModel.TrackerId == "9826cd89-c5a4-4212-a18d-d5aae3b7c99b")
            {
                //Clear all toolbar items from parent page and add close button
                if (NavigationService.CurrentModalNavigationView != null)
                {
                    // Clears the toolbar of the parent modal page, so only this page's close item
                    // remains visible.
                    NavigationService.CurrentModalNavigationView.ToolbarItems.Clear();
                }

                ToolbarItems.Add(new ToolbarItem()
                {
                    Text = AppResources.ButtonDateRange,
                    IconImageSource = "close_icon.png"
                });

                ((MenuItem)ToolbarItems[0]).Clicked += OnClose_Clicked;
            }
            else if (e.PropertyName == "PreviousButtonEnabled")
            {
                //Set TabControl visibility based on total number of steps
                if (_viewModel.PreviousButtonEnabled)
                {
                    //Hide tabcontrol when there are more steps
                    pageTabs.TabStripPlacement = TabStripPlacement.Bottom;
                    // A tab strip height of 0 hides the tabs for multi-step forms, and the title
                    // gets a smaller bottom padding (5 instead of 15).
                    pageTitle.TitlePadding = new Thickness(25, 20, 25, 5);
                    pageTabs.TabStripHeight = 0;
                }
                else
                {
                    //Show tabcontrol when there are no other steps and user will first slide between tracker entry form and information later
                    pageTabs.TabStripPlacement = TabStripPlacement.Top;
                    pageTitle.TitlePadding = new Thickness(25, 20, 25, 15);
                    pageTabs.TabStripHeight = 30;
                }
            }
            else if (e.PropertyName == "UpdateUrl" && _viewModel.UpdateUrl)
            {
                // Reassigning the source makes the first branch rebind the web view. Setting
                // UpdateUrl to false raises this handler again, but the condition then fails, so
                // there is no loop.
                _viewModel.NewTrackerEntrySource = _viewModel.NewTrackerEntryUrl;
                _viewModel.UpdateUrl = false;
            }
        }

        public void pageTabs_TabSelected(object sender, TabSelectedEventArgs e)
        {
            BindView();
        }

        void BindView()
        {
            // Index 0 is the entry form, 1 the tracker information and 2 a page without form
            // buttons.
            int selectedPageIndex = pageTabs.SelectedIndex;

            if (selectedPageIndex == 0)
            {
                TrakerEntryFormTemplate.ShowButtons = !_viewModel.IsEntryLimitReached;
            }

            if (selectedPageIndex == 1)
            {
                // The information page is loaded only the first time tab 1 is selected; later
                // selections keep the page already loaded.
                if (string.IsNullOrWhiteSpace(_viewModel.TrackerInfoSource))
                {
                    _viewModel.IsBusy = true;
                    _viewModel.TrackerInfoSource = _viewModel.TrackerInfoUrl;
                    CustomWebView2.SetBinding(WebView.SourceProperty, "TrackerInfoSource");

                    TrakerEntryFormTemplate.ShowButtons = false;
                }
            }
            else if (selectedPageIndex == 2)
            {
                TrakerEntryFormTemplate.ShowButtons = false;
            }
        }

        async void OnClose_Clicked(object sender,
                                           EventArgs e)
        {
            // The modal is removed before the base page reloads.
            await NavigationService.RemoveModalAsync();
            await _viewModel.ReloadBasePage();
        }

        void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // If the tapped element's binding context is not a CustomMenuItem, notify is null and
            // null is passed to the command.
            var notify = (sender as BindableObject).BindingContext as Core.Helpers.Ui.CustomMenuItem;
            _viewModel.NavigateToViewCommand.Execute(notify);
        }

        private void NotifyOption_Clicked(object sender, EventArgs e)
        {
        }

        private void GoalOption_Clicked(object sender, EventArgs e)
        {
        }

        async void WebViewOnNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Class names of page elements to hide inside the information page.
                var menuItems = new string[] { "layout__head", "breadcrumbs", "search-box", "article-sidebar", "article-footer", "layout__footer" };

                foreach (var ele in menuItems)
                {
                    // Only the first element with each class is hidden; search-box also has its
                    // second element hidden.
                    await CustomWebView2.EvaluateJavaScriptAsync(String.Format("document.getElementsByClassName('{0}')[0].style.setProperty('display' , 'none', 'important');", ele));

                    if (ele == "search-box")
                    {
                        await CustomWebView2.EvaluateJavaScriptAsync(String.Format("document.getElementsByClassName('{0}')[1].style.setProperty('display' , 'none', 'important');", ele));
                    }
                }

                // Adds top padding to the article header once the elements above it are hidden.
                await CustomWebView2.EvaluateJavaScriptAsync(String.Format("document.getElementsByClassName('{0}')[0].style.paddingTop = '15px';", "article-header"));

                // Reached only if every script call succeeds; on an exception the error is logged
                // and IsBusy stays true.
                _viewModel.IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryView - WebViewOnNavigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
