/*
 * Lists chart categories as tiles and opens a detail screen for the one tapped. LoadData runs on
 * initialization and on culture change, and fetches the categories from the chart service.
 * CreateMenu then maps each category to a UIDataCategory with a cycling background colour and an
 * icon looked up from the category's icon name. Tapping a tile navigates to
 * MyChartsDetailViewModel with that tile, whose GUID carries the category id into the detail
 * page's address.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Services.MyCharts;

namespace Jalvoria.Core.ViewModels.Trends
{
    public class MyChartsViewModel : ViewModelBase
    {
        private List<UIDataCategory> _menuItems;
        private IMyChartsService _myChartsService;

        public List<UIDataCategory> MenuItems
        {
            get { return _menuItems; }
            set { _menuItems = value; RaisePropertyChanged(() => MenuItems); }
        }
        public MyChartsViewModel(IMyChartsService myChartsService)
        {
            _myChartsService = myChartsService;
        }

        public ICommand NavigateToDetailViewCommand => new Command<UIDataCategory>(async (UIDataCategory UIDataGroupedByCategory) => await NavigateToView(UIDataGroupedByCategory));

        /// <summary>
        /// Null parameters are ignored, and navigation failures are logged rather than shown to the
        /// user.
        /// </summary>
        private async Task NavigateToView(UIDataCategory listItem)
        {
            try
            {
                if (listItem != null)
                {
                    Type viewModelType = typeof(MyChartsDetailViewModel);
                    await NavigationService.NavigateToAsyncByType(viewModelType, listItem);
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MyChartsViewModel - NavigateToView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public async override Task InitializeAsync(object navigationData)
        {
            IsBusy = true;

            await LoadData();

            await base.InitializeAsync(navigationData);
            IsBusy = false;
        }

        /// <summary>
        /// An async void override, so whoever raises the culture change does not await the reload.
        /// </summary>
        protected async override void OnCultureChanged(System.Globalization.CultureInfo culture)
        {
            IsBusy = true;

            await LoadData();

            IsBusy = false;
        }

        private async Task LoadData()
        {
            try
            {
                // If the service or the menu build throws, the exception is logged and MenuItems
                // keeps its previous value.
                MenuItems = CreateMenu(await _myChartsService.GetCategories());
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MyChartsViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Uses the same tile layout as the conditions menu, except that each icon comes from
        /// JalvoriaIconsFont.GetIcon with the category's Icon value. Ids run 0, 1, 2 and so on, and
        /// colours wrap: with two palette colours, tiles get indices 0, 1, 0, 1.
        /// </summary>
        private List<UIDataCategory> CreateMenu(List<Category> categories)
        {
            int counter = 0;
            int numberColors = 0;
            var uIDataList = new List<UIDataCategory>();
            var icons = new JalvoriaIconsFont();
            foreach (var category in categories)
            {
                uIDataList.Add(new UIDataCategory
                {
                    Id = counter,
                    Name = category.Name,
                    BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[numberColors]),
                    BackgroundImage = UIData.DashboardImagesList[(int)Constants.UIDataImageList.Generic],
                    Icon = icons.GetIcon(category.Icon),
                    Badge = 0,
                    GUID = category.Id
                });

                counter++;

                // Resets to 0 after the last palette index, so the lookup stays in range for any
                // number of categories.
                if (numberColors == UIDataDefinition.ColorsPalette.Length - 1)
                    numberColors = 0;
                else
                    numberColors++;
            }
            return uIDataList;
        }
    }
}
