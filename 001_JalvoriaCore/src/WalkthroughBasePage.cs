/*
 * Shows a swipeable series of step pages, advancing one page at a time and, past the last,
 * recording the walkthrough as closed, initializing app navigation and popping a modal page if
 * any. Step pages get Initialize when added, and each page change sends ItemAppear to the current
 * step and ItemDisappear to the others.
 */
using System;
using System.Threading.Tasks;
using Jalvoria.Core.Resources;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
	public class WalkthroughBasePage : CarouselPage
	{
		protected readonly INavigationService _navigationService;

		public WalkthroughBasePage()
		{
			_navigationService = ViewModelLocator.Resolve<INavigationService>();
		}

		public async Task MoveNext()
		{
			var currentPageIndex = Children.IndexOf(CurrentPage);
			// With three pages, indices 0 and 1 advance while index 2 closes the walkthrough
			// instead.
			if (currentPageIndex < Children.Count - 1)
			{
				CurrentPage = Children[currentPageIndex + 1];
			}
			else
			{
				await Close();
			}
		}

		public async Task Close()
		{
			IsBusy = true;
			Settings.WalkThroughScreensIsClosed = true;
			await _navigationService.InitializeAsync();
			IsBusy = false;

			// Pops only when a modal page exists, so non-modal use just leaves the page in place.
			if (Navigation.ModalStack.Count > 0)
			{
				await Navigation.PopModalAsync();
			}
		}

		protected override void OnPagesChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			base.OnPagesChanged(e);

			if (e.NewItems?.Count > 0)
			{
				for (int i = 0; i < e.NewItems.Count; i++)
				{
					if (e.NewItems[i] is WalkthroughBaseStepItemTemplate stepTemplate)
					{
						stepTemplate.Initialize();
					}
				}
			}
		}

		protected override void OnCurrentPageChanged()
		{
			base.OnCurrentPageChanged();

			for (int i = 0; i < Children.Count; i++)
			{
				var childContentPage = Children[i];
				if (childContentPage == CurrentPage)
				{
					(childContentPage as WalkthroughBaseStepItemTemplate)?.ItemAppear();
				}
				else
				{
					(childContentPage as WalkthroughBaseStepItemTemplate)?.ItemDisappear();
				}
			}
		}
	}
}
