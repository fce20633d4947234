/*
 * Alert and confirm dialogs; ConfirmAsync yields a bool for its two-button choice.
 */
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.Dialog
{
    public interface IDialogService
    {
        Task ShowAlertAsync(string message, string title, string buttonLabel);
        Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText);
    }
}
