/*
 * Edits a planned-recording scheduler item: channel, start date and time, duration, task mode and
 * the command run afterwards. OK writes the values into the item, with the start converted from
 * local time to UTC. A new item is added to the scheduler, and an existing one is reported as
 * edited. A missing channel keeps the dialog open. For an existing item the custom button closes
 * the dialog and deletes the item after confirmation.
 */
using BaseTypes;
using CPC;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.DateTimePicker;

namespace UIC.PopupDialogs
{
  class PopupSchedulerRecordTaskPropertiesDlg : PopupLeftSideBasePage
  {
    bool _bIsNew;
    Scheduler.SchedulerItem _Item;
    ChannelSelectorComboxModel _CaptionTextBox;
    DatePickerModel _DatePicker;
    TimePickerModel _StartTimePicker;
    TimePickerModel _DurationPicker;
    SchedulerTaskMode _Mode;
    CommandAfterSchedulerTask _AfterThat;

    public PopupSchedulerRecordTaskPropertiesDlg(DialogParams p):base(p.OwnerAppWindow)
    {
      _Item = p.SchedulerItem;
      _bIsNew = p.isNew;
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
      if (!_bIsNew)
        return CPC.Loc.g.GetString("Delete");
      return null;
    }

    public override void InitElements(UIElementModels.MyBundle state, UIElementModels.UIElementModelsViewCreator cr, IPopupLeftSideBasePageOwner owner)
    {
      base.InitElements(state, cr, owner);
      _CaptionTextBox = new UIC.UIElementModels.ComboBox.ChannelSelectorComboxModel(this, _Item.m_ChannelID, CPC.Loc.g.GetString("Channel"));

      UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
      _DatePicker = new DatePickerModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Date"), _Item.m_UtcStartTime.ToLocalTime(), "StartDate");
			_StartTimePicker = new TimePickerModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Time"), _Item.m_UtcStartTime.ToLocalTime().TimeOfDay, "StartTime", false);

      UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			// Shows the item's stored duration; its Value is written back to m_Duration on OK.
			_DurationPicker = new TimePickerModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Duration"), _Item.m_Duration, "Duration", true);

      UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
      _Mode = new SchedulerTaskMode(this, _Item);
      _AfterThat = new CommandAfterSchedulerTask(this, _Item);
    }

    public override bool OnCancel()
    {
      return base.OnCancel();
    }

    public override bool DoCustomButton()
    {
      // The popup closes first; the confirmation is posted to the UI afterwards, and deletion
      // happens only if the user confirms.
      _PopupOwner.IPopupLeftSideBasePageOwner_Close();
      // Delete
      CPC.PlatformDepended.Sync.UIRunAsync(delegate()
      {
        MessageBox.ShowMessageBox(CPC.Loc.g.GetString("Caption_Confirmation"), CPC.Loc.g.GetString("Do you wish to delete task"),
          delegate() { CPC.Scheduler.CPCScheduler._m.DeleteSchedulerItem(_Item); }, OwnerAppWindow);
      });

      return false;
    }

    public override EResult DoSelfOK(bool isHardwareKey)
    {
      // The after-command and mode controls apply before the channel check, so they run even when
      // the dialog then stays open.
      _AfterThat.OnOK();
      _Mode.OnOK();
      _DatePicker.Leave();
			_DurationPicker.Leave();
			_StartTimePicker.Leave();
      if (_CaptionTextBox.Channel == null)
      {
        MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("Channel not found"), OwnerAppWindow);
        return EResult.NoClose;
      }
		  _Item.m_ChannelID = _CaptionTextBox.Channel.m_ID;
		  // The picked date's midnight plus the picked time gives the local start, which is then
		  // converted to UTC.
		  _Item.m_UtcStartTime = (_DatePicker.Value.Date + _StartTimePicker.Value).ToUniversalTime();
      _Item.m_Duration = _DurationPicker.Value;

      if (_bIsNew)
      {
        CPC.Scheduler.CPCScheduler._m.AddSchedulerItem(_Item);
      }
      else
      {
        // The existing item has been changed in place, and the scheduler is told through
        // SetItemAfterEdit.
        CPC.Scheduler.CPCScheduler._m.SetItemAfterEdit(_Item);
      }

      return EResult.Normal;
    }
  }
}
