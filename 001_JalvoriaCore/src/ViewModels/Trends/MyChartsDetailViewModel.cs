/*
 * Shows one chart category as a web page. InitializeAsync expects the UIDataCategory tapped on the
 * charts menu. It appends that category's GUID to the base address in MyChartsViewUrl, puts the
 * result in the bound MyChartsViewSource and uses the category name as the title. Any other
 * navigation data leaves the source and the title empty.
 */
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trends
{
    public class MyChartsDetailViewModel : ViewModelBase
    {
        public string _myChartsViewSource = string.Empty;
        public string _myChartsViewUrl = GlobalSetting.WebsiteUrl + "/Mobile/Charts/MyCharts.aspx?CategoryId=";
        private string _viewTitle = string.Empty;

        #region properties

        /// <summary>
        /// Its setter raises no change notification; only MyChartsViewSource raises one.
        /// </summary>
        public string MyChartsViewUrl 
        {
            set { _myChartsViewUrl = value; }
            get { return _myChartsViewUrl; }
        }

        public string MyChartsViewSource
        {
            set { _myChartsViewSource = value; RaisePropertyChanged(() => MyChartsViewSource); }
            get { return _myChartsViewSource; }
        }

        public string ViewTitle
        {
            get { return _viewTitle; }
            set { _viewTitle = value; RaisePropertyChanged(() => ViewTitle); }
        }
        #endregion

        #region commands

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async param => await Navigated(param));

        #endregion

        #region methods

        public override async System.Threading.Tasks.Task InitializeAsync(object navigationData)
        {
            if (navigationData is UIDataCategory)
            {
                UIDataCategory uIDataCategory = (UIDataCategory)navigationData;
                // Plain string concatenation. The base address ends with the category query key,
                // so the GUID becomes that key's value.
                MyChartsViewUrl = MyChartsViewUrl + uIDataCategory.GUID;
                MyChartsViewSource = MyChartsViewUrl;
                ViewTitle = uIDataCategory.Name;                
            }
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Clears the busy flag and sets IsLoaded whenever the web view reports a finished
        /// navigation; the arguments are not read.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            IsBusy = false;
            IsLoaded = true;
        }
        #endregion
    }
}
