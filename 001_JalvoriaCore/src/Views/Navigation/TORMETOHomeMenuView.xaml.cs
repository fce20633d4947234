/*
 * Code-behind for the home menu page: after the XAML loads, it supplies a TORMETOHomeMenuViewModel as
 * binding context and blanks the back-button title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvoria.Core.ViewModels.Navigation;

namespace Jalvoria.Core.Views.Navigation {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TORMETOHomeMenuView : BaseContentPage {
        public TORMETOHomeMenuView() {
            InitializeComponent();
            // Runs after InitializeComponent so any context the XAML or caller set is kept and not
            // replaced.
            if (BindingContext == null) {
                var vModel = new TORMETOHomeMenuViewModel();
                BindingContext = vModel;
            }
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
