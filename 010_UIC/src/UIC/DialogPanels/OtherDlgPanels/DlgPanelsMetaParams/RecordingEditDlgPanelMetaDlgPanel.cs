using UIC.DialogPanels.Other;
using UIC.AppApiMetaData;
using UIC.Actions;
using UIC.Helpers;
using ExchangeHub;
using ExchangeHub.AppUpdate;
using CPC.Loc;
using CPC.Customization;
using CPC.PlatformDepended;
using CPC.Engines;
using DisplayState = UIC.AppWindows.AppWindowsManager.DisplayState;
using BaseTypes;
using LibVLCSharp.Shared;

namespace UIC.DialogPanels.OtherDlgPanels.DlgPanelsMetaParams
{
	/// <summary>
	/// Meta descriptor for the recording edit panel; it only asks the host to open the dialog in
	/// its wide layout.
	/// </summary>
	public class RecordingEditDlgPanelMetaDlgPanel : UIC.DialogPanels.DlgPanelsMetaParams.BaseMetaDlgPanel
	{
		public override bool IsNeedWideDialog()
		{
			return true;
		}
	}
}
