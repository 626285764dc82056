/*
 * Indicator whose button runs the open-file menu shortcut action; whether it is shown depends on
 * the running platform.
 */
using UIC.Actions;
using CPC;
using CPC.Customization;
using UIC.PlatformDepended;

namespace UIC.OSD.ChannelInfo.Indicators {

    class IndicatorOpenFiles : IndicatorBase {
        public IndicatorOpenFiles(object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

        public override string GetResourceID() {
            return "list_folder";
        }

        public override string GetToolTip() {
            return Loc.g.GetString("Open file");
        }

        /// <summary>
        /// On Android it shows only when the main window's fullscreen mode is anything but Normal.
        /// On iOS it always shows. On UWP it shows only when the customization hides TV mode in
        /// favour of radio only. Any other platform falls through to false and keeps it hidden.
        /// </summary>
        protected override bool IsItRequiredToShow(UpdateVisibleParams p) {
            switch (GlobalCPC.CpcPlatform) {
                case ECpcPlatform.CHANNEL_PLUS_ANDROID_ARM: return OwnerAppWindow.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode() != EAppMainWindowFullScreenMode.Normal;
                case ECpcPlatform.CHANNEL_PLUS_IOS: return true;
                case ECpcPlatform.CHANNEL_PLUS_WINDOWS_UWP: return Manager.Current.IsHide(BaseCustom.EHideFlags.HideTvModeOnlyRadio);
            }
            return false;
        }

        public override void OnClick() {
            ActionsManager._m.FindMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.OpenFile).Execute();
        }
    }
}
