/*
 * Static entry point that lazily builds one IPermissions and hands it out; the factory here
 * returns null, so IsSupported reports false and Current throws NotImplementedException.
 */
using System;
using System.Threading;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
	/// <summary>
	/// Cross platform Permissions implemenations
	/// </summary>
	public static class CrossPermissions
	{
		/// <summary>
		/// PublicationOnly lets racing threads each run the factory and keeps the first result; an
		/// exception from the factory is not cached, so the next access retries.
		/// </summary>
		private static Lazy<IPermissions> implementation = new Lazy<IPermissions>(CreatePermissions, LazyThreadSafetyMode.PublicationOnly);

		/// <summary>
		/// Gets if the plugin is supported on the current platform.
		/// </summary>
		public static bool IsSupported
		{
			get { return implementation.Value != null; }
		}

		public static IPermissions Current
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

		private static IPermissions CreatePermissions()
		{
			return null;
		}

		internal static Exception NotImplementedInReferenceAssembly()
		{
			return new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
		}
	}
}
