/*
 * Drives the file vault add/edit screen, which shows a server web form inside a web view.
 * InitializeAsync decides between add and edit mode from the navigation data, and that choice sets
 * the form address, the title and whether Delete is shown. Save runs the page's own submit script
 * through the EvaluateJavascript delegate and checks the returned text. Delete confirms with the
 * user and then calls the file vault service. Both paths close the modal and then either refresh
 * the page underneath or swap the empty-state page for the file vault list.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.FileVault;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    /// <summary>
    /// View model for one file vault entry. Edit mode is on only when it is opened with a
    /// CustomDataType1.
    /// </summary>
    public class AddFileVaultViewModel : ViewModelBase
    {
        IFileVaultService _fileVaultService;
        private bool _deleteVisible;

        /// <summary>
        /// Static, so all instances share the navigation service resolved by the latest
        /// constructor.
        /// </summary>
        static INavigationService _navigationService;

        /// <summary>
        /// Supplied by the view to run script in the web view and return the result as text. It
        /// must be set before a save runs.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        /// <summary>
        /// Holds the last raw submission response, including responses that did not report success.
        /// </summary>
        public string _isSaved = string.Empty;
        /// <summary>
        /// Base form address. Edit mode adds a FileVaultId query to it.
        /// </summary>
        public string _addFileVaultUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/AddFileVault.aspx";
        public string _addFileVaultSource = string.Empty;
        public string _fileVaultId = string.Empty;
        string _viewTitle = string.Empty;

        public AddFileVaultViewModel(IFileVaultService fileVaultService)
        {
            _fileVaultService = fileVaultService;

            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        /// <summary>
        /// Bound to the Delete control and set true only in edit mode.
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


        public string ViewTitle
        {
            get { return _viewTitle; }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        public string IsSaved
        {
            get { return _isSaved; }
            set
            {
                _isSaved = value;
                RaisePropertyChanged(() => IsSaved);
            }
        }

        public string FileVaultId
        {
            get { return _fileVaultId; }
            set
            {
                _fileVaultId = value;
                RaisePropertyChanged(() => FileVaultId);
            }
        }

        public string AddFileVaultSource
        {
            get { return _addFileVaultSource; }
            set
            {
                _addFileVaultSource = value;
                RaisePropertyChanged(() => AddFileVaultSource);
            }
        }

        /// <summary>
        /// Each read of this property creates a new Command around DeleteRecordCommand.
        /// </summary>
        public ICommand DeleteCommand => new Command(async () => { await DeleteRecordCommand(); });

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => { await Navigating(param); });

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => { await Navigated(param); });

        /// <summary>
        /// Called when the web view has loaded the form. It ends the busy state so the form can be
        /// used.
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
                await EventLogHelper.LogEvent("AddFileVaultViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Navigating(WebNavigatingEventArgs param)
        {

        }

        /// <summary>
        /// FileVaultId is only filled in edit mode, so in add mode this returns at once. IsClicked
        /// stops repeated taps while the confirmation dialog or the delete call is pending.
        /// </summary>
        private async Task DeleteRecordCommand()
        {
            try
            {
                if (FileVaultId != string.Empty)
                {
                    if (IsClicked)
                    {
                        return;
                    }

                    IsClicked = true;

                    IsBusy = true;

                    var confirmed = await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo);

                    // When the user declines, the flags are reset below and the form stays on
                    // screen.
                    if (confirmed)
                    {
                        // Delete finishes before navigation, so the reloaded page no longer shows
                        // the entry.
                        await _fileVaultService.DeleteFileVault(FileVaultId);
                        await ShowSuccess();
                        await NavigateToListing();
                    }

                    IsClicked = false;

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("FileVaultListViewModel - NavigateFileVaultEditView", ex.ToString(), EventLogSeverity.Error);
                IsClicked = false;
                IsBusy = false;
            }
        }

        public ICommand SaveCommand => new Command(async () => { await SaveRecordCommand(); });

        /// <summary>
        /// Submission happens inside the page. Only the text returned by the script decides what
        /// follows.
        /// </summary>
        private async Task SaveRecordCommand()
        {
            try
            {
                if (IsClicked)
                {
                    return;
                }

                IsClicked = true;

                IsBusy = true;

                string saveResponse = await EvaluateJavascript("submitWebViewForm();");

                IsSaved = saveResponse;

                // Substring match. "success" anywhere in the response closes the form. Other text
                // keeps the form open, with the response available through IsSaved.
                if (saveResponse.Contains("success"))
                {
                    await ShowSuccess();
                    await NavigateToListing();
                }

                IsBusy = false;

                IsClicked = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("FileVaultListViewModel - SaveRecordCommand", ex.ToString(), EventLogSeverity.Error);
                IsBusy = false;
                IsClicked = false;
            }
        }


        public ICommand CancelCommand => new Command(async () => { await Cancel(); });

        private async Task Cancel()
        {
            await _navigationService.RemoveModalAsync();
        }


        /// <summary>
        /// Runs the same submit-and-close flow as SaveCommand.
        /// </summary>
        public ICommand EvalJS =>
            new Command(async () =>
            {
                try
                {
                    if (IsClicked)
                    {
                        return;
                    }

                    IsClicked = true;

                    IsBusy = true;

                    string saveResponse = await EvaluateJavascript("submitWebViewForm();");
                    IsSaved = saveResponse;
                    if (saveResponse.Contains("success"))
                    {
                        await ShowSuccess();
                        await NavigateToListing();
                    }
                    IsClicked = false;

                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    await EventLogHelper.LogEvent("AddFileVaultViewModel - EvalJS", ex.ToString(), EventLogSeverity.Error);
                    IsClicked = false;
                    IsBusy = false;
                }
            });


        /// <summary>
        /// The modal is removed before CurrentPageViewModel is read, so the check applies to the
        /// page that opened this form.
        /// </summary>
        private async Task NavigateToListing()
        {
            await _navigationService.RemoveModalAsync();
            var currentPageViewModel = _navigationService.CurrentPageViewModel;

            // The empty-state page means there was nothing to list. The file vault list is pushed
            // instead, and the empty-state page is then removed from the back stack so Back skips
            // it.
            if (currentPageViewModel.GetType() == typeof(NoDataViewModel))
            {
                await NavigationService.NavigateToAsync<FileVaultListViewModel>();
                await NavigationService.RemoveLastFromBackStackAsync();
            }

            else
            {
                // Any other page reloads itself with no arguments.
                await currentPageViewModel.Reload();
            }
        }

        /// <summary>
        /// Any CustomDataType1 turns on edit mode and its Id is added as given. For example, Id "7"
        /// gives the base address plus "?FileVaultId=7". Anything else opens an empty add form.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is CustomDataType1)
            {
                var dataItem = (CustomDataType1)navigationData;
                FileVaultId = dataItem.Id;
                AddFileVaultSource = _addFileVaultUrl + "?FileVaultId=" + FileVaultId;
                ViewTitle = AppResources.AddFileVaultViewEditTitle;
                DeleteVisible = true;
            }
            else
            {
                AddFileVaultSource = _addFileVaultUrl;
                ViewTitle = AppResources.AddFileVaultViewTitle;
                DeleteVisible = false;
            }

            await base.InitializeAsync(navigationData);
        }
    }
}
