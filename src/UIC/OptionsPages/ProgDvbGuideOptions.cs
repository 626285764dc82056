/*
 * Builds the guide page: a Global Guide links helper with its status line, an Update button, a
 * divider and a two-week archive checkbox. The Update button pushes the helper's parameters and
 * starts an update through the helper's status line; Updater_OnFinish then shows the completion
 * text and enables the button. ApplyOptions reports Changed when the helper says its parameters
 * changed. BeforeDestroy releases the helper before the base page.
 */
using ProgData.Scanners;
using BaseEngine;
using CPC;
using CPC.Customization;
using CPC.Engines.Settings;
using CPC.Loc;
using Providers;
using System;
using System.Text;
using UIC.EpgGridPlaylistSimpleItems;
using UIC.LeftSide;
using UIC.Models;
using UIC.PopupDialogs;
using UIC.TVSources.Helpers;
using UIC.UIElementModels;

namespace UIC.OptionsPages
{
    class ProgDvbGuideOptions : LeftSideBasePage
    {
        #region UIElements

        GlobalGuideLinksHelper _GlobalGuideLinksHelper;


        UIElementModels.CheckBox.TwoWeeksArchive _TwoWeeksArchiveCheckBoxPanel;

        ButtonModel _UpdateButton;
        /// <summary>
        /// Kept in a field so that simple mode can hide the divider together with the archive
        /// checkbox.
        /// </summary>
        IDivLineView _Div1;
        #endregion //UIElements
        bool _bSimpleMode = false;


        public ProgDvbGuideOptions(object parentView, ContextParams cp) : base(cp)
        {
            _GlobalGuideLinksHelper = new TVSources.Helpers.GlobalGuideLinksHelper(this, cp.Creator, Loc.g.GetString("Global Guide links"));
            // Update_Click runs when the button is pressed.
            _UpdateButton = new ButtonModel(this, Creator.RootGroup, Loc.g.GetString("Update"), "", Update_Click, false, true);
             _Div1 = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _TwoWeeksArchiveCheckBoxPanel = new CheckBox.TwoWeeksArchive(this);
        }

        #region API
        public override string GetCaption()
        {
            return Loc.g.GetString("Guide");
        }

        public override void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple)
                return;
            _bSimpleMode = simple;
            _TwoWeeksArchiveCheckBoxPanel.SetVisible(!simple);
            _Div1.IDivLineView_SetVisible(!simple);
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
        }

        /// <summary>
        /// The helper is torn down before the base page is destroyed.
        /// </summary>
        public override void BeforeDestroy()
        {
            _GlobalGuideLinksHelper.OnDestroy();
            base.BeforeDestroy();
        }

        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult rv = base.ApplyOptions();
            // SetParameters returning true means the links changed, which adds Changed to the base
            // result.
            if(_GlobalGuideLinksHelper.SetParameters())
            {
                rv |= EApplyDialogResult.Changed;
            }
            return rv;
            
        }

        #endregion //API
        /// <summary>
        /// Marks the update as completed on the helper's status line and enables the Update button
        /// again.
        /// </summary>
        public void Updater_OnFinish()
        {
            _GlobalGuideLinksHelper._StatusLine.SetNormalText(Loc.g.GetString("Completed"));
            _UpdateButton.SetEnabled(true);
        }

        void Update_Click(object sender, EventArgs e)
        {
            // The parameters are pushed first, so the update runs with the links currently
            // entered.
            _GlobalGuideLinksHelper.SetParameters();
            _GlobalGuideLinksHelper._StatusLine.UpdateGuideLinks(true);
        }
    }
}
