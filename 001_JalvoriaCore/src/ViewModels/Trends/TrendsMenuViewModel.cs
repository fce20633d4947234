/*
 * Builds the trends menu and opens the trend screen for a tapped entry. LoadData fills TrendsMenu
 * from UIDataDefinition.CreateTrendsMenu at initialization, and again on a culture change so the
 * labels follow the new language. NavigateToView compares the tapped category's Name with
 * localized navigation strings. The menu and those strings must therefore be read in the same
 * culture, or no entry will match.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trends
{
    public class TrendsMenuViewModel : ViewModelBase
    {
        private List<UIDataCategory> _trendsMenu;
        public List<UIDataCategory> TrendsMenu
        {
            get { return _trendsMenu; }
            set { _trendsMenu = value; RaisePropertyChanged(() => TrendsMenu); }
        }
        private IHealthRecordService _healthRecordService;
        public TrendsMenuViewModel(IHealthRecordService healthRecordService)
        {
            _healthRecordService = healthRecordService;
        }
        /// <summary>
        /// Built anew on each read; the tapped category arrives as the command parameter.
        /// </summary>
        public ICommand NavigateToViewCommand => new Command<UIDataCategory>(async (item) => await NavigateToView(item));

        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            await LoadData();
            await base.InitializeAsync(navigationData);
            IsBusy = false;
        }

        /// <summary>
        /// Matches with ordinal, case-sensitive string equality against eight resource names. For
        /// example, in the current culture a category named the same as NavigationStringWeight
        /// opens WeightTrendViewModel. A null item or a name that matches none of the eight does
        /// nothing, and navigation failures are logged rather than rethrown.
        /// </summary>
        private async Task NavigateToView(UIDataCategory item)
        {
            try
            {
                if (item != null)
                {
                    if (item.Name == AppResources.NavigationStringActivity)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(ActivityTrendViewModel));
                    }
                    else if (item.Name == AppResources.NavigationStringNutrition)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(NutritionTrendViewModel));
                    }
                    else if (item.Name == AppResources.NavigationStringCalories)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(CaloriesTrendViewModel));
                    }
                    else if (item.Name == AppResources.NavigationStringWeight)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(WeightTrendViewModel));
                    }
                    else if (item.Name == AppResources.NavigationStringSleep)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(SleepTrendViewModel));
                    }
                    else if (item.Name == AppResources.NavigationStringMyCycle)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(MyCycleTrendViewModel));
                    }
                    else if (item.Name == AppResources.NavigationStringQualityOfLife)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(QOLTrendViewModel));
                    }
                    else if (item.Name == AppResources.NavigationStringBloodPressure)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(BloodPressureTrendViewModel));
                    }
                }
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("ManageHealthRecordViewModel" + " - " + nameof(NavigateToView), e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Reloads the menu so the category names are rebuilt in the new culture and match the
        /// resource strings NavigateToView compares against.
        /// </summary>
        protected override async void OnCultureChanged(CultureInfo culture)
        {
            IsBusy = true;
            await LoadData();
            IsBusy = false;
        }

        private async Task LoadData()
        {
            try
            {
                // A new list is assigned rather than the old one changed, so the property setter
                // raises the change notification that rebinds the menu.
                TrendsMenu = UIDataDefinition.CreateTrendsMenu();
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("ManageHealthRecordViewModel" + " - " + nameof(LoadData), e.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
