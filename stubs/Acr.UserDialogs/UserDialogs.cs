// Stands in for Acr.UserDialogs: AlertAsync and ConfirmAsync, the two dialogs the core's
// DialogService shows. They are shown as Forms page alerts on the page on top (the top modal page,
// else the main page), on the main thread, and complete when the person answers. Init is the call
// MainActivity makes at start-up.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null);

        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new PageDialogs();

        /// <summary>
        /// Android's start-up call, given the activity to show dialogs over (a Func&lt;Activity&gt;
        /// passes as a Func&lt;object&gt;). The dialogs here are Forms page alerts over the page on top,
        /// so no activity is needed.
        /// </summary>
        public static void Init(Func<object> topActivityFactory)
        {
        }

        private sealed class PageDialogs : IUserDialogs
        {
            private const string DefaultOkText = "OK";
            private const string DefaultCancelText = "Cancel";

            public Task AlertAsync(string message, string title = null, string okText = null)
            {
                return Device.InvokeOnMainThreadAsync(
                    () => TopPage().DisplayAlert(title, message, okText ?? DefaultOkText));
            }

            public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
            {
                return Device.InvokeOnMainThreadAsync(
                    () => TopPage().DisplayAlert(title, message, okText ?? DefaultOkText, cancelText ?? DefaultCancelText));
            }

            private static Page TopPage()
            {
                var mainPage = Application.Current.MainPage;
                var modals = mainPage.Navigation.ModalStack;
                return modals.Count > 0 ? modals[modals.Count - 1] : mainPage;
            }
        }
    }
}
