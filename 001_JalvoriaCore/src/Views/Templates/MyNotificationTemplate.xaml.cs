/*
 * Code-behind for a Xamarin.Forms content view whose layout is compiled from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyNotificationTemplate : ContentView
    {
        public MyNotificationTemplate()
        {
            // Builds the elements declared in the XAML, so named elements and bindings exist only
            // after this call.
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            // The base call keeps the framework passing the new binding context on to the child
            // elements.
            base.OnBindingContextChanged();
        }

        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
          
        }
    }
}
