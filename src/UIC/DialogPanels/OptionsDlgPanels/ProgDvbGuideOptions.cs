/*
 * Builds the guide options page: a helper that edits global guide links and owns a status line, an
 * Update button, a divider and a two-week archive check box. ApplyOptions and Update_Click both
 * store the links through the helper. Update_Click also starts a link update through the status
 * line, and Updater_OnFinish reports completion and re-enables the button. BeforeDestroy tears
 * down the helper before the base class.
 */
using System;
using CPC.Engines.Settings;
using static CPC.Loc;
using UIC.DialogPanels.TVSourcesDlgPanels.Helpers;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    class ProgDvbGuideOptions : BaseDlgPanel
    {
        //------Guide -------
        GlobalGuideLinksHelper _GlobalGuideLinksHelper;
        TwoWeeksArchive _TwoWeeksArchiveCheckBoxPanel;
        ButtonModel _UpdateButton;
        /// <summary>
        /// The divider is kept so that SwitchSimpleMode can hide it together with the archive box.
        /// </summary>
        IDivLineView _Div1;

        bool _bSimpleMode = false;

        public ProgDvbGuideOptions(ContextParams cp)
            : base(cp)
        {
            _GlobalGuideLinksHelper = new GlobalGuideLinksHelper(this, cp.Creator, g.GetString("Global Guide links"));
            _UpdateButton = new ButtonModel(this, Creator.RootGroup, g.GetString("Update"), "", Update_Click, false, true);
            _Div1 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _TwoWeeksArchiveCheckBoxPanel = new TwoWeeksArchive(this);
        }

        public override string GetCaption()
        {
            return g.GetString("Guide");
        }

        public override void SwitchSimpleMode(bool simple)
        {
            // Returning early when the mode is unchanged avoids a needless relayout request.
            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;
            _TwoWeeksArchiveCheckBoxPanel.SetVisible(!simple);
            _Div1.IDivLineView_SetVisible(!simple);
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        public override void UpdateSettingsOnUI(AllSettings s)
        {
        }

        public override void BeforeDestroy()
        {
            _GlobalGuideLinksHelper.OnDestroy();
            base.BeforeDestroy();
        }

        //------------------------------ IOptions ---------------------------
        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult ret = base.ApplyOptions();
            // A change in global guide links adds Changed to the base result.
            if (_GlobalGuideLinksHelper.SetParameters()) ret |= EApplyDialogResult.Changed;
            return ret;            
        }

        public void Updater_OnFinish()//Обновление заокнчилось
        {
            _GlobalGuideLinksHelper._StatusLine.SetNormalText(g.GetString("Completed"));
            _UpdateButton.SetEnabled(true);
        }

        /// <summary>
        /// Links are stored before the update starts so it uses what is on screen; the button is
        /// enabled again in Updater_OnFinish.
        /// </summary>
        void Update_Click(object sender, EventArgs e)
        {
            // Here the changed flag from SetParameters is ignored, unlike in ApplyOptions; the
            // update runs either way.
            _GlobalGuideLinksHelper.SetParameters();
            _GlobalGuideLinksHelper._StatusLine.UpdateGuideLinks(true);
        }
    }
}
