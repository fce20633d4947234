/*
 * Drives the observation screen, which hosts a web form for recording a new observation or editing
 * an existing one and submits it by calling the page's script. InitializeAsync chooses add or edit
 * mode from the id found in the navigation argument, and that choice sets the form address, the
 * title and the delete button. Saving runs through the page's submit function, while deleting goes
 * through the observation service after a confirmation dialog. Both then show success and call
 * NavigateToListing. NavigateToListing closes this modal and then opens the observation list,
 * reloads the daily feed or reloads the page underneath.
 */
using System;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Observation;
using Xamarin.Forms;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using System.Windows.Input;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.ViewModels.Utility;

using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class AddObservationViewModel : ViewModelBase
    {
        private IObservationService _observationService;
        private bool _deleteVisible;
        /// <summary>
        /// Supplied by the hosting view; it runs a script in the form page and returns the script's
        /// text result.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        /// <summary>
        /// Static, so the service resolved by the latest instance is the one used by all of them.
        /// </summary>
        private static INavigationService _navigationService;
        public string _isSaved = string.Empty;
        /// <summary>
        /// Base form address; edit mode appends ObservationId as a query parameter.
        /// </summary>
        public string _addObservationUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/AddObservation.aspx";
        public string _addObservationSource = string.Empty;
        public string _observationId = string.Empty;
        private string _viewTitle = string.Empty;
        /// <summary>
        /// Set only when the screen was opened from the daily feed, so that feed can be reloaded
        /// with the same arguments.
        /// </summary>
        private TodayNavigationArgs _todayNavArgs;

        public AddObservationViewModel(IObservationService observationService)
        {
            _observationService = observationService;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }
        public TodayNavigationArgs TodayNavArgs
        {
            get { return _todayNavArgs; }
            set { _todayNavArgs = value; }
        }
        /// <summary>
        /// Bound to the delete button and true only in edit mode.
        /// </summary>
        public bool DeleteVisible
        {
            get
            {
                return _deleteVisible;
            }
            set
            {
                _deleteVisible = value;
                RaisePropertyChanged(() => DeleteVisible);
            }
        }
        public string ViewTitle
        {
            get
            {
                return _viewTitle;
            }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }
        public string IsSaved
        {
            get { return _isSaved; }
            set { _isSaved = value; RaisePropertyChanged(() => IsSaved); }
        }
        public string ObservationId
        {
            get { return _observationId; }
            set { _observationId = value; RaisePropertyChanged(() => ObservationId); }
        }
        public string AddObservationSource
        {
            get { return _addObservationSource; }
            set { _addObservationSource = value; RaisePropertyChanged(() => AddObservationSource); }
        }
        #region ICommands

        public ICommand DeleteCommand => new Command(async () => await DeleteRecordCommand());
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        /// <summary>
        /// Fires once the form page has loaded; ends the busy state and marks the screen as loaded.
        /// </summary>
        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("ContributorViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
        async Task Navigating(WebNavigatingEventArgs param)
        {

        }
        async Task DeleteRecordCommand()
        {
            try
            {
                // An empty id means add mode, so delete does nothing.
                if (ObservationId != string.Empty)
                {
                    // Prevents a second tap while the confirmation dialog or the service call is
                    // still pending.
                    if (IsClicked) return;
                    IsClicked = true;
                    IsBusy = true;
                    var conf = await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo);

                    // If the user declines, only the flags are reset and the form stays open.
                    if (conf)
                    {
                        await _observationService.DeleteObservation(ObservationId);
                        await ShowSuccess();
                        // The delete finishes and success is shown before the screen closes.
                        await NavigateToListing();
                    }
                    IsClicked = false;
                    IsBusy = false;
                }
            }
            catch (Exception exp)
            {
                await EventLogHelper.LogEvent("ObservationsListViewModel - NavigateObservationEditView", exp.ToString(), EventLogSeverity.Error);
                IsClicked = false;
                IsBusy = false;
            }
        }

       

        public ICommand SaveCommand => new Command(async () => await SaveRecordCommand());
        async Task SaveRecordCommand()
        {

            try
            {
                if (IsClicked) return;
                IsClicked = true;
                IsBusy = true;

                // A reply containing "success" means the page saved the observation; any other
                // reply leaves the form open and clears the flags.
                var result = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = result;
                if (result.Contains("success"))
                {
                    await ShowSuccess();
                    await NavigateToListing();
                }

                IsBusy = false;
                IsClicked = false;
            }
            catch (Exception exp)
            {
                await EventLogHelper.LogEvent("ObservationsListViewModel - SaveRecordCommand", exp.ToString(), EventLogSeverity.Error);
                IsBusy = false;
                IsClicked = false;
            }

        }
        public ICommand CancelCommand => new Command(async () => await Cancel());
        async Task Cancel()
        {
            await _navigationService.RemoveModalAsync();
        }
        /// <summary>
        /// Repeats the SaveRecordCommand flow inline.
        /// </summary>
        public ICommand EvalJS => new Command(async () =>
        {
            if (IsClicked == true)
                return;
            IsClicked = true;
            IsBusy = true;

            try
            {
                var result = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = result;
                if (result.Contains("success"))
                {
                    await ShowSuccess();
                    await NavigateToListing();
                }
            }
            catch (Exception exp)
            {
                await EventLogHelper.LogEvent("ObservationsListViewModel - EvalJS", exp.ToString(), EventLogSeverity.Error);
            }

            IsClicked = false;
            IsBusy = false;
        });

        #endregion

        #region Methods
        private async Task NavigateToListing()
        {
            // Removing the modal first makes CurrentPageViewModel report the page beneath this
            // form.
            await _navigationService.RemoveModalAsync();

            ViewModelBase vmLowestBase = _navigationService.CurrentPageViewModel;

            // An empty-state page is swapped for the observation list, and the empty page is taken
            // off the back stack.
            if (vmLowestBase.GetType() == typeof(NoDataViewModel))
            {
                await NavigationService.NavigateToAsync<ObservationsListViewModel>();
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            else if (vmLowestBase.GetType() == typeof(Dashboard.TodayFeedViewModel))
            {
                // The daily feed is reloaded with the arguments it passed when opening this form.
                await vmLowestBase.Reload(TodayNavArgs);
            }
            else
            {
                // Any other page, such as the observation list, reloads with no arguments.
                await vmLowestBase.Reload();
            }
        }
        public override async Task InitializeAsync(object navigationData)
        {
            // Both argument types carry the observation id. Anything else leaves ObservationId
            // empty, which means add mode.
            if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                ObservationId = TodayNavArgs.Id;
            }
            else if (navigationData is CustomDataType1)
            {
                var _customData = (CustomDataType1)(navigationData);
                ObservationId = _customData.Id;
            }


            if (!string.IsNullOrWhiteSpace(ObservationId))
            {
                // For example, id 15 gives the base address followed by ?ObservationId=15, along
                // with the edit title and a visible delete button.
                AddObservationSource = _addObservationUrl + "?ObservationId=" + ObservationId;
                ViewTitle = AppResources.AddObservationViewEditTitle;
                DeleteVisible = true;
            }
            else
            {
                AddObservationSource = _addObservationUrl;
                ViewTitle = AppResources.AddObservationViewTitle;
                DeleteVisible = false;
            }
            await base.InitializeAsync(navigationData);
        }
        #endregion
    }
}
