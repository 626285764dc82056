/*
 * Edits a reminder scheduler item: channel, start date and start time. OK checks that a channel is
 * chosen and writes the values into the item, with the start converted from local time to UTC. It
 * then either adds the item to the scheduler or reports it as edited. For an existing item the
 * custom button offers deletion after confirmation.
 */
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.DateTimePicker;

namespace UIC.PopupDialogs
{
  class PopupReminderTaskPropertiesDlg : PopupLeftSideBasePage
  {
    bool _bIsNew;
    CPC.Scheduler.SchedulerItem _Item;
    ChannelSelectorComboxModel _CaptionTextBox;
    DatePickerModel _DatePicker;
    TimePickerModel _StartTimePicker;

    public PopupReminderTaskPropertiesDlg(DialogParams p):base(p.OwnerAppWindow)
    {
      _Item = p.SchedulerItem;
      _bIsNew = p.isNew;
    }

    public override string GetCaption()
    {
      return CPC.Loc.g.GetString("Reminder");
    }

    public override string GetCustomButtonCaptionOrNull()
    {
      // The Delete button is offered only for existing items; null gives a new item no custom
      // button.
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
    }

    public override bool OnCancel()
    {
      return base.OnCancel();
    }

    public override bool DoCustomButton()
    {
      // The popup closes first; the confirmation is shown afterwards through an async UI post, and
      // the item is deleted only if the user confirms.
      _PopupOwner.IPopupLeftSideBasePageOwner_Close();
      // Delete
      CPC.PlatformDepended.Sync.UIRunAsync(delegate()
      {
        MessageBox.ShowMessageBox(CPC.Loc.g.GetString("Caption_Confirmation"), CPC.Loc.g.GetString("Do you wish to delete task"),
          delegate()
          { CPC.Scheduler.CPCScheduler._m.DeleteSchedulerItem(_Item); }, OwnerAppWindow);
      });

      return false;
    }

    public override EResult DoSelfOK(bool isHardwareKey)
    {
      // Leave is called on both pickers before their Value is read.
      _DatePicker.Leave();
      _StartTimePicker.Leave();
      if (_CaptionTextBox.Channel == null)
      {
        MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("Channel not found"), OwnerAppWindow);
        // NoClose keeps the dialog open so a channel can be picked.
        return EResult.NoClose;
      }
      _Item.m_ChannelID = _CaptionTextBox.Channel.m_ID;
      // The picked date's midnight plus the picked time gives the local start, e.g. 20:30 on that
      // date, which is then converted to UTC.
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
  }
}
