// Plays the Android host on the stand-in in stubs/ and runs each job of the library, printing the screen.
using System;
using Android.App;
using Android.Widget;
using LANLAVIO.MobileDialog;

// Drives the stubbed Android host through one session and prints the activity's dialog and
// IsVisible after every step. It creates an application, calls Dialog.Init, creates and resumes
// one activity, then shows, updates and dismisses the loading dialog and ends with a show that is
// rejected. Init must come before OnCreate and OnResume because the stub's Application reports a
// lifecycle step only to callbacks already registered.
var application = new Application();
Dialog.Init(application);
var activity = new Activity(application);
activity.OnCreate(null);
activity.OnResume();
var loading = Dialog.Current.Loading;
Console.WriteLine($"IsSupported: {Dialog.IsSupported}");

void Print(string step)
{
	var dialog = activity.Dialog;
	// The casts follow the layout the library builds: the message is the second child of the first
	// inner layout of the content view.
	var screen = dialog == null || !dialog.IsShowing
		? "nothing showing"
		: $"title '{dialog.Title}', message '{((TextView)((LinearLayout)((LinearLayout)dialog.ContentView).GetChildAt(0)).GetChildAt(1)).Text}', "
			+ (dialog.PositiveButton == null ? "no button" : $"button '{dialog.PositiveButton.Text}' enabled {dialog.PositiveButton.Enabled}");
	Console.WriteLine($"{step}: {screen}; IsVisible {loading.IsVisible}");
}

Print("init");
await loading.ShowAsync("Syncing", "Connecting...", "Cancel", () => Console.WriteLine("cancel action ran"));
Print("show");
await loading.UpdateTextAsync("Downloading 1 of 3");
Print("update message");
await loading.UpdateTextAsync("Downloading 2 of 3", "Downloading");
Print("update message and title");
await loading.ShowAsync("Saving", "Writing files");
Print("show while visible");
// A show while the dialog is visible reuses it, so this is still the Cancel button from the first
// ShowAsync, and the second tap checks that the action runs only once.
activity.Dialog.PositiveButton.PerformClick();
activity.Dialog.PositiveButton.PerformClick();
Print("two taps on cancel");
await loading.DismissAsync();
Print("dismiss");
await loading.ShowAsync("Please wait", "Loading");
Print("show without cancel");
await loading.DismissAsync();
Print("dismiss");
try {
	await loading.ShowAsync("Please wait", "Loading", "Cancel");
} catch (ArgumentException e) {
	Console.WriteLine($"cancel text without action: {e.Message}");
}
