/*
 * Code-behind for a XAML-compiled content view whose constructor only loads its declared markup.
 */
using Jalvoria.Core.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class InsightsMenuItemTemplate : ContentView
  {
    public InsightsMenuItemTemplate()
    {
      // Builds the children declared in XAML; without this call the view stays empty.
      InitializeComponent();
    }
  }
}
