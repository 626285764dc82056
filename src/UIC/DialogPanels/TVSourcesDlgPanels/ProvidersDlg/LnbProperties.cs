/*
 * Shows and edits the settings of one LNB in a tuner's switch tree. The constructor reads the LNB
 * from the init params and hands it, its parent node and its index to a helper that builds the
 * type, frequency, position and power controls. OK and Scan both first make the helper write the
 * UI values back. OK then reports success to the pending result action, while Scan starts a
 * channel search. Both fields holding the LNB and the action are static, so all instances share
 * them.
 */
using BaseTypes;
using static CPC.Loc;
using static CPC.PlatformDepended;
using Providers;
using System;
using System.Text;
using BaseEngine;

using ProvidersEngine;
using Providers.Satellite.Objects;
using static UIC.PlatformDepended.API;
using UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
    /// <summary>
    /// Properties panel for one LNB inside a tuner's switch tree.
    /// </summary>
    public class LnbProperties : BaseDlgPanel
    {
        private static DialogResultAction _ResultAction;
        /// <summary>
        /// Static, so opening another panel of this class or a subclass replaces the LNB that every
        /// open instance works on.
        /// </summary>
        protected static Lnb _Lnb;
        private LnbPropertiesHelper _LnbPropertiesHelper = new LnbPropertiesHelper();

        public LnbProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp)
        {
         _Lnb = imps != null ? (Lnb)imps.TvSourceItem : null;
         if (imps != null) _ResultAction = imps.ResultAction;
         if (_Lnb != null)
         {
         var satProviders = _Lnb.PublicGetProviders( EGetProvidersType.NoTuners|EGetProvidersType.OnlySelected | EGetProvidersType.Only_TvRadio);
         }

            TvSourceItem parent = _Lnb.GetParent();

            // The LNB's position among its parent's children is passed as its index.
            _LnbPropertiesHelper.Init( this, Creator.RootGroup, ETunerTypes.DVB_S, parent, parent.FindObject(_Lnb), _Lnb.GetTuner(), _Lnb);


            // Runs after the helper has built its controls, so a subclass's extra models appear
            // below the LNB fields.
            AddCustomModels();
        }

        public override void BeforeDestroy()
        {
            // Removes the helper's handler from the static file-update event.
            if (_LnbPropertiesHelper != null) _LnbPropertiesHelper.BeforeDestroy();
            base.BeforeDestroy();
        }

        protected void HideTransponderListButton()
        {
            // Has an effect only where the helper created the transponder list button.
            _LnbPropertiesHelper.HideTranspondersList();
        }

        protected virtual void AddCustomModels()
        {
        }

        public override string GetCaption()
        {
            return g.GetString("LnbProperties");
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return g.GetString("Button_Scan");
        }

        private void GetParametersFromUI()
        {
            // Writes the LNB type, the frequencies converted from MHz to kHz, the position and the
            // power. It then reloads the parameters of every provider on the same tuner.
            _LnbPropertiesHelper.GetParametersFromUI();
        }

        public override bool DoCustomButton()
        {
            GetParametersFromUI();

            // Only TV and radio providers below this LNB are counted; the first one is scanned.
            var ar = _Lnb.PublicGetProviders(EGetProvidersType.OnlySelected | EGetProvidersType.NoTuners | EGetProvidersType.Only_TvRadio);
            if (ar.Count > 0)
            {
                // The waiting cursor is switched off again on both the failure and success paths.
                OwnerAppWindow.MouseManager.SetWaitingCursor(true);
                if (!UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB.SatIpProperties.StartScannerDialog(OwnerAppWindow, (DvbTunerProvider)ar[0]))
                {
                    OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                    return false;
                }
                OwnerAppWindow.MouseManager.SetWaitingCursor(false);
            }
            // Also true when there was nothing to scan.
            return true;
        }


        public override BaseDlgPanel.EResult DoSelfOK(bool isHardwareKey)
        {
            GetParametersFromUI();
            // Fired once then cleared so a later cancel does not report again.
            if (_ResultAction != null) _ResultAction.Action(true);
            _ResultAction = null;

            return EResult.Normal;
        }

        public override bool OnCancel()
        {
            if (_ResultAction != null) _ResultAction.Action(false);
            _ResultAction = null;
            return false;
        }
    }
}
