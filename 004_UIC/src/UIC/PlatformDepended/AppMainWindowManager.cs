/*
 * The singleton _m tracks two window flags and tells the forms implementation when the header
 * state may change. Each setter acts only when its value actually changes. If an implementation is
 * attached and its update call returns true, OnVisibleAppHeaderChanged fires with
 * bVisibleAppHeader. Without an attached implementation, the flag is still stored but no event
 * fires.
 */
namespace UIC.PlatformDepended
{
	public class AppMainWindowManager
	{
		public static AppMainWindowManager _m = new AppMainWindowManager ();

		bool _bNeedAppHeader = false;
		bool _bFullscreen = false;

		public interface IAppMainWindowFormsImp
		{
			bool IAppMainWindowFormsImp_UpdateAppHeaderState (bool v);

			void IAppMainWindowFormsImp_SetTitle (string s); 
		}

		public IAppMainWindowFormsImp _IAppMainWindowFormsImp;
		public delegate void SimpleBoolEventHandler (bool headerVisible);
		public SimpleBoolEventHandler OnVisibleAppHeaderChanged;

		public bool bVisibleAppHeader {
			// Always false here, whatever the two flags hold, so the update call and the event
			// always receive false.
			get {
                return false;
            }
        }

        public void OnFullscreen (bool en)
		{
			if (_bFullscreen != en) {
				_bFullscreen = en;
				if (_IAppMainWindowFormsImp != null && _IAppMainWindowFormsImp.IAppMainWindowFormsImp_UpdateAppHeaderState (bVisibleAppHeader)) {
					if (OnVisibleAppHeaderChanged != null) {
						OnVisibleAppHeaderChanged (bVisibleAppHeader);
					}
				}
			}
		}

		public void SetNeedAppHeader (bool en)
		{

			if (_bNeedAppHeader != en) {
				_bNeedAppHeader = en;
				if (_IAppMainWindowFormsImp != null && _IAppMainWindowFormsImp.IAppMainWindowFormsImp_UpdateAppHeaderState (bVisibleAppHeader)) {
					if (OnVisibleAppHeaderChanged != null) {
						OnVisibleAppHeaderChanged (bVisibleAppHeader);
					}
				}
			}
		}
	}
}
