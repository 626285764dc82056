/*
 * Builds the properties dialog for one channel, or for several selected channels at once, from a
 * Channel, a Node or a List<Node> passed in the init params. The constructor picks the reference
 * channel. InitElements creates the caption, number, folder or provider, CW and helper sections,
 * then DisableDifferentFields greys out fields whose values differ across the selection.
 * ApplyOptions writes UI values back through SetCommonPropertiesToChannel once per selected
 * channel and ORs the helpers' results into one EApplyDialogResult. DoSelfOK then imports a new
 * channel or saves the changed ones, while the Apply and Update buttons apply changes without
 * closing the dialog.
 */
using BaseTypes;
using ChList;
using CPC;
using CPC.Customization;
using CPC.Engines;
using NoPCL;
using Providers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.TextBox;

namespace UIC.DialogPanels.ChListDlgPanels.ChannelProperies
{
    /// <summary>
    /// Общий класс для редактирования свойств одного или множества каналов
    /// </summary>
    class ChannelPropertiesDlgPanel : BaseDlgPanel, IOnChangeSelectedChannel
    {
        /// <summary>
        /// The channel whose values fill the controls. With a multi-selection it is the first
        /// channel node of the list and is the reference every other channel is compared with.
        /// </summary>
        private Channel _Channel;

        private UIC.UIElementModels.TextBox.CaptionTextBox _ChannelCaption;

        private ChList.Node _Node; // node при вызове Dialog-а, который отображен сейчас в листе (!после закрытия диалога может быть уже null)

        /// <summary>
        /// Null when editing a single channel. When non-null the dialog is in multi-edit mode: it
        /// has no caption, number or provider controls, the title shows a count, and shared changes
        /// are written to every listed channel.
        /// </summary>
        private List<Channel> _AllChannels;

        // For 1 channel or iptv
        private bool _bNumberEnabled = true;
        private UIElementModels.NumberUpDownPanel.BaseModel2 _Number = null;

        /// <summary>
        /// Taken from pip.BoolParam. When set, DoSelfOK imports the channel through its provider
        /// instead of saving it.
        /// </summary>
        private bool _bIsNew;

        /// <summary>
        /// Set once an Apply or Update press changed something, so DoSelfOK still saves even when
        /// the final OK applies no further change.
        /// </summary>
        private bool _bAppliedChanges;

        TextBoxModel _CW = null;

        /// <summary>
        /// Each of these flags turns false once DisableDifferentFields sees a differing value.
        /// SetCommonPropertiesToChannel then skips that field, which leaves the channels' differing
        /// values as they are.
        /// </summary>
        private bool _bFolderEnabled = true;
        private bool _bCwEnabled = true;

        private Helpers.ChannelPropertiesFlagsHelpers _ChannelPropertiesFlagsHelpers;
        private Helpers.ChannelPropertiesTransponderHelpers _ChannelPropertiesTransponderHelpers;
        private Helpers.ChannelPropertiesPidsHelpers _ChannelPropertiesPidsHelpers;
        private Helpers.ChannelPropertiesGuideLogoHelpers _ChannelPropertiesGuideLogoHelpers;

        private TextBoxModel _Folder;
        private LabelModel _Provider;

        private ChannelContextPlaybackWayCombobox _PlaybackWayCombobox = null;

        /// <summary>
        /// True for hardware tuner channels, or when the channel's provider reports the DVB main
        /// provider flag. It chooses a provider label over the folder and list-name fields.
        /// </summary>
        public bool bIsDVB;

        // - Root items
        public ChannelPropertiesDlgPanel(ContextParams p, DlgPanelInitParams pip)
           : base(p)
        {
            // ObjectParam may be a Channel, a Node or a List<Node>. Each 'as' cast yields null for
            // the other kinds, so only the matching branch takes effect.
            _Channel = pip.ObjectParam as Channel;
            _bIsNew = pip.BoolParam;

            _Node = pip.ObjectParam as Node;

            if (_Node != null && _Node.Type == Node.EType.Channel)
            {
                _Channel = _Node.Channel;
            }

            // Если несколько выбраны...
            List<Node> l = pip.ObjectParam as List<Node>;
            if (l != null)
            {
                _AllChannels = new List<Channel>();
                foreach (Node n in l)
                {
                    if (n.Type == Node.EType.Channel)
                    {
                        _AllChannels.Add(n.Channel);

                        // The first channel node in the selection becomes the reference channel.
                        // Nodes that are not channels are ignored entirely.
                        if (_Channel == null)
                            _Channel = n.Channel;
                    }
                }
            }

            InitElements(p.Creator);

            
        }

        public override string GetCaption()
        {
            // For 3 selected channels the title is the localized "Properties" followed by " (3 "
            // plus the localized channels word and ")". For a single channel it is only
            // "Properties".
            return Loc.g.GetString("Properties") + (_AllChannels == null ? "" : string.Format(" ({0} {1})", _AllChannels.Count, Loc.g.GetString("FolderInfo_channels")));
        }

        private void InitElements(UIElementModelsViewCreator cr)
        {
            // When the short-properties default is on, the flags and guide/logo helpers are never
            // created and stay null, which is why every later use null-checks them.
            bool bForceShortVersion0 = CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.ShortChannelProperties);

            bIsDVB = TunerTypes.IsHwTuner(_Channel.m_TunerType);

            // A provider found for the channel can mark it DVB even when its tuner type is not a
            // hardware tuner.
            if ((TvSourcesManager._m.FlexyFindProviderForChannelID(_Channel.m_ID, _Channel.m_TunerType, Providers.TvSourceItem.EObjectFindMode.Default) is Provider p))
            {
                if (p.GetAvailableFunctions().HasFlag(Providers.AvailableFunctions.EFlags.DVBMainProvider))
                    bIsDVB = true;
            }

            // Caption and number are created only for a single channel. In multi-edit they stay
            // null, so they are neither applied nor refreshed.
            if (_AllChannels == null)
            {
                _ChannelCaption = new UIC.UIElementModels.TextBox.CaptionTextBox(this, Creator.RootGroup, _Channel.m_Caption);

                _Number = new UIElementModels.NumberUpDownPanel.BaseModel2(this, cr.RootGroup, Loc.g.GetString("Number"), _Channel.m_ChannelNumber, 0, int.MaxValue);
                _Number.SetMinWidthID(ESetMinWidthIDParam.TextBox2ShortNumber);
            }

            if (!bIsDVB)
            {
                _Folder = new TextBoxModel(this, cr.RootGroup, Loc.g.GetString("Folder"), _Channel.m_FolderName, "folder");
                string s = "";
                // Joins the captions of all channel trees that contain this channel with "; ". For
                // example, trees A and B give "A; B".
                foreach (ChannelTree ct in ChList.ChannelList._m.GetTreesList().Where(t => t.FindChannel(_Channel) != null))
                {
                    if (s != "")
                        s += "; ";
                    s += ct.GetTreeCaption();
                }

                 new LabelModel(this, Creator.RootGroup, Loc.g.GetString("ListName") + ": " + s);
            }
            else
            {
                // The provider label shows the folder and network name combined as in
                // GetProviderName.
                if (_AllChannels == null)
                    _Provider = new LabelModel(this, cr.RootGroup, GetProviderName(_Channel));
            }            

            UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.RootGroup);

            if (!bForceShortVersion0)
            {
                _ChannelPropertiesFlagsHelpers = new Helpers.ChannelPropertiesFlagsHelpers(this, _Channel);

                UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.RootGroup);
            }

            if (Manager.Current.IsHide(BaseCustom.EHideFlags.ShowCW))
            {
                // CW is shown as uppercase hex without a prefix, so 255 becomes "FF".
                // SetCommonPropertiesToChannel parses it back as hex.
                _CW = new TextBoxModel(this, cr.RootGroup, "CW", _Channel.m_TextDescription != null ? string.Format("{0:X}", _Channel.m_TextDescription.m_CW) : null, "cw");
            }

            if (!bForceShortVersion0)
            {
                _ChannelPropertiesGuideLogoHelpers = new Helpers.ChannelPropertiesGuideLogoHelpers(this, _Channel);

                UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.RootGroup);
            }

            // The transponder and PIDs helpers are created in every case, so later calls use them
            // without null checks.
            _ChannelPropertiesTransponderHelpers = new Helpers.ChannelPropertiesTransponderHelpers(this, _Channel, bForceShortVersion0);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.RootGroup);

            _ChannelPropertiesPidsHelpers = new Helpers.ChannelPropertiesPidsHelpers(this, _Channel);
            // In the short version the PIDs section is expanded at once by calling its show
            // handler directly with null arguments.
            if (bForceShortVersion0)
                _ChannelPropertiesPidsHelpers.ShowProc(null, null);

            if (_Channel != null)
            {
                // The playback-way combobox is added only on non-Win32 platforms. ApplyOptions
                // calls its OnOK when it exists.
                if (!GlobalCPC.IsWin32WindowsCpcPlatform)
                {
                    UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.RootGroup);
                    _PlaybackWayCombobox = new ChannelContextPlaybackWayCombobox(this, _Channel, Loc.g.GetString("Options_Playback"), "");

                }
            }

            // Must run after every control and helper exists, because it disables some of them.
            DisableDifferentFields();
        }

        /// <summary>
        /// Combines the folder name with the DVB network name. An empty folder gives the network
        /// name, and an empty or equal network name gives the folder. Otherwise the result is
        /// "Folder(Network)", so folder "Sat" with network "Net1" gives "Sat(Net1)".
        /// </summary>
        private string GetProviderName(Channel ch)
        {
            string fname = ch.m_FolderName;
            string n = ch.DVB != null ? ch.DVB.m_NetworkName : "";

            if ("" == fname)
                return n;

            if ("" == n || n == fname)
                return fname;

            return string.Format("{0}({1})", fname, n);
        }

        /// <summary>
        /// Acts only on a multi-selection. It compares each other channel with _Channel and
        /// disables a field the first time a difference appears. The enabled flags stop repeated
        /// SetEnabled calls, and a missing text description counts as CW 0. Each helper then does
        /// the same for its own fields.
        /// </summary>
        private void DisableDifferentFields()
        {
            if (_AllChannels == null) return;

            foreach (Channel ch in _AllChannels)
            {
                if (ch == _Channel) continue;

                if (_Folder != null && _bFolderEnabled && ch.m_FolderName != _Channel.m_FolderName)
                {
                    _Folder.SetEnabled(_bFolderEnabled = false);
                }

                if (_CW != null && _bCwEnabled && ((ch.m_TextDescription?.m_CW ?? 0) != (_Channel.m_TextDescription?.m_CW ?? 0)))
                {
                    _CW.SetEnabled(_bCwEnabled = false);
                }
            }

            if (_ChannelPropertiesFlagsHelpers != null)
                _ChannelPropertiesFlagsHelpers.DisableDifferentFields(_AllChannels, _Channel);
            _ChannelPropertiesTransponderHelpers.DisableDifferentFields(_AllChannels, _Channel);
            _ChannelPropertiesPidsHelpers.DisableDifferentFields(_AllChannels, _Channel);

            if (_ChannelPropertiesGuideLogoHelpers != null)
                _ChannelPropertiesGuideLogoHelpers.DisableDifferentFields(_AllChannels, _Channel);
        }

        public override void BeforeDestroy()
        {
            base.BeforeDestroy();
        }

        private void State_SelectedChannelChangedFirst(bool IsSameFolder)
        {
            Node n = OwnerAppWindow.ChannelListState.CurrentNode;
            OnChangeSelectedChannel(n, false);
        }

        /// <summary>
        /// Null and non-channel nodes are ignored, so the dialog keeps showing the previous
        /// channel. _AllChannels is not touched here.
        /// </summary>
        public void OnChangeSelectedChannel(Node node, bool before_close)
        {
            if (node == null)
                return;

            if (node.Type != Node.EType.Channel)
                return;

            _Channel = node.Channel;
            _Node = node;

            FromChannelToUi();
        }

        /// <summary>
        /// Refreshes caption, provider, number, folder, CW and the helpers.
        /// </summary>
        private void FromChannelToUi()
        {
            // Controls that were never created are null and skipped, so this works in both single
            // and multi mode.
            if (_ChannelCaption != null)
                _ChannelCaption.SetUIText(_Channel.m_Caption);

            _Provider?.SetText(GetProviderName(_Channel));

            if (_Number != null)
                _Number.SetValue(_Channel.m_ChannelNumber);

            if (_Folder != null)
                _Folder.SetUIText(_Channel.m_FolderName);

            if (_CW != null)
                _CW.SetUIText(_Channel.m_TextDescription == null ? "" : string.Format("{0:X}", _Channel.m_TextDescription.m_CW));

            if (_ChannelPropertiesFlagsHelpers != null)
                _ChannelPropertiesFlagsHelpers.OnChangeSelectedChannel(_Channel);
            _ChannelPropertiesTransponderHelpers.OnChangeSelectedChannel(_Channel);
            _ChannelPropertiesPidsHelpers.OnChangeSelectedChannel(_Channel);
            if (_ChannelPropertiesGuideLogoHelpers != null)
                _ChannelPropertiesGuideLogoHelpers.OnChangeSelectedChannel(_Channel);
        }

        /// <summary>
        /// Caption and playback way apply only to _Channel. Shared fields go to each selected
        /// channel, and the results are combined with bitwise OR so that any change bit survives.
        /// </summary>
        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult re = EApplyDialogResult.NoChanged;

            bool bFlattenCaptionChanged = false;

            if (_ChannelCaption != null && _ChannelCaption.GetValueFromUI() != _Channel.m_Caption)
            {
                _Channel.m_Caption = _ChannelCaption.GetValueFromUI();
                _Channel.SetUserChangedFlag(EUserChangedFlags.Caption, true);

                re |= EApplyDialogResult.Changed;
                bFlattenCaptionChanged = true;
            }

            if (_PlaybackWayCombobox != null)
                re = _PlaybackWayCombobox.OnOK() | re;

            if (_AllChannels != null)
            {
                foreach (Channel ch in _AllChannels)
                {
                    re = SetCommonPropertiesToChannel(ch) | re;
                }
            }
            else
            {
                re = SetCommonPropertiesToChannel(_Channel) | re;
            }

            // OnCaptionUpdate runs only after all other fields are written, and only if the
            // caption changed.
            if (bFlattenCaptionChanged)
                ChList.ChannelList._m.OnCaptionUpdate(_Channel.m_ID);

            return re;
        }

        /// <summary>
        /// Writes the dialog's shared fields into one channel and skips fields disabled because
        /// their values differed across the selection. ApplyOptions calls it once per channel in
        /// multi-edit.
        /// </summary>
        private EApplyDialogResult SetCommonPropertiesToChannel(Channel ch)
        {
            EApplyDialogResult re = EApplyDialogResult.NoChanged;

            // Fully common
            if (_Folder != null && _bFolderEnabled && _Folder.GetValueFromUI() != ch.m_FolderName)
            {
                ch.m_FolderName = _Folder.GetValueFromUI();
                re |= EApplyDialogResult.Changed;
            }

            if (_CW != null && _bCwEnabled)
            {                
                // Spaces are stripped before parsing, so "AB CD" becomes "ABCD".
                string s = _CW.GetValueFromUI().Replace(" ", "").Trim();
                // The CW is written when the box is non-empty or the channel already has a
                // non-zero CW. A missing description is created first.
                if (s != "" || (ch.m_TextDescription != null && ch.m_TextDescription.m_CW != 0))
                {
                    if (ch.m_TextDescription == null)
                        ch.m_TextDescription = new ChannelDescription();

                    // On a failed parse TryParse stores 0, so an empty or non-hex entry sets the
                    // CW to 0.
                    ulong.TryParse(s, NumberStyles.HexNumber, null, out ch.m_TextDescription.m_CW);
                    re |= EApplyDialogResult.Changed;
                }
            }

            // The Number user-changed flag is set together with the new number.
            if (_bNumberEnabled && _Number != null && _Number.GetValueFromUI() != ch.m_ChannelNumber)
            {
                ch.m_UserChangedFlags |= EUserChangedFlags.Number;
                ch.m_ChannelNumber = _Number.GetValueFromUI();
                re |= EApplyDialogResult.Changed;
            }

            if (_ChannelPropertiesFlagsHelpers != null)
                re = _ChannelPropertiesFlagsHelpers.SetCommonPropertiesToChannel(ch) | re;
            re = _ChannelPropertiesTransponderHelpers.SetCommonPropertiesToChannel(ch) | re;
            re = _ChannelPropertiesPidsHelpers.SetCommonPropertiesToChannel(ch) | re;

            if (_ChannelPropertiesGuideLogoHelpers != null)
            {
                re = _ChannelPropertiesGuideLogoHelpers.SetCommonPropertiesToChannel(ch) | re;
            }

            return re;
        }

        /// <summary>
        /// Applies the edits first. A new channel is then imported through the provider found by
        /// its device ID using AddAllNewChannels, with an error sound if no provider is found.
        /// Otherwise the edited channels are saved.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            EApplyDialogResult re = ApplyOptionsAndSetChannelIfNeed();

            if (_bIsNew)
            {
                List<Channel> cl = new List<Channel>();
                cl.Add(_Channel);

                Provider p = ProvidersManager._m.FindProviderForDeviceID(_Channel.m_ID.m_DevID);
                if (p != null)
                {
                    ImportChannelsParams e = new ImportChannelsParams(p, cl, EUpdateChannelsMode.AddAllNewChannels);
                    ChList.ChannelList._m.ImportChannelsFromOneProvider(e);
                }
                else
                {
                    UIC.PlatformDepended.API.UiSounds.PlayError();
                }
            }
            else
            {
                // Saves when this OK changed something or an earlier Apply or Update press already
                // did.
                if (re != EApplyDialogResult.NoChanged || _bAppliedChanges)
                {
                    if (_AllChannels != null)
                    {
                        foreach (Channel ch in _AllChannels)
                        {
                            ChList.ChannelList._m.TrySaveSingleChannelFromBase(ch, ChList.Storage.ChannelsStorage.EQickSaveFields.Undefined);
                        }
                    }
                    else
                    {
                        ChList.ChannelList._m.TrySaveSingleChannelFromBase(_Channel, ChList.Storage.ChannelsStorage.EQickSaveFields.Undefined);
                    }
                }
            }

            return EResult.Normal;
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return Loc.g.GetString("Button_Apply");
        }

        public override string GetSecondCustomButtonCaptionOrNull()
        {
            // The second button exists only on the TV400 platform. Returning null leaves the
            // button out.
            return GlobalCPC.CpcPlatform == ECpcPlatform.TV400 ? Loc.g.GetString("Update") : null;
        }

        private EApplyDialogResult ApplyOptionsAndSetChannelIfNeed()
        {
            EApplyDialogResult re = ApplyOptions();
            // Any result at or above Changed marks the dialog as having applied changes. If a
            // graph exists for the channel, the channel is set as current again.
            if (re >= EApplyDialogResult.Changed)
            {                
                _bAppliedChanges = true;
                if (CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.IsPresentGraphForChannel(_Channel.m_ID))
                {
                    Main.SetCurrentChannel(new SetChannelParams(_Channel, false));
                }
            }

            return re;
        }

        public override bool DoCustomButton()
        {
            ApplyOptionsAndSetChannelIfNeed();

            return true;
        }

        public override bool DoSecondCustomButton()
        {
            ApplyOptionsAndSetChannelIfNeed();

            // The scan works on a clone, so _Channel is updated only when UpdateChannel succeeds,
            // after which the controls are reloaded from it.
            BaseTypes.Channel chTo = _Channel.CloneMe();
            if (Main.Engines.Current.Engine_GetScannerAPI().UpdateChannel(_Channel, ref chTo))
            {
                _Channel.UpdateParametersFromScannedChannel(chTo, false);

                FromChannelToUi();
            }

            return true;
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return Loc.g.GetString("Button_OK");
        }
    }
}
