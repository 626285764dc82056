/*
 * Shows service IDs, PIDs, the ECM PID and conditional access controls of the channel properties
 * popup, hidden until the PIDs button is pressed. ShowProc replaces that button with the controls,
 * honouring the multi-channel mode set by DisableDifferentFields and the owner's DVB flag.
 * Choosing a conditional access entry pushes its ECM PID to the current graph and into the ECM
 * field at once. On apply only the ECM PID is written back, and only when a single channel is
 * edited.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BaseTypes;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.PopupDialogs.ChannelPropertiesHelpers
{
  class ChannelPropertiesPidsHelpers
  {
    PopupChannelProperties _Owner;
    LabelModel _Pids;
    LabelModel _Services;
    BaseModel2 _ECM;
    ConditionalAccess _ConditionalAccess;
    ButtonModel _VisibleButtons;
    bool _bMultiMode;

    public ChannelPropertiesPidsHelpers(PopupChannelProperties owner, Channel channel)
    {
      _Owner = owner;
      _VisibleButtons = new ButtonModel(_Owner, _Owner.Creator.RootGroup, "PIDs", "", ShowProc, false, false);

      _Services = new LabelModel(_Owner, _Owner.Creator.RootGroup, GetServiceIDs(channel), false, false, false);
      _Services.SetVisible(false);
      _Pids = new LabelModel(_Owner, _Owner.Creator.RootGroup, GetOtherPids(channel), false, false, false);
      _Pids.SetVisible(false);
      if (channel.DVB != null)
      {
        // Numeric ECM field limited to 0–16383, created only when the channel has DVB data.
        _ECM = new BaseModel2(_Owner, _Owner.Creator.RootGroup, "ECM", channel.DVB.m_ECM_PID, 0, 16383);
        _ECM.SetMinWidthID(ESetMinWidthIDParam.TextBox2ShortNumber);
        _ECM.SetVisible(false);
      }
      _ConditionalAccess = new ConditionalAccess(_Owner, channel);
      _ConditionalAccess.SetVisible(false);
      _ConditionalAccess.OnChangeEvent += OnCAChange;
    }

    void OnCAChange(int index, string value)
    {
      // The change takes effect on the running graph immediately, before the dialog is applied.
      int ecmPid = _ConditionalAccess.GetCurrentEcm();
      BaseEngine.CurrentGraph.SetEcmPid(ecmPid);
      if(_ECM!=null)
        _ECM.SetValue(ecmPid);
    }

    public void ShowProc(object sender, EventArgs eventArgs)
    {
      // The button hides itself, so the details are revealed once per dialog.
      _VisibleButtons.SetVisible(false);

      _Services.SetVisible(!_bMultiMode);
      _Pids.SetVisible(!_bMultiMode);
      if(_ECM!=null)
        _ECM.SetVisible(_Owner.bIsDVB);
      _ConditionalAccess.SetVisible(!_bMultiMode && _Owner.bIsDVB);

      // Lets the owning page react to the visibility changes; skipped when there is no owner API.
      if(_Owner.Creator.LeftMenuPageOwnerApi!=null)
        _Owner.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
    }

    string GetServiceIDs(Channel ch)
    {
      // Without DVB data only the SID is known, e.g. "SID=5" versus "SID=5, TID=2, NID=1".
      if (ch.DVB == null)
        return string.Format("SID={0}", ch.m_ID.m_SID);
      else
        return string.Format("SID={0}, TID={1}, NID={2}", ch.m_ID.m_SID, ch.DVB.m_TID, ch.DVB.m_NID);
    }

    string GetOtherPids(Channel ch)
    {
      var sb = new StringBuilder();
      if (ch.Mpeg != null)
      {
        sb.AppendFormat("PMT={0}", ch.Mpeg.m_PMT_PID);
        // PMT is always listed; the other PIDs are appended only when IsPidPresent accepts them,
        // e.g. "PMT=100, Video=101". Without Mpeg data the result is empty.
        if (Channel.IsPidPresent(ch.Mpeg.m_PCR_PID))
          sb.AppendFormat(", PCR={0}", ch.Mpeg.m_PCR_PID);
        if (Channel.IsPidPresent(ch.Mpeg.m_VideoPID))
          sb.AppendFormat(", Video={0}", ch.Mpeg.m_VideoPID);
        if (Channel.IsPidPresent(ch.Mpeg.GetTeletextPid()))
          sb.AppendFormat(", Teletext={0}", ch.Mpeg.GetTeletextPid());
      }

      return sb.ToString();
    }

    public void OnChangeSelectedChannel(Channel channel)
    {
      _Services.SetText(GetServiceIDs(channel));
      _Pids.SetText(GetOtherPids(channel));
      if (_ECM != null && channel.DVB != null)
        _ECM.SetValue(channel.DVB.m_ECM_PID);
      _ConditionalAccess.OnSelectChannel(channel);
    }

    public void DisableDifferentFields(List<Channel> channels, Channel currentChannel)
    {
      _bMultiMode = channels.Count > 1;
      // The per-channel labels are shown for a single channel and hidden for several, independent
      // of the PIDs button.
      _Services.SetVisible(!_bMultiMode);
      _Pids.SetVisible(!_bMultiMode);
      if (_ECM != null)
        _ECM.SetEnabled(!_bMultiMode);
      _ConditionalAccess.SetEnabled(!_bMultiMode);
    }

    public EApplyDialogResult SetCommonPropertiesToChannel(Channel ch)
    {
      EApplyDialogResult eRes = EApplyDialogResult.NoChanged;
      // _ECM is created only when the construction channel had DVB data, so it may be null here
      // even for a channel with DVB data.
      if (ch.DVB != null && _ECM != null && !_bMultiMode)
      {
        if (ch.DVB.m_ECM_PID != _ECM.GetValueFromUI())
        {
          // The cast to ushort holds the field's 0–16383 range without loss.
          ch.DVB.m_ECM_PID = (ushort)_ECM.GetValueFromUI();
          eRes |= EApplyDialogResult.ChangedNeedRefreshChannel;
        }
      }
      return eRes;
    }
  }
}
