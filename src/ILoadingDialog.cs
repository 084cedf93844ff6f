/*
 * Defines the public loading-dialog contract: show it with an optional paired cancel button,
 * change its text while shown, dismiss it, and report visibility.
 */
using System;
using System.Threading.Tasks;

namespace LANLAVIO.MobileDialog
{
    public interface ILoadingDialog
    {
        bool IsVisible { get; }

        Task ShowAsync(
            string title,
            string message, 
            string cancelText = null,
            Action cancelAction = null);

        Task UpdateTextAsync(string message, string title = null);

        Task DismissAsync();
    }
}
