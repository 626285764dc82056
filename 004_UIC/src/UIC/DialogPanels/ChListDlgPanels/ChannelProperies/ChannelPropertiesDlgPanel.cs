/*
 * Shows and edits the properties of one channel, or of several channels at once, in a dialog
 * panel. The constructor works out whether it has one channel or a list, and InitElements builds
 * the controls. The panel owns the caption, number, folder and CW fields itself. Four helper
 * objects build and apply the flag, guide/logo, transponder and PID fields. In multi-channel mode,
 * DisableDifferentFields greys out each field whose value differs between the channels. When the
 * user applies, ApplyOptions writes the enabled fields into each channel and merges the helpers'
 * results. DoSelfOK then imports a new channel or saves the changed ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NoPCL;
using BaseTypes;
using UIC.UIElementModels;
using UIC.UIElementModels.TextBox;
using UIC.UIElements;
using UIC.PlatformDepended;
using CPC.Customization;
using UIC.UIElementModels.ComboBox;
using CPC.Engines.Storage;
using CPC.Engines;
using CPC.Engines.MultiChannel;
using ChList;
using CPC.Loc;
using Providers.LocalFiles;
using UIC.UIElementModels.NumberUpDownPanel;
using Providers;
using UIC.DialogPanels.ChListDlgPanels.ChannelProperies.Helpers;

namespace UIC.DialogPanels.ChListDlgPanels.ChannelProperies
{
    class ChannelPropertiesDlgPanel : BaseDlgPanel, IOnChangeSelectedChannel
    {
        /// <summary>
        /// The channel whose values fill the controls; in multi-channel mode this is the first
        /// channel node of the list and is the reference for comparisons.
        /// </summary>
        BaseTypes.Channel _Channel;

        Node _Node;

        /// <summary>
        /// Non-null only in multi-channel mode; its presence switches off the caption and number
        /// fields and enables DisableDifferentFields.
        /// </summary>
        List<BaseTypes.Channel> _AllChannels;

        UIC.UIElementModels.TextBox.CaptionTextBox _ChannelCaption;

        BaseModel2 _Number;

        UIC.DialogPanels.ChListDlgPanels.ChannelProperies.Helpers.ChannelPropertiesFlagsHelpers _ChannelPropertiesFlagsHelpers;

        UIC.UIElementModels.TextBoxModel _CW;

        /// <summary>
        /// Enabled flags start true and are only cleared when the selected channels disagree on
        /// that field; a cleared flag makes SetCommonPropertiesToChannel skip the field, so
        /// differing values are left as they are.
        /// </summary>
        bool _bNumberEnabled = true;

        bool _bFolderEnabled = true;

        bool _bCwEnabled = true;

        UIC.DialogPanels.ChListDlgPanels.ChannelProperies.Helpers.ChannelPropertiesTransponderHelpers _ChannelPropertiesTransponderHelpers;

        UIC.DialogPanels.ChListDlgPanels.ChannelProperies.Helpers.ChannelPropertiesPidsHelpers _ChannelPropertiesPidsHelpers;

        /// <summary>
        /// Set from the init params; a new channel is imported through its provider on OK instead
        /// of being saved.
        /// </summary>
        bool _bIsNew;

        /// <summary>
        /// Remembers that the Apply button already wrote changes into the channel objects, so OK
        /// still saves them even though its own ApplyOptions then finds nothing new.
        /// </summary>
        bool _bAppliedChanges;

        UIC.DialogPanels.ChListDlgPanels.ChannelProperies.Helpers.ChannelPropertiesGuideLogoHelpers _ChannelPropertiesGuideLogoHelpers;

        UIC.UIElementModels.TextBoxModel _Folder;

        /// <summary>
        /// True for hardware tuner channels, or when the channel's provider reports the hw
        /// function; selects the provider label over the folder field.
        /// </summary>
        public bool bIsDVB;

        ChannelContextPlaybackWayCombobox _PlaybackWayCombobox;

        UIC.UIElementModels.LabelModel _Provider;

        /// <summary>
        /// ObjectParam may be a Channel, a Node or a List&lt;Node&gt;; each cast that fails yields
        /// null, so only the matching branch takes effect.
        /// </summary>
        public ChannelPropertiesDlgPanel(ContextParams p, DlgPanelInitParams pip)
            : base(p)
        {
            _Channel = pip.ObjectParam as BaseTypes.Channel;
            _bIsNew = pip.BoolParam;

            // A channel node overrides the channel taken from the cast above.
            _Node = pip.ObjectParam as Node;
            if (_Node != null && _Node.Type == Node.EType.channel)
            {
                _Channel = _Node.Channel;
            }

            // For a list, only channel nodes are collected, and the first of them becomes _Channel
            // unless a channel was already set.
            var nodes = pip.ObjectParam as List<Node>;
            if (nodes != null)
            {
                _AllChannels = new List<BaseTypes.Channel>();
                foreach (var ch in nodes)
                {
                    if (ch.Type == Node.EType.channel)
                    {
                        _AllChannels.Add(ch.Channel);
                        if (_Channel == null)
                        {
                            _Channel = ch.Channel;
                        }
                    }
                }

            }


            // Runs last, because building the controls needs _Channel and _AllChannels to be
            // resolved.
            InitElements(p.Creator);
        }

        /// <summary>
        /// In multi-channel mode, appends the channel count and a localized word, e.g. three
        /// channels give "Properties (3 …)" with the translated suffix.
        /// </summary>
        public override string GetCaption()
        {
            return g.GetString("Properties") + (_AllChannels == null ? "" : string.Format(" ({0} {1})", _AllChannels.Count, g.GetString("FolderInfo_channels")));
        }

        /// <summary>
        /// The order of creation sets the order of the controls on screen, with divider views
        /// between the groups.
        /// </summary>
        private void InitElements(UIElementModelsViewCreator cr)
        {
            // When this default is set, the flag and guide/logo helpers are not created, the
            // transponder helper is told to hide its fields, and the PID panel is opened at once.
            var hideTvpFrq = CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.HideTvpFrq);

            bIsDVB = TunerTypes.IsHwTuner (_Channel.m_TunerType);

            var p = TvSourcesManager._m.FlexyFindProviderForChannelID(_Channel.m_ID, _Channel.m_TunerType, TvSourceItem.EObjectFindMode.Default);
            if (p != null && (p.GetAvailableFunctions() & Functions.hw) != 0)
            {
                bIsDVB = true;
            }

            // Caption and number are edited only for a single channel; the number range runs from
            // 0 to int.MaxValue.
            if (_AllChannels == null)
            {
                _ChannelCaption = new UIC.UIElementModels.TextBox.CaptionTextBox(this, Creator.RootGroup, _Channel.m_Caption);

                _Number = new UIC.UIElementModels.NumberUpDownPanel.BaseModel2(
                    this,
                    cr.RootGroup,
                    g.GetString("Number"),
                    _Channel.m_ChannelNumber,
                    0,
                    int.MaxValue
                    );
                _Number.SetMinWidthID(ESetMinWidthIDParam.TextBox2ShortNumber);
            }

            if (bIsDVB == false)
            {
                _Folder = new TextBoxModel(this, cr.RootGroup, g.GetString("Folder"), _Channel.m_FolderName,
                    "folder",
                    null
                    );

                // Joins the captions of every channel tree containing the channel with "; ", e.g.
                // two trees "A" and "B" give "A; B".
                string s = "";
                foreach (var v in ChList.ChannelList._m.GetTreesList())
                {
                    if (v.FindChannel(_Channel) != null)
                    {
                        if (s != "")
                        {
                            s += "; ";
                        }
                        s += v.GetTreeCaption();
                    }
                }
                new LabelModel(this, Creator.RootGroup, g.GetString("ListName") + ": " + s);
            }
            else
            {
                // The provider label is only shown for a single DVB channel.
                if (_AllChannels == null)
                {
                    _Provider = new LabelModel(this, cr.RootGroup, GetProviderName(_Channel));
                }
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.RootGroup);

            if (hideTvpFrq == false)
            {
                _ChannelPropertiesFlagsHelpers = new ChannelPropertiesFlagsHelpers(this, _Channel);
                UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.RootGroup);
            }

            // The CW box is shown in hex, and is empty when the channel has no text description.
            if (Manager.Current.IsHide(BaseCustom.EHideFlags.ShowCW))
            {
                _CW = new TextBoxModel(this, cr.RootGroup, "CW",
                    _Channel.m_TextDescription == null ? null : string.Format("{0:X}", _Channel.m_TextDescription.m_CW), "cw", null
                    );
            }


            if (hideTvpFrq == false)
            {
                _ChannelPropertiesGuideLogoHelpers = new ChannelPropertiesGuideLogoHelpers(this, _Channel);
                UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.RootGroup);
            }

            _ChannelPropertiesTransponderHelpers = new ChannelPropertiesTransponderHelpers(this, _Channel, hideTvpFrq);
            UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.RootGroup);

            _ChannelPropertiesPidsHelpers = new ChannelPropertiesPidsHelpers(this, _Channel);
            // With the frequency fields hidden, the PID panel is expanded at once by calling its
            // show handler directly.
            if (hideTvpFrq)
            {
                _ChannelPropertiesPidsHelpers.ShowProc(null, null);
            }


            // The playback-way combobox is only added off the Win32 Windows platform.
            if (_Channel != null && GlobalCPC.IsWin32WindowsCpcPlatform == false)
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.RootGroup);

                _PlaybackWayCombobox = new ChannelContextPlaybackWayCombobox(this, _Channel, g.GetString("Options_Playback"), "");
            }

            // Runs after every helper exists, because it calls into them.
            DisableDifferentFields();
        }

        /// <summary>
        /// Builds a label from the folder name and the DVB network name.
        /// </summary>
        private string GetProviderName(BaseTypes.Channel ch)
        {

            // Example: folder "Mine" and network "Net1" give "Mine(Net1)"; an empty folder gives
            // the network name; an equal or empty network name gives the folder alone.
            var us = ch.m_FolderName;
            var them = ch.DVB == null ? "" : ch.DVB.m_NetworkName;
            if (us == "")
            {
                return them;
            }
            if (them == "" || them == us)
            {
                return us;
            }

            return string.Format("{0}({1})", us, them);
        }

        /// <summary>
        /// Compares each other channel with _Channel and disables a field at its first mismatch;
        /// once a field's enabled flag is false, it is not checked again.
        /// </summary>
        private void DisableDifferentFields()
        {
            if (_AllChannels == null)
            {
                return;
            }

            foreach (var ch in _AllChannels)
            {
                if (ch == _Channel)
                {
                    continue;
                }

                if (_Folder != null && _bFolderEnabled)
                {
                    if (ch.m_FolderName != _Channel.m_FolderName)
                    {
                        _Folder.SetEnabled(_bFolderEnabled = false);
                    }
                }

                if (_CW != null && _bCwEnabled)
                {
                    // A channel without DVB data or a text description counts as CW 0 on both
                    // sides of the comparison.
                    if ((ch.DVB == null || ch.m_TextDescription == null ? 0 : ch.m_TextDescription.m_CW) != (_Channel.DVB == null || _Channel.m_TextDescription == null ? 0 : _Channel.m_TextDescription.m_CW))
                    {
                        _CW.SetEnabled(_bCwEnabled = false);
                    }
                }


            }

            // The flag and guide/logo helpers can be null when the frequency fields are hidden, so
            // they are checked here, while the transponder and PID helpers always exist.
            if (_ChannelPropertiesFlagsHelpers != null)
            {
                _ChannelPropertiesFlagsHelpers.DisableDifferentFields(_AllChannels, _Channel);
            }


            _ChannelPropertiesTransponderHelpers.DisableDifferentFields(_AllChannels, _Channel);

            _ChannelPropertiesPidsHelpers.DisableDifferentFields(_AllChannels, _Channel);

            if (_ChannelPropertiesGuideLogoHelpers != null)
            {
                _ChannelPropertiesGuideLogoHelpers.DisableDifferentFields(_AllChannels, _Channel);
            }


        }

        public override void BeforeDestroy()
        {
            base.BeforeDestroy();
        }

        void State_SelectedChannelChangedFirst(bool IsSameFolder)
        {
            var node = this.OwnerAppWindow.ChannelListState.CurrentNode;
            this.OnChangeSelectedChannel(node, false);
        }


        #region IOnChangeSelectedChannel Members

        /// <summary>
        /// Ignores null and non-channel nodes; otherwise it switches the reference channel and
        /// reloads the controls from it.
        /// </summary>
        public void OnChangeSelectedChannel(Node node, bool before_close)
        {
            if (node == null)
            {
                return;
            }

            if (node.Type != Node.EType.channel)
            {
                return;
            }

            _Channel = node.Channel;

            _Node = node;

            FromChannelToUi();
        }

        /// <summary>
        /// Every control that was not created stays null and is skipped; the helpers reload their
        /// own fields.
        /// </summary>
        void FromChannelToUi()
        {
            if (_ChannelCaption != null)
            {
                _ChannelCaption.SetUIText(_Channel.m_Caption);
            }

            if (_Provider != null)
            {
                _Provider.SetText(GetProviderName(_Channel));
            }

            if (_Number != null)
            {
                _Number.SetValue(_Channel.m_ChannelNumber);
            }

            if (_Folder != null)
            {
                _Folder.SetUIText(_Channel.m_FolderName);
            }

            // Shows an empty string rather than null when the channel has no text description.
            if (_CW != null)
            {
                _CW.SetUIText(_Channel.m_TextDescription == null ? "" : string.Format("{0:X}", _Channel.m_TextDescription.m_CW));
            }

            if (_ChannelPropertiesFlagsHelpers != null )
            {
                _ChannelPropertiesFlagsHelpers.OnChangeSelectedChannel(_Channel);
            }

            _ChannelPropertiesTransponderHelpers.OnChangeSelectedChannel(_Channel);

            _ChannelPropertiesPidsHelpers.OnChangeSelectedChannel(_Channel);

            if (_ChannelPropertiesGuideLogoHelpers != null )
            {
                _ChannelPropertiesGuideLogoHelpers.OnChangeSelectedChannel(_Channel);
            }

        }

        #endregion

        /// <summary>
        /// Caption and playback way apply to _Channel alone, and the common properties apply to
        /// every selected channel; result flags are OR-combined.
        /// </summary>
        public override EApplyDialogResult ApplyOptions()
        {
            var res = EApplyDialogResult.NoChanged;
            bool bCaptionChanged = false;

            if (_ChannelCaption != null)
            {
                if (_ChannelCaption.GetValueFromUI() != _Channel.m_Caption)
                {
                    _Channel.m_Caption = _ChannelCaption.GetValueFromUI();
                    _Channel.SetUserChangedFlag(EUserChangedFlags.Caption, true);

                    res |= EApplyDialogResult.Changed;
                    bCaptionChanged = true;

                }

            }

            if (_PlaybackWayCombobox != null)
            {
                res = res | _PlaybackWayCombobox.OnOK();
            }

            if (_AllChannels != null)
            {
                foreach (var ch in _AllChannels)
                {
                    res |= SetCommonPropertiesToChannel(ch);
                }
            }
            else
            {
                res |= SetCommonPropertiesToChannel(_Channel);
            }

            // The caption update notification goes out after all fields are written.
            if (bCaptionChanged)
            {
                ChannelList._m.OnCaptionUpdate(_Channel.m_ID);
            }

            return res;
        }

        /// <summary>
        /// Writes only fields that exist and are still enabled, and returns Changed or a stronger
        /// flag when anything was written.
        /// </summary>
        private EApplyDialogResult SetCommonPropertiesToChannel(BaseTypes.Channel ch)
        {
            EApplyDialogResult res = EApplyDialogResult.NoChanged;

            if (_Folder != null && _bFolderEnabled)
            {
                if (_Folder.GetValueFromUI() != ch.m_FolderName)
                {
                    ch.m_FolderName = _Folder.GetValueFromUI();
                    res |= EApplyDialogResult.Changed;
                }
            }

            if (_CW != null && _bCwEnabled)
            {
                // Spaces are stripped before the hex parse, e.g. "1A 2B" becomes "1A2B" and parses
                // to 6699.
                string s = _CW.GetValueFromUI().Replace(" ", "").Trim();
                // Once the box has text or the channel has a nonzero CW, the CW is rewritten and
                // reported as Changed even if the value is the same.
                if (s != "" || (ch.m_TextDescription != null && ch.m_TextDescription.m_CW != 0))
                {
                    if (ch.m_TextDescription == null)
                    {
                        ch.m_TextDescription = new ChannelDescription();
                    }

                    // On a parse failure, TryParse stores 0, which clears the CW.
                    UInt64.TryParse(s, System.Globalization.NumberStyles.HexNumber, null, out ch.m_TextDescription.m_CW);

                    res |= EApplyDialogResult.Changed;
                }
            }



            // Setting a new number also marks it as user-changed.
            if (_bNumberEnabled && _Number != null)
            {
                if (_Number.GetValueFromUI() != ch.m_ChannelNumber)
                {
                    ch.m_UserChangedFlags |= EUserChangedFlags.ChannelNumber;
                    ch.m_ChannelNumber = _Number.GetValueFromUI();

                    res |= EApplyDialogResult.Changed;

                }
            }

            if (_ChannelPropertiesFlagsHelpers != null)
            {
                res = _ChannelPropertiesFlagsHelpers.SetCommonPropertiesToChannel(ch) | res;
            }


            res = _ChannelPropertiesTransponderHelpers.SetCommonPropertiesToChannel(ch) | res;

            res = _ChannelPropertiesPidsHelpers.SetCommonPropertiesToChannel(ch) | res;

            if (_ChannelPropertiesGuideLogoHelpers != null)
            {
                res = _ChannelPropertiesGuideLogoHelpers.SetCommonPropertiesToChannel(ch) | res;
            }

            return res;
        }

        /// <summary>
        /// Applies first, then either imports a new channel or saves each changed channel.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            var changes = ApplyOptionsAndSetChannelIfNeed();

             if (_bIsNew)
            {
                List<BaseTypes.Channel> list = new List<BaseTypes.Channel>();
                list.Add(_Channel);
                // Without a provider for the channel's device, the import cannot run and an error
                // sound is played instead.
                var v = ProvidersManager._m.FindProviderForDeviceID(_Channel.m_ID.m_DevID);
                if (v != null)
                {
                    var impPm = new ImportChannelsParams(v, list, EUpdateChannelsMode.ReplaceOrAddContentOfFile, ChannelList.ESelectPersistence.KeepSelectedChannelByCloneOrCurrentChannel);
                    ChList.ChannelList._m.ImportChannelsFromOneProvider(impPm, true);
                }
                else
                {
                    UIC.PlatformDepended.API.UiSounds.PlayError();
                }
            }
            else if (changes != EApplyDialogResult.NoChanged || _bAppliedChanges)
            {
                // Saves when this OK changed something or an earlier Apply did.
                if (_AllChannels != null)
                {
                    foreach (var ch in _AllChannels)
                    {
                        ChList.ChannelList._m.TrySaveSingleChannelFromBase(ch, default(ChList.Storage.ChannelsStorage.EQickSaveFields), true);
                    }
                }
                else
                {
                    ChList.ChannelList._m.TrySaveSingleChannelFromBase(_Channel, default(ChList.Storage.ChannelsStorage.EQickSaveFields), true);
                }
            }

            return EResult.Normal;
        }

        public override string  GetCustomButtonCaptionOrNull()
        {
               return  g.GetString("Button_Apply");
        }


        /// <summary>
        /// The second button, captioned "Update", exists only on iOS.
        /// </summary>
        public override string  GetSecondCustomButtonCaptionOrNull()
        {
            switch (GlobalCPC.CpcPlatform)
            {
                case ECpcPlatform.iOS:
                    return g.GetString("Update");
                default:
                    return null;
            }
        }

        /// <summary>
        /// Shared by OK, Apply and Update; it applies the options and records that changes were
        /// made.
        /// </summary>
        private EApplyDialogResult ApplyOptionsAndSetChannelIfNeed()
        {
            var changes = ApplyOptions();
            if (changes >= EApplyDialogResult.Changed) _bAppliedChanges = true;


            // If storage reports a graph for this channel, the channel is set again so the applied
            // values take effect.
            if (changes >= EApplyDialogResult.Changed && GraphDescriptionListStorage._m.IsPresentGraphForChannel(_Channel.m_ID, false))
            {
                CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(_Channel, false));
            }
            return changes;
        }


        public override bool  DoCustomButton()
        {
            ApplyOptionsAndSetChannelIfNeed();

            return true;
        }


        /// <summary>
        /// Applies the pending edits, then asks the scanner to update a clone of the channel; on
        /// success the scanned parameters are copied back and the controls are reloaded.
        /// </summary>
        public override bool  DoSecondCustomButton()
        {
                ApplyOptionsAndSetChannelIfNeed();

                var updatedChannel = _Channel.CloneMe();

                var b = CPC.Engines.Main.Engines.Current.Engine_GetScannerAPI().UpdateChannel(_Channel, ref updatedChannel);
                if (b)
                {
                    _Channel.UpdateParametersFromScannedOrImporterChannel(updatedChannel, false, ELogoSourceOfProvider.Unknown);
                    FromChannelToUi();
                }
 

            return true;
        }


        public override string  GetOKButtonCaptionOrNull()
        {
               return g.GetString("Button_OK");
        }


    }
}
