/*
 * Defines the base for pages in the left menu. Back presses go through OnBackPressed, which turns
 * an Auto button into OK or Cancel using IsCancelBackButton and passes the result to
 * OnDialogButton, so a subclass can change back behaviour by overriding just those two protected
 * hooks. If neither is overridden, Auto resolves to OK and the press is reported as unhandled.
 */
using NoPCL;
using CPC.PlatformDepended;
using CPC.Engines;

using UIC.PlatformDepended;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using UIC.Layouts;
using UIC.Actions;
using UIC.Managers;
using UIC.Managers.Home;
using UIC.AppWindows;
using UIC.Types;
using UIC.UIElementModels.TopPanel;
using UIC.MyUIElements;



using static CPC.Customization.BaseCustom;
using CPC.Localization;
using UIC.AppWindows.LeftPages;

using CPC.Customization;


namespace UIC.AppWindows
{
    /// <summary>
    /// Base for pages shown in the left menu; the defaults do nothing or return false, meaning the
    /// event is not handled.
    /// </summary>
    public abstract class UicBaseLeftPage
    {
        public abstract string GetCaption();

        public virtual void OnSaveInstanceState(global::UIC.UIElementModels.MyBundle state) { }

        public virtual void OnUpdateOfParameter(global::UIC.AppWindows.MenuPanelInitParams imps) { }


        public virtual void AfterAddView() { }
        public virtual void OnAfterShowAnimation() { }

        public virtual void OnBeforeDestroy() { }
        public virtual void OnDestroy() { }

        public virtual void ContainerOnDestroy() { }


        public virtual bool SendSimpleCommand(EUICSimpleCommands cmd)
        {
            return false;
        }

        /// <summary>
        /// Receives the button that OnBackPressed resolved; when called that way, it never receives
        /// Auto.
        /// </summary>
        protected virtual bool OnDialogButton(EMenuPanelDialogButton btn, bool isHardwareKey) { return false; }

        public virtual bool OnBackPressed(EMenuPanelDialogButton btn, bool isHardwareKey)
        {
            // Auto becomes Cancel or OK through IsCancelBackButton; any other value passed in is
            // kept as it is.
            btn =
                btn == EMenuPanelDialogButton.Auto ?
                (IsCancelBackButton() ? EMenuPanelDialogButton.Cancel : EMenuPanelDialogButton.OK)
                : btn;

            return OnDialogButton(btn, isHardwareKey);
        }

        public virtual bool OnMenuButton() { return false; }

        public virtual bool IsReservThisKey(MyKeycode key) { return false; }


        /// <summary>
        /// Returning true makes Auto back presses act as Cancel instead of OK.
        /// </summary>
        protected virtual bool IsCancelBackButton() { return false; }


        /// <summary>
        /// The default of null reports that this page has no channel-list node.
        /// </summary>
        public virtual ChList.Node GetCurrentNodeIfChannelList() { return null; }

        public virtual void UpdateNodeIfChannelList(ChList.Node node) { }
    }
}
