/*
 * Page compiled from XAML that builds its markup on construction and sets an empty back button
 * title for pages pushed on top of it.
 */
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Dashboard;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyHealthTimelineHelpPopupView : BaseContentPage
    {
        public MyHealthTimelineHelpPopupView()
        {
            InitializeComponent();
            // The back button title is read from this page, so pages navigated to from here show
            // no text beside the back arrow.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        private async void OnCloseButtonClicked(object sender, EventArgs args)
        {
        }

    }
}
