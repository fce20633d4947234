/*
 * Drives a health record sharing screen showing two tile lists and a web view page. The first list
 * holds the user's own saved views, and the second holds views that other people have shared with
 * the user. InitializeAsync only points SharedHealthRecordListSource at the shared-view web page.
 * LoadDataAsync, which also runs on culture change, fetches both sets from IHealthRecordService
 * and turns each HealthRecordView into a UIDataCategory tile through CreateHealthRecordList or
 * CreateHealthRecordSharedWithList. When a fetched set is empty, LoadDataAsync raises flags that
 * show the empty-state NoRecordDataItem content instead. Tile commands open the detail view, the
 * share editor or an options popup, while Navigating and Navigated react to the web view's
 * navigation events.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Viewer;
using Jalvoria.Core.Views.CircleOfCare;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.CircleOfCare
{
    public class HealthRecordSharingViewModel : ViewModelBase
    {
        private List<UIDataCategory> _sharedWithMeList;
        private List<UIDataCategory> _sharedWithOthersList;
        private IHealthRecordService _healthRecordService;

        private string _viewTitle = AppResources.HealthRecordSharingViewTitle;

        /// <summary>
        /// Web page that InitializeAsync assigns to SharedHealthRecordListSource; it is built on
        /// GlobalSetting.WebsiteUrl.
        /// </summary>
        public string _sharedHealthRecordListSourceUrl = GlobalSetting.WebsiteUrl + "/Mobile/Viewer/SharedView.aspx";

        public string _sharedHealthRecordListSource = string.Empty;

        /// <summary>
        /// True when the service returned an empty, non-null list of the user's own views.
        /// </summary>
        private bool _isSavedViewNotFound;
        /// <summary>
        /// True when the service returned an empty, non-null list of views shared with the user.
        /// </summary>
        private bool _isSharedWithMeViewNotFound;
        /// <summary>
        /// Set by Navigating when the web view is sent to BlankWebView.aspx; this is separate from
        /// the flags that LoadDataAsync sets.
        /// </summary>
        public bool _isViewsSharedWithMeNotFound;

        private NoRecordDataItem _noRecordDataSharedWithOthers;
        private NoRecordDataItem _noRecordDataSharedWithMe;

        public HealthRecordSharingViewModel(
            IHealthRecordService healthRecordService)
        {
            _healthRecordService = healthRecordService;

            // Empty-state content for the user's own views. Its button is shown and targets
            // HealthRecordDetailViewModel as a modal page.
            _noRecordDataSharedWithOthers = new NoRecordDataItem
            {
                PageTitle = string.Empty,
                Heading = AppResources.StringNoSavedViewTitle,
                Description1 = AppResources.StringNoSavedViewDescription1,
                Description2 = AppResources.StringNoSavedViewDescription2,
                ButtonCaption = AppResources.ButtonStartCreatingViews,
                ShowButton = true,
                IsModal = true,
                PageType = typeof(HealthRecordDetailViewModel)
            };

            // Empty-state content for views shared with the user; ShowButton is false, so no
            // action button appears.
            _noRecordDataSharedWithMe = new NoRecordDataItem
            {
                PageTitle = string.Empty,
                Heading = AppResources.StringNoSavedViewTitle,
                Description1 = AppResources.StringNoSharedWithMeViewsDescription1,
                Description2 = AppResources.StringNoSharedWithMeViewsDescription2,
                ButtonCaption = AppResources.ButtonStartCreatingViews,
                ShowButton = false,
            };

        }

        public NoRecordDataItem NoRecordDataWithOthers
        {
            get
            {
                return _noRecordDataSharedWithOthers;
            }
            set
            {
                _noRecordDataSharedWithOthers = value;
                RaisePropertyChanged(() => NoRecordDataWithOthers);
            }
        }

        public NoRecordDataItem NoRecordDataWithMe
        {
            get
            {
                return _noRecordDataSharedWithMe;
            }
            set
            {
                _noRecordDataSharedWithMe = value;
                RaisePropertyChanged(() => NoRecordDataWithMe);
            }
        }

        public string ViewTitle
        {
            get { return _viewTitle; }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        public bool IsViewsSharedWithMeNotFound
        {
            get { return _isViewsSharedWithMeNotFound; }
            set
            {
                _isViewsSharedWithMeNotFound = value;
                RaisePropertyChanged(() => IsViewsSharedWithMeNotFound);
            }
        }
        public string SharedHealthRecordListSource
        {
            get { return _sharedHealthRecordListSource; }
            set
            {
                _sharedHealthRecordListSource = value;
                RaisePropertyChanged(() => SharedHealthRecordListSource);
            }
        }

        public List<UIDataCategory> SharedWithOthersList
        {
            get
            {
                return _sharedWithOthersList;
            }
            set
            {
                _sharedWithOthersList = value;
                RaisePropertyChanged(() => SharedWithOthersList);
            }
        }

        public bool IsSavedViewNotFound
        {
            get { return _isSavedViewNotFound; }
            set
            {
                _isSavedViewNotFound = value;
                RaisePropertyChanged(() => IsSavedViewNotFound);
            }
        }

        public bool IsSharedWithMeViewNotFound
        {
            get { return _isSharedWithMeViewNotFound; }
            set
            {
                _isSharedWithMeViewNotFound = value;
                RaisePropertyChanged(() => IsSharedWithMeViewNotFound);
            }
        }

        public List<UIDataCategory> SharedWithMeList
        {
            get
            {
                return _sharedWithMeList;
            }
            set
            {
                _sharedWithMeList = value;
                RaisePropertyChanged(() => SharedWithMeList);
            }
        }
        /// <summary>
        /// Each tile command takes the tapped tile's UIDataCategory as its parameter, and each read
        /// of the property builds a new Command.
        /// </summary>
        public ICommand NavigateToHealthRecordViewCommand
        {
            get
            {
                return new Command<UIDataCategory>(async (uIDataCategory) =>
                {
                    await NavigateToHealthRecordView(uIDataCategory);
                });
            }
        }
        public ICommand EditSharedWithOthersViewCommand
        {
            get
            {
                return new Command<UIDataCategory>(async (uIDataCategory) =>
                {
                    await EditView(uIDataCategory);
                });
            }
        }
        public ICommand ShareSharedWithOthersViewCommand
        {
            get
            {
                return new Command<UIDataCategory>(async (uIDataCategory) =>
                {
                    await EditView(uIDataCategory);
                });
            }
        }
        public ICommand MoreSharedWithOthersViewCommand
        {
            get
            {
                return new Command<UIDataCategory>(async (uIDataCategory) =>
                {
                    await NavigateToMore(uIDataCategory);
                });
            }
        }
        /// <summary>
        /// Receives the web view's WebNavigatingEventArgs; setting Cancel on them in Navigating
        /// stops the page from loading.
        /// </summary>
        public ICommand NavigatingCommand
        {
            get
            {
                return new Command<WebNavigatingEventArgs>(async (param) =>
                {
                    await Navigating(param);
                });
            }
        }
        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async (param) =>
                {
                    await Navigated(param);
                });
            }
        }

        /// <summary>
        /// Points the web view at its page before the base initialisation runs. It does not call
        /// LoadDataAsync itself, so the two lists stay null until LoadDataAsync is called.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;

            SharedHealthRecordListSource = _sharedHealthRecordListSourceUrl;

            await base.InitializeAsync(navigationData);

            IsBusy = false;
        }

        /// <summary>
        /// Clears IsLoaded before reloading; Navigated sets it back to true when the web view
        /// finishes a page.
        /// </summary>
        public override async Task Reload()
        {
            IsLoaded = false;
            await base.Reload();
        }

        /// <summary>
        /// Rebuilds both lists so resource strings such as the expiry labels are read again in the
        /// new culture.
        /// </summary>
        protected override async void OnCultureChanged(CultureInfo culture)
        {
            IsBusy = true;

            await LoadDataAsync();

            IsBusy = false;
        }

        /// <summary>
        /// Opens a shared view in the detail page. For example, a tile whose GUID is "abc" produces
        /// IonicAppUrl + "/health-record?ViewId=abc&amp;IsSharedWithMe=true". The GUID is
        /// concatenated into the URL as it is, without escaping.
        /// </summary>
        private async Task NavigateToHealthRecordView(UIDataCategory uIDataCategory)
        {
            try
            {
                IsBusy = true;

                IsLoaded = true;

                string sharedHealthRecordViewUrl = GlobalSetting.IonicAppUrl + "/health-record?ViewId=" + uIDataCategory.GUID + "&IsSharedWithMe=true";

                await NavigationService.NavigateToModalAsync<HealthRecordDetailViewModel>(sharedHealthRecordViewUrl);

                IsBusy = false;
            }
            catch (Exception exception)
            {
                await EventLogHelper.LogEvent("HealthRecordSharingViewModel - NavigateToHealthRecordView", exception.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Passes the tile itself as navigation data to ShareHealthRecordViewModel, which opens as
        /// a modal page.
        /// </summary>
        private async Task EditView(UIDataCategory uIDataCategory)
        {
            try
            {
                IsBusy = true;

                await NavigationService.NavigateToModalAsync<ShareHealthRecordViewModel>(uIDataCategory);

                IsBusy = false;
            }
            catch (Exception exception)
            {
                await EventLogHelper.LogEvent("HealthRecordSharingViewModel - EditSharedWithOthersView", exception.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task ShareView(UIDataCategory uIDataCategory)
        {
            try
            {
                IsBusy = true;

                await NavigationService.NavigateToModalAsync<ShareHealthRecordViewModel>(uIDataCategory);

                IsBusy = false;
            }
            catch (Exception exception)
            {
                await EventLogHelper.LogEvent("HealthRecordSharingViewModel - EditSharedWithOthersView", exception.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Builds the options popup with its own view model bound to the tile, then pushes it
        /// through the Rg.Plugins.Popup navigation stack with animation.
        /// </summary>
        private async Task NavigateToMore(UIDataCategory uIDataCategory)
        {
            try
            {
                IsBusy = true;

                IsLoaded = true;

                ShareHealthRecordOptionsView shareHealthRecordOptionsView = new ShareHealthRecordOptionsView();
                shareHealthRecordOptionsView.BindingContext = new ShareHealthRecordOptionsViewModel(uIDataCategory);
                await PopupNavigation.Instance.PushAsync(shareHealthRecordOptionsView, true);

                IsBusy = false;
            }
            catch (Exception exception)
            {
                await EventLogHelper.LogEvent("HealthRecordSharingViewModel - MoreSharedWithOthersView", exception.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Both not-found flags are reset first so an earlier empty state does not linger. A null
        /// result from the service leaves that list and its flag untouched. An empty result sets
        /// the flag but keeps whatever list was loaded before, because a list is replaced only when
        /// its set has entries.
        /// </summary>
        public async Task LoadDataAsync()
        {
            try
            {
                IsBusy = true;
                IsSavedViewNotFound = false;
                IsSharedWithMeViewNotFound = false;

                List<HealthRecordView> sharedHealthRecordViews = await _healthRecordService.GetHealthRecordViewsSharedWithMe();
                if (sharedHealthRecordViews != null)
                {
                    if (sharedHealthRecordViews.Count > 0)
                    {
                        SharedWithMeList = await CreateHealthRecordSharedWithList(sharedHealthRecordViews);
                    }
                    else
                    {
                        IsSharedWithMeViewNotFound = true;
                    }
                }

                // Fetches the user's own views, which become SharedWithOthersList.
                List<HealthRecordView> healthRecordViews = await _healthRecordService.GetHealthRecordViews(string.Empty);
                if (healthRecordViews != null)
                {
                    if (healthRecordViews.Count > 0)
                    {
                        SharedWithOthersList = await CreateHealthRecordList(healthRecordViews);
                    }
                    else
                    {
                        IsSavedViewNotFound = true;
                    }
                }

                IsBusy = false;
            }
            catch (Exception exception)
            {
                await EventLogHelper.LogEvent("HealthRecordSharingViewModel - LoadData", exception.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Builds one tile per view, with these rules. Every tile starts with the complement
        /// colours. A NeverShared view gets the awaiting-action colours, blank expiry text and
        /// IsShared false. Any other view shows the no-expiry label, the expires label with a
        /// future date, or the expired state for a past date. An ActiveSharing check then runs last
        /// and overrides all of these. For example, a view with a dated expiry of yesterday and
        /// ActiveSharing false ends as Stopped, not Expired.
        /// </summary>
        private async Task<List<UIDataCategory>> CreateHealthRecordList(List<HealthRecordView> healthRecordViews)
        {
            IsBusy = true;

            List<UIDataCategory> uIDataCategories = new List<UIDataCategory>();

            try
            {
                foreach (HealthRecordView healthRecordView in healthRecordViews)
                {
                    UIDataCategory uIDataCategory = new UIDataCategory();
                    uIDataCategory.Name = healthRecordView.ViewName;
                    uIDataCategory.ExpiryDate = string.Empty;
                    uIDataCategory.IsShared = healthRecordView.SharedViewUsers.Count > 0;
                    uIDataCategory.TileBackgroundColor = (Color)Application.Current.Resources["ComplementColor100"];
                    uIDataCategory.TileButtonsBackgroundColor = (Color)Application.Current.Resources["ComplementColor50"];
                    uIDataCategory.GUID = healthRecordView.Id;
                    uIDataCategory.IsShared = true;

                    if (healthRecordView.NeverShared)
                    {
                        uIDataCategory.TileBackgroundColor = (Color)Application.Current.Resources["AwaitingActionBackgroundLight"];
                        uIDataCategory.TileButtonsBackgroundColor = (Color)Application.Current.Resources["AwaitingActionBackgroundDark"];
                        uIDataCategory.ExpireString = string.Empty;
                        uIDataCategory.ExpiryDate = string.Empty;
                        uIDataCategory.IsShared = false;
                    }
                    else
                    {
                        if (healthRecordView.ExpiryOption == Models.HealthRecordExpiryOption.NoExpiry && !healthRecordView.NeverShared)
                        {
                            uIDataCategory.ExpireString = AppResources.StringNoExpiry;
                            uIDataCategory.ExpiryDate = string.Empty;
                        }
                        else if (healthRecordView.ExpiryOption != Models.HealthRecordExpiryOption.NoExpiry && !healthRecordView.NeverShared)
                        {
                            DateTime expiryDate;

                            // The expiry value goes through its string form and is parsed back in
                            // the current culture. If parsing fails, or the date equals
                            // DateTime.Now exactly, no expiry label is set and the tile keeps the
                            // colours chosen earlier.
                            if (DateTime.TryParse(healthRecordView.ExpiryDate.ToString(), out expiryDate))
                            {
                                if (expiryDate > DateTime.Now)
                                {
                                    uIDataCategory.ExpireString = AppResources.StringExpires;
                                    uIDataCategory.ExpiryDate = expiryDate.ToShortDateString();
                                }
                                else if (expiryDate < DateTime.Now)
                                {
                                    uIDataCategory.ExpireString = AppResources.StringExpired;
                                    uIDataCategory.ExpiryDate = string.Empty;
                                    uIDataCategory.TileBackgroundColor = (Color)Application.Current.Resources["AwaitingActionBackgroundLight"];
                                    uIDataCategory.TileButtonsBackgroundColor = (Color)Application.Current.Resources["AwaitingActionBackgroundDark"];
                                    uIDataCategory.IsShared = false;
                                }

                            }
                        }

                        // This check comes after the expiry handling so a stopped share always
                        // shows the stopped label and the awaiting-action colours.
                        if (!healthRecordView.ActiveSharing)
                        {
                            uIDataCategory.TileBackgroundColor = (Color)Application.Current.Resources["AwaitingActionBackgroundLight"];
                            uIDataCategory.TileButtonsBackgroundColor = (Color)Application.Current.Resources["AwaitingActionBackgroundDark"];
                            uIDataCategory.ExpireString = AppResources.StringStopped;
                            uIDataCategory.ExpiryDate = string.Empty;
                            uIDataCategory.IsShared = false;
                        }
                    }

                    uIDataCategories.Add(uIDataCategory);

                }
            }
            catch (Exception exception)
            {
                await EventLogHelper.LogEvent("HealthRecordSharingViewModel - CreateHealthRecordList", exception.ToString(), EventLogSeverity.Error);
            }
            
            IsBusy = false;

            return uIDataCategories;
        }

        /// <summary>
        /// Builds tiles for views shared with the user. All tiles use the complement colours and
        /// have IsShared true. Unlike CreateHealthRecordList, it does not check NeverShared or
        /// ActiveSharing and does not compare the expiry date with the current time. Any date that
        /// parses is shown with the expires label in short date form.
        /// </summary>
        private async Task<List<UIDataCategory>> CreateHealthRecordSharedWithList(List<HealthRecordView> healthRecordViews)
        {
            IsBusy = true;

            List<UIDataCategory> uIDataCategories = new List<UIDataCategory>();

            try
            {
                foreach (HealthRecordView healthRecordView in healthRecordViews)
                {
                    UIDataCategory uIDataCategory = new UIDataCategory();
                    uIDataCategory.Name = healthRecordView.ViewName;
                    uIDataCategory.ExpiryDate = string.Empty;
                    uIDataCategory.IsShared = healthRecordView.SharedViewUsers.Count > 0;
                    uIDataCategory.TileBackgroundColor = (Color)Application.Current.Resources["ComplementColor100"];
                    uIDataCategory.TileButtonsBackgroundColor = (Color)Application.Current.Resources["ComplementColor50"];
                    uIDataCategory.GUID = healthRecordView.Id;
                    uIDataCategory.ExpireString = string.Empty;
                    uIDataCategory.IsShared = true;

                    if (healthRecordView.ExpiryOption == Models.HealthRecordExpiryOption.NoExpiry)
                    {
                        uIDataCategory.ExpireString = AppResources.StringNoExpiry;
                        uIDataCategory.ExpiryDate = string.Empty;
                    }
                    else
                    {
                        DateTime eDate;

                        if (DateTime.TryParse(healthRecordView.ExpiryDate.ToString(), out eDate))
                        {
                            uIDataCategory.ExpireString = AppResources.StringExpires;
                            uIDataCategory.ExpiryDate = eDate.ToShortDateString();
                        }
                    }

                    uIDataCategories.Add(uIDataCategory);

                }
            }
            catch (Exception exception)
            {
                await EventLogHelper.LogEvent("HealthRecordSharingViewModel - CreateHealthRecordList", exception.ToString(), EventLogSeverity.Error);
            }

            IsBusy = false;

            return uIDataCategories;
        }

        /// <summary>
        /// Filters the web view's navigation. While IsClicked is set, every navigation is
        /// cancelled, and that early return leaves IsClicked set. A viewer page URL is cancelled in
        /// the web view and opened natively through SharedHealthRecordViewModel with the full URL.
        /// The blank page URL is cancelled and raises IsViewsSharedWithMeNotFound. Any other URL
        /// loads normally.
        /// </summary>
        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }

                IsBusy = true;

                // Both sides are lowercased, so a URL containing
                // "/pages/viewer/View.ASPX?viewid=5" matches.
                if (param.Url.ToLower().Contains("/Pages/Viewer/View.aspx?ViewId=".ToLower()))
                {
                    param.Cancel = true;

                    // IsClicked is raised before the awaited navigation so a second navigation
                    // event arriving meanwhile is cancelled by the guard above.
                    IsClicked = true;

                    await NavigationService.NavigateToAsyncByType(typeof(SharedHealthRecordViewModel), param.Url, false);

                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("/BlankWebView.aspx".ToLower()))
                {
                    param.Cancel = true;
                    IsViewsSharedWithMeNotFound = true;
                    IsClicked = false;
                }

                IsBusy = false;
            }
            catch (Exception exception)
            {
                await EventLogHelper.LogEvent("HealthRecordSharingViewModel - Navigating", exception.ToString(), EventLogSeverity.Error);
            }

            IsClicked = false;
        }

        /// <summary>
        /// Runs when the web view finishes a page: it clears the busy state and marks the page as
        /// loaded.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception exception)
            {
                await EventLogHelper.LogEvent("HealthRecordSharingViewModel - Navigated", exception.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
