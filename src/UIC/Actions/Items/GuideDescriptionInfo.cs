/*
 * Toggles the shared guide setting for event descriptions and asks the window to redraw the
 * description, but only while the right side shows a guide panel.
 */
using UIC.AppWindows;
using UIC.RightSide;
using UIC.OptionsElements;
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Shows or hides the event description in the guide.
    /// </summary>
    public class GuideDescriptionInfo : BaseAction
    {
        public GuideDescriptionInfo()
        {
            bGoodForNotPlayback = true;
        }

        public override string GetCaption() { return g.GetString("GridDescription"); }
        public override EAction GetID() { return EAction.GuideDescriptionInfo; }
        public override EActionType GetActionType() { return EActionType.Navigation; }
        public override string GetECommandString() { return "GuideDescription"; }

        public override void Execute(ExecuteParam prm)
        {
            AppWindow wnd = ActionsWindow;
            // Outside a guide panel the setting is left untouched and the error sound plays
            // instead.
            if (!RightSideMode.IsEpgPanel(wnd.IUIMainApi_VideoPanel_GetMode()))
            {
                UiSounds.PlayError();
                return;
            }
            // The flag lives in EpgGridSettings, so the new value is shared by later guide views;
            // the simple command then applies it to the open one.
            EpgGridSettings.ShowDescription = !EpgGridSettings.ShowDescription;
            wnd.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.Epg_UpdateDescription);
        }
    }
}
