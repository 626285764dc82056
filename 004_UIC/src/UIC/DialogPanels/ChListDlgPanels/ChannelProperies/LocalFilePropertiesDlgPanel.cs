/*
 * Shows properties for a local file channel: an editable caption, the URL label and, when present,
 * performer, album and genre metadata. The constructor picks the channel from a Channel or Node
 * parameter. It builds controls only if a provider exists for the channel's device. ApplyOptions
 * writes the caption back, letting file channels veto a rename, and DoSelfOK saves the channel
 * when anything changed.
 */
using System.Text;
using BaseTypes;
using UIC.UIElementModels.TextBox;
using ChList;
using Providers.LocalFiles;
using UIC.UIElementModels;
using CPC.Loc;
using CPC.Engines.Storage;
using Providers;

namespace UIC.DialogPanels.ChListDlgPanels.ChannelProperies
{
    class LocalFilePropertiesDlgPanel : BaseDlgPanel, IOnChangeSelectedChannel
    {
        UIC.UIElementModels.TextBox.CaptionTextBox _ChannelCaption;

        BaseTypes.Channel _Channel;

        UIC.UIElementModels.UrlPanelModel _UrlPanel;

        Node _Node;

        /// <summary>
        /// Returns before building any control when no provider matches the device; ApplyOptions
        /// then finds no controls and reports no change.
        /// </summary>
        public LocalFilePropertiesDlgPanel(ContextParams p, DlgPanelInitParams pip)
            : base(p)
        {
            // A Node parameter overrides the Channel cast when the node is a channel.
            _Channel = pip.ObjectParam as BaseTypes.Channel;

            _Node = pip.ObjectParam as Node;
            if (_Node != null && _Node.Type == Node.EType.channel)
            {
                _Channel = _Node.Channel;
            }

            if (ProvidersManager._m.FindProviderForDeviceID(_Channel.m_ID.m_DevID) == null)
            {
                return;
            }

     
            _ChannelCaption = new UIC.UIElementModels.TextBox.CaptionTextBox(this, Creator.RootGroup, _Channel.m_Caption);



            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            new LabelModel(this, Creator.RootGroup, _Channel.m_Url, false, true, false);


            // The metadata section is added only when the channel carries file metadata.
            if (_Channel.FileMetaData != null)
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                new LabelModel(this, Creator.RootGroup, g.GetString("Performers") + ": " + _Channel.FileMetaData.m_Performers);
                new LabelModel(this, Creator.RootGroup, g.GetString("Album") + ": " + _Channel.FileMetaData.m_Album);
                new LabelModel(this, Creator.RootGroup, g.GetString("Genres") + ": " + _Channel.FileMetaData.m_Genres);
            }
        }

        public override string GetCaption()
        {
            return g.GetString("Properties");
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

        void FromChannelToUi()
        {
            if (_ChannelCaption != null)
            {
                _ChannelCaption.SetUIText(_Channel.m_Caption);
            }

            if (_UrlPanel != null)
            {
                _UrlPanel.SetUIValue(_Channel.m_Url);
            }


        }

        #endregion

        /// <summary>
        /// Caption and URL are compared with the channel and written only when they differ.
        /// </summary>
        public override EApplyDialogResult ApplyOptions()
        {
            var res = EApplyDialogResult.NoChanged;
            bool bCaptionChanged = false;
            if (_ChannelCaption != null)
            {
                if (_ChannelCaption.GetValueFromUI() != _Channel.m_Caption)
                {
                    var save = true;
                    // For file channels, the rename goes through FileSyncModifier first; its out
                    // value decides whether the new caption is stored.
                    if (_Channel.m_TunerType == ETunerType.File)
                    {
                        FileSyncModifier.OnRename(_Channel, _ChannelCaption.GetValueFromUI(), out save);
                    }

                    if (save)
                    {
                        _Channel.m_Caption = _ChannelCaption.GetValueFromUI();
                        _Channel.SetUserChangedFlag(EUserChangedFlags.Caption, true);
                        res |= EApplyDialogResult.Changed;
                        bCaptionChanged = true;
                    }



                }

            }

            if (_UrlPanel != null)
            {
                if (_Channel.m_Url != _UrlPanel.GetValueFromUI())
                {
                    res = EApplyDialogResult.ChangedNeedRefreshChannel;

                    _Channel.m_Url = _UrlPanel.GetValueFromUI();

                    // A changed URL is also added to the quick-line input history.
                    InputHistory._m.AddHistory(InputHistory.Aliases.QuickLine, _Channel.m_Url);
                }

            }

            if (bCaptionChanged)
            {
                ChannelList._m.OnCaptionUpdate(_Channel.m_ID);
            }

            return res;
        }

        /// <summary>
        /// Saves the channel only when ApplyOptions reports a change.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {

            if (ApplyOptions() != EApplyDialogResult.NoChanged)
            {
                ChannelList._m.TrySaveSingleChannelFromBase(_Channel, default(ChList.Storage.ChannelsStorage.EQickSaveFields), true);
            }

            return EResult.Normal;
        }


        public override string  GetOKButtonCaptionOrNull()
        {
               return g.GetString("Button_OK");
        }


    }
}
