/*
 * Marks the recording edit dialog panel as needing a wide dialog.
 */
namespace UIC.DialogPanels.OtherDlgPanels.DlgPanelsMetaParams
{
    public class RecordingEditDlgPanelMetaDlgPanel : UIC.DialogPanels.DlgPanelsMetaParams.BaseMetaDlgPanel
    {
        public override bool IsNeedWideDialog()
        {
            return true;
        }
    }
}
