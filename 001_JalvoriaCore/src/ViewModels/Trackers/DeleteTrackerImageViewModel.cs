/*
 * Backs a modal that confirms deleting one tracker image. InitializeAsync takes a navigation
 * string, notes whether it carries the new-entry marker, and strips the marker and the website's
 * image-viewer prefix to leave the image address. DeleteTrackerImage asks the tracker service to
 * delete that address, tells the tracker page found on the modal back stack to drop the image,
 * shows success and closes the modal. Cancel only closes the modal.
 */
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trackers
{
    public class DeleteTrackerImageViewModel : ViewModelBase
    {
        ITrackerService _trackerService;

        #region Properties

        private string _trackerImageUrl;
        public string TrackerImageUrl
        {
            get { return _trackerImageUrl; }
            set { _trackerImageUrl = value; RaisePropertyChanged(() => TrackerImageUrl); }
        }
        private bool _showView;
        /// <summary>
        /// Defaults to true, but InitializeAsync always overwrites it.
        /// </summary>
        private bool _isTrackerNewEntryForm = true;
        public bool IsTrackerNewEntryForm
        {
            get { return _isTrackerNewEntryForm; }
            set { _isTrackerNewEntryForm = value; RaisePropertyChanged(() => IsTrackerNewEntryForm); }
        }
        #endregion

        public DeleteTrackerImageViewModel(ITrackerService trackerService)
        {
            _trackerService = trackerService;
        }

        #region Commands
        public ICommand DeleteTrackerImageCommand => new Command(async () => await DeleteTrackerImage());
        public ICommand CancelCommand => new Command(async () => await Cancel());
        #endregion

        public override async Task InitializeAsync(object navigationData)
        {
            string url = string.Empty;

            // Navigation data that is not a string leaves url empty, so the flag becomes false and
            // TrackerImageUrl empty.
            if (navigationData is String)
            {
                url = (string)navigationData;
            }
            if (url.Contains("IsTrackerNewEntryForm"))
            {
                IsTrackerNewEntryForm = true;
            }
            else
            {
                IsTrackerNewEntryForm = false;
            }
            // Example: the site's viewtrackerimageurl.html?imageurl= address followed by
            // "a.jpg|IsTrackerNewEntryForm" sets the flag to true and leaves "a.jpg".
            TrackerImageUrl = url.Replace("|IsTrackerNewEntryForm", string.Empty).Replace(GlobalSetting.WebsiteUrl + "/Mobile/Tracker/viewtrackerimageurl.html?imageurl=", string.Empty);
            IsBusy = false;
            await base.InitializeAsync(navigationData);
        }

        public async Task DeleteTrackerImage()
        {
            try
            {
                // Trailing commas are trimmed only for the service call; the pages notified below
                // receive TrackerImageUrl unchanged.
                await _trackerService.DeleteTrackerImage(TrackerImageUrl.TrimEnd(new char[] { ',' }));
                var trackerEntryPage = NavigationService.FindViewModelFromModalBackStack<TrackerEntryViewModel>() as TrackerEntryViewModel;
                var trackerHistoryPage = NavigationService.FindViewModelFromModalBackStack<TrackerHistoryViewModel>() as TrackerHistoryViewModel;
                // The history page takes precedence when both view models are on the modal back
                // stack. If neither is there, no page is notified, but success is still shown and
                // the modal closes.
                if (trackerHistoryPage != null)
                {
                    trackerHistoryPage.JsActionHistoryDeleteTrackerImageCommand.Execute(TrackerImageUrl);
                }
                else if (trackerEntryPage != null)
                {
                    trackerEntryPage.JsActionDeleteTrackerImageCommand.Execute(TrackerImageUrl);
                }
                await ShowSuccess();
                await NavigationService.RemoveModalAsync();
            }
            catch (Exception e)
            {
                // On failure the error is logged, a generic alert is shown and the modal stays
                // open.
                await Helpers.EventLogHelper.LogEvent(nameof(DeleteTrackerImageViewModel) + " - " + nameof(DeleteTrackerImage), e.ToString(), Helpers.EventLogSeverity.Error);
                await Application.Current.MainPage.DisplayAlert(AppResources.LabelOops, AppResources.ErrorGeneric, AppResources.ButtonOk);
            }
        }
        public async Task Cancel()
        {
            await NavigationService.RemoveModalAsync();
        }

    }
}
