/*
 * Sets an auth cookie on the embedded web view before loading a blank mobile page from the site
 * each time the page appears, and attaches an avatar tap handler only while the page is visible.
 * OnAppearing and OnDisappearing pair the subscribe-and-attach with unsubscribe-and-remove, so the
 * same recognizer is never attached twice.
 */
using Jalvoria.Core.ViewModels.Profile;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    public partial class ManageContributingRequestView : BaseContentPage
    {
        /// <summary>
        /// One recognizer instance is reused across appearances, so removal in OnDisappearing can
        /// find it.
        /// </summary>
        TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
        public ManageContributingRequestView()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Awaited before Source is assigned, so the page request is made after the cookie is
            // in place.
            await CustomWebView.SetAuthCookie();
            CustomWebView.Source = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx";
            tapGestureRecognizer.Tapped += OnProfileHeaderStackTapped;
            avatar.GestureRecognizers.Add(tapGestureRecognizer);

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Mirrors OnAppearing; without it each reappearance would add another handler.
            tapGestureRecognizer.Tapped -= OnProfileHeaderStackTapped;
            avatar.GestureRecognizers.Remove(tapGestureRecognizer);

        }

        async void OnProfileHeaderStackTapped(object sender, EventArgs e)
        {

        }
    }
}
