/*
 * Indicator that runs the same action as the open-file menu hotkey. It uses the "list_folder"
 * image and a localized tooltip, and whether it shows depends only on the platform, not on the
 * media or the channel.
 */
using System.Text;
using UIC.PopupDialogs;
using UIC.AppWindows;

using UIC.LeftSide;
using CPC.Engines;
using ElmeVex.Properties;
using UIC;
using CPC;

using System.Linq.Expressions;

using UIC.PlatformDepended;

namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorOpenFiles : IndicatorBase
    {
        public IndicatorOpenFiles(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        {
        }

        public override string GetResourceID()
        {
            return "list_folder";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("Open file");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // On cpcCputerSparkPlus it shows only when the main window is not in Normal fullscreen
            // mode, on cpcCputer it always shows, and on cpcPc it shows only when the
            // HideTvModeOnlyRadio customization flag is set; every other platform hides it.
            switch (CPC.Customization.GlobalCPC.CpcPlatform)
            {
                case CPC.Customization.ECpcPlatform.cpcCputerSparkPlus: return OwnerAppWindow.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode() != EAppMainWindowFullScreenMode.Normal;
                case CPC.Customization.ECpcPlatform.cpcCputer: return true;
                case CPC.Customization.ECpcPlatform.cpcPc: return CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.HideTvModeOnlyRadio);
            }
            return false;
        }

        public override void OnClick()
        {
            // The indicator is tied to the hotkey action table, so the OpenFile shortcut entry
            // must exist there.
            Actions.ActionsManager._m.FindMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.OpenFile).Execute();
        }

    }
}
