/*
 * AppInfo is a plain holder whose fields default to empty strings. IAppResources leaves stream
 * creation to subclasses and builds text reading, localization paths and app info on top of it.
 */
using System;
using UIC.Actions;
using BaseTypes;
using CPC.Helpers;
using CPC.Loc;
using System.IO;



namespace UIC.PlatformDepended
{
	public class AppInfo
	{
		public string Name ="";
		public string LongName = "";
		public string Version = "";
		public string PackageName = "";

		public AppInfo ()
		{
		}
	}

	public abstract class IAppResources
	{
        public const string ZipDefConfigs = "DefConfigs.zip";
		public abstract Stream CreateStreamFromTextResources (string name);

		/// <summary>
		/// Built with the platform separator, for example ProgResources/presets.txt on Unix-like
		/// systems.
		/// </summary>
		public static string TxtAudioEqPresets { get { return "ProgResources" + Path.DirectorySeparatorChar + "presets.txt"; } }
		public static string TxtСredits { get { return "ProgResources" + Path.DirectorySeparatorChar + "credits.txt"; } }


		public string ReadTextResource (string name)
		{
			try {
				// Checks for ".txt" anywhere in the name, so "notes.txt.bak" is left as is while
				// "notes" becomes "notes.txt".
				if (name.IndexOf (".txt") < 0) {
					name += ".txt";
				}

				CPC.UILog.Log ("ReadTextResource:" + name);

				using (var s = CreateStreamFromTextResources (name)) {
					// A missing resource, like any exception in this block, yields an empty string
					// rather than an error.
					if (s == null) {
						return "";
					}
					using (StreamReader streamReader = new StreamReader (s)) {
						return streamReader.ReadToEnd ();
					}
				}
			} catch {
			}
			return "";
		}

		public string ReadLocalizationTextResource (string name)
		{
			name = Tools.MyFolders.ProgResourcesLoc + Path.DirectorySeparatorChar + name;
			return ReadTextResource (name);
		}

		public virtual AppInfo GetAppInfo ()
		{
			AppInfo info = new AppInfo ();

			// GetExecutingAssembly names the assembly containing this method, not the assembly of
			// a calling platform subclass.
			var a = System.Reflection.Assembly.GetExecutingAssembly ().GetName ();
			info.PackageName = a.Name;

			info.Name = "ProgTV";
            info.LongName = info.Name;
			info.Version = UIC.Helpers.AppVersion.Get ();

			return info;
		}
	}
}
