/*
 * xUnit tests of the loading dialog, driven through the stubbed Android host. xUnit creates a new
 * class instance for every test, so each test gets a fresh Application with its own
 * LoadingDialogWorker registered before any activity reports. Each test creates activities through
 * CreatedActivity, calls ShowAsync, UpdateTextAsync or DismissAsync, and then checks the
 * AlertDialog recorded on the activity: IsShowing, Title, the message TextView and the positive
 * button.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using LANLAVIO.MobileDialog;
using LANLAVIO.MobileDialog.Internal;
using Xunit;

// The stand-in's Application.Context is process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoadingDialogTests
{
	private readonly Application _application = new Application();
	private readonly ILoadingDialog _loading;

	// The worker registers before any activity reports, as in an app that calls Init at start.
	public LoadingDialogTests()
	{
		// Every test uses this dialog except the two that build their own, one through Dialog.Init
		// and one through a worker without an application.
		_loading = new MobileDialogImplementation(new LoadingDialogWorker(_application)).Loading;
	}

	private Activity CreatedActivity()
	{
		var activity = new Activity(_application);
		activity.OnCreate(null);
		return activity;
	}

	/// <summary>
	/// This uses the same cast chain as the example, so an invalid cast or an out-of-range index
	/// here means the dialog's layout changed.
	/// </summary>
	private static string Message(AlertDialog dialog) =>
		((TextView)((LinearLayout)((LinearLayout)dialog.ContentView).GetChildAt(0)).GetChildAt(1)).Text;

	[Fact]
	public async Task InitAndShow()
	{
		Dialog.Init(_application);
		// A later Application becomes the process's one, so only Init's worker sees the activity.
		new Application();
		var activity = CreatedActivity();

		await Dialog.Current.Loading.ShowAsync("Title", "Message");

		Assert.True(activity.Dialog.IsShowing);
		Assert.Equal("Title", activity.Dialog.Title);
		Assert.Equal("Message", Message(activity.Dialog));
		Assert.True(Dialog.IsSupported);
		Assert.True(Dialog.Current.Loading.IsVisible);
	}

	[Fact]
	public async Task UpdateChangesMessageAndKeepsTitleUnlessGiven()
	{
		var activity = CreatedActivity();
		await _loading.ShowAsync("Title", "Message");

		await _loading.UpdateTextAsync("Second");
		Assert.Equal("Title", activity.Dialog.Title);
		Assert.Equal("Second", Message(activity.Dialog));

		await _loading.UpdateTextAsync("Third", "New title");
		Assert.Equal("New title", activity.Dialog.Title);
		Assert.Equal("Third", Message(activity.Dialog));
	}

	[Fact]
	public async Task CancelButtonRunsActionOnce()
	{
		var activity = CreatedActivity();
		var runs = 0;
		await _loading.ShowAsync("Title", "Message", "Cancel", () => runs++);

		var button = activity.Dialog.PositiveButton;
		Assert.Equal("Cancel", button.Text);
		button.PerformClick();
		// The second tap must not run the action again, either because the button is disabled or
		// because the handler ignores repeat taps.
		button.PerformClick();
		Assert.Equal(1, runs);
	}

	[Fact]
	public async Task DismissClosesAndALaterShowOpensANewDialog()
	{
		var activity = CreatedActivity();
		await _loading.ShowAsync("Title", "Message");
		var first = activity.Dialog;

		await _loading.DismissAsync();
		Assert.False(first.IsShowing);
		Assert.False(_loading.IsVisible);

		await _loading.ShowAsync("Again", "Message");
		// Builder.Show records each new dialog on the activity, so a different instance proves a
		// fresh dialog was built after dismissal.
		Assert.NotSame(first, activity.Dialog);
		Assert.True(activity.Dialog.IsShowing);
	}

	[Fact]
	public async Task OnlyOneOfCancelTextAndActionIsRejected()
	{
		var activity = CreatedActivity();

		await Assert.ThrowsAsync<ArgumentException>(() => _loading.ShowAsync("Title", "Message", "Cancel"));
		await Assert.ThrowsAsync<ArgumentException>(() => _loading.ShowAsync("Title", "Message", cancelAction: () => { }));
		// Builder.Show is what sets activity.Dialog, so null means the arguments were rejected
		// before any dialog was built.
		Assert.Null(activity.Dialog);
		Assert.False(_loading.IsVisible);
	}

	[Fact]
	public async Task ShowWhileVisibleUpdatesTheSameDialog()
	{
		var activity = CreatedActivity();
		await _loading.ShowAsync("Title", "Message");
		var first = activity.Dialog;

		await _loading.ShowAsync("Other", "Other message", "Cancel", () => { });

		Assert.Same(first, activity.Dialog);
		Assert.Equal("Other", first.Title);
		Assert.Equal("Other message", Message(first));
		// A show while the dialog is visible changes the title and message but adds no cancel
		// button to the dialog already showing.
		Assert.Null(first.PositiveButton);
	}

	[Fact]
	public async Task UpdateAndDismissWithNothingShownDoNothing()
	{
		var activity = CreatedActivity();

		await _loading.UpdateTextAsync("Message");
		await _loading.DismissAsync();

		Assert.Null(activity.Dialog);
		Assert.False(_loading.IsVisible);
	}

	[Fact]
	public async Task ShowWithNoActivityIsNotVisibleAndALaterShowOpensTheDialog()
	{
		// No activity has reported yet, so this call completes without a dialog and IsVisible
		// stays false.
		await _loading.ShowAsync("Title", "Message");
		Assert.False(_loading.IsVisible);
		var activity = CreatedActivity();
		await _loading.ShowAsync("Title", "Message");

		Assert.True(activity.Dialog.IsShowing);
	}

	[Fact]
	public async Task DialogGoesToTheActivityThatReportedLast()
	{
		var first = CreatedActivity();
		var second = CreatedActivity();

		// Report order is created first, created second, resumed second, paused first, so the
		// pause of first is the last report and first gets the dialog.
		second.OnResume();
		first.OnPause();
		await _loading.ShowAsync("Title", "Message");

		Assert.NotNull(first.Dialog);
		Assert.Null(second.Dialog);
	}

	[Fact]
	public async Task WorkerWithoutApplicationUsesTheProcessApplication()
	{
		// The constructor created _application last, so the parameterless worker picks it up
		// through Application.Context and sees this activity.
		var loading = new MobileDialogImplementation(new LoadingDialogWorker()).Loading;
		var activity = CreatedActivity();

		await loading.ShowAsync("Title", "Message");

		Assert.True(activity.Dialog.IsShowing);
	}
}
