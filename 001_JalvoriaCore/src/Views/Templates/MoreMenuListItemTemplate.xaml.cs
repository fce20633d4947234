/*
 * Caches this template's binding context as a CustomMenu, and on tap passes the tapped element's
 * CustomMenuItem to that menu's ViewCommand.
 */
using System;
using Jalvoria.Core.Helpers.Ui;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreMenuListItemTemplate
	{
        private CustomMenu _viewModel;

        public MoreMenuListItemTemplate ()
		{
			InitializeComponent ();
        }


        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null context leaves the previously cached menu in place; a context that is not a
            // CustomMenu sets it to null.
            if (BindingContext != null)
            {
                _viewModel = BindingContext as CustomMenu;
            }
        }


        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The tapped element's own binding context supplies the item.
            var tappedItem = ((VisualElement)sender).BindingContext as CustomMenuItem;
            _viewModel.ViewCommand.Execute(tappedItem);
        }
    }
}
