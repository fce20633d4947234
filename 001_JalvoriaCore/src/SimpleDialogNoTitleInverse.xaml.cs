/*
 * Dialog code-behind that loads its XAML layout and closes by popping the topmost popup.
 */
using System;
using Rg.Plugins.Popup.Services;

namespace Jalvoria.Core
{
	public partial class SimpleDialogNoTitleInverse
	{
		public SimpleDialogNoTitleInverse()
		{
			InitializeComponent();
		}

		void OnClose(object sender, EventArgs e)
		{
			// Not awaited, so the handler returns before the animated pop finishes.
			PopupNavigation.Instance.PopAsync(true);
		}
	}
}
