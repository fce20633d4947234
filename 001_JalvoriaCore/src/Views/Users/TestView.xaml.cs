/*
 * Xamarin.Forms page that builds its compiled XAML layout when constructed and declares the
 * ButtonSpin_OnClicked click handler.
 */
using System;
using Jalvoria.Core.ViewModels.Users;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestView : BaseContentPage
    {
        public TestView()
        {
            // Loads the XAML-defined controls, so it must run before any named element is used.
            InitializeComponent();
        }

        private async void ButtonSpin_OnClicked(object sender, EventArgs e)
        {
            
        }

    }
}
