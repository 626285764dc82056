/*
 * Manages the radio, adult and optional 3D check boxes, plus a codepage control for analog radio
 * channels, inside the channel properties dialog. ChannelPropertiesDlgPanel creates this helper
 * and forwards selection changes to it. It also has the helper disable fields that differ across a
 * multi-selection, then calls SetCommonPropertiesToChannel for each channel. Changing the adult
 * box away from its original value opens a parental-control password popup when parental control
 * requires one.
 */
using BaseTypes;
using ChList;
using CPC;
using CPC.Engines.MultiChannel;
using NoPCL;
using System.Collections.Generic;
using System.Text;
using UIC.PopupDialogs;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.TextBox;

namespace UIC.DialogPanels.ChListDlgPanels.ChannelProperies.Helpers
{
    class ChannelPropertiesFlagsHelpers
    {
        UIElementModels.CheckBox.BaseModel2 _Radio;

        bool _bRadioEnabled = true;

        UIElementModels.CheckBox.BaseModel2 _Adult;
        /// <summary>
        /// The adult state when the dialog opened or the selection last changed. AdultFlagChanged
        /// compares against it and restores it when the password check fails.
        /// </summary>
        bool _OriginalAdultChannel;
        bool _bAdultEnabled = true;

        private UIElementModels.CheckBox.BaseModel2 _3D;
        bool _b3DEnabled = true;

        private ChannelPropertiesDlgPanel _Owner;

        public ChannelPropertiesFlagsHelpers(ChannelPropertiesDlgPanel owner, Channel channel)
        {
            _Owner = owner;
            _Radio = new UIElementModels.CheckBox.BaseModel2(_Owner, Loc.g.GetString("Radio"), channel.ChannelType == EChannelType.Radio);
            _Adult = new UIElementModels.CheckBox.BaseModel2(_Owner, Loc.g.GetString("Adult channel"), _OriginalAdultChannel = ChListOptions.g_ParentControl.IsAdultChannel(channel.m_ID));
            // The 3D box exists only when the platform allows 3D, so _3D may be null.
            if (CPC.Customization.GlobalCPC.Is3DPossible)
            {
                _3D = new UIElementModels.CheckBox.BaseModel2(_Owner, "3D", BaseTypes.Values.Is3D(channel.m_3DFormat));
            }

            _Adult.Changed += AdultFlagChanged;

            // The codepage control is created only for analog radio channels and stays null
            // otherwise.
            if (channel != null && channel.ChannelType == EChannelType.Radio)
            {
                if (channel.m_TunerType == ETunerTypes.AnalogTV || channel.m_TunerType == ETunerTypes.AnalogTV)
                {
                    _RadioCodepage = new RadioCodepage(_Owner, channel);
                }
            }

        }

        public void OnChangeSelectedChannel(Channel channel)
        {
            // Only the adult box is refreshed for a new selection; the radio and 3D boxes keep
            // their values.
            _Adult.SetValue(_OriginalAdultChannel = ChListOptions.g_ParentControl.IsAdultChannel(channel.m_ID));
        }

        /// <summary>
        /// Disables each control once another channel differs from currentChannel. Radio compares
        /// the whole channel type, adult compares the adult flag, and 3D compares the Is3D result.
        /// </summary>
        public void DisableDifferentFields(List<Channel> channels, Channel currentChannel)
        {
            foreach (Channel ch in channels)
            {
                if (ch == currentChannel) continue;

                if (_bRadioEnabled && ch.ChannelType != currentChannel.ChannelType)
                {
                    _Radio.SetEnabled(_bRadioEnabled = false);
                }

                if (_bAdultEnabled && ch.IsFlag(EChFlags.AdultChannel) != currentChannel.IsFlag(EChFlags.AdultChannel))
                {
                    _Adult.SetEnabled(_bAdultEnabled = false);
                }

                if (_3D != null)
                {
                    if (_b3DEnabled && BaseTypes.Values.Is3D(ch.m_3DFormat) != BaseTypes.Values.Is3D(currentChannel.m_3DFormat))
                    {
                        _3D.SetEnabled(_b3DEnabled = false);
                    }
                }

                // The codepage control is disabled when either channel has no network or when the
                // two networks' codepages differ.
                if (_RadioCodepageEnabled && _RadioCodepage != null && (!(currentChannel.Network != null && ch.Network != null) || ch.Network.m_ItvCodePage != currentChannel.Network.m_ItvCodePage))
                {
                    _RadioCodepage.SetEnabled(_RadioCodepageEnabled = false);
                }

            }
        }

        bool _RadioCodepageEnabled = true;
        private RadioCodepage _RadioCodepage = null;

        void AdultFlagChanged(bool v)
        {
            // Opens the password popup only for a change away from the original value. The fail
            // callback shows an error and restores the original state; if that restore raises
            // Changed, v equals the original and no new prompt opens.
            if (v != _OriginalAdultChannel && ChListOptions.g_ParentControl.IsParentControlRequested())
            {
                DlgPanelInitParams ipm = new DlgPanelInitParams();
                SimpleEventHandler fail = () =>
                {
                    MessageBox.ShowErrorMessageBox(Loc.g.GetString("Password is incorrect. Access denied"), _Owner.OwnerAppWindow);
                    _Adult.SetValue(_OriginalAdultChannel);
                };

                ipm.OKCancelForControlPassword = fail;
                _Owner.OwnerAppWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.ParentControl, ipm);
            }
        }

        public EApplyDialogResult SetCommonPropertiesToChannel(Channel ch)
        {
            EApplyDialogResult re = EApplyDialogResult.NoChanged;

            // A radio type change reports ChangedNeedRefreshChannel rather than Changed.
            if (_bRadioEnabled && _Radio.GetValueFromUI() != (ch.ChannelType == EChannelType.Radio))
            {
                ch.ChannelType = _Radio.GetValueFromUI() ? EChannelType.Radio : EChannelType.Tv;
                re |= EApplyDialogResult.ChangedNeedRefreshChannel;
            }

            // Compares with each channel's own parental-control state rather than
            // _OriginalAdultChannel, so in multi-edit only channels that differ are updated.
            if (_bAdultEnabled && _Adult.GetValueFromUI() != ChListOptions.g_ParentControl.IsAdultChannel(ch.m_ID))
            {
                ChListOptions.g_ParentControl.SetChannelAdultChannelState(ch, _Adult.GetValueFromUI(), true);
                re |= EApplyDialogResult.Changed;
            }

            if (_b3DEnabled && _3D != null)
            {
                if (_3D.GetValueFromUI() != BaseTypes.Values.Is3D(ch.m_3DFormat))
                {
                    // Checking the box stores the LR 3D format and unchecking stores 2D, and the
                    // Video3D user-changed flag is set in both cases.
                    ch.m_3DFormat = _3D.GetValueFromUI() ? E3DFormat.m3D_LR : E3DFormat.m2D;
                    ch.m_UserChangedFlags |= EUserChangedFlags.Video3D;
                    re |= EApplyDialogResult.Changed;
                }
            }

            // Analog Radio codepages
            if (_RadioCodepage != null && _RadioCodepageEnabled)
            {
                // The codepage is applied and a refresh is requested whenever the control exists
                // and is enabled.
                _RadioCodepage.OnOK();
                re |= EApplyDialogResult.ChangedNeedRefreshChannel;
            }

            return re;
        }
    }
}
