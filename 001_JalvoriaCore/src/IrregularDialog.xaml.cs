/*
 * Shows a popup page from compiled XAML that closes itself through the shared popup navigator.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IrregularDialog : PopupPage
    {
        public IrregularDialog()
        {
            InitializeComponent();
        }

        void OnClose(object sender, EventArgs e)
        {
            // Pops the topmost popup, so this closes the dialog only while it is on top.
            PopupNavigation.Instance.PopAsync();
        }
    }
}
