/*
 * Tracks the app's current Android activity so that subclasses can find a host for their dialogs.
 * The constructor registers a callbacks object with the given application, or with the global
 * application context when none is given. The callbacks store the latest activity that was
 * created, resumed or paused in a weak reference, and every other lifecycle callback leaves it
 * unchanged. Subclasses read it through HasHost and Context.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;

namespace LANLAVIO.MobileDialog.Internal
{
	internal class DialogBase
	{
		private const string DEBUG_PREFIX = "DialogBase[android]::";
		// must retain reference to the callbacks object
		private LifecycleCallbacks _lifecycle;

		internal DialogBase(Application application = null)
		{
			application = application ?? Application.Context as Application;
			if (application == null) {
				throw new InvalidOperationException("Application Context cannot be null");
			}

			// must retain reference to the callbacks object
			_lifecycle = new LifecycleCallbacks();

			application.RegisterActivityLifecycleCallbacks(_lifecycle);
		}

		/// <summary>
		/// Falls back to the application context when no activity is tracked or the tracked one has
		/// been collected.
		/// </summary>
		protected Context Context => _lifecycle.Context;

		protected bool HasHost(out Activity host)
		{
			host = _lifecycle.Activity;

			return host != null;
		}

		// to get out the lifecycle states
		private class LifecycleCallbacks : Java.Lang.Object, Application.IActivityLifecycleCallbacks
		{
			public Context Context => Activity as Context ?? Application.Context;

			public Activity Activity
			{
				get {
					return currentActivity.TryGetTarget(out var host)
						? host
						: null;
				}
				set {
					currentActivity.SetTarget(value);
				}
			}

			public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => Activity = activity;

			public void OnActivityPaused(Activity activity) => Activity = activity;

			public void OnActivityResumed(Activity activity) => Activity = activity;

			public void OnActivityDestroyed(Activity activity) { }
			public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }
			public void OnActivityStarted(Activity activity) { }
			public void OnActivityStopped(Activity activity) { }

			private WeakReference<Activity> currentActivity = new WeakReference<Activity>(null);
		}
	}
}
