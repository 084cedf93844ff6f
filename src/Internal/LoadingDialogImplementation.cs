/*
 * Keeps the state of one loading dialog on top of a platform worker. The stored options object is
 * both the visibility flag and the handle passed to every worker call. It is set after a
 * successful show, changed in place by text updates, and cleared after a dismiss.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

using Console = System.Diagnostics.Debug;

namespace LANLAVIO.MobileDialog.Internal
{
    internal class LoadingDialogImplementation : ILoadingDialog
    {
        private const string DEBUG_PREFIX = "LoadingDialog::";

        private readonly ILoadingDialogWorker _loading;

        private LoadingOptions _options;

        public LoadingDialogImplementation(ILoadingDialogWorker platformImplementation)
        {
            _loading = platformImplementation
                       ?? throw new NotImplementedException(nameof(platformImplementation));
        }

        #region ILoadingDialog

        public bool IsVisible => _options != null;

        public async Task ShowAsync(string title, string message, string cancelText = null, Action cancelAction = null)
        {
            // Validation runs before the already-visible branch, so mismatched cancel arguments
            // throw even when the call would only update the text.
            ThrowOnInvalidCancelArgs(cancelText, cancelAction);

            // A second show while visible only replaces the text; the cancel text and action given
            // this time are ignored and the first ones stay.
            if (_options != null) {
                _options.UpdateText(message, title);

                await _loading.UpdateAsync(_options);
                return;
            }
                
            var options = new LoadingOptions(title, message, cancelText, cancelAction);

            // _options is assigned only after the worker has shown the dialog, so IsVisible stays
            // false while the dialog is opening, or when there was no activity to show it on.
            if (await _loading.ShowAsync(options)) {
                _options = options;
            }
        }

        public async Task UpdateTextAsync(string message, string title = null)
        {
            if (_options == null) {
                return;
            }

            _options.UpdateText(message, title);

            await _loading.UpdateAsync(_options);
        }

        public async Task DismissAsync()
        {
            if (_options == null) {
                return;
            }

            // _options is cleared only after the worker finishes, so if the worker throws, the
            // dialog still counts as visible.
            await _loading.DismissAsync(_options);
            _options = null;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Accepts both null or both non-null; for example, the text "Stop" with a null action
        /// throws ArgumentException.
        /// </summary>
        private static void ThrowOnInvalidCancelArgs(string cancelText, Action cancelAction)
        {
            if (cancelText == null && cancelAction == null) {
                return;
            }

            if (cancelText != null && cancelAction != null) {
                return;
            }

            throw new ArgumentException("Cancellation arguments must both be set to an instance or both set to null");
        }

        #endregion
    }
}
