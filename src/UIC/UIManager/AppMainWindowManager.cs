/*
 * Tracks full-screen and app-header requests for the main window and sets its title, forwarding
 * both to a platform implementation when one is attached. The reported header visibility is always
 * false, so OnFullscreen and SetNeedAppHeader only ask the implementation to apply false and raise
 * OnVisibleAppHeaderChanged when it returns true. One shared instance lives in _m.
 */
using CPC.Customization;
using BaseTypes;
using ComponentActions;

namespace UIC.UIManager
{
	public class AppMainWindowManager
	{
		public delegate void SimpleBoolEventHandler(bool headerVisible);
		public SimpleBoolEventHandler OnVisibleAppHeaderChanged;
		bool _bNeedAppHeader;
		bool _bFullscreen;

		public bool bVisibleAppHeader
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Implemented by the window layer; a true result from UpdateAppHeaderState is what raises
		/// OnVisibleAppHeaderChanged.
		/// </summary>
		public interface IAppMainWindowFormsImp
		{
			bool IAppMainWindowFormsImp_UpdateAppHeaderState( bool v );
			void IAppMainWindowFormsImp_SetTitle( string s );
		}
		/// <summary>
		/// Null until set; while null, flag changes are still recorded but nothing is forwarded and
		/// no event is raised.
		/// </summary>
		public IAppMainWindowFormsImp _IAppMainWindowFormsImp;

		public void OnFullscreen(bool en)
		{
			// Only an actual change of the flag does anything; repeated calls with the same value
			// are ignored.
			if(_bFullscreen != en)
			{
				_bFullscreen = en;
				if( _IAppMainWindowFormsImp != null )
				{
					if( _IAppMainWindowFormsImp.IAppMainWindowFormsImp_UpdateAppHeaderState( bVisibleAppHeader))
					{
						if( OnVisibleAppHeaderChanged != null )
							OnVisibleAppHeaderChanged( bVisibleAppHeader );
					}
				}
			}
		}

		public void SetNeedAppHeader(bool en)
		{
			if(_bNeedAppHeader != en)
			{
				_bNeedAppHeader = en;
				if( _IAppMainWindowFormsImp != null )
				{
					if( _IAppMainWindowFormsImp.IAppMainWindowFormsImp_UpdateAppHeaderState( bVisibleAppHeader ) )
					{
						if( OnVisibleAppHeaderChanged != null )
							OnVisibleAppHeaderChanged( bVisibleAppHeader );
					}
				}
			}
		}

		public string _LastAppCaption = "";
		public string SetAppCaption( Channel ch, string fname )
		{
			// An empty file name falls back to the channel caption; e.g. caption "News" gives the
			// app name followed by "  [ News ]", and with neither the title is the bare app name.
			if( string.IsNullOrEmpty( fname ) )
			{
				if( ch != null ) fname = ch.m_Caption;
			}
			var a = Manager.OrigenalAppName;
			a = !string.IsNullOrEmpty( fname ) ? a + "  [ " + fname + " ]" : a;
			// Stored even when no implementation is attached.
			_LastAppCaption = a;
			if( _IAppMainWindowFormsImp != null )
				_IAppMainWindowFormsImp.IAppMainWindowFormsImp_SetTitle( a );
			return a;
		}

		/// <summary>
		/// Shared instance created when the type is initialised.
		/// </summary>
		public static AppMainWindowManager _m = new AppMainWindowManager();
    }
}
