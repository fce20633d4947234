/*
 * Backs the nutrition trend screen, which shows the web page at NutritionTrendSource.
 * InitializeAsync only puts the localized title in place. The view's web control loads the page,
 * and when it signals completion via NavigatedCommand the busy flag is cleared and IsLoaded is
 * set.
 */
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.ViewModels.Trends
{
    public class NutritionTrendViewModel : ViewModelBase
    {
        public string _nutritionTrendSource = GlobalSetting.WebsiteUrl + "/Mobile/Trends/NutritionTrends.aspx";
        private string _viewTitle = string.Empty;

        #region properties

        public string ViewTitle
        {
            get { return _viewTitle; }
            set { _viewTitle = value; RaisePropertyChanged(() => ViewTitle); }
        }

        /// <summary>
        /// Raises a change notification, so a new address replaces the displayed page.
        /// </summary>
        public string NutritionTrendSource
        {
            set { _nutritionTrendSource = value; RaisePropertyChanged(() => NutritionTrendSource); }
            get { return _nutritionTrendSource; }
        }
        #endregion

        #region commands

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async param => await Navigated(param));

        #endregion

        #region methods

        public override async Task InitializeAsync(object navigationData)
        {
            ViewTitle = AppResources.NutritionTrendViewTitle;            
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Sets only the two flags on each navigation and leaves the event arguments unread.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            IsBusy = false;
            IsLoaded = true;
        }
        #endregion
    }
}
