/*
 * Builds the channel list page from two elements made by the view factory, a recently-viewed
 * history checkbox, an encrypted-channel skip checkbox, a logos folder and a logo priority
 * checkbox. The history checkbox is left out when a customization default hides it, and the skip
 * checkbox when the ProgDVB engine is not possible. SwitchSimpleMode hides the advanced controls
 * in simple mode. UpdateSettingsOnUI does nothing, and ApplyOptions defers entirely to the base
 * page.
 */
using BaseEngine;
using CPC;
using CPC.Customization;
using CPC.Engines.Settings;
using CPC.Loc;
using Providers;
using System.Collections.Generic;
using System.Text;
using UIC.EpgGridPlaylistSimpleItems;
using UIC.LeftSide;
using UIC.Models;
using UIC.PopupDialogs;
using UIC.UIElementModels;

namespace UIC.OptionsPages
{
    class ProgDvbChannelListOptions : LeftSideBasePage
    {
        #region UIElements

        UIElementModels.CheckBox.ChannelsHistory _ChannelsHistory;
        UIElementModels.CheckBox.SkipCryptedChannels _SkipCryptedChannels = null;
        UIElementModels.Folder.EnterLogosPath _EnterLogosPathPanel;
        UIElementModels.CheckBox.UserLogosMostPriority _UserLogosMostPriority;
        #endregion //UIElements
        bool _bSimpleMode = false;

        public ProgDvbChannelListOptions(object parentView, ContextParams cp) : base(cp)
        {
            var creator = cp.Creator;
            // The single-click and guide-tooltip options are built by the view factory rather than
            // held in fields here.
            UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.SingleClick);
            UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.TooltipsGuide);

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);

            // The history checkbox stays null when the customization default marks it hidden.
            if(!CPC.Customization.CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.b_ChannelList_HideRecentlyViewedChannelSettings))
                _ChannelsHistory = new CheckBox.ChannelsHistory(this);

            if (GlobalCPC.IsProgDVBEnginePossible)
                _SkipCryptedChannels = new CheckBox.SkipCryptedChannels(this);

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _EnterLogosPathPanel = new Folder.EnterLogosPath(this);
            _UserLogosMostPriority = new CheckBox.UserLogosMostPriority(this);
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Channel List");
        }

        /// <summary>
        /// The skip-crypted visibility is recomputed on every call, before the early return, and
        /// requires the CSA bit in the functions the providers make available.
        /// </summary>
        public override void SwitchSimpleMode(bool simple)
        {
            var avf = ProvidersManager._m.GetAllAvailableFunctions();
            _SkipCryptedChannels?.SetVisible(!simple && (avf & AvailableFunctions.CSA) == AvailableFunctions.CSA);
            if (_bSimpleMode == simple)
                return;
            _bSimpleMode = simple;

            _UserLogosMostPriority.SetVisible(!simple);
            // On a real mode switch this sets the skip checkbox to !simple without the CSA check,
            // replacing the value set at the start of the method.
            _SkipCryptedChannels?.SetVisible(!simple);

            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        #region API

        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
        }

        /// <summary>
        /// Nothing page-specific is committed here; the base page decides the result.
        /// </summary>
        public override EApplyDialogResult ApplyOptions()
        {
            return base.ApplyOptions();
        }
        #endregion //API

    }
}
