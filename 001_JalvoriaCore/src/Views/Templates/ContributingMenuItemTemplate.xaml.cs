/*
 * Code-behind for a XAML content view, marked so the linker keeps all its members.
 */
using Autofac;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Jalvoria.Core.Views.Templates
{
    [Preserve(AllMembers = true)]
    public partial class ContributingMenuItemTemplate : ContentView
    {
        public ContributingMenuItemTemplate()
        {
            // Builds the elements declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
