/*
 * Base for the platform main window. Every virtual method is a no-op or returns a fixed default
 * until a platform overrides it: Fullscreen mode, size 0 x 0, not topmost, no drag handling, and
 * size setting unsupported. GenAppCaption is the one method with real logic.
 */
namespace UIC.PlatformDepended
{
	public class IAppMainWindow
	{
		public virtual void IAppMainWindow_SetAppCaption (BaseTypes.Channel ch, string fname)
		{
		}

		/// <summary>
		/// A non-empty fname wins over the channel, and the channel caption is used only when fname
		/// is empty. With fname "news.ts", the result is the app name followed by "  [ news.ts ]";
		/// with neither, it is just the app name.
		/// </summary>
		public static string GenAppCaption (BaseTypes.Channel ch, string fname)
		{
			if (ch == null  && string.IsNullOrEmpty (fname)) {
				return CPC.Customization.Manager.OrigenalAppName;
			}

			if (string.IsNullOrEmpty (fname) && ch != null) {
				fname = ch.m_Caption;
			}

			return CPC.Customization.Manager.OrigenalAppName + "  [ " + fname + " ]";
		}

		public virtual EAppMainWindowFullScreenMode IAppMainWindow_GetFullscreenMode ()
		{
			return EAppMainWindowFullScreenMode.Fullscreen;
		}

		public virtual void IAppMainWindow_SetFullscreenMode (EAppMainWindowFullScreenMode state)
		{
		}

		public virtual void IAppMainWindow_DoMinimization ()
		{
		}

		public virtual bool IAppMainWindow_DragMove_Action (UIC.Actions.EMyTouchAction action, object mauiView)
		{
			return false;
		}

		public virtual void IAppMainWindow_SetTopmost (bool en)
		{
		}

		public virtual bool IAppMainWindow_GetTopmost ()
		{
			return false;
		}

		public virtual void IAppMainWindow_SetAppWindowSize (int videoWidth, int widthHeight)
		{
		}

		public virtual UICSizeInt IAppMainWindow_GetAppWindowSize ()
		{
			return new UICSizeInt (0,0);
		}

		public virtual void IAppMainWindow_ActiveWindow ()
		{
		}

		public virtual bool IAppMainWindow_IsAppWindowSizeSupported ()
		{
			return false;
		}

		public virtual void IAppMainWindow_TvParentXamarinFormsView (object viewOrNull)
		{
		}

		public virtual void IAppMainWindow_ForegroundMainWindow ()
		{
		}
	}
}
