/*
 * Wraps a XAML-defined content view with a bindable selection flag that defaults to false and
 * binds two-way, so changes made inside the control reach the bound source.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Common
{
    public partial class RadioButton : ContentView
    {
        public static BindableProperty RadioButtonSelectedProperty =
            BindableProperty.Create(nameof(RadioButtonSelected), typeof(bool), typeof(RadioButton), false,
            defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Only forwards to the bindable property, so bindings and direct sets share one stored
        /// value.
        /// </summary>
        public bool RadioButtonSelected
        {
            get
            {
                return (bool)GetValue(RadioButtonSelectedProperty);
            }
            set
            {
                SetValue(RadioButtonSelectedProperty, value);
            }
        }

        public RadioButton()
        {
            // Builds the child elements declared in the companion XAML markup.
            InitializeComponent();
        }
    }
}
