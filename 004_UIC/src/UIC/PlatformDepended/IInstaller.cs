/*
 * Installer hooks that do nothing by default; GetFileNameForDownload returns null unless a
 * platform overrides it.
 */
namespace UIC.PlatformDepended
{
	public class IInstaller
	{
		public virtual void InstallApk (string fname)
		{
		}

		public virtual string GetFileNameForDownload (string basename)
		{
			return null;
		}

		public virtual void DeleteDownloadedFilesOnAppStart ()
		{
		}
	}
}
