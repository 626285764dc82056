using UIC.AppWindows;
using EPG;
using UIC.Managers;
using UIC.RightSide;

namespace UIC.LifeCycle {
	/// <summary>
	/// Process application input params.
	/// Input params:
	/// The ProgTV can have 1 param: 
	///		1. Existed file path to MPEG,M3U,XSPF or IMG(img used in MediaTVDemo) file;
	/// 
	/// </summary>
	public class AppParamsProcessor
	{
		public static AppParamsProcessor _m = new AppParamsProcessor();
		public string ForceDataFolder = null;

		string _UrlOrFileName;

		public void SetParams( string[] args )
		{
			// With a single argument it is the file or URL to play.
			_UrlOrFileName = (( args == null || args.Length == 0 ) ? null : args[ 0 ]);

			// For two or more arguments the first may be a data-folder switch such as "/data path"
			// or "-data path"; the file then comes third.
			if( args != null && args.Length >= 2 )
			{
				string cmd = args[ 0 ].ToLower();
				if( cmd == "/data" || cmd == "-data" )
				{
					ForceDataFolder = args[ 1 ];
				}

				// Applies even when the first argument is not a data switch, so a plain
				// two-argument call plays nothing.
				_UrlOrFileName = (( args == null || args.Length <= 2 ) ? null : args[ 2 ]);
			}
		}
		
		public bool IsParamsPresent()
		{
			return !string.IsNullOrEmpty( _UrlOrFileName );
		}

		public bool TryPlay( AppWindow w, ref EStartupWay startupWay )
		{
			return OpenFilesManager.TryPlay( w, _UrlOrFileName, ref startupWay );
		}
	}
}
