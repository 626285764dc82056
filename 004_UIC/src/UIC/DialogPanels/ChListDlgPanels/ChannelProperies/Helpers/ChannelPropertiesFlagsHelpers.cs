/*
 * Builds the radio, adult, 3D and radio-codepage controls for the channel properties panel, and
 * writes them back into channels. Its owner calls the constructor during layout and
 * OnChangeSelectedChannel when the selection moves. In multi-channel mode the owner calls
 * DisableDifferentFields, then SetCommonPropertiesToChannel for each channel. The enabled flags
 * carry the result of the comparison into the write step.
 */
using System.Collections.Generic;
using BaseTypes;
using UIC.DialogPanels.ChListDlgPanels.ChannelProperies;
using CPC.Loc;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using ChList;
using Providers;

namespace UIC.DialogPanels.ChListDlgPanels.ChannelProperies.Helpers
{
    class ChannelPropertiesFlagsHelpers
    {
        /// <summary>
        /// The adult state read from parental control when the field was loaded; toggling away from
        /// it asks for a password, and a failed password restores it.
        /// </summary>
        bool _OrigenalAdultChannel;
        BaseModel2 _Radio;
        BaseModel2 _Adult;
        BaseModel2 _3D;
        RadioCodepage _RadioCodepage;
        /// <summary>
        /// Each flag stays true until DisableDifferentFields finds a mismatch; while it is false,
        /// the matching field is not written.
        /// </summary>
        bool _bRadioEnabled = true;
        bool _bAdultEnabled = true;
        bool _b3DEnabled = true;
        bool _RadioCodepageEnabled = true;
        ChannelPropertiesDlgPanel _Owner;

        public ChannelPropertiesFlagsHelpers(ChannelPropertiesDlgPanel owner, Channel channel)
        {
            _Owner = owner;
            _Radio = new BaseModel2(_Owner, g.GetString("Radio"), channel.ChannelType == BaseTypes.EChannelType.RadioChannelType);
            _Adult = new BaseModel2(_Owner, g.GetString("Adult channel"), _OrigenalAdultChannel = ChListOptions.g_ParentControl.IsAdultChannel(channel.m_ID));
            // The 3D checkbox is created only when the platform allows 3D, so _3D may be null.
            if (CPC.Customization.GlobalCPC.Is3DPossible)
            {
                _3D = new BaseModel2(_Owner, "3D", channel.m_3DFormat.Is3D());
            }
            // Subscribes after the initial value is set, so creating the checkbox raises no
            // password prompt.
            _Adult.Changed += AdultFlagChanged;

            // The codepage selector exists only for radio channels on DVB-S or DVB-S2 tuners.
            if (channel != null && channel.ChannelType == EChannelType.RadioChannelType)
            {
                if (channel.m_TunerType == ETunerType.DVBS || channel.m_TunerType == ETunerType.DVBS2)
                {
                    _RadioCodepage = new RadioCodepage(_Owner, channel);
                }
            }
        }

        void AdultFlagChanged(bool v)
        {
            // The prompt appears only when the new value differs from the loaded one and parental
            // control asks for a password.
            if (v != _OrigenalAdultChannel && ChListOptions.g_ParentControl.IsParentControlRequested())
            {
                var p = new DlgPanelInitParams();
                // The callback runs when the password check fails: it shows an error and puts the
                // checkbox back to the loaded value.
                p.OKCancelForControlPassword = () =>
                    {
                        UIC.PopupDialogs.MessageBox.ShowErrorMessageBox(g.GetString("Password is incorrect. Access denied"), _Owner.OwnerAppWindow);
                        _Adult.SetValue(_OrigenalAdultChannel);
                    };
                _Owner.OwnerAppWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.ParentControl, p);
            }
        }

        /// <summary>
        /// Reloads only the adult state, and resets the baseline used by the password check.
        /// </summary>
        public void OnChangeSelectedChannel(Channel channel)
        {
            _Adult.SetValue(_OrigenalAdultChannel = ChListOptions.g_ParentControl.IsAdultChannel(channel.m_ID));
        }

        /// <summary>
        /// Skips the reference channel and disables a field at its first mismatch with any other
        /// channel.
        /// </summary>
        public void DisableDifferentFields(List<Channel> channels, Channel currentChannel)
        {
            foreach (var ch in channels)
            {
                if (ch == currentChannel)
                {
                    continue;
                }

                if (_bRadioEnabled)
                {
                    if (ch.ChannelType != currentChannel.ChannelType)
                    {
                        _Radio.SetEnabled(_bRadioEnabled = false);
                    }
                }

                if (_bAdultEnabled)
                {
                    if (ch.IsFlag(EChFlags.AdultChannel) != currentChannel.IsFlag(EChFlags.AdultChannel))
                    {
                        _Adult.SetEnabled(_bAdultEnabled = false);
                    }
                }

                if (_3D != null && _b3DEnabled)
                {
                    if (ch.m_3DFormat.Is3D() != currentChannel.m_3DFormat.Is3D())
                    {
                        _3D.SetEnabled(_b3DEnabled = false);
                    }
                }

                // The codepage is also disabled when either channel lacks network data.
                if (_RadioCodepageEnabled)
                {
                    if (_RadioCodepage != null && (currentChannel.Network == null || ch.Network == null || ch.Network.m_ItvCodePage != currentChannel.Network.m_ItvCodePage))
                    {
                        _RadioCodepage.SetEnabled(_RadioCodepageEnabled = false);
                    }
                }

            }

        }


        /// <summary>
        /// Radio and codepage edits return ChangedNeedRefreshChannel, while adult and 3D edits
        /// return Changed.
        /// </summary>
        public EApplyDialogResult SetCommonPropertiesToChannel(Channel ch)
        {
            EApplyDialogResult res = EApplyDialogResult.NoChanged;

            if (_bRadioEnabled)
            {
                if (_Radio.GetValueFromUI() != (ch.ChannelType == EChannelType.RadioChannelType))
                {
                    ch.ChannelType = _Radio.GetValueFromUI() ? EChannelType.RadioChannelType : EChannelType.TvChannelType;
                    res |= EApplyDialogResult.ChangedNeedRefreshChannel;
                }
            }

            // The adult state is compared and written through parental control, not through the
            // channel's own fields.
            if (_bAdultEnabled)
            {
                if (_Adult.GetValueFromUI() != ChListOptions.g_ParentControl.IsAdultChannel(ch.m_ID))
                {
                    ChListOptions.g_ParentControl.SetChannelAdultChannelState(ch, _Adult.GetValueFromUI(), true);

                    res |= EApplyDialogResult.Changed;

                }

            }

            if (_b3DEnabled && _3D != null)
            {
                // A 3D change sets the user flag and is reported as Changed.
                if (_3D.GetValueFromUI() != ch.m_3DFormat.Is3D())
                {
                    ch.m_3DFormat = _3D.GetValueFromUI() ? E3DFormat.Is3DChannel : E3DFormat.IsNot3D;
                    ch.m_UserChangedFlags |= BaseTypes.EUserChangedFlags.Is3D;
                    res |= EApplyDialogResult.Changed;
                }

            }

            // The codepage selector commits its own value and always reports a refresh, whether or
            // not the value changed.
            if (_RadioCodepage != null && _RadioCodepageEnabled)
            {
                _RadioCodepage.OnOK();
                res |= EApplyDialogResult.ChangedNeedRefreshChannel;
            }



            return res;
        }
    }
}
