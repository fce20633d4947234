/*
 * Code-behind for a compiled XAML content view whose tap handler reads the binding context of the
 * tapped element and of the view itself.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HRDataGroupTemplate : ContentView
    {
        public HRDataGroupTemplate()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // A sender that is not a VisualElement makes this cast throw InvalidCastException.
            var element = (VisualElement)sender;
            var datamodel = element.BindingContext;
            var parentModel = this.BindingContext;
        }
    }
}
