/*
 * Moves the app between pages by pairing each view model type with a page type found by name, then
 * pushing that page onto the current navigation host or making it the host. Two hosts are handled:
 * a RootView whose Detail holds the stack, and a CustomNavigationView that is the stack itself and
 * also carries modal pages wrapped in CustomModalNavigationView. Every navigate overload funnels
 * into InternalNavigateToAsync or InternalNavigateToModalAsync, which check connectivity, build
 * the page, call PreInitializeAsync before showing it and InitializeAsync after. InitializeAsync
 * and NavigateToHome choose the start page from stored settings, and landing navigations clear the
 * back stack.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.About;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.ViewModels.Users;
using Jalvoria.Core.Views.Navigation;
using Jalvoria.Core.Views.Utility;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoria.Core.Services
{
	/// <summary>
	/// Holds no fields; every query reads Application.Current.MainPage at call time, so results
	/// depend on which host is installed when it is called.
	/// </summary>
	public class NavigationService : INavigationService
	{
		/// <summary>
		/// Checks run in a fixed order and the first match wins: partner-app walkthrough, then
		/// missing token, then the welcome case, then home.
		/// </summary>
		public async Task InitializeAsync()
		{
			if (Settings.WalkThroughScreensIsClosed == false && GlobalSetting.Instance.AppIdentifier == AppIdentifiers.JalvoriaPartnerApp)
			{
				await NavigateToAsync<WalkthroughIllustrationViewModel>();
				return;
			}

			var accessToken = await Settings.GetAccessToken();
			// AppType is stored as 2 here, before the branch below reads it.
			Settings.AppType = 2;

			// An empty or whitespace token sends the user to login as a landing page, which clears
			// any back stack.
			if (string.IsNullOrWhiteSpace(accessToken))
			{
				await NavigateToAsync<TokenLoginViewModel>(true);
				return;
			}

			// Because && binds tighter than ||, the welcome page shows when AppType is 2 with a
			// non-empty login token that differs from the walkthrough token, or whenever the
			// walkthrough token is empty regardless of the rest.
			if (Settings.AppType == 2 && GlobalSetting.UserLoginToken != string.Empty && GlobalSetting.UserLoginToken != Settings.WalkThroughScreensToken ||
				Settings.WalkThroughScreensToken == string.Empty)
			{
				await NavigateToAsync<StudyWelcomeViewModel>();
				return;
			}

			await NavigateToHome();
		}

		/// <summary>
		/// Returns the binding context of the page just below the top for either host, e.g. stack
		/// [A, B, C] gives index 1, B; null with fewer than two pages or a context that is not a
		/// ViewModelBase.
		/// </summary>
		public ViewModelBase PreviousPageViewModel
		{
			get
			{
				ViewModelBase viewModel = null;
				if (Xamarin.Forms.Application.Current.MainPage is RootView)
				{
					RootView mainPage = Xamarin.Forms.Application.Current.MainPage as RootView;
					var navigationCount = mainPage.Detail.Navigation.NavigationStack.Count;
					if (mainPage.Detail.Navigation.NavigationStack.Count >= 2)
					{
						viewModel = mainPage.Detail.Navigation.NavigationStack[mainPage.Detail.Navigation.NavigationStack.Count - 2].BindingContext as ViewModelBase;
					}
				}
				else if (Xamarin.Forms.Application.Current.MainPage is CustomNavigationView)
				{
					CustomNavigationView mainPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
					if (mainPage.Navigation.NavigationStack.Count >= 2)
					{
						viewModel = mainPage.Navigation.NavigationStack[mainPage.Navigation.NavigationStack.Count - 2].BindingContext as ViewModelBase;
					}
				}

				return viewModel;
			}
		}

		/// <summary>
		/// Only the CustomNavigationView host is read, so this is null while a RootView is the main
		/// page.
		/// </summary>
		public ViewModelBase CurrentPageViewModel
		{
			get
			{
				ViewModelBase viewModel = null;
				if (Xamarin.Forms.Application.Current.MainPage is CustomNavigationView)
				{
					CustomNavigationView mainPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
					if (mainPage.Navigation.NavigationStack.Count > 0)
					{
						viewModel = mainPage.Navigation.NavigationStack[mainPage.Navigation.NavigationStack.Count - 1].BindingContext as ViewModelBase;
					}
				}

				return viewModel;
			}
		}

		/// <summary>
		/// Mirrors the choice NavigateToHome makes, returning the type without navigating; the
		/// switched-user iOS case is checked first, then onboarding state.
		/// </summary>
		public Type HomePageViewModelType
		{
			get
			{
				// Device.RuntimePlatform is compared with the literal "iOS".
				if (Settings.IsUserSwitched && Settings.AppType == 1 && Device.RuntimePlatform == "iOS")
				{
					return typeof(WelcomeStarterViewModel);
				}

				if (Settings.OnBoardingDone)
				{
					// The stored footer menu value is cast to PrimaryNavigation and mapped to a
					// page; a null result falls back to TodayFeedViewModel.
					var page = AppSettingHelper.GetNavigationPage((PrimaryNavigation)Settings.FooterMenuHomePage);

					if (page != null)
					{
						return page;
					}

					return typeof(TodayFeedViewModel);
				}
				else
				{
					// A pending onboarding step takes priority; a null step falls through to the
					// same footer lookup used once onboarding is done.
					var type = new OnBoardingProcess().GetInitStep();
					if (type != null)
					{
						return type;
					}

					var page = AppSettingHelper.GetNavigationPage((PrimaryNavigation)Settings.FooterMenuHomePage);

					if (page != null)
					{
						return page;
					}

					return typeof(TodayFeedViewModel);
				}
			}
		}

		/// <summary>
		/// Takes the topmost modal host, then the first page (index 0) of that host's own stack,
		/// not its top page.
		/// </summary>
		public ViewModelBase CurrentModalPageViewModel
		{
			get
			{
				ViewModelBase viewModel = null;
				if (Xamarin.Forms.Application.Current.MainPage is CustomNavigationView)
				{
					CustomNavigationView mainPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
					if (mainPage.Navigation.ModalStack.Count > 0)
					{
						viewModel = mainPage.Navigation.ModalStack[mainPage.Navigation.ModalStack.Count - 1].Navigation.NavigationStack[0].BindingContext as ViewModelBase;
					}
				}

				return viewModel;
			}
		}

		/// <summary>
		/// The `as` cast yields null when the top modal is not a CustomModalNavigationView, as well
		/// as when there is no modal or no CustomNavigationView host.
		/// </summary>
		public CustomModalNavigationView CurrentModalNavigationView
		{
			get
			{
				var mainPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
				if (mainPage != null)
				{
					if (mainPage.Navigation.ModalStack.Count > 0)
					{
						return mainPage.Navigation.ModalStack[mainPage.Navigation.ModalStack.Count - 1] as CustomModalNavigationView;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gives the runtime type of the top page's binding context, or null when the host is not a
		/// CustomNavigationView or the stack is empty.
		/// </summary>
		public Type CurrentPageViewModelType
		{
			get
			{
				Type viewModelType = null;
				if (Xamarin.Forms.Application.Current.MainPage is CustomNavigationView)
				{
					CustomNavigationView mainPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
					if (mainPage.Navigation.NavigationStack.Count > 0)
					{
						viewModelType = mainPage.Navigation.NavigationStack[mainPage.Navigation.NavigationStack.Count - 1].BindingContext.GetType();
					}
				}

				return viewModelType;
			}
		}

		/// <summary>
		/// These overloads default the parameter to null and isLandingPage to false.
		/// </summary>
		public Task NavigateToAsync<TViewModel>() where TViewModel : ViewModelBase => InternalNavigateToAsync(typeof(TViewModel), null, false);

		public Task NavigateToAsync<TViewModel>(bool isLandingPage) where TViewModel : ViewModelBase => InternalNavigateToAsync(typeof(TViewModel), null, isLandingPage);

		public Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : ViewModelBase => InternalNavigateToAsync(typeof(TViewModel), parameter, false);

		public Task NavigateToAsync<TViewModel>(object parameter, bool isLandingPage) where TViewModel : ViewModelBase => InternalNavigateToAsync(typeof(TViewModel), parameter, isLandingPage);

		/// <summary>
		/// Follows the same order as HomePageViewModelType but actually navigates; every target is
		/// pushed as a landing page except a pending onboarding step.
		/// </summary>
		public async Task NavigateToHome()
		{
			if (Settings.IsUserSwitched && Settings.AppType == 1 && Device.RuntimePlatform == "iOS")
			{
				await NavigateToAsync<WelcomeStarterViewModel>(true);
			}
			else if (Settings.OnBoardingDone)
			{
				Type page = AppSettingHelper.GetNavigationPage((PrimaryNavigation)Settings.FooterMenuHomePage);

				if (page != null)
				{
					// CustomLinksViewModel is the only target that receives a parameter, the
					// stored custom page URL.
					if (page == typeof(CustomLinksViewModel))
					{
						await NavigateToAsyncByType(page, Settings.FooterMenuHomeCustomPageUrl, true);
						return;
					}
					else
					{
						await NavigateToAsyncByType(page, true);
					}
				}
				else
				{
					await NavigateToAsync<TodayFeedViewModel>(true);
				}
			}
			else
			{
				// The onboarding step is pushed as a normal page, so the back stack is kept and
				// the footer selection is not changed.
				Type type = new OnBoardingProcess().GetInitStep();
				if (type != null)
				{
					await NavigateToAsyncByType(type);
					return;
				}

				Type page = AppSettingHelper.GetNavigationPage((PrimaryNavigation)Settings.FooterMenuHomePage);

				if (page != null)
				{
					if (page == typeof(CustomLinksViewModel))
					{
						await NavigateToAsyncByType(page, Settings.FooterMenuHomeCustomPageUrl, true);
						return;
					}
					else
					{
						await NavigateToAsyncByType(page, true);
					}
				}
				else
				{
					await NavigateToAsync<TodayFeedViewModel>(true);
				}
			}
		}

		/// <summary>
		/// No compile-time constraint applies here; a type with no matching page makes CreatePage
		/// throw, which InternalNavigateToAsync catches and logs.
		/// </summary>
		public Task NavigateToAsyncByType(Type viewModelType) => InternalNavigateToAsync(viewModelType, null, false);

		public Task NavigateToAsyncByType(Type viewModelType, bool isLandingPage) => InternalNavigateToAsync(viewModelType, null, isLandingPage);

		public Task NavigateToAsyncByType(Type viewModelType, object parameter) => InternalNavigateToAsync(viewModelType, parameter, false);

		public Task NavigateToAsyncByType(Type viewModelType, object parameter, bool isLandingPage) => InternalNavigateToAsync(viewModelType, parameter, isLandingPage);

		/// <summary>
		/// Removes the page beneath the current one, keeping the visible page, and acts only when
		/// the stack holds more than one page.
		/// </summary>
		public Task RemoveLastFromBackStackAsync()
		{
			if (Xamarin.Forms.Application.Current.MainPage is RootView)
			{
				RootView mainPage = Xamarin.Forms.Application.Current.MainPage as RootView;
				var navigationCount = mainPage.Detail.Navigation.NavigationStack.Count;
				if (mainPage.Detail.Navigation.NavigationStack.Count > 1)
				{
					mainPage.Detail.Navigation.RemovePage(mainPage.Detail.Navigation.NavigationStack[mainPage.Detail.Navigation.NavigationStack.Count - 2]);
				}
			}
			else if (Xamarin.Forms.Application.Current.MainPage is CustomNavigationView)
			{
				CustomNavigationView mainPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
				if (mainPage.Navigation.NavigationStack.Count > 1)
				{
					mainPage.Navigation.RemovePage(mainPage.Navigation.NavigationStack[mainPage.Navigation.NavigationStack.Count - 2]);
					// Only the CustomNavigationView branch tells the now-current view model to
					// update its navigation status after the removal.
					CurrentPageViewModel?.UpdateNavigationStatus();
				}
			}


			// All removal methods finish synchronously and return an already completed task.
			return Task.FromResult(true);
		}

		/// <summary>
		/// Removes the visible top page itself, revealing the one below; a stack of one page is
		/// left alone.
		/// </summary>
		public Task RemoveCurrentFromBackStackAsync()
		{
			if (Xamarin.Forms.Application.Current.MainPage is RootView)
			{
				RootView mainPage = Xamarin.Forms.Application.Current.MainPage as RootView;
				var navigationCount = mainPage.Detail.Navigation.NavigationStack.Count;
				if (mainPage.Detail.Navigation.NavigationStack.Count > 1)
				{
					mainPage.Detail.Navigation.RemovePage(mainPage.Detail.Navigation.NavigationStack[mainPage.Detail.Navigation.NavigationStack.Count - 1]);
				}
			}
			else if (Xamarin.Forms.Application.Current.MainPage is CustomNavigationView)
			{
				CustomNavigationView mainPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
				if (mainPage.Navigation.NavigationStack.Count > 1)
				{
					mainPage.Navigation.RemovePage(mainPage.Navigation.NavigationStack[mainPage.Navigation.NavigationStack.Count - 1]);
					CurrentPageViewModel?.UpdateNavigationStatus();
				}
			}

			return Task.FromResult(true);
		}

		/// <summary>
		/// Removes every page except the top one: with four pages the loop removes indices 2, 1, 0
		/// in that order; counting down keeps the lower indices valid after each removal, and with
		/// one page the loop starts at -1 and does nothing.
		/// </summary>
		public Task RemoveBackStackAsync()
		{
			if (Xamarin.Forms.Application.Current.MainPage is RootView)
			{
				RootView mainPage = Xamarin.Forms.Application.Current.MainPage as RootView;
				if (mainPage != null)
				{
					for (int i = mainPage.Detail.Navigation.NavigationStack.Count - 2; i >= 0; i--)
					{
						var page = mainPage.Detail.Navigation.NavigationStack[i];
						mainPage.Detail.Navigation.RemovePage(page);
					}
				}
			}
			else if (Xamarin.Forms.Application.Current.MainPage is CustomNavigationView)
			{
				CustomNavigationView mainPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
				if (mainPage != null)
				{
					for (int i = mainPage.Navigation.NavigationStack.Count - 2; i >= 0; i--)
					{
						var page = mainPage.Navigation.NavigationStack[i];
						mainPage.Navigation.RemovePage(page);
					}
				}

				CurrentPageViewModel?.UpdateNavigationStatus();
			}

			return Task.FromResult(true);
		}

		/// <summary>
		/// Scans from the bottom of the stack upward and returns the first match, so the oldest
		/// instance wins and the current page is included.
		/// </summary>
		public ViewModelBase FindViewModelFromBackStack<TViewModel>() where TViewModel : ViewModelBase
		{
			ViewModelBase viewModel = null;
			if (Xamarin.Forms.Application.Current.MainPage is RootView)
			{
				var navigation = (Xamarin.Forms.Application.Current.MainPage as RootView).Detail.Navigation.NavigationStack;

				foreach (var page in navigation)
				{
					viewModel = page.BindingContext as ViewModelBase;
					if (viewModel is TViewModel)
					{
						return viewModel;
					}
				}
			}
			else if (Xamarin.Forms.Application.Current.MainPage is CustomNavigationView)
			{
				var navigation = (Xamarin.Forms.Application.Current.MainPage as CustomNavigationView).Navigation.NavigationStack;

				foreach (var page in navigation)
				{
					viewModel = page.BindingContext as ViewModelBase;
					if (viewModel is TViewModel)
					{
						return viewModel;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Walks every modal host from the bottom up and, within each, its inner stack from root to
		/// top, returning the first view model of the requested type.
		/// </summary>
		public ViewModelBase FindViewModelFromModalBackStack<TViewModel>() where TViewModel : ViewModelBase
		{
			ViewModelBase viewModel = null;
			CustomNavigationView mainPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
			if (mainPage != null && mainPage.Navigation.ModalStack.Count > 0)
			{
				var modalStacks = mainPage.Navigation.ModalStack;
				foreach (var modalStack in modalStacks)
				{
					var navigation = (modalStack as CustomModalNavigationView).Navigation.NavigationStack;
					foreach (var page in navigation)
					{
						viewModel = page.BindingContext as ViewModelBase;
						if (viewModel is TViewModel)
						{
							return viewModel;
						}
					}
				}
			}


			return null;
		}

		/// <summary>
		/// Modal overloads differ only in whether a parameter is passed; none clear any stack.
		/// </summary>
		public Task NavigateToModalAsync<TViewModel>() where TViewModel : ViewModelBase => InternalNavigateToModalAsync(typeof(TViewModel), null);

		public Task NavigateToModalAsync<TViewModel>(object parameter) where TViewModel : ViewModelBase => InternalNavigateToModalAsync(typeof(TViewModel), parameter);

		public Task NavigateToModalByType(Type viewModelType) => InternalNavigateToModalAsync(viewModelType, null);

		public Task NavigateToModalByType(Type viewModelType, object parameter) => InternalNavigateToModalAsync(viewModelType, parameter);

		/// <summary>
		/// Starts popping the top modal, then tells the view model of whichever modal is topmost
		/// when the next line runs to update its status.
		/// </summary>
		public Task RemoveModalAsync()
		{
			if (Xamarin.Forms.Application.Current.MainPage is CustomNavigationView)
			{
				CustomNavigationView mainPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
				mainPage.Navigation.PopModalAsync();
				CurrentModalPageViewModel?.UpdateNavigationStatus();
			}

			return Task.FromResult(true);
		}

		public Task RemoveAllModalAsync()
		{
			if (Xamarin.Forms.Application.Current.MainPage is CustomNavigationView)
			{
				CustomNavigationView mainPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;

				// The loop bound is taken once at the start, so one pop is issued per modal
				// present at that moment.
				for (int i = mainPage.Navigation.ModalStack.Count - 1; i >= 0; i--)
				{
					mainPage.Navigation.PopModalAsync();
				}
			}

			return Task.FromResult(true);
		}

		/// <summary>
		/// Shared path for all non-modal navigation; every exception is caught and logged, so
		/// callers never see a failure and the screen may simply stay unchanged.
		/// </summary>
		private async Task InternalNavigateToAsync(Type viewModelType, object parameter, bool isLandingView)
		{
			try
			{
				// Without internet the whole main page is replaced by NotConnectedView, discarding
				// the current host, and the requested navigation is dropped.
				if (Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					if (!(Xamarin.Forms.Application.Current.MainPage is NotConnectedView))
					{
						Xamarin.Forms.Application.Current.MainPage = new NotConnectedView();
					}

					return;
				}

				if (Xamarin.Forms.Application.Current.MainPage is CustomNavigationView)
				{
					CustomNavigationView customNavigationView = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
					// Stops a second update or maintenance page from being stacked on one already
					// showing; && binds tighter than || here.
					if (customNavigationView.CurrentPage is UpdateAppView && viewModelType == typeof(UpdateAppViewModel) ||
						customNavigationView.CurrentPage is MaintenanceView && viewModelType == typeof(MaintenanceViewModel))
					{
						return;
					}
				}

				// RootViewModel is handled by installing a fresh RootView as main page, with no
				// Pre or Initialize calls from this method.
				if (viewModelType == typeof(RootViewModel))
				{
					Xamarin.Forms.Application.Current.MainPage = new RootView();
				}
				else
				{
					try
					{
						// A failure to set the footer selection is logged and navigation carries
						// on.
						if (isLandingView)
						{
							AppSettingHelper.SetFooterNavigationSelection(viewModelType);
						}
					}
					catch (Exception ex)
					{
						await EventLogHelper.LogEvent(
					nameof(NavigationService) + " - " + nameof(AppSettingHelper.SetFooterNavigationSelection),
						"Can't set footer menu selection." + ex.ToString(),
						EventLogSeverity.Error);
					}

					// If CreatePage throws, the outer catch logs it and nothing is pushed.
					var page = CreatePage(viewModelType, parameter);

					try
					{
						// PreInitializeAsync runs before the page is shown; its failure is logged
						// and the page is still pushed.
						await (page.BindingContext as ViewModelBase).PreInitializeAsync(parameter);
					}
					catch (Exception ex)
					{
						await EventLogHelper.LogEvent(
						nameof(NavigationService) + " - " + nameof(InternalNavigateToAsync),
						ex.ToString(),
						EventLogSeverity.Error);
					}

					// Under a RootView the page goes onto Detail, except for the three listed
					// types: they reach the else branch, where the cast gives null and a new
					// CustomNavigationView replaces the RootView.
					if (Xamarin.Forms.Application.Current.MainPage is RootView
						&& viewModelType != typeof(MaintenanceViewModel)
						&& viewModelType != typeof(UpdateAppViewModel)
						&& viewModelType != typeof(LoginViewModel))
					{
						var navigationPage = Xamarin.Forms.Application.Current.MainPage as RootView;
						if (isLandingView)
						{
							// The clear before pushing leaves only the old top page; IsPresented
							// is then set false so the new page is not left under the open pane.
							await RemoveBackStackAsync();
							await navigationPage.Detail.Navigation.PushAsync(page);
							navigationPage.IsPresented = false;
						}
						else
						{
							await navigationPage.Detail.Navigation.PushAsync(page);
							navigationPage.IsPresented = false;
						}
					}
					else
					{
						var navigationPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
						if (navigationPage == null)
						{
							// With no host yet, the page becomes the root of a new
							// CustomNavigationView installed as main page.
							navigationPage = new CustomNavigationView(page);
							Xamarin.Forms.Application.Current.MainPage = navigationPage;
						}
						else
						{
							await navigationPage.Navigation.PushAsync(page);
						}
					}

					try
					{
						// The second clear after the push leaves only the new page, e.g. [A, B]
						// pushed to [A, B, C] then cleared to [C]; BackStackCleared runs before
						// InitializeAsync.
						if (isLandingView)
						{
							await RemoveBackStackAsync();
							await (page.BindingContext as ViewModelBase).BackStackCleared();
						}

						await (page.BindingContext as ViewModelBase).InitializeAsync(parameter);
					}
					catch (Exception ex)
					{
						await EventLogHelper.LogEvent(
						nameof(NavigationService) + " - " + nameof(InternalNavigateToAsync),
						"View model is not available." + ex.ToString(),
						EventLogSeverity.Error);
					}
				}
			}
			catch (Exception ex)
			{
				await EventLogHelper.LogEvent(
				nameof(NavigationService) + " - " + nameof(InternalNavigateToAsync),
				ex.ToString(),
				EventLogSeverity.Error);
			}
		}

		/// <summary>
		/// Same connectivity check as the page path; the page is wrapped and shown modally only
		/// when a CustomNavigationView is the main page, yet its view model is still
		/// pre-initialized and initialized.
		/// </summary>
		private async Task InternalNavigateToModalAsync(Type viewModelType, object parameter)
		{
			try
			{
				if (Connectivity.NetworkAccess != NetworkAccess.Internet)
				{
					if (!(Xamarin.Forms.Application.Current.MainPage is NotConnectedView))
					{
						Xamarin.Forms.Application.Current.MainPage = new NotConnectedView();
					}

					return;
				}

				var page = CreatePage(viewModelType, parameter);
				CustomNavigationView navigationPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
				try
				{
					await (page.BindingContext as ViewModelBase).PreInitializeAsync(parameter);
				}
				catch (Exception ex)
				{
					await EventLogHelper.LogEvent(
								nameof(NavigationService) + " - " + nameof(InternalNavigateToModalAsync),
								ex.ToString(),
								EventLogSeverity.Error);
				}

				if (navigationPage != null)
				{
					var modalView = new CustomModalNavigationView(page);
					await navigationPage.Navigation.PushModalAsync(modalView);
				}

				try
				{
					await (page.BindingContext as ViewModelBase).InitializeAsync(parameter);
				}
				catch (Exception ex)
				{
					await EventLogHelper.LogEvent(
								nameof(NavigationService) + " - " + nameof(InternalNavigateToModalAsync),
								"View model is not available." + ex.ToString(),
								EventLogSeverity.Error);
				}
			}
			catch (Exception ex)
			{
				await EventLogHelper.LogEvent(
				nameof(NavigationService) + " - " + nameof(InternalNavigateToModalAsync),
				ex.ToString(),
				EventLogSeverity.Error);
			}
		}

		private Type GetPageTypeForViewModel(Type viewModelType)
		{
			// Every "Model" in the full name is removed, so
			// Jalvoria.Core.ViewModels.Dashboard.TodayFeedViewModel becomes
			// Jalvoria.Core.Views.Dashboard.TodayFeedView, looked up in the view model's own
			// assembly; Type.GetType returns null when no such type exists.
			var viewName = viewModelType.FullName.Replace("Model", string.Empty);
			var viewAssemblyName = viewModelType.GetTypeInfo().Assembly.FullName;
			var viewType = Type.GetType(string.Format(CultureInfo.InvariantCulture, "{0}, {1}", viewName, viewAssemblyName));
			return viewType;
		}

		private Page CreatePage(Type viewModelType, object parameter)
		{
			Type pageType = GetPageTypeForViewModel(viewModelType);
			if (pageType == null)
			{
				throw new Exception($"Cannot locate page type for {viewModelType}");
			}

			// Needs a public parameterless constructor; no binding context is set here, so each
			// page must assign its own view model, which callers then read from BindingContext.
			Page page = Activator.CreateInstance(pageType) as Page;
			return page;
		}

		/// <summary>
		/// Wraps Device.BeginInvokeOnMainThread in a task that completes after the action runs on
		/// the UI thread, or faults with the exception the action threw.
		/// </summary>
		public static Task BeginInvokeOnMainThreadAsync(Action action)
		{
			var completitionSource = new TaskCompletionSource<object>();

			Device.BeginInvokeOnMainThread(() =>
			{
				try
				{
					action();
					completitionSource.SetResult(null);
				}
				catch (Exception e)
				{
					completitionSource.SetException(e);
				}
			});

			return completitionSource.Task;
		}

		/// <summary>
		/// True only for a CustomNavigationView host with more than one page; a RootView host
		/// always gives false.
		/// </summary>
		public bool HasBackStack()
		{
			var validPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
			return validPage != null && validPage.Navigation.NavigationStack.Count > 1;
		}

		/// <summary>
		/// True only when a CustomNavigationView host has more than one modal page open; a single
		/// modal gives false.
		/// </summary>
		public bool HasModalBackStack()
		{
			var validPage = Xamarin.Forms.Application.Current.MainPage as CustomNavigationView;
			return validPage != null && validPage.Navigation.ModalStack.Count > 1;
		}
	}
}
