/*
 * Shows a waiting page while the channel list updates. A customization flag decides whether the
 * user may leave it. When the flag is set, OK keeps the panel open, menu presses are reported as
 * handled, and there is no cancel caption and no buttons. When it is clear, a Skip button appears
 * and base handling applies. No OK button is offered in either case.
 */
namespace UIC.DialogPanels.Other
{
    [UIC.AppWindows.MetaDlgPanelForAttribute(typeof(UIC.DialogPanels.Other.DlgPanelsMetaParams.CancelableSingleUseDlgPanel))]
    internal class WaitingOfChannelListUpdateDlgPanel : BaseDlgPanel
    {
        public WaitingOfChannelListUpdateDlgPanel(BaseDlgPanel.ContextParams cp) : base(cp)
        {
        }

        public override BaseDlgPanel.EResult DoSelfOK(bool isHardwareKey)
        {
            if (CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.NoExitFromWaitingOfChannelListUpdatePage))
            {
                return BaseDlgPanel.EResult.NoClose;
            }
            return base.DoSelfOK(isHardwareKey);
        }

        public override bool OnMenuButton(UIC.LeftSide.MenuEventParams menuEventParams, ref UIC.LeftSide.MenuListResult result)
        {
            // Returning true reports the press as handled, so base processing is skipped.
            if (CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.NoExitFromWaitingOfChannelListUpdatePage))
            {
                return true;
            }
            return base.OnMenuButton(menuEventParams, ref result);
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return BaseDlgPanel.NO_OK_BUTTON;
        }

        public override string GetCancelCaption()
        {
            if (!CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.NoExitFromWaitingOfChannelListUpdatePage))
            {
                return CPC.Loc.g.GetString("Button_Skip");
            }
            // Null when exit is blocked, consistent with IsNeedButtons returning false.
            return null;
        }

        public override bool IsNeedButtons()
        {
            return !CPC.Customization.Manager.Current.GetDefault_BoolValue(CPC.Customization.BaseCustom.EBool.NoExitFromWaitingOfChannelListUpdatePage);
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("This process can take time");
        }
    }
}
