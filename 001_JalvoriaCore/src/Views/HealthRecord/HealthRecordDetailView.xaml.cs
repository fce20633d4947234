/*
 * Code-behind for a Xamarin.Forms page that shows a health record in a web view driven by its view
 * model. The constructor takes the view model from the XAML binding context and watches its
 * property changes, binding the web view's Source once a view URL exists. Each appearance sets an
 * auth cookie on the web view, then logs an analytics view; leaving the page broadcasts a
 * sharing-updated message.
 */
using Jalvoria.Core.ViewModels.HealthRecord;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthRecordDetailView : BaseContentPage
    {
        private HealthRecordDetailViewModel _viewModel;

        public HealthRecordDetailView()
        {
            InitializeComponent();
            // The XAML must set BindingContext to a HealthRecordDetailViewModel; otherwise `as`
            // yields null and the next line throws.
            _viewModel = BindingContext as HealthRecordDetailViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The literal must match the view model's property name exactly, or the web view is
            // never bound.
            if (e.PropertyName == "HealthRecordViewSource" && !string.IsNullOrEmpty(_viewModel.HealthRecordViewUrl))
            {
                _viewModel.IsBusy = true;
                var temp = _viewModel.HealthRecordViewSource;
                CustomWebViewHealthRecord.SetBinding(WebView.SourceProperty, "HealthRecordViewSource");
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The cookie is awaited so it is in place before any load the busy flag leads to.
            await CustomWebViewHealthRecord.SetAuthCookie();
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
            }

            GAHelper.SendView = "HealthRecordView";
            GAHelper.EventCategory = "Example-HealthRecordViewLoaded";
            GAHelper.EventAction = "Example-HealthRecordViewLoadAction";
            GAHelper.EventLabel = "Example-HealthRecordViewLoadLabel";
            GAHelper.EventLongValue = 2;
            GAHelper.LogData();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Subscribers must register for this message name with the App type as sender to
            // receive it.
            MessagingCenter.Send(((App)Xamarin.Forms.Application.Current), "HealthRecordSharingUpdated");
        }

        private void SetToolbarItems(int tabIndex)
        {
            RemoveAllToolbarItems();

            // Toolbar actions run the view model's JavaScript commands against the web page.
            ToolbarItems.Add(new ToolbarItem
            {
                Text = Resx.AppResources.ButtonSave,
                Command = _viewModel.EvalSaveJS
            });
            ToolbarItems.Add(new ToolbarItem
            {
                Text = Resx.AppResources.ButtonDateRange,
                Command = _viewModel.EvalDateRangeJS
            });
        }

        private void RemoveAllToolbarItems()
        {
            ToolbarItems.Clear();
        }

        void SelectAViewClicked(object sender, System.EventArgs args)
        {
            _viewModel.SelectAViewCommand.Execute(null);
        }
    }
}
