/*
 * Builds the channel-list options page: factory-made single-click and guide-tooltip elements, a
 * divider, the optional history and crypted-channel check boxes, another divider, then the logo
 * path and user-logo priority controls. SwitchSimpleMode hides advanced controls and asks the
 * owning page to relayout. ApplyOptions only defers to the base class, and UpdateSettingsOnUI does
 * nothing.
 */
using CPC.Customization;
using CPC.Engines.Settings;
using static CPC.Loc;
using Providers;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.Folder;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    class ProgDvbChannelListOptions : BaseDlgPanel
    {
        //------Список каналов -------
        UIC.UIElementModels.CheckBox.ChannelsHistory _ChannelsHistory;
		UIC.UIElementModels.CheckBox.SkipCryptedChannels _SkipCryptedChannels;
        EnterLogosPath _EnterLogosPathPanel;
        UIElementModels.CheckBox.UserLogosMostPriority _UserLogosMostPriority;

        /// <summary>
        /// Last mode handled by SwitchSimpleMode; because it starts false, a first call with false
        /// only runs the decryption visibility check.
        /// </summary>
        bool _bSimpleMode = false;

        public ProgDvbChannelListOptions(ContextParams cp)
            : base(cp)
        {
            var uem = cp.Creator;
            UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.SingleClick);
            UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.TooltipsGuide);
            UIElementModelsViewCreator.Factory.CreateDivLiveView(uem.RootGroup);
            // When the customization marks the history section hidden, no history box is created
            // and _ChannelsHistory stays null.
            if (!CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.bIsHidden_SectionRecordHistory))
            {
                _ChannelsHistory = new ChannelsHistory(this);
            }
            // Without the ProgDVB engine this field stays null, which is why SwitchSimpleMode
            // checks it before each use.
            if (GlobalCPC.IsProgDVBEnginePossible)
            {
                _SkipCryptedChannels = new SkipCryptedChannels(this);
            }
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _EnterLogosPathPanel = new EnterLogosPath(this);
            _UserLogosMostPriority = new UserLogosMostPriority(this);
        }

        public override string GetCaption()
        {
            return g.GetString("Channel List");
        }

        public override void SwitchSimpleMode(bool simple)
        {
            Providers.AvailableFunctions af = Providers.ProvidersManager._m.GetAllAvailableFunctions();
            // Crypted channel skipping is shown only in advanced mode when some provider offers
            // decryption; this runs before the early return so provider changes are picked up each
            // call.
            if (_SkipCryptedChannels != null) _SkipCryptedChannels.SetVisible(!simple && (af & Providers.AvailableFunctions.Decryption) == Providers.AvailableFunctions.Decryption);

            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;
            // The logo priority box is always created in the constructor, so it needs no null
            // check.
            _UserLogosMostPriority.SetVisible(!simple);
            // This overrides the decryption check above whenever the mode actually changes.
            if (_SkipCryptedChannels != null) _SkipCryptedChannels.SetVisible(!simple);
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        public override void UpdateSettingsOnUI(AllSettings s)
        {
        }

        public override EApplyDialogResult ApplyOptions()
        {
            return base.ApplyOptions();
        }
    }
}
