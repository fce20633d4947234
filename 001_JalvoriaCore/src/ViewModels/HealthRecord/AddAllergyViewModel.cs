/*
 * Drives the add/edit allergy screen, whose form is a web page shown in a web view.
 * InitializeAsync reads the navigation parameter and picks a mode. If it finds an allergy id, it
 * points the page at that record, shows the edit title and shows the delete button; otherwise it
 * opens an empty form. Saving runs a script in the page through the EvaluateJavascript delegate,
 * which the view supplies, and treats a reply containing "success" as a stored record. Deleting
 * first asks the user to confirm and then calls the allergy service. Both paths then close this
 * modal and refresh or replace the page underneath it. IsClicked and IsBusy are shared by all the
 * commands, so a second tap while one is running is ignored.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Allergy;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Utility;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class AddAllergyViewModel : ViewModelBase
    {
        IAllergyService _allergyService;
        bool _deleteVisible;
        /// <summary>
        /// Static, so all instances share one reference; every constructor call overwrites it with
        /// the service resolved from ViewModelLocator.
        /// </summary>
        private static INavigationService _navigationService;
        /// <summary>
        /// Set only when the screen is opened from the today feed; NavigateToListing hands it back
        /// to that feed's Reload so the feed refreshes with the same arguments.
        /// </summary>
        private TodayNavigationArgs _todayNavArgs;

        public AddAllergyViewModel(IAllergyService allergyService)
        {
            _allergyService = allergyService;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        public TodayNavigationArgs TodayNavArgs { get { return _todayNavArgs; } set { _todayNavArgs = value; } }

        /// <summary>
        /// True only in edit mode, as decided in InitializeAsync; the view binds the delete
        /// button's visibility to it.
        /// </summary>
        public bool DeleteVisible
        {
            get { return _deleteVisible; }
            set
            {
                _deleteVisible = value;
                RaisePropertyChanged(() => DeleteVisible);
            }
        }

        private string _viewTitle = string.Empty;
        public string ViewTitle
        {
            get { return _viewTitle; }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        /// <summary>
        /// Holds the raw string returned by the form's submit script, whether or not it reports
        /// success.
        /// </summary>
        public string _isSaved = string.Empty;
        public string IsSaved
        {
            get { return _isSaved; }
            set
            {
                _isSaved = value;
                RaisePropertyChanged(() => IsSaved);
            }
        }
        /// <summary>
        /// Base address of the form page; InitializeAsync appends an AllergyId query parameter to
        /// open an existing record.
        /// </summary>
        public string _addAllergyUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/AddAllergy.aspx";
        public string _addAllergySource = string.Empty;
        public string _allergyId = string.Empty;
        public string AllergyId
        {
            get { return _allergyId; }
            set
            {
                _allergyId = value;
                RaisePropertyChanged(() => AllergyId);
            }
        }
        public string AddAllergySource
        {
            get { return _addAllergySource; }
            set
            {
                _addAllergySource = value;
                RaisePropertyChanged(() => AddAllergySource);
            }
        }

        /// <summary>
        /// Assigned by the view: it runs the given script in the web view and returns the script's
        /// result as a string. Both save paths call it without a null check, so it must be set
        /// before either runs.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        public string _navigationAction = string.Empty;

        /// <summary>
        /// Filled only when InitializeAsync receives a plain string. The value "AddTracker" makes a
        /// successful save just close the modal instead of refreshing the listing.
        /// </summary>
        public string NavigationAction { get { return _navigationAction; } set { _navigationAction = value; } }

        #region Commands

        /// <summary>
        /// Each read of the property builds a new Command wrapping the same handler.
        /// </summary>
        public ICommand NavigatingCommand
        {
            get
            {
                return new Command<WebNavigatingEventArgs>(async param =>
                {
                    await Navigating(param);
                });
            }
        }

        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async param =>
                {
                    await Navigated(param);
                });
            }
        }

        /// <summary>
        /// Runs once the web page has finished loading: clears the busy flag set while loading and
        /// marks the view as loaded.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AddAllergyViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Intentionally empty; the navigating event is bound but nothing is done before a page
        /// loads.
        /// </summary>
        private async Task Navigating(WebNavigatingEventArgs param)
        {
        }

        public ICommand DeleteCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await DeleteRecordCommand();
                });
            }
        }

        /// <summary>
        /// Acts only in edit mode: with an empty AllergyId the command does nothing. The IsClicked
        /// check comes after the id check, so taps while the confirmation dialog is open return at
        /// once.
        /// </summary>
        private async Task DeleteRecordCommand()
        {
            try
            {
                if (AllergyId != string.Empty)
                {
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsBusy = true;

                    bool confirmed = await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo);

                    // Declining the dialog skips the service call and only resets the flags below.
                    if (confirmed)
                    {
                        await _allergyService.DeleteAllergy(AllergyId);
                        await ShowSuccess();
                        // Runs after the delete has completed, so a listing that is reloaded no
                        // longer contains the removed allergy.
                        await NavigateToListing();
                    }
                    IsBusy = false;
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AllergiesListViewModel - NavigateAllergyEditView", ex.ToString(), EventLogSeverity.Error);
                IsBusy = false;
                IsClicked = false;
            }
        }
        public ICommand SaveCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await SaveRecordCommand();
                });
            }
        }

        /// <summary>
        /// Submits the web form by script and inspects the reply as a plain substring match. For
        /// example, a reply of "success" or one that merely contains that word counts as saved. Any
        /// other reply leaves the modal open with the form as it was, so the user can correct it
        /// and tap again.
        /// </summary>
        private async Task SaveRecordCommand()
        {
            try
            {
                if (IsClicked)
                    return;

                IsClicked = true;
                IsBusy = true;
                string incomingResult = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = incomingResult;

                if (incomingResult.Contains("success"))
                {
                    await ShowSuccess();
                    // When the screen was opened for the tracker, it only closes the modal and
                    // reloads nothing underneath.
                    if (_navigationAction == "AddTracker")
                        await NavigateToAddTracker();
                    else
                        await NavigateToListing();
                }
                // The flags are reset whether or not the save succeeded, so a rejected form can be
                // submitted again.
                IsBusy = false;
                IsClicked = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AllergiesListViewModel - SaveRecordCommand", ex.ToString(), EventLogSeverity.Error);
                IsBusy = false;
                IsClicked = false;
            }
        }

        #endregion

        public ICommand CancelCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Cancel();
                });
            }
        }
        private async Task Cancel()
        {
            await _navigationService.RemoveModalAsync();
        }

        /// <summary>
        /// Runs the same submit, check and navigate steps as SaveRecordCommand, written inline
        /// under a second command name.
        /// </summary>
        public ICommand EvalJS
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsBusy = true;
                    try
                    {
                        string incomingResult = await EvaluateJavascript("submitWebViewForm();");
                        IsSaved = incomingResult;

                        if (incomingResult.Contains("success"))
                        {
                            await ShowSuccess();
                            if (_navigationAction == "AddTracker")
                                await NavigateToAddTracker();
                            else
                                await NavigateToListing();
                        }
                    }
                    catch (Exception ex)
                    {
                        await EventLogHelper.LogEvent("AddAllergyViewModel - EvalJS", ex.ToString(), EventLogSeverity.Error);
                    }

                    IsClicked = false;
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Closes this modal, then looks at what is now on top: a modal page's view model if there
        /// is one, otherwise the current page. A NoData page in the normal stack is replaced by the
        /// allergy list, and it is dropped from the back stack so Back skips it. A NoData modal is
        /// closed and the list is opened as a modal. The today feed is reloaded with its original
        /// arguments. Any other page is reloaded as is.
        /// </summary>
        private async Task NavigateToListing()
        {
            await _navigationService.RemoveModalAsync();
            var isModal = true;
            ViewModelBase currentPage = _navigationService.CurrentModalPageViewModel;
            if (currentPage == null)
            {
                currentPage = _navigationService.CurrentPageViewModel;
                isModal = false;
            }

            if (currentPage.GetType() == typeof(NoDataViewModel) && !isModal)
            {
                await base.NavigationService.NavigateToAsync<AllergiesListViewModel>();
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            else if
                (currentPage.GetType() == typeof(NoDataViewModel) & isModal)
            {
                await _navigationService.RemoveModalAsync();
                await NavigationService.NavigateToModalAsync<AllergiesListViewModel>();
            }
            else if (currentPage.GetType() == typeof(TodayFeedViewModel))
            {
                await currentPage.Reload(_todayNavArgs);
            }
            else
                await currentPage.Reload();
        }
        /// <summary>
        /// Only closes this modal; the screen beneath is left as it was.
        /// </summary>
        private async Task NavigateToAddTracker()
        {
            await NavigationService.RemoveModalAsync();
        }

        /// <summary>
        /// Called when the View is Loaded
        /// </summary>
        /// <param name="navigationData">Navigation parameter normally used to specify an item identifier to manipulate</param>
        public override async Task InitializeAsync(object navigationData)
        {
            // A TodayNavigationArgs or a CustomDataType1 carries the id of the allergy to edit; a
            // plain string carries a navigation action instead. A null parameter matches no branch
            // and leaves add mode.
            if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                AllergyId = TodayNavArgs.Id;
            }

            else if (navigationData is CustomDataType1)
            {
                CustomDataType1 customData = (CustomDataType1)navigationData;
                AllergyId = customData.Id;
            }

            else if (navigationData is string)
                NavigationAction = (string)navigationData;

            // For example, an id of "42" gives the base address plus "?AllergyId=42", the edit
            // title and a visible delete button. A null or blank id gives the bare address, the
            // add title and a hidden delete button.
            if (!string.IsNullOrWhiteSpace(AllergyId))
            {
                AddAllergySource = _addAllergyUrl + "?AllergyId=" + AllergyId;
                ViewTitle = AppResources.AddAllergyViewEditTitle;
                DeleteVisible = true;
            }
            else
            {
                AddAllergySource = _addAllergyUrl;
                ViewTitle = AppResources.AddAllergyViewTitle;
                DeleteVisible = false;
            }
            // Called last, so the base initialisation runs after the source, title and delete
            // state are set.
            await base.InitializeAsync(navigationData);
        }
    }
}
