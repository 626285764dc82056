/*
 * A BaseMetaDlgPanel for the recording-info popup whose only added behaviour is asking for a wide
 * dialog.
 */
using UIC.LeftSide;

namespace UIC.DialogPanels.Other.DlgPanelsMetaParams
{
    class PopupRecordingInfoMetaDlgPanel : UIC.DialogPanels.DlgPanelsMetaParams.BaseMetaDlgPanel
    {
        public PopupRecordingInfoMetaDlgPanel()
        {
            
        }

        public override bool IsNeedWideDialog()
        {
            return true;
        }
    }
}
