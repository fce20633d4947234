/*
 * Runs a full-screen carousel walkthrough whose view model drives it through the Close and
 * GoToStep callbacks. Advancing past the last page marks the walkthrough closed in settings, then
 * starts navigation initialization.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
namespace Jalvoria.Core.Views.Utility
{
  [XamlCompilation (XamlCompilationOptions.Compile)]
  public partial class WalkthroughFlatView : CarouselPage
  {
    protected readonly INavigationService NavigationService;

    public WalkthroughFlatView ()
    {
      InitializeComponent ();

      NavigationPage.SetHasNavigationBar (this, false);

      // The view model receives these methods as delegates, so its commands move this carousel.
      BindingContext = new WalkthroughFlatViewModel (Close, GoToStep);

      NavigationService = ViewModelLocator.Resolve<INavigationService> ();
    }

    async Task GoToStep ()
    {
      int currentPageIndex = Children.IndexOf (CurrentPage);
      int nextPageIndex = 0;

      // On the last page advancing closes instead; with three pages, index 2 closes.
      if (currentPageIndex < Children.Count - 1)
      {
        nextPageIndex = currentPageIndex + 1;
        CurrentPage = Children[nextPageIndex];
      }
      else
        await Close ();
    }

    async Task Close ()
    {
      Helpers.Settings.WalkThroughScreensIsClosed = true;
      await NavigationService.InitializeAsync ();
    }

    protected override async void OnCurrentPageChanged ()
    {
      base.OnCurrentPageChanged ();

      // The cast expects every child to be this template type.
      var currentPageObject = ((Templates.WalkthroughFlatStepItemTemplate) CurrentPage);

      await currentPageObject.AnimateIn();
    }
  }
}
