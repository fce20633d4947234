/*
 * A Xamarin.Forms view for an empty search result, with a bindable ShowIcon flag whose change
 * callback copies each new value onto the visibility of the XAML element named icon.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoSearchResults : ContentView
    {
        /// <summary>
        /// Defaults to true; the callback fires only on changes, so the icon keeps its XAML
        /// visibility until ShowIcon is set to false.
        /// </summary>
        public static BindableProperty ShowIconProperty = BindableProperty.Create(nameof(ShowIcon), typeof(bool),
                            typeof(NoSearchResults), true, BindingMode.OneWay,
                            propertyChanged: (bindable, oldValue, newValue) =>
                            {
                                var card = (NoSearchResults)bindable;
                                card.icon.IsVisible = (bool)newValue;
                            });



        public NoSearchResults()
        {
            // Builds the XAML tree and assigns the icon field that the change callback
            // dereferences.
            InitializeComponent();
        }
        public bool ShowIcon
        {
            get => (bool)GetValue(ShowIconProperty);
            set => SetValue(ShowIconProperty, value);
        }
    }
}
