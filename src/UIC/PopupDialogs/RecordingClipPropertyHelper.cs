/*
 * Builds and applies the editable settings of a recording. The file name can be edited only when
 * renaming is allowed. The other settings are the clip on/off switch, the clip duration and the
 * action to take at the end. The controls are seeded from the recording's current status. Set
 * turns them back into an end time, relative to the stored start time, and passes it to the
 * recording engine.
 */
using System;
using BaseEngine;
using BaseTypes;
using CPC.Loc;
using NoPCL;
using UIC.PlatformDepended.API;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.DateTimePicker;
namespace UIC.PopupDialogs
{
	internal class RecordingClipPropertyHelper
	{
		private RecordProcessID _RecordingID;

		private DateTime _UtcStartTime;

		private TextBoxModel _FileName;

		private BaseModel2 _EnableClip;

		private TimePickerModel _Duration;

		private FinishAction _FinishAction;

		public RecordingClipPropertyHelper(RecordProcessID recID, PopupLeftSideBasePage owner, IGroup group)
		{
			_RecordingID = recID;
			RecordStatus status = _RecordingID.GetStatus();
			if (status.m_bPossibleForRename)
			{
				_FileName = new TextBoxModel(owner, group, Loc.g.GetString("File"), status.m_FileName, "file");
				_FileName.SetMinWidthID(ESetMinWidthIDParam.TextBoxExtraLongWidth);
				UIElementModelsViewCreator.Factory.CreateDivLiveView(group);
			}
			_UtcStartTime = status.m_UtcStartTime;
			// A finish time of DateTime.MinValue means no clip is set. That leaves the switch off
			// and the duration picker disabled.
			bool flag = status.m_UtcFinishTime != DateTime.MinValue;
			_EnableClip = new BaseModel2(owner, Loc.g.GetString("Record Clip"), flag, group);
			_EnableClip.Changed += OnEnableClip;
			TimeSpan timeSpan = status.m_UtcFinishTime - status.m_UtcStartTime;
			// Without a finish time the difference is negative, so the default is the time elapsed
			// plus one hour. For example, a recording started 30 minutes ago proposes 1:30:00.
			if (timeSpan < TimeSpan.Zero)
			{
				timeSpan = DateTime.UtcNow - status.m_UtcStartTime + TimeSpan.FromHours(1.0);
			}
			_Duration = new TimePickerModel(owner, group, Loc.g.GetString("Duration"), timeSpan, "Duration", bSeconds: true);
			_Duration.SetEnabled(flag);
			UIElementModelsViewCreator.Factory.CreateDivLiveView(group);
			_FinishAction = new FinishAction(owner, status.m_FinishCommand, group);
		}

		private void OnEnableClip(bool en)
		{
			_Duration.SetEnabled(en);
		}

		/// <summary>
		/// A disabled clip sends DateTime.MinValue as the end time. The file name is null when
		/// renaming was not allowed. The finish action's OnOK runs first, so its Value is current
		/// when it is read.
		/// </summary>
		public void Set()
		{
			_FinishAction.OnOK();
			DateTime t = DateTime.MinValue;
			if (_EnableClip.GetValueFromUI())
			{
				t = _UtcStartTime + _Duration.Value;
			}
			AllGraphs.Record_SetClipParameters(_RecordingID, _FileName?.GetValueFromUI(), t, (int)_FinishAction.Value);
		}
	}
}
