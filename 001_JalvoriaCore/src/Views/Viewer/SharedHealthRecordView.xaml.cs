using System.ComponentModel;
using Jalvoria.Core.ViewModels.Viewer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Viewer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SharedHealthRecordView : BaseContentPage
    {
        //ViewModel Instance
        private readonly SharedHealthRecordViewModel _viewModel;

        //Toolbar item instance
        private ToolbarItem _toolbarItem;

        #region Constructor

        /// <summary>
        /// Class constructor
        /// </summary>
        public SharedHealthRecordView()
        {
            //Initialize component
            InitializeComponent();

            //Set instances
            _viewModel = BindingContext as SharedHealthRecordViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            //Add back button title
            NavigationPage.SetBackButtonTitle(this, "");
        }

        #endregion

        #region Methods

        /// <summary>
        /// On appearing
        /// </summary>
        protected override async void OnAppearing()
        {
            //Base on appearing
            base.OnAppearing();

            //Set authenticaton cookie for view webView
            await CustomWebView.SetAuthCookie();

            //Is on page loaded
            if (!_viewModel.IsLoaded)
            {
                //Set is busy
                _viewModel.IsBusy = true;
            }
        }

        /// <summary>
        /// On viewModel property changed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //Is source set
            if (e.PropertyName == nameof(_viewModel.SharedHealthRecordSource) && !string.IsNullOrEmpty(_viewModel.SharedHealthRecordSource))
            {
                //Set view source
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.SharedHealthRecordSource));
            }
        }

        #endregion
    }
}
