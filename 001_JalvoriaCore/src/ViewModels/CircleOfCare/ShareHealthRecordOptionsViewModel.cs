/*
 * Backs a popup menu of actions for one saved health record view: view, pause sharing (only when
 * shared), export to PDF, clone, delete and cancel. GetMenu builds the menu, called from either
 * the navigationData constructor or InitializeAsync, and each item carries a string key as its
 * Parameter. NavigateToView fetches the record view by the tile's GUID, then dispatches on that
 * key to the matching IHealthRecordService call, browser launch or modal, and closes the popup.
 * The changing actions send "HealthRecordSharingUpdated" so other screens can refresh. Items
 * without a parameter fall back to ordinary page navigation.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.CircleOfCare
{
    public class ShareHealthRecordOptionsViewModel : ViewModelBase
    {
        private CustomMenu _menu;

        /// <summary>
        /// Keys stored as each menu item's Parameter and compared in NavigateToView. GetMenu and
        /// the dispatch must use these same constants.
        /// </summary>
        private const string _stopSharing = "stopSharing";
        private const string _clone = "clone";
        private const string _delete = "delete";
        private const string _cancel = "cancel";
        private const string _exportPDF = "exportPDF";
        private const string _viewSavedHealthRecord = "viewSavedHealthRecord";

        private UIDataCategory _hrViewInfo;

        IHealthRecordService _healthRecordService;

        public ShareHealthRecordOptionsViewModel(IHealthRecordService healthRecordService)
        {
            _healthRecordService = healthRecordService;
        }

        /// <summary>
        /// Lets the popup be created directly with its data, resolving the service from
        /// ViewModelLocator instead of injection. It fills the same two properties that
        /// InitializeAsync fills.
        /// </summary>
        public ShareHealthRecordOptionsViewModel(object navigationData)
        {
            _healthRecordService = ViewModelLocator.Resolve<IHealthRecordService>();

            // Any other navigationData leaves Menu and HealthRecordViewInfo null.
            if (navigationData is UIDataCategory)
            {
                var ui = navigationData as UIDataCategory;

                HealthRecordViewInfo = ui;
                Menu = GetMenu(ui);
            }
        }

        #region Properties
        public CustomMenu Menu
        {
            get { return _menu; }
            set
            {
                _menu = value;
                RaisePropertyChanged(() => Menu);
            }
        }

        public UIDataCategory HealthRecordViewInfo
        {
            get { return _hrViewInfo; }
            set
            {
                _hrViewInfo = value;
                RaisePropertyChanged(() => HealthRecordViewInfo);
            }
        }
        #endregion Properties

        #region Commands
        public ICommand ViewCommand => new Command<CustomMenuItem>(async (CustomMenuItem item) => await NavigateToView(item));
        public ICommand CloseViewCommand => new Command(async (item) => await CloseView());
        #endregion Commands

        #region Methods
        public override async Task InitializeAsync(object navigationData)
        {
            await base.InitializeAsync(navigationData);

            if (navigationData is UIDataCategory)
            {
                var ui = navigationData as UIDataCategory;

                HealthRecordViewInfo = ui;
                Menu = GetMenu(ui);
            }
        }

        private async Task NavigateToView(CustomMenuItem item)
        {
            IsBusy = true;

            try
            {
                // A null item does nothing beyond toggling IsBusy.
                if (item != null)
                {
                    // Ignores taps while another action from this menu is still running.
                    if (IsClicked)
                    {
                        return;
                    }
                    IsClicked = true;

                    if (item.Parameter != null)
                    {
                        // The parameter is cast to string; a parameter of any other type throws
                        // and is logged by the catch.
                        var itemParam = (string)item.Parameter;

                        var healthRecordViewId = HealthRecordViewInfo.GUID;
                        // The record view is fetched before the dispatch, for every keyed action
                        // including cancel.
                        var healthRecordView = await _healthRecordService.GetHealthRecordView(healthRecordViewId);

                        if (itemParam == _stopSharing)
                        {
                            //Remove sharing method
                            await _healthRecordService.StopHealthRecordSharing(healthRecordView);

                            MessagingCenter.Send(Application.Current as App, "HealthRecordSharingUpdated");

                            await PopupNavigation.Instance.PopAsync();
                        }
                        else if (itemParam == _clone)
                        {
                            //Create a clone

                            healthRecordView.Id = string.Empty;
                            // Clone modifies the fetched record in place: Id is emptied, two
                            // spaces and "(Copy)" are appended to the name, and sharing state is
                            // reset before it is sent to CreateHealthRecordView. For example,
                            // "Allergies" becomes "Allergies  (Copy)".
                            healthRecordView.ViewName += "  (Copy)";
                            healthRecordView.NeverShared = true;
                            healthRecordView.ReferenceNumber = string.Empty;
                            healthRecordView.ActiveSharing = false;

                            await _healthRecordService.CreateHealthRecordView(healthRecordView);

                            MessagingCenter.Send(Application.Current as App, "HealthRecordSharingUpdated");

                            await PopupNavigation.Instance.PopAsync();
                        }
                        else if (itemParam == _exportPDF)
                        {
                            //Export To PDF
                            IsClicked = true;
                            IsBusy = false;

                            // The record's export path has every "~" removed and is appended to
                            // the website base URL. For example, "~/Export?id=5" becomes
                            // WebsiteUrl + "/Export?id=5". Launcher then opens that address
                            // outside the app.
                            await Launcher.OpenAsync(new Uri(GlobalSetting.WebsiteUrl + healthRecordView.ExportToPDFUrl.Replace("~", string.Empty)));

                            IsLoaded = false;
                            IsClicked = false;
                            await PopupNavigation.Instance.PopAsync();
                        }
                        else if (itemParam == _viewSavedHealthRecord)
                        {
                            //View
                            IsClicked = true;
                            IsBusy = false;
                            // The popup closes before the modal opens. The modal receives a URL
                            // built from IonicAppUrl with the view id as the ViewId query value.
                            await PopupNavigation.Instance.PopAsync();
                            var parameter = GlobalSetting.IonicAppUrl + "/health-record?ViewId=" + healthRecordViewId;

                            await NavigationService.NavigateToModalByType(item.PageType, parameter);

                            IsLoaded = false;
                            IsClicked = false;
                        }
                        else if (itemParam == _delete)
                        {
                            //Delete
                            if (await DialogService.ConfirmAsync(AppResources.StringDeleteSavedViewConfirmMsg, AppResources.StringDeleteSavedViewConfirmTitle, AppResources.StringYes, AppResources.StringNo))
                            {
                                // Deletes only after the user confirms; declining leaves the popup
                                // open.
                                await _healthRecordService.DeleteHealthRecordView(healthRecordViewId);

                                MessagingCenter.Send(Application.Current as App, "HealthRecordSharingUpdated");

                                await PopupNavigation.Instance.PopAsync();

                            }
                        }
                        else if (itemParam == _cancel)
                        {
                            //Cancel
                            await PopupNavigation.Instance.PopAsync();
                        }
                    }
                    else
                    {
                        // Without a parameter, the current modal is removed first. The item's
                        // PageType then opens as a regular page or as a modal, depending on the
                        // stored navigation state for that type.
                        await NavigationService.RemoveModalAsync();

                        if (AppSettingHelper.GetNavigationPageState(item.PageType) == PrimaryNavigationOpenState.NonModal)
                        {
                            await NavigationService.NavigateToAsyncByType(item.PageType, item.Parameter, item.IsLanding);
                        }
                        else
                        {
                            await NavigationService.NavigateToModalByType(item.PageType);
                        }
                    }
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                // Resetting IsClicked here keeps a failed action from blocking later taps.
                IsClicked = false;
                await EventLogHelper.LogEvent("ShareHealthRecordOptionsViewModel - NavigateToView", ex.ToString(), EventLogSeverity.Error);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Uses the same double-tap guard as NavigateToView, around closing the popup.
        /// </summary>
        private async Task CloseView()
        {
            IsBusy = true;

            try
            {
                if (IsClicked)
                {
                    return;
                }
                IsClicked = true;

                await PopupNavigation.Instance.PopAsync();

                IsClicked = false;
            }
            catch (Exception ex)
            {
                IsClicked = false;
                await EventLogHelper.LogEvent("ShareHealthRecordOptionsViewModel - CloseView", ex.ToString(), EventLogSeverity.Error);
            }

            IsBusy = false;
        }

        /// <summary>
        /// The view item is always first and cancel always last. Pause sharing appears only when
        /// the tile's IsShared is true, so a shared record gets six items and an unshared one five.
        /// </summary>
        private CustomMenu GetMenu(UIDataCategory uIDataCategory)
        {
            IsBusy = true;

            List<CustomMenuItem> items = new List<CustomMenuItem>();
            items.Add(new CustomMenuItem(AppResources.StringView, "\uEAB7", typeof(HealthRecordDetailViewModel), false, true, false, _viewSavedHealthRecord, true));
            if (uIDataCategory.IsShared)
            {
                items.Add(new CustomMenuItem(AppResources.StringPauseSharing, "\uEA63", typeof(ShareHealthRecordOptionsViewModel), false, true, false, _stopSharing, true));
            }
            items.Add(new CustomMenuItem(AppResources.StringExportToPDF, "\uEB0D", typeof(ShareHealthRecordOptionsViewModel), false, true, false, _exportPDF, true));
            items.Add(new CustomMenuItem(AppResources.StringClone, "\uEBB6", typeof(ShareHealthRecordOptionsViewModel), false, true, false, _clone, true));
            items.Add(new CustomMenuItem(AppResources.ButtonDelete, "\uEA75", typeof(ShareHealthRecordOptionsViewModel), false, true, false, _delete, true));
            items.Add(new CustomMenuItem(AppResources.ButtonCancel, "\uEA0C", null, false, true, false, _cancel, true));

            IsBusy = false;

            return new CustomMenu(AppResources.NavigationStringMore, items);
        }
        #endregion Methods
    }
}
