/*
 * Builds the charity menu list and opens one of four web-view pages when an item is chosen.
 * LoadData fills AboutUsMenu from UIDataDefinition.CreateAboutUsMenu on initialisation and again
 * on every culture change. NavigateToView picks the target by comparing the tapped item's Name
 * with localized AppResources strings, so the menu names and those resources must match exactly in
 * the current culture.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Tormeto
{
    public class AboutUsMenuViewModel : ViewModelBase
    {
        private List<UIDataCategory> _aboutUsMenu;

        #region Properties

        public AboutUsMenuViewModel()
        {
        }

        public List<UIDataCategory> AboutUsMenu
        {
            get => _aboutUsMenu;
            set
            {
                _aboutUsMenu = value;
                RaisePropertyChanged(() => AboutUsMenu);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Bound with the tapped UIDataCategory as its parameter. A null item does nothing.
        /// </summary>
        public ICommand NavigateToViewCommand => new Command<UIDataCategory>(
            async (UIDataCategory item) => await NavigateToView(item));

        #endregion

        public override async Task InitializeAsync(object navigationData)
        {
            await LoadData();

            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// The four checks are independent ifs that use ordinal string equality, so a Name that
        /// matches none of them leaves the user on the menu. For example, an item whose Name equals
        /// the TORMETONavigationNews text opens NewsViewModel.
        /// </summary>
        private async Task NavigateToView(UIDataCategory item)
        {
            try
            {
                if (item != null)
                {
                    if (item.Name == AppResources.TORMETONavigationNews)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(NewsViewModel));
                    }
                    if (item.Name == AppResources.TORMETONavigationInformation)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(FaqsViewModel));
                    }
                    if (item.Name == AppResources.TORMETONavigationSupportOurCharity)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(SupportResearchViewModel));
                    }
                    if (item.Name == AppResources.TORMETONavigationAboutOurCharity)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(AboutUsViewModel));
                    }
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AboutUsMenuViewModel - NavigateToView",
                                              ex.ToString(),
                                              EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// This is async void because it overrides a void method. LoadData catches its own errors,
        /// so nothing escapes the handler.
        /// </summary>
        protected override async void OnCultureChanged(System.Globalization.CultureInfo culture)
        {
            await LoadData();
        }

        /// <summary>
        /// Replaces the whole list instead of editing it, so the setter raises a single change
        /// notification for the bound view.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                AboutUsMenu = UIDataDefinition.CreateAboutUsMenu();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AboutUsMenuViewModel - LoadData",
                                              ex.ToString(),
                                              EventLogSeverity.Error);
            }
        }

    }
}
