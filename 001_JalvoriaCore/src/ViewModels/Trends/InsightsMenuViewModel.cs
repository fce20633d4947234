/*
 * Shows the user's health conditions as a coloured tile menu and opens the insights screen for a
 * tapped tile. InitializeAsync and culture changes both call LoadData. LoadData asks the condition
 * service for the user's conditions, and CreateInsightsMenu turns them into UIDataCategory tiles.
 * With no conditions, LoadData instead opens the no-data screen, set up to offer adding a
 * condition. A tapped tile is passed to ConditionInsightsViewModel, shown as a modal page.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Condition;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Insights;
using Jalvoria.Core.ViewModels.Utility;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trends
{
    public class InsightsMenuViewModel : ViewModelBase
    {
        private List<UIDataCategory> _insightsMenu;
        private IConditionService _conditionService;

        public List<UIDataCategory> InsightsMenu
        {
            get { return _insightsMenu; }
            set { _insightsMenu = value; RaisePropertyChanged(() => InsightsMenu); }
        }

        public InsightsMenuViewModel(IConditionService conditionService)
        {
            _conditionService = conditionService;
        }

        /// <summary>
        /// The tapped tile arrives as the command parameter, and NavigateToView ignores a null one.
        /// </summary>
        public ICommand NavigateToConditionDetailViewCommand => new Command<UIDataCategory>(async (UIDataCategory UIDataGroupedByCategory) => await NavigateToView(UIDataGroupedByCategory));

        private async System.Threading.Tasks.Task NavigateToView(UIDataCategory listItem)
        {
            try
            {
                if (listItem != null)
                {
                    //prevent for double clicking
                    if (IsClicked)
                        return;
                    // IsClicked stays set while the modal navigation is awaited, so a second tap
                    // during that time returns early.
                    IsClicked = true;

                    Type viewModelType = typeof(ConditionInsightsViewModel);
                    await NavigationService.NavigateToModalByType(viewModelType, listItem);

                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                IsClicked = false;
                await EventLogHelper.LogEvent("InsightsMenuViewModel - NavigateToView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public override async System.Threading.Tasks.Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            
            await LoadData();            

            await base.InitializeAsync(navigationData);
            IsBusy = false;
        }

        /// <summary>
        /// Reloads the conditions after a culture change. Because this override is async void, the
        /// caller does not await its completion.
        /// </summary>
        protected override async void OnCultureChanged(System.Globalization.CultureInfo culture)
        {
            IsBusy = true;

            await LoadData();

            IsBusy = false;
        }

        private async System.Threading.Tasks.Task LoadData()
        {
            try
            {
                var userConditions = await _conditionService.GetUserCondition();
                // A null result throws here and is logged in the catch below.
                if (userConditions.Count > 0)
                {
                    InsightsMenu = CreateInsightsMenu(userConditions);
                }
                else
                {
                    //empty results
                    //if no records found create no record viewmodel                    

                    var emptyDataModel = new NoRecordDataItem
                    {
                        ButtonCaption = AppResources.ButtonAddCondition,
                        PageTitle = AppResources.InsightsMenuViewStringTitle,
                        Heading = AppResources.InsightsMenuViewStringStringEmptyScreenTitle,
                        Icon = "\uEA3B",
                        PageType = typeof(InsightsMenuViewModel),
                        Description1 = AppResources.InsightsMenuViewStringEmptyScreenDescription,
                        Description2 = string.Empty
                    };
                    // The no-data page gets the button caption, title, heading, icon and
                    // descriptions, with PageType pointing back at this view model.
                    // RemoveLastFromBackStackAsync is then called once that page is shown.
                    await NavigationService.NavigateToAsyncByType(typeof(NoDataViewModel), emptyDataModel);
                    await NavigationService.RemoveLastFromBackStackAsync();
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("InsightsMenuModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Turns each condition into a tile. Id counts up from 0, Name is the condition text and
        /// GUID keeps the condition's Id, while the icon, background image and zero badge are the
        /// same for all tiles. Colours cycle through ColorsPalette: with three colours, tiles 0 to
        /// 4 get palette indices 0, 1, 2, 0, 1.
        /// </summary>
        private List<UIDataCategory> CreateInsightsMenu(List<DataItem> userConditions)
        {
            int counter = 0;
            int numberColors = 0;
            List<UIDataCategory> result = new List<UIDataCategory>();            
            foreach (var item in userConditions)
            {
                result.Add(new UIDataCategory
                {
                    Id = counter,
                    Name = item.Text,
                    BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[numberColors]),
                    BackgroundImage = UIData.DashboardImagesList[(int)Constants.UIDataImageList.Generic],
                    Icon = "\uEA26",
                    Badge = 0,
                    GUID = item.Id
                });

                counter++;

                // Wraps to 0 after the last palette entry. The first tile always reads index 0, so
                // the palette needs at least one colour.
                if (numberColors == UIDataDefinition.ColorsPalette.Length - 1)
                    numberColors = 0;
                else
                    numberColors++;
            }
            return result;
        }
    }
}
