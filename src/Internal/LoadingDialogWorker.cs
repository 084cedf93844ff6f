/*
 * Builds and drives the Android alert behind the loading dialog. Each public method checks for a
 * tracked dialog and a live host activity. It then posts its work to that activity's UI thread and
 * awaits a TaskCompletionSource completed there, so the caller resumes only after the views have
 * changed. Only one alert is tracked at a time, in _presented.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Threading.Tasks;

using Console = System.Diagnostics.Debug;

namespace LANLAVIO.MobileDialog.Internal
{
	internal class LoadingDialogWorker : DialogBase, ILoadingDialogWorker
	{
		private const string DEBUG_PREFIX = "LoadingDialogWorker[android]::";
		private PresentedDialog _presented;

		public LoadingDialogWorker(Application application = null)
			: base(application)
		{
		}

		#region ILoadingDialogWorker

		public async Task<bool> ShowAsync(LoadingOptions options)
		{

			// When a dialog is already on screen, this returns true without building another one.
			if (IsPresented(options, nameof(ShowAsync))) {
				return true;
			}

			// With no tracked activity, nothing is shown and the task completes at once with false.
			if (!HasHost(out var host)) {
				return false;
			}

			// The task completes only after the UI thread has built and shown the alert, so
			// callers can rely on it existing. If that throws, the task fails with the exception.
			var presentedTaskCompletion = new TaskCompletionSource<bool>();

			host.RunOnUiThread(() => {
				try {
					var (alert, messageView) = CreateAlert(options);

					// Builder.Show creates and displays the AlertDialog and returns it; it is kept
					// for later title changes and for dismissal.
					_presented = new PresentedDialog {
						Options = options,
						MessageView = messageView,
						Alert = alert.Show()
					};

					presentedTaskCompletion.TrySetResult(true);
				} catch (Exception e) {
					presentedTaskCompletion.TrySetException(e);
				}
			});

			return await presentedTaskCompletion.Task;
		}

		public async Task UpdateAsync(LoadingOptions options)
		{
			if (!IsPresented(options, nameof(UpdateAsync))) {
				return;
			}

			// With no host, the update is skipped and the task completes at once.
			if (!HasHost(out var host)) {
				return;
			}

			var updateTaskCompletion = new TaskCompletionSource<bool>();

			host.RunOnUiThread(() => {
				// Only the title and message change; the cancel button built at show time stays as
				// it was.
				_presented.Alert.SetTitle(options.Title);
				_presented.MessageView.Text = options.Message;
				_presented.Options = options;

				updateTaskCompletion.TrySetResult(true);
			});

			await updateTaskCompletion.Task;
		}

		public async Task DismissAsync(LoadingOptions options)
		{
			if (!IsPresented(options, nameof(DismissAsync))) {
				return;
			}

			// With no host, nothing is dismissed and _presented stays set, so a later ShowAsync
			// returns true without showing anything.
			if (!HasHost(out var host)) {
				return;
			}

			var dismissTaskCompletion = new TaskCompletionSource<bool>();

			host.RunOnUiThread(() => {
				_presented?.Alert?.Dismiss();
				_presented?.Alert?.Dispose();
				_presented = null;
				dismissTaskCompletion.TrySetResult(true);
			});

			await dismissTaskCompletion.Task;
		}

		#endregion

		#region private methods

		/// <summary>
		/// Returns true whenever any dialog is tracked, whatever options are passed in.
		/// </summary>
		private bool IsPresented(LoadingOptions options, string action)
		{
			if (_presented == null) {
				return false;
			}

			_presented.Options.Equals(options);
			return true;
		}

		/// <summary>
		/// Returns the unshown builder together with the message view, which UpdateAsync later
		/// edits in place.
		/// </summary>
		private (AlertDialog.Builder dialog, TextView messageView) CreateAlert(LoadingOptions options)
		{
			var dialog = new AlertDialog.Builder(Context);

			var dialogLayout = new LinearLayout(Context) {
				Orientation = Orientation.Vertical
			};

			// Padding values are in pixels, so the spacing varies with screen density.
			dialogLayout.SetPadding(30, 30, 30, 30);

			var progressLayout = new LinearLayout(Context) {
				Orientation = Orientation.Horizontal
			};

			progressLayout.SetPadding(30, 30, 30, 30);

			var progressBar = new ProgressBar(Context) {
				Indeterminate = false
			};

			var messageView = new TextView(Context) {
				Text = options.Message,
				Gravity = GravityFlags.CenterVertical
			};

			messageView.SetPadding(30, 10, 30, 10);

			progressLayout.AddView(progressBar);
			progressLayout.AddView(messageView);

			dialogLayout.AddView(progressLayout);

			// The button appears only when both the cancel text and the action are set.
			if (options.HasButton)
				CreateCancelButton(options, dialog);

			dialog.SetView(dialogLayout);
			dialog.SetTitle(options.Title);
			// Back presses and touches outside the dialog do not close it.
			dialog.SetCancelable(false);

			return (dialog, messageView);
		}

		private void CreateCancelButton(LoadingOptions options, AlertDialog.Builder alert)
		{
			// Disables the sender when it is a Button, then runs the cancel action; closing the
			// dialog is left to the caller.
			EventHandler<DialogClickEventArgs> clickHandler = (sender, e) => {
				if(sender is Button button)
					button.Enabled = false;
				options.CancelAction?.Invoke();
			};

			alert.SetPositiveButton(options.CancelText, clickHandler);
		}

		#endregion

		private class PresentedDialog
		{
			public LoadingOptions Options { get; set; }

			public AlertDialog Alert { get; set; }

			public TextView MessageView { get; set; }
		}
	}
}
