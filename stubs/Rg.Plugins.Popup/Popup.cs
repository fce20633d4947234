// Stands in for Rg.Plugins.Popup: a PopupPage is a ContentPage shown as a modal page over the current
// screen, PopupNavigation.Instance pushes it and pops the popup on top. The animation and the
// background settings keep their values; drawing them is the platform's part, absent here.
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty HasSystemPaddingProperty =
            BindableProperty.Create(nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(IPopupAnimation), typeof(PopupPage));

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public bool HasSystemPadding
        {
            get => (bool)GetValue(HasSystemPaddingProperty);
            set => SetValue(HasSystemPaddingProperty, value);
        }

        public IPopupAnimation Animation
        {
            get => (IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new ModalPopupNavigation();

        /// <summary>
        /// Popups live on the application's modal stack, reached through the main page's
        /// navigation: a pushed popup goes over whatever page or modal is on top.
        /// </summary>
        private sealed class ModalPopupNavigation : IPopupNavigation
        {
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                return Application.Current.MainPage.Navigation.PushModalAsync(page, animate);
            }

            public Task PopAsync(bool animate = true)
            {
                var navigation = Application.Current.MainPage.Navigation;
                var modals = navigation.ModalStack;
                if (modals.Count == 0 || !(modals[modals.Count - 1] is PopupPage))
                {
                    throw new InvalidOperationException("There is no popup on top to pop.");
                }

                return navigation.PopModalAsync(animate);
            }
        }
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public interface IPopupAnimation
    {
    }

    public class MoveAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Bottom
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    // Only imported (unused) by three core files; the namespace has to exist for those usings.
    internal static class NamespaceMarker
    {
    }
}
