/*
 * A navigation page for modal flows whose close handler asks the app's navigation service to
 * remove the current modal.
 */
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using System;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Navigation
{
    public partial class CustomModalNavigationView : NavigationPage
    {
        /// <summary>
        /// Static, so one reference is shared by every instance and is reassigned on each close.
        /// </summary>
        static INavigationService _navigationService;

        public CustomModalNavigationView()
        {
            InitializeComponent();
        }

        public CustomModalNavigationView(Page root) : base(root)
        {
            InitializeComponent();
        }

        void OnClose(object sender, EventArgs e)
        {
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
            // The returned task is discarded, so the handler returns without waiting for the modal
            // to be removed.
            _ = _navigationService.RemoveModalAsync();
        }
    }
}
