/*
 * Edits one LNB passed in the init params. The constructor hands the LNB to LnbPropertiesHelper in
 * positioner mode, together with its parent and the port it sits on, and both the scan button and
 * OK first pull the UI values into it. The result callback is static and shared by all instances;
 * it fires once, with true on OK or false on cancel, and is then cleared.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Providers.Satellite.Objects;
using Providers;
using BaseTypes;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels;
using UIC.LeftMenuPages.TVSources.ProvidersDlg.DVB;
using CPC.Loc;
using UIC.AppWindows;
using CPC.Customization;

namespace UIC.TVSources
{
    public class LnbProperties : LeftSideBasePage
    {
        LnbPropertiesHelper _LnbPropertiesHelper = new LnbPropertiesHelper();
        /// <summary>
        /// Static, so every instance sees the LNB that was opened most recently.
        /// </summary>
        protected static Lnb _Lnb;
        static ProvidersEngine.DialogResultAction _ResultAction;

        public LnbProperties(object parentView, LeftSideBasePage.ContextParams cp, LeftSideInitParams imps)
            : base( cp)
        {		

            _Lnb = imps !=null? (Lnb)imps.TvSourceItem:null;
            if (imps != null) _ResultAction = imps.ResultAction;
            
                       
            
            if (_Lnb != null)
            {
                _Lnb.PublicGetProviders(EGetProvidersType.OnlyParentWithOptions); 
            }

            Providers.TvSourceItem parent = _Lnb.GetParent();


            // The port index is the position at which the parent finds this LNB; when FindObject
            // gives a negative index, the helper falls back to the passed LNB itself.
            _LnbPropertiesHelper.Init(this, Creator.RootGroup, ETunerType.MidleWare_DiseqcPositioner, parent, parent.FindObject(_Lnb), (DvbTunerProviderType)_Lnb.GetTuner(), _Lnb);
          
            this.AddCustomModels();
        }//constructor




        /// <summary>
        /// The helper must remove its files-updated subscription before the base cleanup runs.
        /// </summary>
        public override void BeforeDestroy()
        {
            if (this._LnbPropertiesHelper != null)
            {
                _LnbPropertiesHelper.BeforeDestroy();
            }
            base.BeforeDestroy();
        }


        protected void HideTransponderListButton()
        {
            this._LnbPropertiesHelper.HideTranspondersList();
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
            _LnbPropertiesHelper.GetParametersFromUI();
        }

        /// <summary>
        /// Only the first provider returned for the LNB is scanned. With none, the method returns
        /// true without scanning; otherwise it returns the scanner's result.
        /// </summary>
        public override bool DoCustomButton()
        {            
            GetParametersFromUI();

            List<Provider> providers = _Lnb.PublicGetProviders(EGetProvidersType.OnlyParentWithOptions);
            if (providers.Count > 0)
            {
                OwnerAppWindow.MouseManager.SetWaitingCursor(true);
                

                bool bSusses = SatIpProperties.StartScannerDialog(OwnerAppWindow, (DvbTunerProvider)providers[0]);
                OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                if (!bSusses) return false;

            }
            return true;
        }//CustomButtonClick..


        /// <summary>
        /// OK here only writes the UI into the LNB and fires the callback; unlike the tuner page,
        /// it does not save the source tree.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {            
            this.GetParametersFromUI();
            if (_ResultAction != null)
            {
                _ResultAction.Action(true);
            }
            _ResultAction = null;
            return LeftSideBasePage.EResult.Normal;
        }//ApplyOptions..

        public override bool OnCancel()
        {            
            if (_ResultAction != null)
            {
                _ResultAction.Action(false);
            }
            _ResultAction = null;
            return false;
        }



    }
}
