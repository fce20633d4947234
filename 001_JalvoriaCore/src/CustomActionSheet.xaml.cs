/*
 * A popup page built from its XAML markup; its close handler dismisses whichever popup is on top
 * of the shared popup stack.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;

namespace Jalvoria.Core
{
    public partial class CustomActionSheet : PopupPage
    {
        public CustomActionSheet()
        {
            // Builds the controls declared in the XAML markup.
            InitializeComponent();
        }

        void OnClose(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PopAsync();
        }
    }
}
