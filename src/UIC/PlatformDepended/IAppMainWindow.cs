/*
 * Base for the main-window service: a static caption builder plus virtual hooks. The defaults do
 * nothing or report a window that is fullscreen, not topmost, not resizable and of size 0 x 0.
 */
using BaseTypes;

namespace UIC.PlatformDepended
{
    public class IAppMainWindow
    {
        /// <summary>
        /// The caption is the app name alone when there is neither a channel nor a file name.
        /// Otherwise the file name goes in brackets, or the channel's m_Caption when fname is
        /// empty; a channel captioned News gives the app name followed by "  [ News ]". A non-empty
        /// fname wins over the channel, and the channel must be a Channel0 for the cast.
        /// </summary>
        public static string GenAppCaption(Channel? ch, string fname)
        {
            if (ch == null && string.IsNullOrEmpty(fname))
                return CPC.Customization.Manager.OriginalAppName;

            if (string.IsNullOrEmpty(fname) && ch != null)
                fname = ((Channel0)ch).m_Caption;

            return CPC.Customization.Manager.OriginalAppName + "  [ " + fname + " ]";
        }

        public virtual void IAppMainWindow_SetAppCaption(Channel? ch, string fname)
        {
        }
        public virtual EAppMainWindowFullScreenMode IAppMainWindow_GetFullscreenMode()
        {
            return EAppMainWindowFullScreenMode.Fullscreen;
        }
        /// <summary>
        /// 2.89 раньше было только для ПК
        /// </summary>
        /// <param name="state"></param>
        public virtual void IAppMainWindow_SetFullscreenMode(EAppMainWindowFullScreenMode state)
        {
        }
        public virtual void IAppMainWindow_DoMinimization()
        {
        }

        public virtual bool IAppMainWindow_DragMove_Action(Actions.EMyTouchAction action, object? mauiView)
        {
            return false;
        }

        public virtual void IAppMainWindow_SetTopmost(bool en)
        {
        }
        public virtual bool IAppMainWindow_GetTopmost()
        {
            return false;
        }
        public virtual void IAppMainWindow_SetAppWindowSize(int videoWidth, int widthHeight)
        { }

        public virtual UICSizeInt IAppMainWindow_GetAppWindowSize()
        {
            return new UICSizeInt(0, 0);
        }
        /// <summary>
        /// Сделать окно активным, так окно будет поверх любых программ
        /// </summary>
        public virtual void IAppMainWindow_ActiveWindow()
        { }

        /// <summary>
        /// Можно ли переназначить размер окна. Да в пк, нет в mobile
        /// </summary>
        /// <returns></returns>
        public virtual bool IAppMainWindow_IsAppWindowSizeSupported()
        {
            return false;
        }

        public virtual void IAppMainWindow_TvParentXamarinFormsView(object? viewOrNull)
        {
        }

        public virtual void IAppMainWindow_ForegroundMainWindow()
        {

        }

    }

}
