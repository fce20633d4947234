/*
 * Xamarin.Forms content view whose layout is defined in paired XAML.
 */
namespace Jalvoria.Core.Views.Common {
    public partial class BrandBlock : global::Xamarin.Forms.ContentView {
        public BrandBlock() {
            // Loads the XAML-declared child elements; they are absent until this runs.
            InitializeComponent();
        }
    }
}
