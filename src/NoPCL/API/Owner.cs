/*
 * Routes every platform call through one static INoPCL held in _Imp. Set installs it; the Imp
 * getter, used by each forwarding method, calls NoPLCImpementation.Init when nothing is set, and
 * Init installs the desktop implementation, so callers need not call Set first.
 */
namespace NoPCL.API
{
	/// <summary>
	/// Entry point to the platform services; NoPCLImp.NoPLCImpementation.Init sets the
	/// implementation, and the first use sets the default one when nobody did.
	/// </summary>
	public static class Owner
	{
		static INoPCL _Imp;

		public static void Set(INoPCL imp) { _Imp = imp; }
		public static bool IsSet { get { return _Imp != null; } }

		static INoPCL Imp
		{
			get
			{
				// Init(null) calls Set, so _Imp is filled after this line.
				if (_Imp == null)
					NoPCLImp.NoPLCImpementation.Init(null);
				return _Imp;
			}
		}

		/// <summary>
		/// With delayAfterMS at 0 the first tick comes after one interval.
		/// </summary>
		public static Timer Timer_Create(int intervalMS, SimpleEventHandler proc, int delayAfterMS = 0) { return Imp.Timer_Create(intervalMS, proc, delayAfterMS); }
		public static void Timer_Destroy(Timer timer) { Imp.Timer_Destroy(timer); }
		public static MyWebClient WebClient_Create() { return Imp.WebClient_Create(); }
		public static void WebClient_Destroy(MyWebClient client) { Imp.WebClient_Destroy(client); }
		public static string Crypt_EncodeString(string s) { return Imp.Crypt_EncodeString(s); }
		public static string Crypt_DecodeString(string s) { return Imp.Crypt_DecodeString(s); }
		public static PclFolder Folder_Empty() { return Imp.Folder_Empty(); }
		public static PclFolder Folder_FromPath(string path) { return Imp.Folder_FromPath(path); }
		public static PclFile File_GetTempFile() { return Imp.File_GetTempFile(); }
		public static PclFile File_FromUri(string fname) { return Imp.File_FromUri(fname); }
	}
}
