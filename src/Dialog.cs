using LANLAVIO.MobileDialog.Internal;
using System;
using System.Threading;
using Android.App;
using Application = Android.App.Application;

namespace LANLAVIO.MobileDialog
{
	/// <summary>
	/// Static entry point. Call Init before the first read of Current or IsSupported, because the
	/// lazy factory reads androidWorker only once.
	/// </summary>
	public static class Dialog
	{
		/// <summary>
		/// With PublicationOnly, concurrent first reads may each run the factory, but only one
		/// result is published and returned.
		/// </summary>
		static Lazy<IMobileDialog> implementation = new Lazy<IMobileDialog>(()=> CreateMobileDialog(), LazyThreadSafetyMode.PublicationOnly);

		private static LoadingDialogWorker androidWorker;
		
		/// <summary>
        /// Init the plugin with your android Application so we can manage your dialogs properly
        /// </summary>
		public static void Init(Application application)
		{
			// Reassigning after the lazy value exists has no effect on Current.
			androidWorker = new LoadingDialogWorker(application);
		}

		/// <summary>
		/// Determines if the platform implemntation is supported.
		/// NOTE: THis will always return true if it is successfully built because we have 
		///       no valid reason to exclude support. 
		/// </summary>
		/// <returns><c>true</c> if is supported; otherwise, <c>false</c>.</returns>
		public static bool IsSupported
		{
			get { return implementation.Value != null; }
		}

		/// <summary>
		/// Access the mobile dialog implementation for the rest of the plugin
		/// </summary>
		public static IMobileDialog Current
		{
			get
			{
				var ret = implementation.Value;
				if (ret == null)
				{
					throw NotImplementedInReferenceAssembly();
				}
				return ret;
			}
		}

		static IMobileDialog CreateMobileDialog()
		{
			// Without Init, the worker falls back to the global Application context.
			var loading = androidWorker ?? new LoadingDialogWorker();
			return new MobileDialogImplementation(loading);
		}

		internal static Exception NotImplementedInReferenceAssembly()
		{
			return new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
		}

	}
}
