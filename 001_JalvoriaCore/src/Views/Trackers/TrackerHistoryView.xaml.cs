/*
 * Shows a tracker's history and binds the view model's save, cancel, delete and step commands to
 * the template control each time the page appears. The view model comes from the binding context
 * that the XAML sets. Its property changes decide whether the template's buttons show. For the
 * tracker whose id equals the constant, save is hidden, and a close toolbar item is added when it
 * opens from the today feed.
 */
using System;
using System.ComponentModel;
using Jalvoria.Core.Controls;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.Trackers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trackers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackerHistoryView : BaseContentPage
    {
        /// <summary>
        /// Tracker id whose history page gets reduced buttons and a close action.
        /// </summary>
        private const string FeelingGuid = "9826cd89-c5a4-4212-a18d-d5aae3b7c99b";

        private TrackerHistoryViewModel _viewModel;
        protected readonly INavigationService NavigationService;

        public TrackerHistoryView()
        {
            InitializeComponent();
            IsBusy = true;
            // Must follow InitializeComponent, because the binding context is only set by the XAML
            // load.
            _viewModel = BindingContext as TrackerHistoryViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationPage.SetBackButtonTitle(this, "");
            TrakerHistoryTemplate.ShowButtons = false;
            NavigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Reassigned on every appearance, so the template always holds the current view
            // model's commands.
            TrakerHistoryTemplate.SaveCommand = _viewModel.JsActionUpdateSaveCommand;
            TrakerHistoryTemplate.CancelCommand = _viewModel.JsActionUpdateCancelCommand;
            TrakerHistoryTemplate.DeleteCommand = _viewModel.JsActionDeleteCommand;

            TrakerHistoryTemplate.NextStepCommand = _viewModel.NextStepCommand;
            TrakerHistoryTemplate.PreviousStepCommand = _viewModel.PreviousStepCommand;

            // HIDE THE BUTTONS WHEN ISN'T EDITING VIEW
            // OR WHEN IS A SPECIAL TRACKER LIKE FEELING
            TrakerHistoryTemplate.ShowButtons = _viewModel.IsEditingView && _viewModel.TrackerId != FeelingGuid;
            // SET AUTH COOKIE
            await CustomWebview.SetAuthCookie();
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This block and the next split on the same tracker id test, so only one of them runs
            // for an IsEditingView change.
            if (e.PropertyName == nameof(_viewModel.IsEditingView) && _viewModel.TrackerId != FeelingGuid)
            {
                // SHOW THE BUTTONS OPTIONS WHEN ISN'T MESSAGE BALOON
                TrakerHistoryTemplate.ShowButtons = _viewModel.IsEditingView;
            }

            if (e.PropertyName == nameof(_viewModel.IsEditingView) && _viewModel.TrackerId == FeelingGuid)
            {
                TrakerHistoryTemplate.ShowButtons = _viewModel.IsEditingView;
                // For this tracker, editing shows cancel and delete but never save.
                TrakerHistoryTemplate.ShowSave = false;
            }

            // Runs only when the tracker id changes to the constant while the current page view
            // model is the today feed.
            if (e.PropertyName == nameof(_viewModel.TrackerId) && _viewModel.TrackerId == FeelingGuid && NavigationService.CurrentPageViewModel is TodayFeedViewModel)
            {
                // ADD CLOSE ACTION WHEN MESSAGE.TRACKER IS OPNENED
                if (NavigationService.CurrentModalNavigationView != null)
                    NavigationService.CurrentModalNavigationView.ToolbarItems.Clear();
                ToolbarItems.Add(new ToolbarItem
                {
                    Text = AppResources.ButtonDateRange,
                    IconImageSource = ImageSource.FromFile("close_icon.png")
                });
                // Index 0 is the first item in this page's toolbar.
                ToolbarItems[0].Clicked += OnClose_Clicked;
            }
        }

        private async void OnClose_Clicked(object sender, EventArgs e)
        {
            // The modal is removed before the base page reloads.
            await NavigationService.RemoveModalAsync();
            await _viewModel.ReloadBasePage();
        }
    }
}
