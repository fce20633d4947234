/*
 * Shows insights for one of the user's conditions in an embedded web page. InitializeAsync builds
 * InsightSource from the GUID of the UIDataCategory it receives, and sets a title made of the
 * condition name followed by a localized suffix. Navigating intercepts links to the condition
 * insights page and opens a ConditionInsightsViewModel through the navigation service instead.
 * Navigated clears the busy state and marks the page loaded once a source exists.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Identity;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Insights
{
    public class ConditionInsightsViewModel : ViewModelBase
    {
        #region Properties

        private IIdentityService _identityService;

        /// <summary>
        /// Insight Url
        /// </summary>
        public string _insightUrl = string.Empty;

        /// <summary>
        /// Insight Source
        /// </summary>
        private string _insightSource = string.Empty;
        /// <summary>
        /// Empty until InitializeAsync receives a UIDataCategory.
        /// </summary>
        private string _viewTitle = string.Empty;

        /// <summary>
        /// Insight Url
        /// </summary>
        public string InsightUrl { get { return _insightUrl; } set { _insightUrl = value; } }
                
        /// <summary>
        /// Insight Source
        /// </summary>
        public string InsightSource
        {
            get { return _insightSource; }
            set
            {
                _insightSource = value;
                // The change notification lets the bound web view pick up the address built in
                // InitializeAsync.
                RaisePropertyChanged(() => InsightSource);
            }
        }

        public string ViewTitle
        {
            get { return _viewTitle; }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Navigating Event
        /// </summary>
        public ICommand NavigatingCommand
        {
            get
            {
                // A new Command is created on each read. It forwards the web view's event
                // arguments to Navigating.
                return new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
            }
        }

        /// <summary>
        /// Navigated Event
        /// </summary>
        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));
            }
        }

        /// <summary>
        /// Navigated Event
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                // IsLoaded is set only when a source exists. IsBusy is cleared first in either
                // case.
                if (!string.IsNullOrWhiteSpace(InsightSource)) { IsLoaded = true; }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("ConditionInsightsViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Navigating Event
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // While an app navigation started here is in progress, every further web
                // navigation is cancelled.
                if (IsClicked) { param.Cancel = true; return; }

                // Show loading
                IsBusy = true;

                // Both sides are lowercased, so a link whose path differs from this one only in
                // letter case still matches.
                if (param.Url.ToLower().Contains("Pages/ConditionInsights/MyCondition.aspx".ToLower()))
                {
                    // Set before the await, because the web view checks Cancel once the
                    // synchronous part of the handler returns.
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(ConditionInsightsViewModel),false);
                    // The guard is lifted when the navigation call returns.
                    IsClicked = false;
                }
                // Hide loading
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("ConditionInsightsViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="identityService"></param>
        public ConditionInsightsViewModel(IIdentityService identityService)
        {
            // Dependency Injection
            _identityService = identityService;
        }
        /// <summary>
        /// Component Initializer
        /// </summary>
        /// <param name="navigationData"></param>
        /// <returns></returns>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is UIDataCategory)
            {
                UIDataCategory data = (UIDataCategory)navigationData;
                // The GUID becomes the UserConditionId query value. Navigation data of any other
                // type leaves both the source and the title empty.
                InsightSource = GlobalSetting.WebsiteUrl + "/Mobile/Insights/MyCondition.aspx?UserConditionId=" + data.GUID;
                // For example, a condition named Asthma gives a title of Asthma, a space, and then
                // the localized title text.
                ViewTitle = $"{data.Name} {AppResources.ConditionInsightsViewTitle}";
            }
            // The method is not async and returns the base task directly.
            return base.InitializeAsync(navigationData);
        }
        #endregion
    }
}
