/*
 * Holds two small dialogs. LocalFilePropertiesDlgPanel shows a local-file channel's caption for
 * editing, along with its URL and any file metadata. On OK it writes a changed caption back, first
 * renaming the file for MPEG2 channels, and saves only when something changed. RenameDlgPanel
 * shows one text box prefilled from the init params. On OK or the keyboard's done action it closes
 * its owner and passes the text and the ObjectParam tag to the rename callback.
 */
using BaseTypes;
using ChList;
using CPC;
using CPC.Engines.MultiChannel;
using NoPCL;
using Providers;
using System;
using System.Text;
using UIC.UIElementModels;

namespace UIC.DialogPanels.ChListDlgPanels.ChannelProperies
{
    class LocalFilePropertiesDlgPanel : BaseDlgPanel, IOnChangeSelectedChannel
    {
        private Channel _Channel;
        private UIC.UIElementModels.TextBox.CaptionTextBox _ChannelCaption;
        private Node _Node; // node при вызове Dialog-а, который отображен сейчас в листе (!после закрытия диалога может быть уже null)

        private UIC.UIElementModels.UrlPanelModel _UrlPanel = null;

        // - Root items
        public LocalFilePropertiesDlgPanel(ContextParams p, DlgPanelInitParams pip)
           : base(p)
        {
            // ObjectParam may be a Channel or a Node. A channel node replaces the directly cast
            // channel.
            _Channel = pip.ObjectParam as Channel;
            _Node = pip.ObjectParam as Node;

            if (_Node != null && _Node.Type == Node.EType.Channel)
            {
                _Channel = _Node.Channel;
            }

            Provider p0 = ProvidersManager._m.FindProviderForDeviceID(_Channel.m_ID.m_DevID);

            // Without a provider for the channel's device, the constructor stops before creating
            // any control. The caption box then stays null and ApplyOptions changes nothing.
            if (p0 == null)
            {
                return;                
            }
            _ChannelCaption = new UIC.UIElementModels.TextBox.CaptionTextBox(this, Creator.RootGroup, _Channel.m_Caption);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            new LabelModel(this, Creator.RootGroup, _Channel.m_Url, false, true, false);

            // Performers, album and genres are shown only when the channel carries file metadata.
            if (_Channel.FileMetaData != null)
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                new LabelModel(this, Creator.RootGroup, Loc.g.GetString("Performers") + ": " + _Channel.FileMetaData.m_Performers);
                new LabelModel(this, Creator.RootGroup, Loc.g.GetString("Album") + ": " + _Channel.FileMetaData.m_Album);
                new LabelModel(this, Creator.RootGroup, Loc.g.GetString("Genres") + ": " + _Channel.FileMetaData.m_Genres);
            }
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Properties");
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
        /// Refreshes only the controls that exist and skips null ones.
        /// </summary>
        private void FromChannelToUi()
        {
            if (_ChannelCaption != null)
                _ChannelCaption.SetUIText(_Channel.m_Caption);

            if (_UrlPanel != null)
                _UrlPanel.SetUIValue(_Channel.m_Url);
        }

        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult re = EApplyDialogResult.NoChanged;

            bool bFlattenCaptionChanged = false;

            if (_ChannelCaption != null && _ChannelCaption.GetValueFromUI() != _Channel.m_Caption)
            {
                bool b_ok = true;
                // For MPEG2 channels the file is renamed first. If OnRename reports failure
                // through b_ok, the old caption is kept and no change is reported.
                if (_Channel.m_TunerType == ETunerTypes.MPEG2)
                {
                    Providers.LocalFiles.FileSyncModifier.OnRename(_Channel, _ChannelCaption.GetValueFromUI(), out b_ok);

                }

                if (b_ok)
                {
                    _Channel.m_Caption = _ChannelCaption.GetValueFromUI();
                    _Channel.SetUserChangedFlag(EUserChangedFlags.Caption, true);

                    re |= EApplyDialogResult.Changed;
                    bFlattenCaptionChanged = true;
                }
            }

            // A URL change assigns ChangedNeedRefreshChannel to re instead of OR-ing it in, and
            // the new URL is added to the quick-line input history.
            if (_UrlPanel != null && _Channel.m_Url != _UrlPanel.GetValueFromUI())
            {
                re = EApplyDialogResult.ChangedNeedRefreshChannel;
                _Channel.m_Url = _UrlPanel.GetValueFromUI();
                CPC.Engines.Storage.InputHistory._m.AddHistory(CPC.Engines.Storage.InputHistory.Aliases.QuickLine, _Channel.m_Url);

            }

            if (bFlattenCaptionChanged)
                ChList.ChannelList._m.OnCaptionUpdate(_Channel.m_ID);

            return re;
        }

        /// <summary>
        /// The channel is saved only when ApplyOptions reported a change.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            EApplyDialogResult re = ApplyOptions();

            if (re != EApplyDialogResult.NoChanged)
            {
                ChList.ChannelList._m.TrySaveSingleChannelFromBase(_Channel, ChList.Storage.ChannelsStorage.EQickSaveFields.Undefined);
            }

            return EResult.Normal;
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return Loc.g.GetString("Button_OK");
        }

    }

    /// <summary>
    /// Generic rename prompt. The caller supplies the initial text in Caption, the callback in
    /// RenameEvent and a tag in ObjectParam.
    /// </summary>
    class RenameDlgPanel : BaseDlgPanel
    {
        private UIC.PlatformDepended.IPlatformDialogs.RenameEventHandler _EventAfterText;

        private TextBoxModel _Text;
        private string _Value;
        private object _Tag;

        private DlgPanelInitParams _Params;

        public RenameDlgPanel(ContextParams p, DlgPanelInitParams ipm)
            : base(p)
        {
            _Params = ipm;
            _Value = ipm.Caption;
            _EventAfterText = ipm.RenameEvent;
            _Tag = ipm.ObjectParam;

            _Text = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Rename"), _Value, "Text");
            // The keyboard's done/next action takes the same path as the OK button.
            _Text.SetDoneAndNextEventFromKeyboard(DoneAndNextEvent);
        }

        public override string GetCaption()
        {
            return "";
        }

        public override bool IsTextBoxPresent()
        {
            return true;
        }

        void DoneAndNextEvent()
        {
            DoSelfOK(false);
        }

        /// <summary>
        /// Closes the owning popup first, then invokes the rename callback with the entered text
        /// and tag. Both callbacks are optional and skipped when null, and the method returns
        /// NoClose instead of Normal.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            string s = _Text.GetValueFromUI();

            _Params.PopupDoCloseOwner2?.Invoke();

            _EventAfterText?.Invoke(s, _Tag);

            return EResult.NoClose;
        }

        public override string GetOKButtonCaptionOrNull()
        {
            return Loc.g.GetString("Button_OK");
        }
    }
}
