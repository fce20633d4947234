/*
 * Shows a titleless popup dialog whose close handler dismisses the topmost popup with animation.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleDialogNoTitle : PopupPage
    {
        public SimpleDialogNoTitle()
        {
            InitializeComponent();
        }

        void OnClose(object sender, EventArgs e)
        {
            // Not awaited, so the handler returns before the pop finishes.
            PopupNavigation.Instance.PopAsync(true);
        }
    }
}
