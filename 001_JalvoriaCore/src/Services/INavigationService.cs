/*
 * Navigation contract keyed by view-model type: a caller names a ViewModelBase subclass, either as
 * a generic argument or as a Type, and the matching page is shown on the main stack or on a modal
 * stack. It exposes the current, previous and modal view models, searches both back stacks, and
 * removes pages from them. Each navigate family has overloads that add a parameter object, an
 * isLandingPage flag, or both. The ByType forms accept any Type, with no compile-time
 * ViewModelBase constraint.
 */
using System;
using System.Threading.Tasks;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Views.Navigation;

namespace Jalvoria.Core.Services
{
    public interface INavigationService
    {
        ViewModelBase PreviousPageViewModel { get; }
        ViewModelBase CurrentPageViewModel { get; }
        Type HomePageViewModelType { get; }
        Type CurrentPageViewModelType { get; }
        ViewModelBase CurrentModalPageViewModel { get; }
        CustomModalNavigationView CurrentModalNavigationView { get; }

        Task InitializeAsync();
        /// <summary>
        /// Both Find methods return the base ViewModelBase, not TViewModel, so callers cast the
        /// result themselves.
        /// </summary>
        ViewModelBase FindViewModelFromBackStack<TViewModel>() where TViewModel : ViewModelBase;
        ViewModelBase FindViewModelFromModalBackStack<TViewModel>() where TViewModel : ViewModelBase;
        Task NavigateToAsync<TViewModel>() where TViewModel : ViewModelBase;
        Task NavigateToAsync<TViewModel>(bool isLandingPage) where TViewModel : ViewModelBase;
        Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : ViewModelBase;
        Task NavigateToAsync<TViewModel>(object parameter, bool isLandingPage) where TViewModel : ViewModelBase;
        Task NavigateToModalAsync<TViewModel>() where TViewModel : ViewModelBase;
        Task NavigateToModalAsync<TViewModel>(object parameter) where TViewModel : ViewModelBase;
        Task NavigateToAsyncByType(Type viewModelType);
        Task NavigateToAsyncByType(Type viewModelType, bool isLandingPage);
        Task NavigateToAsyncByType(Type viewModelType, object parameter);
        Task NavigateToAsyncByType(Type viewModelType, object parameter, bool isLandingPage);
        Task NavigateToModalByType(Type viewModelType);
        Task NavigateToModalByType(Type viewModelType, object parameter);
        Task RemoveLastFromBackStackAsync();
        Task RemoveBackStackAsync();
        Task RemoveCurrentFromBackStackAsync();
        Task RemoveModalAsync();
        Task RemoveAllModalAsync();
        Task NavigateToHome();
        bool HasBackStack();
        bool HasModalBackStack();
    }
}
