/*
 * Describes the recording-edit panel for the dialog system. It asks for a wide dialog and leaves
 * all else to BaseMetaDlgPanel.
 */
using UIC.DialogPanels.Other;
using UIC.Actions;
using UIC.Helpers;
using ExchangeHub;
using ExchangeHub.AppUpdate;
using static CPC.Loc;
using CPC.Customization;
using static CPC.PlatformDepended;
using CPC.Engines;
using DisplayState = UIC.DisplayState;
using BaseTypes;
using LibVLCSharp.Shared;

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
