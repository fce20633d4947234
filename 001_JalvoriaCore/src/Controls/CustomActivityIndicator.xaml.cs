/*
 * Holds the two bindable properties that the view's markup binds to by reference: Show hides or
 * shows the overlay and starts or stops the loader spinning, while LoaderOpacity sets how opaque
 * the background behind it is.
 */
using Xamanimation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomActivityIndicator : ContentView
    {
        /// <summary>
        /// Defaults to false, so the overlay stays hidden until a binding or caller turns it on.
        /// </summary>
        public static BindableProperty ShowProperty = BindableProperty.Create(nameof(Show), typeof(bool), typeof(CustomActivityIndicator), false, BindingMode.TwoWay);
        /// <summary>
        /// Defaults to 0.0, so a shown overlay has a fully transparent background unless this is
        /// set.
        /// </summary>
        public static BindableProperty LoaderOpacityProperty = BindableProperty.Create(nameof(LoaderOpacity), typeof(double), typeof(CustomActivityIndicator), 0.0D, BindingMode.TwoWay);
        public CustomActivityIndicator()
        {
            InitializeComponent();
        }

        public bool Show
        {
            get => (bool)GetValue(ShowProperty);
            set => SetValue(ShowProperty, value);
        }

        public double LoaderOpacity
        {
            get => (double)GetValue(LoaderOpacityProperty);
            set => SetValue(LoaderOpacityProperty, value);
        }
    }
}
