/*
 * Drives a modal page that hosts a symptom add/edit web form and lets the patient save or delete
 * the record. PreInitializeAsync reads the navigation data to choose add, edit or COVID-19 mode,
 * builds the form address into AddSymptomSource, and sets the title and the delete button. Saving
 * runs the form's own submit script through EvaluateJavascript and treats a reply containing
 * "success" as done. After a save or a delete, NavigateToListing closes the modal and then
 * refreshes or replaces the page underneath. The IsClicked and IsBusy flags stop a second tap from
 * starting an overlapping save or delete.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.SideEffect;
using Jalvoria.Core.Services.Symptom;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.Utility;
using Xamarin.Forms;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class AddSymptomViewModel : ViewModelBase
    {

        /// <summary>
        /// The view sets this to run a script in the embedded web view and return its result as
        /// text. It is called without a null check, so it must be assigned before SaveCommand or
        /// EvalJS runs.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }

        public string _isSaved = string.Empty;

        /// <summary>
        /// PreInitializeAsync appends the query string to this field in place, so afterwards the
        /// field holds the extended address.
        /// </summary>
        public string _addSymptomUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/AddSymptom.aspx";

        public string _addSymptomSource = string.Empty;

        public string _symptomId = string.Empty;

        ISymptomService _symptomService;

        bool _deleteVisible;

        /// <summary>
        /// Because this field is static, all instances share one reference, and every constructor
        /// replaces it with the service that ViewModelLocator resolves.
        /// </summary>
        static INavigationService _navigationService;

        string _viewTitle = string.Empty;

        /// <summary>
        /// A value of "AddTracker" (and, in EvalJS only, "AddCovid19Tracker") makes a successful
        /// save close the modal without refreshing the page beneath.
        /// </summary>
        public string _navigationAction = string.Empty;

        /// <summary>
        /// PreInitializeAsync sets this only for a COVID-19 tuple or for the "AddCovid19Tracker"
        /// action. IsCovid19 exposes it as read-only.
        /// </summary>
        bool _isCovid19;

        TodayNavigationArgs _todayNavArgs;

        public AddSymptomViewModel(ISymptomService symptomService)
        {
            _symptomService = symptomService;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        public TodayNavigationArgs TodayNavArgs { get => _todayNavArgs; set => _todayNavArgs = value; }

        public bool DeleteVisible
        {
            get => _deleteVisible;
            set
            {
                _deleteVisible = value;
                RaisePropertyChanged(() => DeleteVisible);
            }
        }

        public string ViewTitle
        {
            get => _viewTitle;
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        public string IsSaved { get => _isSaved; set { _isSaved = value; RaisePropertyChanged(() => IsSaved); } }

        public string SymptomId { get => _symptomId; set { _symptomId = value; RaisePropertyChanged(() => SymptomId); } }

        public string AddSymptomSource { get => _addSymptomSource; set { _addSymptomSource = value; RaisePropertyChanged(() => AddSymptomSource); } }

        public string NavigationAction { get => _navigationAction; set => _navigationAction = value; }

        public bool IsCovid19 { get => _isCovid19; }

        /// <summary>
        /// These expression-bodied command properties create a new Command on every read.
        /// </summary>
        public ICommand DeleteCommand => new Command(async () => await DeleteRecordCommand());

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        /// <summary>
        /// Runs when the web view finishes loading. It clears the busy indicator that the save and
        /// delete commands also use, and marks the form as loaded.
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
                await EventLogHelper.LogEvent("AddSymptomViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        async Task Navigating(WebNavigatingEventArgs param)
        {

        }

        /// <summary>
        /// Acts only on an existing record: in add mode SymptomId is empty and the command does
        /// nothing. If the patient answers "No" to the dialog, the service call is skipped and only
        /// the flags are reset.
        /// </summary>
        async Task DeleteRecordCommand()
        {
            try
            {
                if (SymptomId != string.Empty)
                {
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsBusy = true;

                    if (await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo))
                    {
                        // The steps run in a fixed order: delete on the server, show the
                        // confirmation, then leave the page and refresh the one beneath it.
                        await _symptomService.DeleteSymptom(SymptomId);
                        await ShowSuccess();
                        await NavigateToListing();
                    }
                    IsClicked = false;
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AddSymptomViewModel - NavigateSymptomEditView", ex.ToString(), EventLogSeverity.Error);
                IsClicked = false;
                IsBusy = false;
            }
        }

        public ICommand SaveCommand => new Command(async () => await SaveRecordCommand());

        /// <summary>
        /// Leaves the page only when the script's reply contains "success", compared as a
        /// case-sensitive substring. Any other reply keeps the form open and is still stored in
        /// IsSaved.
        /// </summary>
        async Task SaveRecordCommand()
        {
            try
            {
                if (IsClicked)
                    return;

                IsClicked = true;
                IsBusy = true;

                string isSaved = await EvaluateJavascript("submitWebViewForm();");

                IsSaved = isSaved;

                if (isSaved.Contains("success"))
                {
                    await ShowSuccess();

                    // Only the exact "AddTracker" action closes the modal and nothing else. Here
                    // "AddCovid19Tracker" falls through to NavigateToListing.
                    if (NavigationAction == "AddTracker")
                    {
                        await NavigateToAddTracker();
                    }
                    else
                    {
                        await NavigateToListing();
                    }
                }
                IsBusy = false;
                IsClicked = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AddSymptomViewModel - SaveRecordCommand", ex.ToString(), EventLogSeverity.Error);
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
        /// Follows the same submit flow as SaveRecordCommand. It treats both
        /// tracker actions as close-only.
        /// </summary>
        public ICommand EvalJS => new Command(async () =>
        {
            try
            {
                if (IsClicked)
                    return;

                IsClicked = true;
                IsBusy = true;

                string isSaved = await EvaluateJavascript("submitWebViewForm();");

                IsSaved = isSaved;

                if (isSaved.Contains("success"))
                {
                    await ShowSuccess();

                    if (NavigationAction == "AddTracker" || NavigationAction == "AddCovid19Tracker")
                    {
                        await NavigateToAddTracker();
                    }
                    else
                    {
                        await NavigateToListing();
                    }
                }

                IsClicked = false;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AddSymptomViewModel - EvalJS", ex.ToString(), EventLogSeverity.Error);
                IsClicked = false;
                IsBusy = false;
            }
        });

        /// <summary>
        /// Closes this modal first so that the navigation service's current-page properties point
        /// at the page underneath. titlePage ends up true when that page is itself modal and false
        /// when it sits in the regular stack. Any page type not matched below simply reloads.
        /// </summary>
        async Task NavigateToListing()
        {
            await _navigationService.RemoveModalAsync();

            bool titlePage = true;

            var lastPageViewModelBase = _navigationService.CurrentModalPageViewModel;

            if (lastPageViewModelBase == null)
            {
                lastPageViewModelBase = _navigationService.CurrentPageViewModel;
                titlePage = false;
            }

            if (lastPageViewModelBase.GetType() == typeof(NoDataViewModel) && !titlePage)
            {
                // In the regular stack, an empty-state page is replaced by pushing the symptoms
                // list and then removing the last back-stack entry.
                await NavigationService.NavigateToAsync<SymptomsListViewModel>();
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            else if (lastPageViewModelBase.GetType() == typeof(NoDataViewModel) && titlePage)
            {
                // In the modal stack, the empty-state modal is closed and the symptoms list opens
                // as a new modal.
                await _navigationService.RemoveModalAsync();
                await NavigationService.NavigateToModalAsync<SymptomsListViewModel>();
            }
            else if (lastPageViewModelBase.GetType() == typeof(TodayFeedViewModel))
            {
                // The Today feed reloads with the same arguments it passed to this page.
                await lastPageViewModelBase.Reload(TodayNavArgs);
            }
            else
                await lastPageViewModelBase.Reload();
        }

        async Task NavigateToAddTracker()
        {
            await NavigationService.RemoveModalAsync();
        }

        /// <summary>
        /// The mode depends on the navigation data type. With TodayNavigationArgs, the Id goes into
        /// the address when it is not blank, but ViewTitle and DeleteVisible are left unchanged. A
        /// Tuple&lt;string,bool&gt; always means editing Item1, with Item2 as the COVID-19 flag. A
        /// plain string means add and becomes the NavigationAction.
        /// </summary>
        public override async Task PreInitializeAsync(object navigationData)
        {
            if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                SymptomId = TodayNavArgs.Id;
                if (!string.IsNullOrWhiteSpace(SymptomId))
                {
                    _addSymptomUrl = _addSymptomUrl + "?SymptomId=" + SymptomId;
                }
            }
            else if (navigationData is Tuple<string, bool>)
            {
                var tupleInput = (Tuple<string, bool>)navigationData;
                SymptomId = tupleInput.Item1;
                // For example, ("42", true) gives "…AddSymptom.aspx?SymptomId=42&Covid19=True",
                // because bool.ToString() writes a capitalised "True" or "False".
                _addSymptomUrl = _addSymptomUrl + "?SymptomId=" + SymptomId + "&Covid19=" + tupleInput.Item2;

                DeleteVisible = true;

                if (tupleInput.Item2)
                {
                    NavigationAction = "AddCovid19Tracker";
                    _isCovid19 = true;
                    ViewTitle = AppResources.AddCovid19SymptomViewEditTitle;
                }
                else
                {
                    ViewTitle = AppResources.AddSymptomViewEditTitle;
                }

            }
            else if (navigationData is string)
            {
                // The action "AddCovid19Tracker" gives "…AddSymptom.aspx?Covid19=true", with a
                // lowercase literal. Any other string keeps the bare address and the normal add
                // title.
                NavigationAction = (string)navigationData;
                DeleteVisible = false;
                if (NavigationAction == "AddCovid19Tracker")
                {
                    _isCovid19 = true;
                    ViewTitle = AppResources.AddCovid19SymptomViewTitle;
                    _addSymptomUrl += "?Covid19=true";
                }
                else
                {
                    ViewTitle = AppResources.AddSymptomViewTitle;
                }
            }

            // Set only after the branches finish, so the bound web view receives one change
            // notification, and only for the complete address.
            AddSymptomSource = _addSymptomUrl;

            await base.PreInitializeAsync(navigationData);
        }
    }
}
