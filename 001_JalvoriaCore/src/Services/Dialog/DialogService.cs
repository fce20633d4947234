/*
 * Passes alerts and yes/no confirmations straight to the Acr.UserDialogs singleton and returns its
 * task, so awaiting one waits until the user dismisses the dialog.
 */
using System.Threading.Tasks;

using Acr.UserDialogs;

namespace Jalvoria.Core.Services.Dialog
{
    public class DialogService : IDialogService
    {
        public Task ShowAlertAsync(string message, string title, string buttonLabel)
        {
            return UserDialogs.Instance.AlertAsync(message, title, buttonLabel);
        }

        public Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText)
        {
            return UserDialogs.Instance.ConfirmAsync(message, title, okText, cancelText);
        }
    }
}
