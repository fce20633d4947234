/*
 * Shows one walkthrough step whose view model gets this page's Close and MoveNext as callbacks,
 * and matches the status bar to the page background on appearing.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.Views.Utility;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Utility
{
	public partial class WalkthroughIllustrationView : WalkthroughBasePage
	{
		public WalkthroughIllustrationView()
		{
			InitializeComponent();
			BindingContext = new WalkthroughIllustrationViewModel(Close, MoveNext);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Passes the page's own background colour for the status bar check.
			ThemeHelper.CheckStatusBarColour(BackgroundColor);
		}
	}
}
