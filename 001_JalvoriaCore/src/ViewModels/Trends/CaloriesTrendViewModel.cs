/*
 * Backs the calories trend screen, a web page whose address is CaloriesTrendSource.
 * InitializeAsync sets only the localized title. Once the view's web control finishes loading and
 * raises its navigated event through NavigatedCommand, the busy flag goes off and IsLoaded goes
 * on.
 */
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.ViewModels.Trends
{
    public class CaloriesTrendViewModel : ViewModelBase
    {
        public string _caloriesTrendSource = GlobalSetting.WebsiteUrl + "/Mobile/Trends/CaloriesTrends.aspx";
        private string _viewTitle = string.Empty;

        #region properties

        public string ViewTitle
        {
            get { return _viewTitle; }
            set { _viewTitle = value; RaisePropertyChanged(() => ViewTitle); }
        }

        /// <summary>
        /// The setter notifies bindings, so changing the address reloads the shown page source.
        /// </summary>
        public string CaloriesTrendSource 
        {
            set { _caloriesTrendSource = value; RaisePropertyChanged(() => CaloriesTrendSource); }
            get { return _caloriesTrendSource; }
        }
        #endregion

        #region commands

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async param => await Navigated(param));

        #endregion

        #region methods

        public override async Task InitializeAsync(object navigationData)
        {
            ViewTitle = AppResources.CaloriesTrendViewTitle;            
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Ignores the event arguments. Each reported navigation just clears IsBusy and sets
        /// IsLoaded.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            IsBusy = false;
            IsLoaded = true;
        }
        #endregion
    }
}
