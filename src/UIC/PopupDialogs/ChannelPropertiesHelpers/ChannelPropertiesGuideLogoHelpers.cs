/*
 * Groups the guide relation, guide time offset and logo controls of the channel properties popup
 * and forwards channel selection and apply calls to them. With more than one channel selected, the
 * guide relation and logo are disabled and not written, while the time offset is still written to
 * every channel.
 */
using System.Collections.Generic;
using BaseTypes;
using UIC.LeftSide;
using UIC.UIElementModels.ComboBox;

namespace UIC.PopupDialogs.ChannelPropertiesHelpers
{
  class ChannelPropertiesGuideLogoHelpers
  {
    ChannelEpgRelation _ChannelEpgRelation;
    PopupChannelProperties _Owner;
    ChannelEpgTimeOffset _EpgShift;
    bool m_bMultiChannelMode;
    ChannelLogoFromList _ChannelLogoFromList;
    bool m_bLogoEnabled = true;
    
    public ChannelPropertiesGuideLogoHelpers(PopupChannelProperties owner, Channel channel)
    {
      _Owner = owner;
      _ChannelEpgRelation = new ChannelEpgRelation(owner, channel);
      _EpgShift = new ChannelEpgTimeOffset(_Owner, channel);
      _ChannelLogoFromList = new ChannelLogoFromList(_Owner, channel);
    }

    public void OnChangeSelectedChannel(Channel channel)
    {
      _ChannelEpgRelation.OnSelectChannel(channel);
      _EpgShift.OnSelectChannel(channel);
      _ChannelLogoFromList.OnSelectChannel(channel);
    }


    public void DisableDifferentFields(List<Channel> channels, Channel currentChannel)
    {
      // Both flags follow the channel count: with 3 channels multi mode is on and the logo
      // disabled; with 1 channel it is the reverse.
      m_bMultiChannelMode = channels.Count > 1;

      _ChannelEpgRelation.SetEnabled(!m_bMultiChannelMode);

      m_bLogoEnabled = channels.Count < 2;
        
      _ChannelLogoFromList.SetEnabled(m_bLogoEnabled);
    }

    public EApplyDialogResult SetCommonPropertiesToChannel(Channel ch)
    {
      EApplyDialogResult eRes = EApplyDialogResult.NoChanged;
      if (!m_bMultiChannelMode)
      {
        if(_ChannelEpgRelation.SetToChannel(ch))
          eRes |= EApplyDialogResult.Changed;
      }
      // The time offset is applied whatever the size of the selection.
      if (_EpgShift.SetToChannel(ch))
        eRes |= EApplyDialogResult.Changed;

      if (m_bLogoEnabled)
        if (_ChannelLogoFromList.SetToChannelIfNeed())
          eRes = EApplyDialogResult.Changed;

      return eRes;
    }
  }
}
