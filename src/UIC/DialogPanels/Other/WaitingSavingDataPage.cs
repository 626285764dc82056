/*
 * Shows a waiting page captioned with a "can take time" message, with the Cancel button hidden and
 * no OK button offered.
 */
namespace UIC.DialogPanels.Other
{
    [UIC.AppWindows.MetaDlgPanelForAttribute(typeof(UIC.DialogPanels.Other.DlgPanelsMetaParams.CancelableSingleUseDlgPanel))]
    internal class WaitingSavingDataPage : BaseDlgPanel
    {
        public WaitingSavingDataPage(BaseDlgPanel.ContextParams cp) : base(cp)
        {
            // Hidden at construction.
            this.Creator.ButtonsControl.SetButtonVisible(UIC.AppWindows.ELeftSideDialogButton.Cancel, false);
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return BaseDlgPanel.NO_OK_BUTTON;
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("This process can take time");
        }
    }
}
