/*
 * Builds the flag controls of the channel properties popup (radio, adult channel, 3D when the
 * platform allows it, and a radio codepage selector for radio channels on DVB-S or DVB-C tuners)
 * and writes their values back to channels. DisableDifferentFields disables any field whose value
 * differs across a multi-channel selection, and SetCommonPropertiesToChannel then writes to a
 * channel only the fields still enabled. OnChangeSelectedChannel refreshes only the adult checkbox
 * and its remembered original value. AdultFlagChanged uses that value to decide when a
 * parental-control password prompt is due.
 */
using System.Collections.Generic;
using BaseTypes;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.PlatformDepended.API;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;

namespace UIC.PopupDialogs.ChannelPropertiesHelpers
{
  class ChannelPropertiesFlagsHelpers
  {
    /// <summary>
    /// Checkbox that starts checked when the channel's type is radio.
    /// </summary>
    BaseModel2 _Radio;
    /// <summary>
    /// These enabled flags start true and are cleared only in DisableDifferentFields, never set
    /// back, so a field once disabled stays disabled for the life of this helper.
    /// </summary>
    bool _bRadioEnabled=true;
    bool _bAdultEnabled=true;
    bool _b3DEnabled=true;
    bool _RadioCodepageEnabled=true;

    /// <summary>
    /// Adult state at construction or at the last channel selection; it is the baseline for the
    /// password prompt and the value restored after a wrong password.
    /// </summary>
    bool _OrigenalAdultChannel;
    BaseModel2 _Adult;
    BaseModel2 _3D;

    RadioCodepage _RadioCodepage;

    PopupChannelProperties _Owner;

    public ChannelPropertiesFlagsHelpers(PopupChannelProperties owner, Channel channel)
    {
      _Owner = owner;
      _Radio = new BaseModel2(_Owner, CPC.Loc.g.GetString("Radio"), channel.ChannelType == EChannelType.Radio, null, null);

      // The assignment inside the argument records the original adult state while it seeds the
      // checkbox.
      _Adult = new BaseModel2(_Owner, CPC.Loc.g.GetString("Adult channel"), _OrigenalAdultChannel = ChList.ChListOptions.g_ParentControl.IsAdultChannel(channel.m_ID), null, null);
      // Without 3D support _3D stays null, and every later use checks for that.
      if (CPC.Customization.GlobalCPC.Is3DPossible)
        _3D = new BaseModel2(_Owner, "3D", Values.Is3D(channel.m_3DFormat), null, null);

      _Adult.Changed += AdultFlagChanged;

      if (channel != null)
      {
        if (channel.ChannelType == EChannelType.Radio)
        {
          if (channel.m_TunerType == ETunerType.DVBS || channel.m_TunerType == ETunerType.DVBC)
          {
            _RadioCodepage = new RadioCodepage(_Owner, channel);
          }
        }
      }
    }

    public void OnChangeSelectedChannel(Channel channel)
    {
      _Adult.SetValue(_OrigenalAdultChannel = ChList.ChListOptions.g_ParentControl.IsAdultChannel(channel.m_ID));
    }

    public void DisableDifferentFields(List<Channel> channels, Channel currentChannel)
    {
      foreach (var ch in channels)
      {
        // The current channel is skipped and every other channel is compared with it field by
        // field; the first differing channel clears a field's flag, which disables the control and
        // skips further checks for it; the codepage is also disabled when either channel has no
        // network.
        if (ch != currentChannel)
        {
          // Radio
          if (_bRadioEnabled && ch.ChannelType != currentChannel.ChannelType)
            _Radio.SetEnabled(_bRadioEnabled=false);

          // Adult channel
          if (_bAdultEnabled && ch.IsFlag(EChFlags.IsAdult) != currentChannel.IsFlag(EChFlags.IsAdult))
            _Adult.SetEnabled(_bAdultEnabled = false);

          // 3D
          if (_3D!=null && _b3DEnabled && Values.Is3D(ch.m_3DFormat) != Values.Is3D(currentChannel.m_3DFormat))
            _3D.SetEnabled(_b3DEnabled =false);

          // Hide Radio codepage
          if (_RadioCodepageEnabled && _RadioCodepage!=null)
            if (currentChannel.Network==null || ch.Network==null || ch.Network.m_ItvCodePage != currentChannel.Network.m_ItvCodePage)
              _RadioCodepage.SetEnabled(_RadioCodepageEnabled=false);
        }
      }
    }

    void AdultFlagChanged(bool v)
    {
      // The prompt appears only when the new value differs from the original and parental control
      // asks for a password, so toggling back to the original needs none.
      if (v != _OrigenalAdultChannel && ChList.ChListOptions.g_ParentControl.IsParentControlRequested())
      {
        DialogParams p = new DialogParams(AppWindows.AppWindowsManager.DefaultDialogWindow);
        p.OKCancelForControlPassword = delegate()
          {
            MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("Password is incorrect. Access denied"), _Owner.OwnerAppWindow);
            // A wrong password undoes the toggle by restoring the remembered original value.
            _Adult.SetValue(_OrigenalAdultChannel);
          };
        PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.ParentControl, p);
      }
    }

    public EApplyDialogResult SetCommonPropertiesToChannel(Channel ch)
    {
      // Results are combined with OR, e.g. a radio change plus an adult change yields
      // ChangedNeedRefreshChannel | Changed.
      EApplyDialogResult eResult = EApplyDialogResult.NoChanged;
      if (_bRadioEnabled)
      {
        if (_Radio.GetValueFromUI() != (ch.ChannelType == EChannelType.Radio))
        {
          ch.ChannelType = _Radio.GetValueFromUI() ? EChannelType.Radio : EChannelType.TV;
          eResult |= EApplyDialogResult.ChangedNeedRefreshChannel;
        }
      }
      if (_bAdultEnabled)
      {
        // Compares with parental control's current state for this channel, not with
        // _OrigenalAdultChannel, so in a multi-edit each channel is written only where it differs.
        if (_Adult.GetValueFromUI() != ChList.ChListOptions.g_ParentControl.IsAdultChannel(ch.m_ID))
        {
          ChList.ChListOptions.g_ParentControl.SetChannelAdultChannelState(ch, _Adult.GetValueFromUI(), true);
          eResult |= EApplyDialogResult.Changed;
        }
      }
      if (_b3DEnabled && _3D!=null)
      {
        if (_3D.GetValueFromUI() != Values.Is3D(ch.m_3DFormat))
        {
          // Turning 3D on always uses Simulated; the manual flag marks the format as set by the
          // user, and the change is reported.
          ch.m_3DFormat = _3D.GetValueFromUI() ? E3DFormat.Simulated : E3DFormat.Off; 
          ch.m_UserChangedFlags |= EUserChangedFlags.ChangedManually_3DFormat;
          eResult |= EApplyDialogResult.Changed;
        }
      }
      if (_RadioCodepage != null && _RadioCodepageEnabled)
      {
        // The codepage is applied whenever its control exists and is enabled, and reported as
        // needing a refresh without comparing old and new values.
        _RadioCodepage.OnOK();
        eResult |= EApplyDialogResult.ChangedNeedRefreshChannel;
      }
      return eResult;
    }
  }
}
