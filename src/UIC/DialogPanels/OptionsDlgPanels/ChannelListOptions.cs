/*
 * Builds the channel list options panel: history and most-popular lists with their Clear buttons,
 * guide and channel display options, numbering, logo folder and priority, and mobile layout
 * choices. Platform checks and customization flags decide which controls exist, so most fields may
 * be null. Simple mode hides three options and the extra-options button content. `ApplyOptions`
 * also reinitializes the user logo folder when its path changed.
 */
using CPC;
using CPC.Customization;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.Folder;
using CPC.Engines.Settings;
using ChList;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class ChannelListOptions : BaseDlgPanel
    {
        #region LA 
        ChListStyleForLogos _ChListStyleForLogos;
        private ChListOnAllScreenOption _ChListOnAllScreenOption;
        private ChListInOneColumnOption _ChListInOneСolumnOption;
        ChannelsHistory _ChannelsHistory;
        ButtonModel _ChannelsHistoryClear;
        ChannelsLastImported _ChannelsLastImported;
        ChannelsMostPopular _ChannelsMostPopular;
        ButtonModel _ChannelsMostPopularClear;
        ShowChannelParamsOptions _ShowChannelParamsOptionsCheckBoxPanel;
        ShowChannelGuideDescrOption _ShowChannelGuideDescrOption;
        ChNumberStrategy _ChNumberStrategy;
        SkipCryptedChannels _SkipCryptedChannels;
        SearchInAllLists _SearchInAllLists;
        CloseListAfterSetChannel _CloseListAfterSetChannel;
        EnterLogosPath _EnterLogosPathPanel;
        UserLogosMostPriority _UserLogosMostPriority;
        MoreOptionsButtonHelper _MoreOptionsButtonHelper;
        #endregion
        bool _bSimpleMode = false;
        public ChannelListOptions(ContextParams cp) : base(cp)
        {
            // The history row and its Clear button are left out when the customization default
            // turns channel history off.
            if (!CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.NoChannelHistory))
            {
                this._ChannelsHistory = new ChannelsHistory(this);
                // After clearing, the button disables itself, since there is nothing left to clear
                // until the panel is built again.
                _ChannelsHistoryClear = new ButtonModel(this, cp.Creator.RootGroup, Loc.g.GetString("Button_Clear"), "", (s, e) =>
                {
                    ChListHistoryTree.ClearHistory();
                    _ChannelsHistoryClear.SetEnabled(false);
                });
                // The button starts disabled when the history tree is not needed, and the
                // most-popular Clear button below starts disabled when no such list exists.
                if (!ChListHistoryTree.IsNeedHistoryTree())
                    _ChannelsHistoryClear.SetEnabled(false);
            }
            _ChannelsMostPopular = new ChannelsMostPopular(this);
            _ChannelsMostPopularClear = new ButtonModel(this, cp.Creator.RootGroup, Loc.g.GetString("Button_Clear"), "", (s, e) =>
            {
                MostPopularTree.ClearMostPopular();
                _ChannelsMostPopularClear.SetEnabled(false);
            });
            if (TreesManager.GetMostPopularList() == null)
                _ChannelsMostPopularClear.SetEnabled(false);

            this._ChannelsLastImported = new ChannelsLastImported(this);
            this._ShowChannelGuideDescrOption = new ShowChannelGuideDescrOption(this);
            if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
            {
                _ShowChannelParamsOptionsCheckBoxPanel = new ShowChannelParamsOptions(this);
                if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.ChannelNumberSettings))
                {
                    _ChNumberStrategy = new ChNumberStrategy(this);
                }
                if (GlobalCPC.IsProgDVBEnginePossible)
                {
                    this._SkipCryptedChannels = new SkipCryptedChannels(this);
                }

                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                // The second divider appears only when the two options above it were added, which
                // is on every platform except win_2000.
                bool addDiv1 = false;
                if (!(GlobalCPC.CpcPlatform == ECpcPlatform.win_2000))
                {
                    this._CloseListAfterSetChannel = new CloseListAfterSetChannel(this);
                    this._SearchInAllLists = new SearchInAllLists(this);
                    addDiv1 = true;
                }
                if (addDiv1)
                    UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                // The logo folder and logo priority options are left out on both net platforms.
                if (GlobalCPC.CpcPlatform != ECpcPlatform.net_multiscreen && GlobalCPC.CpcPlatform != ECpcPlatform.net_singlescreen)
                {
                    this._EnterLogosPathPanel = new EnterLogosPath(this);
                    this._UserLogosMostPriority = new UserLogosMostPriority(this);
                }
                _ChListStyleForLogos = new ChListStyleForLogos(this);
            }
            // On iOS and Android, the all-screen option is offered only when the display does not
            // already force all-screen on small screens.
            if (GlobalCPC.IsAnyIOSPlatform || GlobalCPC.CpcPlatform == ECpcPlatform.android)
            {
                if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
                {
                    if (!OwnerAppWindow.DisplayState.bForceAllScreenOnSmallScreen)
                        this._ChListOnAllScreenOption = new ChListOnAllScreenOption(this);
                }
                this._ChListInOneСolumnOption = new ChListInOneColumnOption(this);
            }
            _MoreOptionsButtonHelper = new MoreOptionsButtonHelper(this);
        }
        public override string GetCaption()
        {
            // The caption depends on the same TV options flag that controls most of this panel.
            if (!CPC.Customization.Manager.Current.IsHide(BaseCustom.EHideFlags.OptionsForTV))
                return Loc.g.GetString("Options_ChannelList");
            else
                return Loc.g.GetString("Epg_List");
        }
        /// <summary>
        /// Only the channel params, crypted channels and search-in-all-lists options are hidden in
        /// simple mode; fields that were never created are skipped.
        /// </summary>
        public override void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple)
                return;
            _bSimpleMode = simple;
            if (_ShowChannelParamsOptionsCheckBoxPanel != null)
                _ShowChannelParamsOptionsCheckBoxPanel.SetVisible(!simple);
            if (_SkipCryptedChannels != null)
                _SkipCryptedChannels.SetVisible(!simple);
            if (_SearchInAllLists != null)
                _SearchInAllLists.SetVisible(!simple);
            if (_MoreOptionsButtonHelper != null)
                _MoreOptionsButtonHelper.OnSimple(simple);
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }
        public override EApplyDialogResult ApplyOptions()
        {
            // The path is read before the base apply stores the new value, so the two can be
            // compared afterwards.
            var oldLogosPath = ChListOptions.UserLogosPath;
            var res = base.ApplyOptions();
            if (oldLogosPath != ChListOptions.UserLogosPath)
            {
                Tools.ChLogos.ChannelLogosUserFolder._m.Init2();
                // A changed logo path always reports `Changed`, even when the base apply returned
                // `NoChanged`.
                res = EApplyDialogResult.Changed;
            }
            return res;
        }
    }
}
