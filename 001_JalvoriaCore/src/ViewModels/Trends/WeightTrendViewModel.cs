/*
 * Points a web view at the weight trends page on the configured website, sets the title from
 * resources at initialization, and clears the busy flag once the page has loaded.
 */
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trends
{
    public class WeightTrendViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Fixed when the view model is created, from the global website base URL plus the weight
        /// trends page path.
        /// </summary>
        public string _weightTrendSource = GlobalSetting.WebsiteUrl + "/Mobile/Trends/WeightTrends.aspx";
        private string _viewTitle = string.Empty;

        public string ViewTitle
        {
            get { return _viewTitle; }
            set { _viewTitle = value; RaisePropertyChanged(() => ViewTitle); }
        }

        public string WeightTrendSource
        {
            get { return _weightTrendSource; }
            set { _weightTrendSource = value; RaisePropertyChanged(() => WeightTrendSource); }
        }
        #endregion

        public WeightTrendViewModel()
        {
        }

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        public override async Task InitializeAsync(object navigationData)
        {
            ViewTitle = AppResources.WeightTrendViewTitle;
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Marks the view loaded after any finished navigation; the navigation result in param is
        /// not checked.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            IsBusy = false;
            IsLoaded = true;
        }
    }
}
