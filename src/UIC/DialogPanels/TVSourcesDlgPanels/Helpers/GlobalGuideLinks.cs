/*
 * Hosts the guide-URL editor in a dialog panel and reports the user's choice back to whoever
 * opened it. The constructor builds a GlobalGuideLinksHelper for the controls and stores the
 * caller's result callback. Apply saves the URLs and signals true, Cancel signals false, and the
 * custom Update button saves the URLs and starts a guide refresh.
 */
using System;
using System.Text;

using UIC.DialogPanels;
using UIC.UIElementModels;
using UIC.AppWindows;
using static CPC.Loc;
using CPC.Managers;
using CPC.Engines.Storage;
using ExchangeHub;



namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers
{
    public class GlobalGuideLinks : BaseDlgPanel
    {
        private GlobalGuideLinksHelper _GlobalGuideLinksHelper;


        /// <summary>
        /// Static, so it is shared by all instances. It is cleared after Apply or Cancel, so one
        /// opening fires the callback at most once.
        /// </summary>
        private static ProvidersEngine.DialogResultAction _ResultAction;

        public GlobalGuideLinks(ContextParams cp, DlgPanelInitParams imps)
            : base(cp)
        {
            _GlobalGuideLinksHelper = new GlobalGuideLinksHelper(this, Creator, g.GetString("GuideUrlLabel"));
            if (imps != null)
            {
                _ResultAction = imps.ResultAction;
                if (imps.Provider != null)
                {
                    // The provider type is kept so the relations button can preselect a front of
                    // that provider.
                    _GlobalGuideLinksHelper._ProviderTypeForRelation = imps.Provider.GetProviderType();
                }
            }
            else
                _ResultAction = null;

        }

        public override string GetCaption()
        {
            return g.GetString("Global Guide links");
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return g.GetString("Update");
        }

        public override EApplyDialogResult ApplyOptions()
        {
            _GlobalGuideLinksHelper.SetParameters();
            if (_ResultAction != null)
                _ResultAction.Action(true);
            _ResultAction = null;
            return base.ApplyOptions();
        }


        public override bool DoCustomButton()
        {
            _GlobalGuideLinksHelper.DoUpdate();
            return true;
        }

        public override bool OnCancel()
        {
            if (_ResultAction != null)
                _ResultAction.Action(false);
            _ResultAction = null;
            return false;
        }

        public override void BeforeDestroy()
        {
            _GlobalGuideLinksHelper.OnDestroy();
            base.BeforeDestroy();
        }
    }
}
