/*
 * Hosts a web page as the dashboard and turns certain link taps inside it into native modal pages.
 * NavigatingCommand and NavigatedCommand are bound to the web view's navigation events. Navigating
 * intercepts any URL containing ?HealthPanelId, cancels the web load and opens a modal view model
 * chosen by the panel id. Navigated clears the busy state once a page has loaded. The IsClicked
 * flag cancels any further web navigation while a modal is being opened.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Dashboard
{
    public class DashboardViewModel : ViewModelBase
    {
        public string MyHealthMenuSource
        {
            get
            {
                return _myHealthMenuUrl;
            }
            set
            {
                _myHealthMenuUrl = value;
                RaisePropertyChanged(() => MyHealthMenuSource);
            }
        }

        /// <summary>
        /// A public field backing MyHealthMenuSource; assigning it directly skips the
        /// PropertyChanged raised by the property setter.
        /// </summary>
        public string _myHealthMenuUrl = GlobalSetting.WebsiteUrl + "/Mobile/MyHealthMenu.aspx";

        public DashboardViewModel()
        {
        }

        public ICommand NavigatingCommand
        {
            get
            {
                // Each read of this property creates a new Command, so the binding uses whichever
                // instance it read at bind time.
                return new Command<WebNavigatingEventArgs>(async (WebNavigatingEventArgs param) =>
                {
                    await Navigating(param);
                });
            }
        }

        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async (WebNavigatedEventArgs param) =>
                {
                    await Navigated(param);
                });
            }
        }

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // IsLoaded is set only when a source URL exists. MyHealthMenuViewModel sets it
                // back to false on this view model after a panel setting changes.
                if (!string.IsNullOrWhiteSpace(MyHealthMenuSource))
                {
                    IsLoaded = true;
                }

                IsBusy = false;
            }
            catch (System.Exception ex)
            {
                await EventLogHelper.LogEvent("DashboardViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // While a modal open is in progress, every web navigation is cancelled, which
                // stops repeated taps from opening several modals.
                if (IsClicked)
                {
                    param.Cancel = true;

                    return;
                }

                IsBusy = true;

                if (param.Url.Contains("?HealthPanelId"))
                {
                    param.Cancel = true;

                    // The id is everything after the first '=' in the URL; for example,
                    // .../MyHealthMenu.aspx?HealthPanelId=ABC gives ABC.
                    int indexOfHealthPanelIdEquals = param.Url.IndexOf('=');

                    if (indexOfHealthPanelIdEquals > -1)
                    {
                        string healthPanelId = param.Url.Substring(indexOfHealthPanelIdEquals + 1);
                        // These eight ids open the tabbed view model and any other id opens
                        // MyHealthViewModel. Both receive the id as navigation data.
                        if (healthPanelId == "87CF7853-B0AA-49C1-A78D-7B2C521C3F41"
                            || healthPanelId == "A19B68EC-BA55-4E82-88A1-F46632A0F34C"
                            || healthPanelId == "1525F502-437A-4A3E-B278-C818831ED2B6"
                            || healthPanelId == "F1ED36A6-A291-403A-8FF5-9914624D2116"
                            || healthPanelId == "17F4A75B-3E3A-4DCD-8740-B461053CDE6C"
                            || healthPanelId == "07EFACFE-E246-460C-9C40-A7012E56B0A1"
                            || healthPanelId == "E1918208-110B-474E-BD1B-52319FA68CC5"
                            || healthPanelId == "4994FC58-8F2C-4FA4-9898-D1D40E62321B")
                        {
                            IsClicked = true;
                            await NavigationService.NavigateToModalByType(typeof(Core.ViewModels.Dashboard.MyHealthTabbedViewModel), healthPanelId);
                            // IsClicked is reset after the awaited modal navigation. The catch
                            // block also resets it, so an exception cannot leave web navigation
                            // blocked.
                            IsClicked = false;
                        }
                        else
                        {
                            IsClicked = true;
                            await NavigationService.NavigateToModalByType(typeof(Core.ViewModels.Dashboard.MyHealthViewModel), healthPanelId);
                            IsClicked = false;
                        }
                    }
                }

                // Reached for intercepted and ordinary URLs alike, so busy is cleared here as well
                // as in Navigated.
                IsBusy = false;
            }
            catch (System.Exception ex)
            {
                IsClicked = false;
                IsBusy = false;
                await EventLogHelper.LogEvent("DashboardViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public override async Task InitializeAsync(object navigationData)
        {
            await base.InitializeAsync(navigationData);
        }
    }
}
