/*
 * Edits the settings of one recording. Caption, controls and apply step all act on the recording
 * whose ID comes in the dialog params' Tag. The caption is the recording's file name, with the
 * record path removed where needed. The controls come from RecordingClipPropertyHelper, and OK
 * writes them back through its Set method.
 */
using BaseEngine;
using CPC.Loc;
using Layout;
using LayoutHelpers;
using UIC.LeftSide;
using UIC.UIElementModels;
namespace UIC.PopupDialogs
{
	internal class PopupRecordingEditDlg : PopupLeftSideBasePage
	{
		private RecordingClipPropertyHelper _EditPart;

		private RecordProcessID _RecordID;

		private RecordStatus _RecordStatus;

		public PopupRecordingEditDlg(DialogParams p)
			: base(p.OwnerAppWindow)
		{
			// Tag must hold a RecordProcessID, or the cast throws.
			_RecordID = (RecordProcessID)p.Tag;
			// The status is read once here, so the caption does not follow later changes to the
			// recording.
			_RecordStatus = _RecordID.GetStatus();
		}

		public override string GetCaption()
		{
			return Tools.MyFolders.RemoveRecordPathIfNeed(_RecordStatus.m_FileName);
		}

		public override void InitElements(MyBundle state, UIElementModelsViewCreator cr, IPopupLeftSideBasePageOwner owner)
		{
			base.InitElements(state, cr, owner);
			_EditPart = new RecordingClipPropertyHelper(_RecordID, this, Creator.RootGroup);
		}

		public override bool IsNeedWideDialog(UIC.AppWindows.AppWindow wnd)
		{
			return true;
		}

		public override void BeforeDestroy()
		{
			base.BeforeDestroy();
		}

		public override LeftSideBasePage.EResult DoSelfOK(bool isHardwareKey)
		{
			_EditPart.Set();
			return LeftSideBasePage.EResult.Normal;
		}
	}
}
