/*
 * Code-behind for a verification page: the constructor loads the XAML-defined layout and hides the
 * navigation bar.
 */
using System;

using Jalvoria.Core.Helpers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users {
    /// <summary>
    /// Pantalla de verificación.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerificationView : BaseContentPage {

        public VerificationView() {

            // Builds the controls declared in the XAML, which must exist before any page setting
            // is applied.
            InitializeComponent();
            // Hides the bar only when the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);

        }

        private void TermsButton_Clicked(object sender, EventArgs e) {

        }

        private void ResendButton_MeasureInvalidated(object sender, EventArgs e) {

        }

        /// <summary>
        /// Cuando carga la vista
        /// </summary>
        protected override async void OnAppearing() {

            // Keeps the appearing behavior inherited from BaseContentPage.
            base.OnAppearing();
        }
    }
}
