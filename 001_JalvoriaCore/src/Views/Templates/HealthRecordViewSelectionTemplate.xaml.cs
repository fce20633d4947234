/*
 * Xamarin.Forms view whose layout is declared in its XAML, which is compiled at build time and
 * loaded by the constructor.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Interfaces;
using Jalvoria.Core.Models.Generic;
using System.Net.Http;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.Models;
using Jalvoria.Core.Helpers.Fonts;

namespace Jalvoria.Core.Views.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HealthRecordViewSelectionTemplate : Xamarin.Forms.ContentView
	{
		CustomDataType1 _viewModel;
		bool _isClicked;

		public HealthRecordViewSelectionTemplate()
		{
			// Builds the controls declared in the XAML, so named elements are null until it runs.
			InitializeComponent();
		}

		protected override void OnBindingContextChanged()
		{
			// The base call raises the BindingContextChanged event for any subscribers.
			base.OnBindingContextChanged();
		}

		async void OnSeverityBlockClicked(object sender, System.EventArgs args)
		{

		}
	}
}
