// Stand-in for Android (Mono.Android): only the members that LANLAVIO.MobileDialog calls, plus what a
// host (the example, the tests) needs to drive an activity and read the dialog shown on it.
// The UI thread is the calling thread and nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		public void Dispose()
		{
		}
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		// The library uses no resources, so there is nothing to update.
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
	}
}

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
	}

	public class DialogClickEventArgs : EventArgs
	{
	}
}

namespace Android.App
{
	public class Application : Context
	{
		private readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

		/// <summary>
		/// The process's Application: the one created last.
		/// </summary>
		public Application()
		{
			Context = this;
		}

		public static Context Context { get; private set; }

		public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Add(callback);

		internal void Report(Action<IActivityLifecycleCallbacks> step) => _callbacks.ForEach(step);

		public interface IActivityLifecycleCallbacks
		{
			void OnActivityCreated(Activity activity, Bundle savedInstanceState);
			void OnActivityDestroyed(Activity activity);
			void OnActivityPaused(Activity activity);
			void OnActivityResumed(Activity activity);
			void OnActivitySaveInstanceState(Activity activity, Bundle outState);
			void OnActivityStarted(Activity activity);
			void OnActivityStopped(Activity activity);
		}
	}

	public class Activity : Context
	{
		private readonly Application _application;

		public Activity(Application application)
		{
			_application = application;
		}

		/// <summary>
		/// The dialog last shown on this activity.
		/// </summary>
		public AlertDialog Dialog { get; internal set; }

		// The host moves the activity through its lifecycle; each step is reported to the application.
		public void OnCreate(Bundle savedInstanceState) => _application.Report(c => c.OnActivityCreated(this, savedInstanceState));

		public void OnResume() => _application.Report(c => c.OnActivityResumed(this));

		public void OnPause() => _application.Report(c => c.OnActivityPaused(this));

		public void RunOnUiThread(Action action) => action();
	}

	public class AlertDialog : Java.Lang.Object
	{
		public bool IsShowing { get; private set; }

		public string Title { get; private set; }

		public View ContentView { get; private set; }

		public Button PositiveButton { get; private set; }

		public void SetTitle(string title) => Title = title;

		public void Dismiss() => IsShowing = false;

		public class Builder
		{
			private readonly Context _context;
			private readonly AlertDialog _dialog = new AlertDialog();

			public Builder(Context context)
			{
				_context = context;
			}

			public Builder SetTitle(string title)
			{
				_dialog.Title = title;
				return this;
			}

			public Builder SetView(View view)
			{
				_dialog.ContentView = view;
				return this;
			}

			public Builder SetCancelable(bool cancelable) => this;

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				var button = new Button(_context) { Text = text };
				button.Tapped = () => handler(button, new DialogClickEventArgs());
				_dialog.PositiveButton = button;
				return this;
			}

			public AlertDialog Show()
			{
				_dialog.IsShowing = true;
				if (_context is Activity activity) {
					activity.Dialog = _dialog;
				}
				return _dialog;
			}
		}
	}
}

namespace Android.Views
{
	[Flags]
	public enum GravityFlags
	{
		CenterVertical = 16
	}

	public class View : Java.Lang.Object
	{
		public View(Context context)
		{
		}

		public bool Enabled { get; set; } = true;

		public void SetPadding(int left, int top, int right, int bottom)
		{
		}
	}
}

namespace Android.Widget
{
	public enum Orientation
	{
		Horizontal,
		Vertical
	}

	public class LinearLayout : View
	{
		private readonly List<View> _children = new List<View>();

		public LinearLayout(Context context) : base(context)
		{
		}

		public Orientation Orientation { get; set; }

		public void AddView(View child) => _children.Add(child);

		public View GetChildAt(int index) => _children[index];
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context)
		{
		}

		public bool Indeterminate { get; set; }
	}

	public class TextView : View
	{
		public TextView(Context context) : base(context)
		{
		}

		public string Text { get; set; }

		public GravityFlags Gravity { get; set; }
	}

	public class Button : TextView
	{
		internal Action Tapped;

		public Button(Context context) : base(context)
		{
		}

		/// <summary>
		/// A tap: runs the click handler while the button is enabled.
		/// </summary>
		public void PerformClick()
		{
			if (Enabled) {
				Tapped();
			}
		}
	}
}
