/*
 * Hosts a web page showing the user's health panels and turns selected page loads into native
 * navigation. InitializeAsync builds the page URL, optionally scoped to one health panel, and
 * assigns it to MyHealthSource for the view to load. The web view's navigating and navigated
 * events reach Navigating and Navigated through two commands, which toggle IsBusy and IsLoaded
 * around each load. Navigating cancels URLs that signal an empty panel or name a known chart or
 * tracker page, and opens the matching view model instead. IsClicked, shared across calls, blocks
 * further web navigation while one of those modal pages is being opened.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Insights;
using Jalvoria.Core.ViewModels.LabTests;
using Jalvoria.Core.ViewModels.Trackers;
using Jalvoria.Core.ViewModels.Trends;
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.Services.HealthRecord;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.ViewModels.Dashboard
{
    /// <summary>
    /// The view binds PanelName as a heading, MyHealthSource as the web view source, and the two
    /// commands to the web view's navigation events.
    /// </summary>
    public class MyHealthViewModel : ViewModelBase
    {
        /// <summary>
        /// Set once in the constructor; used only to look up a panel's name when InitializeAsync
        /// receives a panel id.
        /// </summary>
        IMyHealthService _myHealthService;
        /// <summary>
        /// Starts empty so bindings never see null before InitializeAsync runs.
        /// </summary>
        private string _panelName = string.Empty;
        public string PanelName
        {
            get { return _panelName; }
            set { _panelName = value; RaisePropertyChanged(() => PanelName); }
        }
        /// <summary>
        /// MyHealthUrl holds the built address; MyHealthSource receives the same value and is what
        /// Navigated checks to decide whether content counts as loaded.
        /// </summary>
        public string _myHealthUrl = string.Empty;
        public string MyHealthUrl
        {
            get { return _myHealthUrl; }
            set { _myHealthUrl = value; this.RaisePropertyChanged(() => MyHealthUrl); }
        }
        public string _myHealthSource = string.Empty;
        public string MyHealthSource
        {
            get { return _myHealthSource; }
            set { _myHealthSource = value; this.RaisePropertyChanged(() => MyHealthSource); }
        }
         /// <summary>
         /// The service is injected rather than created so the panel lookup can be swapped.
         /// </summary>
         public MyHealthViewModel(IMyHealthService myHealthService)
        {
            _myHealthService = myHealthService;
        }

        /// <summary>
        /// Expression-bodied, so each read of the property builds a new Command; the lambda only
        /// forwards the event arguments to Navigating.
        /// </summary>
        public ICommand NavigatingCommand => new Command<Xamarin.Forms.WebNavigatingEventArgs>(async (param) =>
        {
            await Navigating(param);
        });
        /// <summary>
        /// Forwards navigated events to Navigated, which ends the busy state started in Navigating.
        /// </summary>
        public ICommand NavigatedCommand => new Command<Xamarin.Forms.WebNavigatedEventArgs>(async (param) =>
        {
            await Navigated(param);
        });

        /// <summary>
        /// The event arguments are not read; the method only updates the load flags.
        /// </summary>
        private async Task Navigated(Xamarin.Forms.WebNavigatedEventArgs param)
        {
            try
            {
                // IsLoaded is set only once a source exists, so a navigated event that fires
                // before InitializeAsync assigns MyHealthSource does not mark the page loaded.
                if (!string.IsNullOrWhiteSpace(MyHealthSource))
                {
                    IsLoaded = true;
                }

                // Cleared on every completed navigation, including ones Navigating cancelled, so
                // the busy indicator does not stay on.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent(nameof(MyHealthViewModel) + " - " + nameof(Navigated), $"{ex}", EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Inspects the requested URL and decides whether the web view may load it. Matching for
        /// the no-data check, panel ids and the words Add and Update is case-sensitive, while page
        /// paths are compared after lowercasing both sides. Branches are tried in order and the
        /// first match wins, so a no-data URL is handled as such even if it also names a chart
        /// page. URLs matching no branch load normally.
        /// </summary>
        private async Task Navigating(Xamarin.Forms.WebNavigatingEventArgs param)
        {
            try
            {
                // While a modal page opened by an earlier call is still being awaited, every
                // further load is cancelled so a second tap cannot open a second page.
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }
                // Set before the URL checks; the final line of the try block clears it again, and
                // Navigated clears it for loads that continue.
                IsBusy = true;
                // A URL marking the panel as empty is replaced by the native no-data page,
                // configured from the panel id in the same URL.
                if (param.Url.Contains("DataFound=0"))
                {
                    // Fields that no branch sets keep their defaults; a URL with no recognised
                    // panel id still opens the no-data page with an unconfigured model.
                    NoRecordDataItem model = new NoRecordDataItem();

                    if (param.Url.Contains("5D68579F-E533-4721-A04B-6787526DD68C"))
                    {
                        model.PageTitle = AppResources.NavigationStringMyHealth;
                        model.Heading = AppResources.NavigationStringAllergies;
                        model.Icon = "\uEA20";
                        model.Description1 = AppResources.NoDataViewStringAllergiesPanelDescription1;
                        model.Description2 = string.Empty;
                        model.HealthPanelId = "5D68579F-E533-4721-A04B-6787526DD68C";
                        // Add is checked before Update, so a URL containing both words, for
                        // example in a query parameter, gets the add button. If neither word
                        // appears, the button caption and target page stay unset.
                        if (param.Url.Contains("Add"))
                        {
                            model.IsAddButton = true;
                            model.ButtonCaption = AppResources.ButtonAddAllergy;
                            model.PageType = typeof(AddAllergyViewModel);
                        }
                        else if (param.Url.Contains("Update")) 
                        {
                            model.IsAddButton = false;
                            model.ButtonCaption = AppResources.ButtonUpdateAllergySeverity; 
                            // The update buttons of the allergy, condition, medicine, side-effect
                            // and symptom panels all open the same tracker entry page.
                            model.PageType = typeof(TrackerEntryViewModel); 
                        }
                    }
                    else if (param.Url.Contains("839703C8-28EA-4924-9472-E0CBB9225862"))
                    {
                        model.PageTitle = AppResources.NavigationStringMyHealth;
                        model.Heading = AppResources.NavigationStringConditions;
                        model.Icon = "\uEA3B";
                        model.Description1 = AppResources.NoDataViewStringConditionsPanelDescription1;
                        model.Description2 = string.Empty;
                        model.HealthPanelId = "839703C8-28EA-4924-9472-E0CBB9225862";
                        if (param.Url.Contains("Add"))
                        {
                            model.IsAddButton = true;
                            model.ButtonCaption = AppResources.ButtonAddCondition;
                            model.PageType = typeof(AddConditionViewModel);
                        }
                        else if (param.Url.Contains("Update"))
                        {
                            model.IsAddButton = false;
                            model.ButtonCaption = AppResources.ButtonUpdateCondtionSeverity;
                            model.PageType = typeof(TrackerEntryViewModel);
                        }
                    }
                    else if (param.Url.Contains("BDDB2D67-52CD-4C60-BC6D-3B0468A81A35"))
                    {
                        model.PageTitle = AppResources.NavigationStringMyHealth;
                        model.Heading = AppResources.NavigationStringMedicines;
                        model.Icon = "\uEA2F";
                        model.Description1 = AppResources.NoDataViewStringTreatmentsPanelDescription1;
                        model.Description2 = string.Empty;
                        model.HealthPanelId = "BDDB2D67-52CD-4C60-BC6D-3B0468A81A35";
                        if (param.Url.Contains("Add"))
                        {
                            model.IsAddButton = true;
                            model.ButtonCaption = AppResources.ButtonAddMedicine;
                            model.PageType = typeof(AddMedicineViewModel);
                        }
                        else if (param.Url.Contains("Update"))
                        {
                            model.IsAddButton = false;
                            model.ButtonCaption = AppResources.ButtonUpdateTreatmentSeverity;
                            model.PageType = typeof(TrackerEntryViewModel);
                        }
                    }
                    else if (param.Url.Contains("10FB7C53-3E2A-45F3-B943-B768D8E76EA1"))
                    {
                        model.PageTitle = AppResources.NavigationStringMyHealth;
                        model.Heading = AppResources.NavigationStringSideEffects;
                        model.Icon = "\uEA3C";
                        model.Description1 = AppResources.NoDataViewStringSideEffectsPanelDescription1;
                        model.Description2 = string.Empty;
                        model.HealthPanelId = "10FB7C53-3E2A-45F3-B943-B768D8E76EA1";
                        if (param.Url.Contains("Add"))
                        {
                            model.IsAddButton = true;
                            model.ButtonCaption = AppResources.ButtonAddSideEffect;
                            model.PageType = typeof(AddSideEffectViewModel);
                        }
                        else if (param.Url.Contains("Update"))
                        {
                            model.IsAddButton = false;
                            model.ButtonCaption = AppResources.ButtonUpdateSideEffectSeverity;
                            model.PageType = typeof(TrackerEntryViewModel);
                        }
                    }
                    else if (param.Url.Contains("785C35BA-5730-4C2D-8DD9-9A3597156021"))
                    {
                        model.PageTitle = AppResources.NavigationStringMyHealth;
                        model.Heading = AppResources.NavigationStringSymptoms;
                        model.Icon = "\uEA3F";
                        model.Description1 = AppResources.NoDataViewStringSymptomsPanelDescription1;
                        model.Description2 = string.Empty;
                        model.HealthPanelId = "785C35BA-5730-4C2D-8DD9-9A3597156021";
                        if (param.Url.Contains("Add"))
                        {
                            model.IsAddButton = true;
                            model.ButtonCaption = AppResources.ButtonAddSymptom;
                            model.PageType = typeof(AddSymptomViewModel);
                        }
                        else if (param.Url.Contains("Update"))
                        {
                            model.IsAddButton = false;
                            model.ButtonCaption = AppResources.ButtonUpdateSymptomSeverity;
                            model.PageType = typeof(TrackerEntryViewModel);
                        }
                    }
                    else if (param.Url.Contains("50BC437C-DAB6-42A3-A222-B59195365937"))
                    {
                        // Unlike the other panels, the lab results page title is not the My Health
                        // heading, and the target page is set before the Add and Update checks, so
                        // it is set even when neither word appears.
                        model.PageTitle = AppResources.NavigationStringLabResults;
                        model.Heading = AppResources.NavigationStringLabResults;
                        model.Icon = "\uEA9F";
                        model.PageType = typeof(LabTestViewModel);
                        model.Description1 = AppResources.NoDataViewStringLabResultsPanelDescription1;
                        model.Description2 = string.Empty;
                        model.HealthPanelId = "50BC437C-DAB6-42A3-A222-B59195365937";
                        if (param.Url.Contains("Add"))
                        {
                            model.IsAddButton = true;
                            model.ButtonCaption = AppResources.ButtonAddLabResult;
                        }
                        else if (param.Url.Contains("Update"))
                        {
                            // Both the add and the update variant of lab results show the add
                            // style button; only the caption differs.
                            model.IsAddButton = true;
                            model.ButtonCaption = AppResources.ButtonUpdateLabResult;
                        }
                    }
                    else if (param.Url.Contains("C02F4EC6-E03E-466D-B43D-25F1B2DE66F3"))
                    {
                        // Appointments have no add or update variants: the button is configured
                        // whatever the URL contains, and Description1 holds a generic empty-state
                        // text while Description2 carries the panel text.
                        model.PageTitle = AppResources.NavigationStringMyHealth;
                        model.Heading = AppResources.NavigationStringAppointments;
                        model.Icon = "\uEA21";
                        model.Description1 = AppResources.StringNothingYetHere;
                        model.Description2 = AppResources.NoDataViewStringAppointmentDescription1;
                        model.HealthPanelId = "C02F4EC6-E03E-466D-B43D-25F1B2DE66F3";
                        model.IsAddButton = true;
                        model.ButtonCaption = AppResources.ButtonAddAppointment;
                        model.PageType = typeof(AddAppointmentViewModel);
                    }
                    // Cancelled before any awaits so the web view never loads the no-data URL
                    // itself.
                    param.Cancel = true;
                    // The panel is a modal: its no-data page opens in the app's pages, where its button's screens open too.
                    await NavigationService.RemoveModalAsync();
                    // The populated model is the navigation data for the no-data page.
                    await NavigationService.NavigateToAsync<NoDataViewModel>(model);
                }
                else if (param.Url.ToLower().Contains("Pages/LabTestEntry.aspx".ToLower()))
                {
                    // This page is blocked without opening any replacement page.
                    param.Cancel = true;
                }
                else if (param.Url.ToLower().Contains("Pages/Charts/CaloriesChart.aspx".ToLower()))
                {
                    // Each chart and insights branch follows the same pattern: cancel the web
                    // load, raise IsClicked, open the matching trend page as a modal and clear
                    // IsClicked once the awaited call returns.
                    param.Cancel = true;
                    // Raised before the await so events arriving during the modal transition hit
                    // the guard at the top of this method.
                    IsClicked = true;
                    // The second argument, false, is passed unchanged to the navigation service
                    // for every chart branch.
                    await NavigationService.NavigateToModalByType(typeof(CaloriesTrendViewModel), false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/Charts/ActiviesChart.aspx".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalByType(typeof(ActivityTrendViewModel), false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/Charts/NutritionChart.aspx".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalByType(typeof(NutritionTrendViewModel), false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/Charts/WeightChart.aspx".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalByType(typeof(WeightTrendViewModel), false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/Charts/SleepChart.aspx".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalByType(typeof(SleepTrendViewModel), false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/Charts/PeriodChart.aspx".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalByType(typeof(MyCycleTrendViewModel), false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/ConditionInsights/MyCondition.aspx".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalByType(typeof(ConditionInsightsViewModel), false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/Charts/BloodPressureChart.aspx".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalByType(typeof(BloodPressureTrendViewModel), false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/Charts/QOLChart.aspx".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalByType(typeof(QOLTrendViewModel), false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/AllergyTrackerEntry.aspx".ToLower()))
                {
                    // Tracker entry pages all open the same view model and differ only in the
                    // number passed as its navigation data; for example this branch passes the
                    // string "1", the condition branch "4".
                    param.Cancel = true;
                    IsClicked = true;
                    // The number is converted to a string because the data is passed on as a
                    // string.
                    await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(1.ToString());
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/ConditionTrackerEntry.aspx".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(4.ToString());
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/TreatmentTrackerEntry.aspx".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(5.ToString());
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/SideEffectTrackerEntry.aspx".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(3.ToString());
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/SymptomTrackerEntry.aspx".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(2.ToString());
                    IsClicked = false;
                }

                // Clears the busy flag for every branch that completes, including URLs that
                // matched nothing and will go on to load in the web view.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // Any exception, such as one from a navigation call or from a URL without a value,
                // is logged with the class and method name and not rethrown, so the event handler
                // never crashes the page. IsBusy is not cleared on this path.
                await EventLogHelper.LogEvent(nameof(MyHealthViewModel) + " - " + nameof(Navigating), $"{ex}", EventLogSeverity.Error);
            }

        }


        /// <summary>
        /// A string argument is treated as a health panel id and scopes the page to that panel; any
        /// other value, including null, opens the unscoped page titled with the My Health text.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is string)
            {
                string healthPanelId = (string)navigationData;
                // For example, the id "abc" gives the website address followed by
                // /Mobile/MyHealth.aspx?HealthPanelId=abc; the id is appended without encoding.
                MyHealthUrl = GlobalSetting.WebsiteUrl + "/Mobile/MyHealth.aspx?HealthPanelId=" + healthPanelId;
                // The panel is fetched only to supply its name for the heading.
                var panel = await _myHealthService.GetHealthPanel(healthPanelId);
                PanelName = panel.Name; 
            }
            else 
            {
                MyHealthUrl = GlobalSetting.WebsiteUrl + "/Mobile/MyHealth.aspx";
                PanelName = AppResources.NavigationStringMyHealth; 
            }
            // Assigned after the URL is complete, so the web view starts loading only once, with
            // the final address.
            MyHealthSource = MyHealthUrl;
            // The base class initialisation runs last, after the URL and heading are set.
            await base.InitializeAsync(navigationData);
        }
    }
}
