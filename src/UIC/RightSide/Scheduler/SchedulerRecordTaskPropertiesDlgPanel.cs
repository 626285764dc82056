/*
 * Edits a recording SchedulerItem in place. The constructor seeds a channel selector, local date
 * and time pickers from the stored UTC start, a duration picker, and two helper models for mode
 * and follow-up command. On OK the helpers and pickers are flushed, the channel is checked, the
 * values are written back, and the item is added or updated in the scheduler depending on the
 * new-item flag. Delete, shown only for existing items, closes the editor and then asks for
 * confirmation.
 */
using UIC.DialogPanels;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.DateTimePicker;


namespace UIC.RightSide.Scheduler
{
	/// <summary>
	/// Editor for a recording task: channel, local start, duration, mode and follow-up command.
	/// </summary>
	class SchedulerRecordTaskPropertiesDlgPanel : BaseDlgPanel
	{
		public SchedulerRecordTaskPropertiesDlgPanel(ContextParams p, DlgPanelInitParams ipm)
			: base(p)
		{
			// The item is changed directly, so the scheduler learns of edits only through
			// AddSchedulerItem or SetItemAfterEdit in DoSelfOK.
			_Item = ipm.SchedulerItem;
			_bIsNew = ipm.BoolParam;
			_Params = ipm;

			_CaptionTextBox = new ChannelSelectorComboxModel(this, _Item.m_ChannelID, CPC.Loc.g.GetString("Channel"));
			_CaptionTextBox.SetMinWidthID(ESetMinWidthIDParam.TextBoxExtraLongWidth);
			UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
		
			// The UTC start is shown as local time, e.g. 20:00 UTC on a UTC+2 machine shows 22:00;
			// the time picker gets only the time of day.
			_DatePicker = new DatePickerModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Date"), _Item.m_UtcStartTime.ToLocalTime(), "StartDate");
			_StartTimePicker = new TimePickerModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Time"), _Item.m_UtcStartTime.ToLocalTime().TimeOfDay, "StartTime", false);
			UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

			// Duration is a TimeSpan and is shown without any time-zone conversion.
			_DurationPicker = new TimePickerModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Duration"), _Item.m_Duration, "Duration", true);
			UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

			_Mode = new SchedulerTaskMode(this, _Item);
			_AfterThat = new CommandAfterSchedulerTask(this, _Item);
		}
		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Planned record");
		}
		public override bool IsTextBoxPresent()
		{
			return true;
		}
		public override string GetCustomButtonCaptionOrNull()
		{
			return _bIsNew ? null : CPC.Loc.g.GetString("Delete");
		}

		public override bool OnCancel()
		{
			return base.OnCancel();
		}

		public override bool DoCustomButton()
		{
			// The editor closes first, so the confirmation box does not belong to a dialog that is
			// closing.
			if (_Params.PopupDoCloseOwner2 != null) _Params.PopupDoCloseOwner2();
			CPC.PlatformDepended.Sync.UIRunAsync(() =>
			{
				UIC.PopupDialogs.MessageBox.ShowMessageBox(CPC.Loc.g.GetString("Caption_Confirmation"), CPC.Loc.g.GetString("Do you wish to delete task"),
					() =>
					{
						// Deletion happens only when the user confirms.
						CPC.Scheduler.CPCScheduler._m.DeleteSchedulerItem(_Item);
					}
					, OwnerAppWindow
					);
			});


			// False because the owner was already closed above.
			return false;
		}


		public override EResult DoSelfOK(bool isHardwareKey)
		{
			// Mode and follow-up settings are written to the item before the channel check, so
			// they reach the item even when the dialog stays open.
			_AfterThat.OnOK();
			_Mode.OnOK();

			_DatePicker.Leave();
			_DurationPicker.Leave();
			_StartTimePicker.Leave();

			if (_CaptionTextBox.Channel == null)
			{
				UIC.PopupDialogs.MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("Channel not found"), OwnerAppWindow);
				// NoClose keeps the editor open so a channel can be picked.
				return EResult.NoClose;
			}

			_Item.m_ChannelID = _CaptionTextBox.Channel.m_ID;
			// Local date plus time of day, converted to UTC; duration is stored as picked.
			_Item.m_UtcStartTime = (_DatePicker.Value.Date + _StartTimePicker.Value).ToUniversalTime();
			// For example, a picked date plus 21:30 gives 21:30 local on that day before the UTC
			// conversion.
			_Item.m_Duration = _DurationPicker.Value;

			// BoolParam decides between adding a new task and updating an existing one.
			if (_bIsNew)
			{
				CPC.Scheduler.CPCScheduler._m.AddSchedulerItem(_Item);
			}
			else
			{
				CPC.Scheduler.CPCScheduler._m.SetItemAfterEdit(_Item);
			}
			return EResult.Normal;
		}

		bool _bIsNew;
		CPC.Scheduler.SchedulerItem _Item;

		ChannelSelectorComboxModel _CaptionTextBox;
		DatePickerModel _DatePicker;
		TimePickerModel _StartTimePicker;
		TimePickerModel _DurationPicker;

		
		SchedulerTaskMode _Mode;
		CommandAfterSchedulerTask _AfterThat;

		DlgPanelInitParams _Params;
		public override string GetOKButtonCaptionOrNull()
		{
			return CPC.Loc.g.GetString("Button_OK");
		}
	}
}
