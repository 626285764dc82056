/*
 * Edits one scheduler reminder with a channel selector and local date and time pickers, all seeded
 * from the item's UTC start time. OK checks that a channel is selected, writes the channel ID and
 * the combined time back to the item as UTC, then adds the item or saves the edit. For an existing
 * item, a Delete button closes the owner popup and asks for confirmation before removing it.
 */
using UIC.DialogPanels;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.DateTimePicker;

namespace UIC.RightSide.Scheduler
{
	class ReminderTaskPropertiesDlgPanel : BaseDlgPanel
	{
		public ReminderTaskPropertiesDlgPanel(ContextParams p, DlgPanelInitParams pip)
			: base(p)
		{
			_Params = pip;
			_Item = pip.SchedulerItem;
			// BoolParam marks a new item; it hides the Delete button and makes OK add rather than
			// save an edit.
			_bIsNew = pip.BoolParam;
			
			_CaptionTextBox = new ChannelSelectorComboxModel(this, _Item.m_ChannelID, CPC.Loc.g.GetString("Channel"));
			_CaptionTextBox.SetMinWidthID(ESetMinWidthIDParam.TextBoxExtraLongWidth);
			UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

			_DatePicker = new DatePickerModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Date"), _Item.m_UtcStartTime.ToLocalTime(), "StartDate");
			_StartTimePicker = new TimePickerModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Time"), _Item.m_UtcStartTime.ToLocalTime().TimeOfDay, "StartTime", false);
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Reminder");
		}
		public override string GetCustomButtonCaptionOrNull()
		{
			// A null caption hides the custom button, so new items cannot be deleted.
			return _bIsNew ? null : CPC.Loc.g.GetString("Delete");
		}

		public override bool OnCancel()
		{
			return base.OnCancel();
		}

		public override bool DoCustomButton()
		{
			if (_Params.PopupDoCloseOwner2 != null) _Params.PopupDoCloseOwner2();
			// The confirmation is posted after the owner popup is closed, and the delete runs only
			// from the message box callback.
			CPC.PlatformDepended.Sync.UIRunAsync(() =>
			{
				UIC.PopupDialogs.MessageBox.ShowMessageBox(CPC.Loc.g.GetString("Caption_Confirmation"), CPC.Loc.g.GetString("Do you wish to delete task"),
					() =>
					{
						CPC.Scheduler.CPCScheduler._m.DeleteSchedulerItem(_Item);
					}
					, OwnerAppWindow
					);
			});

			return false;
		}


		public override EResult DoSelfOK(bool isHardwareKey)
		{
			_DatePicker.Leave();
			_StartTimePicker.Leave();

			if (_CaptionTextBox.Channel == null)
			{
				UIC.PopupDialogs.MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("Channel not found"), OwnerAppWindow);
				// NoClose keeps the dialog open so the user can pick a valid channel and try
				// again.
				return EResult.NoClose;
			}

			_Item.m_ChannelID = _CaptionTextBox.Channel.m_ID;
			// The picked local date at midnight plus the picked time of day, e.g. 20:30, gives a
			// local moment that is then converted to UTC for storage.
			_Item.m_UtcStartTime = (_DatePicker.Value.Date + _StartTimePicker.Value).ToUniversalTime();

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

		DlgPanelInitParams _Params;
		public override string GetOKButtonCaptionOrNull()
		{
			return CPC.Loc.g.GetString("Button_OK");
		}
	}
}
