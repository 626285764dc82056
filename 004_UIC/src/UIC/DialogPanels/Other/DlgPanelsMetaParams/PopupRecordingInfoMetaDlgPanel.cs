/*
 * Marks the recording-info popup as one that requests a wide dialog.
 */
namespace UIC.DialogPanels.Other.DlgPanelsMetaParams
{
    internal class PopupRecordingInfoMetaDlgPanel : UIC.DialogPanels.DlgPanelsMetaParams.BaseMetaDlgPanel
    {
        public override bool IsNeedWideDialog()
        {
            return true;
        }
    }
}
