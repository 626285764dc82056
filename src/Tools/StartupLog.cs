using NoPCL;

namespace Tools
{
	/// <summary>
	/// Log of the program start; lines written before LogsManager.Init made it are dropped.
	/// </summary>
	public class StartupLog : Log
	{
		public static StartupLog _mWR;

		/// <summary>
		/// The start log, null until it is made.
		/// </summary>
		public static StartupLog _m2
		{
			get { return _mWR; }
		}

		public StartupLog(PclFolder folder, string name, bool enabled)
			: base(folder, name, enabled)
		{
		}

		public static void stWriteLine(string s)
		{
			StartupLog l = _mWR;
			if (l != null)
				l.WriteLine(s);
		}
	}
}
