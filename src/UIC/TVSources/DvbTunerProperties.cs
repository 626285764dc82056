/*
 * Builds the settings page for one DVB tuner. The constructor resolves the tuner's provider type,
 * then lays out DiSEqC device controls, the LNB or signal-source group through
 * LnbPropertiesHelper, the BDA settings through BdaPropertiesHelper, and a disable-source button.
 * GetParametersFromUI pulls the UI values into the model, and both the scan button
 * (DoCustomButton) and OK (DoSelfOK) call it before they register the provider type and save the
 * tree. The provider type and the result callback are static, so every instance of the page shares
 * them; OK and cancel each fire the callback once and then clear it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Providers;
using UIC.LeftSide;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels;
using UIC.LeftMenuPages.TVSources.ProvidersDlg.DVB;
using UIC.RightSide;
using Tools;
using CPC.Customization;
using CPC.Loc;
using UIC.AppWindows;
using BaseTypes;
using ExchangeHub;

namespace UIC.TVSources
{
    public class DvbTunerProperties : LeftSideBasePage
    {
        LnbPropertiesHelper _LnbPropertiesHelper = new LnbPropertiesHelper();

        UIC.UIElementModels.MyGroupModel _LnbLayout;
        UIC.UIElementModels.ComboBox.DiseqDeviceType _DiseqDeviceType;

        UIC.UIElementModels.ButtonModel _DiseqOptions;

        /// <summary>
        /// Static, so a newly opened page replaces the value that every other instance sees, and
        /// every null check in this class reads this shared field.
        /// </summary>
        static DvbTunerProviderType _ProviderType;
        /// <summary>
        /// Static like the provider type. The constructor replaces it only when init params are
        /// given, and OK or cancel set it to null after calling it.
        /// </summary>
        static ProvidersEngine.DialogResultAction _ResultAction;
        List<UIC.UIElementModels.TvSourceItem> _TvSourceItemButtons = new List<UIC.UIElementModels.TvSourceItem>();
        BdaPropertiesHelper _BdaPropertiesHelper;

        public DvbTunerProperties(LeftSideBasePage.CreateParams p) : base(p.cp)
        {
            // The provider type comes from the passed provider when there is one, otherwise from
            // the tuner registered for the passed device ID; with no init params it stays null.
            DvbTunerProvider dvbtp = p.Imps != null ? (DvbTunerProvider)p.Imps.Provider : null;
            if (dvbtp != null)
            { _ProviderType = (DvbTunerProviderType)dvbtp.GetProviderType(); }
            else
            {
                _ProviderType = p.Imps != null ? (DvbTunerProviderType)TvSourcesManager._m.GetTunerForDevice(p.Imps.DeviceID) : null;
            }

            // Without a provider type the page stays empty. GetCaption,
            // GetCustomButtonCaptionOrNull, DoCustomButton and DoSelfOK all test for null to
            // handle this.
            if (_ProviderType == null)
            {                
                return;
            }

            if (p.Imps != null)
                _ResultAction = p.Imps.ResultAction;

            // DiSEqC device selection exists only for positioner tuners. _DiseqDeviceType and
            // _DiseqOptions stay null otherwise, so GetDiseqType and OnDieseqDeviceChange depend
            // on this branch having run.
            if (_ProviderType.GetTunerType() == ETunerType.MidleWare_DiseqcPositioner)
            {
                _DiseqDeviceType = new DiseqDeviceType(this, _ProviderType, 0);
                this._DiseqDeviceType.OnChangeEvent += new UIC.UIElementModels.ComboBox.BaseModel.OnChangeEventHandler(OnDieseqDeviceChange);

                this._DiseqOptions = new UIC.UIElementModels.ButtonModel(this, Creator.RootGroup, g.GetString("UI Options"), "", DiseqOptionsClick, false, true);
                // The options button is visible only while the DVBS 1.0/2.0 or USALS device type
                // is selected; OnDieseqDeviceChange reapplies the same rule.
                _DiseqOptions.SetVisible(_DiseqDeviceType.Current == BaseTypes.EDiseqTypes.DVBS_1_0and2_0_or_USALS);
            }

            // The group must exist before UpdateLnbPropertiesLinearLayout runs, because that
            // method clears and refills it each time the DiSEqC device type changes.
            _LnbLayout = new UIC.UIElementModels.MyGroupModel(this); // создаём пустую группу для Lnb

            UpdateLnbPropertiesLinearLayout();
                                   
            // Every tuner type except plain MidleWare shows its BDA properties as a separate
            // section; the last argument flags positioner tuners.
            bool bHasBdaPropertiesSeparated = (_ProviderType.GetTunerType() != BaseTypes.ETunerType.MidleWare);
            _BdaPropertiesHelper = new BdaPropertiesHelper(this, Creator.RootGroup, _ProviderType.GetDeviceID(), bHasBdaPropertiesSeparated, _ProviderType.GetTunerType() == BaseTypes.ETunerType.MidleWare_DiseqcPositioner);
            this.AddCustomModels();
           
            // The disable-source button is added unless a static flag hides it; the divider before
            // it is skipped on Android2.
            if (!BaseProviderProperties.bHideDisableSource)
            {
                if (GlobalCPC.CpcPlatform != CpcPlatform.Android2)
                { 
                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                }
                
                new UIC.UIElementModels.OptionsDisableTvSourceButton2(this, _ProviderType.DeviceInfo, _ResultAction);
            }//if
        }//constructor

        protected void HideTransponderListButton()// для SatCable.EngineProperties
        {
            this._LnbPropertiesHelper.HideTranspondersList();
        }

        /// <summary>
        /// Valid only for positioner tuners, because _DiseqDeviceType is created only in that
        /// constructor branch.
        /// </summary>
        protected EDiseqTypes GetDiseqType()
        {
            return _DiseqDeviceType.Current;

        }


        /// <summary>
        /// Returns providers only when the helper's position selector is a Satelitte, which Init
        /// creates for positioner tuners. For the other selectors, or after Reset has cleared it,
        /// the result is null.
        /// </summary>
        protected List<ShortProviderID> GetCurrentProvider()
        {
            Satelitte satelitte = this._LnbPropertiesHelper._PositionComboBox as Satelitte;
            if (satelitte == null) return null;
            return satelitte.GetCurrentrProviders();
        }

        protected virtual void AddCustomModels()
        {
        }

        public override string GetCaption()
        {
            if (_ProviderType != null)
            { return _ProviderType.GetCaption(); }
            else
            { return "noname"; }
        }
        /// <summary>
        /// Gives no caption when there is no provider type or when the tuner is Parent or
        /// AbstractSAT; every other tuner gets the scan caption.
        /// </summary>
        public override string GetCustomButtonCaptionOrNull()
        {
            if (_ProviderType == null) return null;

            ETunerType tt = _ProviderType.GetTunerType();
            if (tt == ETunerType.Parent ||
                 tt == ETunerType.AbstractSAT) return null;
            return g.GetString("Button_Scan");
        }


        private void DiseqOptionsClick(object obj, EventArgs ar)
        {          

            // On Android2 the positioner command dialog opens with the port 0 item as its
            // parameter; elsewhere the positioner properties page opens with empty params.
            if (GlobalCPC.CpcPlatform == CpcPlatform.Android2)
           {
               LeftSideInitParams imps = new LeftSideInitParams();
               imps.ObjectParam = _ProviderType.GetPort(0);
                   

               OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.MeldaTra_PositionerCommandsDialog, ERightSideMode.NoChange, imps);
           }
           else
           {
               OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.PositionerProperties, ERightSideMode.NoChange, new LeftSideInitParams());           
           }           
        }//


        /// <summary>
        /// Rebuilds the LNB group from scratch. A positioner tuner with no DiSEqC device, or with
        /// DVBS 1.0/2.0/USALS, edits a single LNB on port 0. Any other DiSEqC type instead lists
        /// one button per port of the port 0 item. Other tuner types always get the helper's normal
        /// Init.
        /// </summary>
        private void UpdateLnbPropertiesLinearLayout()
        {
            _LnbLayout.RemoveAll();//remove content from View Controll          

            ETunerType tt = _ProviderType.GetDeviceIDWT().m_TunerType;           

            if (tt == ETunerType.MidleWare_DiseqcPositioner)
            {
                if (_DiseqDeviceType.Current == BaseTypes.EDiseqTypes.None ||
                    _DiseqDeviceType.Current == BaseTypes.EDiseqTypes.DVBS_1_0and2_0_or_USALS)
                {
                    _LnbPropertiesHelper.Init(this, _LnbLayout.GetGroup(), tt, _ProviderType, 0, _ProviderType, null);
                }
                else
                {                                        
                    // Reset drops the helper's position selector, so the helper's
                    // GetParametersFromUI skips the LNB fields that are no longer shown.
                    _LnbPropertiesHelper.Reset(_ProviderType);

                    Providers.TvSourceItem disEqPort = _ProviderType.GetPort(0);
                    if (disEqPort != null)
                    {
                        UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(_LnbLayout.GetGroup());
                        // For example, a port 0 item that reports 4 ports yields four buttons,
                        // bound to that item with indexes 0 to 3.
                        int portCount = disEqPort.GetPortCount();
                        for (int i = 0; i < portCount; i++)
                        {
                            UIC.UIElementModels.TvSourceItem portButton = new UIC.UIElementModels.TvSourceItem(this, _LnbLayout.GetGroup(), disEqPort, i);
                            _TvSourceItemButtons.Add(portButton);
                        }
                    }

                }
            }
            else
            {
                _LnbPropertiesHelper.Init(this, _LnbLayout.GetGroup(), tt, _ProviderType, 0, _ProviderType, null);                              
            }
            


        }//UpdateLnbPropertiesLinearLayout





        public override void BeforeDestroy()
        {
            if (this._LnbPropertiesHelper != null)
            {
                _LnbPropertiesHelper.BeforeDestroy();
            }
            base.BeforeDestroy();
        }

        /// <summary>
        /// The order matters. The current UI values are stored into the model before
        /// UpdateLnbPropertiesLinearLayout removes the controls that hold them, and the owner is
        /// asked to relayout only after the group has been rebuilt.
        /// </summary>
        protected virtual void OnDieseqDeviceChange(int index, string value)
        {           
            _DiseqOptions.SetVisible(_DiseqDeviceType.Current == BaseTypes.EDiseqTypes.DVBS_1_0and2_0_or_USALS);
           
            GetParametersFromUI();
            UpdateLnbPropertiesLinearLayout();

            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();                      

        }


        private void GetParametersFromUI()
        {
            _LnbPropertiesHelper.GetParametersFromUI();
            _BdaPropertiesHelper.GetParametersFromUI();
        }//GetParametersFromUI



        /// <summary>
        /// Saves the UI into the model, registers the provider type and saves the tree before
        /// scanning. With several providers, a list picks one and the scan runs from the callback
        /// with the picked index, so true is returned without waiting for the scan. With one
        /// provider, the scanner's result is returned. With none, true is returned and nothing is
        /// scanned.
        /// </summary>
        public override bool DoCustomButton()
        {
            if (_ProviderType == null)
            { return false; }
            this.GetParametersFromUI();
            ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);
            TvSourcesManager._m.SaveTree();


            List<Provider> providers = _ProviderType.GetProvidersOfTuner(EGetProvidersType.WithoutTransponders);
            if (providers.Count > 0)
            {
                if (providers.Count > 1)
                {
                    List<string> strings = new List<string>();                    
                    foreach (Provider p in providers)
                    {
                        strings.Add(p.GetCaption());
                    }

                    UIC.PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(strings, -1/*select none*/, g.GetString("Button_Scan"), delegate(int index)
                    {

                        OwnerAppWindow.MouseManager.SetWaitingCursor(true);

                        SatIpProperties.StartScannerDialog(OwnerAppWindow, (DvbTunerProvider)providers[index]);

                        OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                        
                    }, false);


                }
                else
                {
                    OwnerAppWindow.MouseManager.SetWaitingCursor(true);
                    
                    bool bSusses = SatIpProperties.StartScannerDialog(OwnerAppWindow, (DvbTunerProvider)providers[0]);
                    
                    OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                    if (!bSusses) return false;
                }

            }
            return true;
        }//CustomButtonClick..


        /// <summary>
        /// Runs the same save steps as the scan button, then tells the result callback true and
        /// clears it, so a later cancel cannot fire it again.
        /// </summary>
        public override UIC.LeftSide.LeftSideBasePage.EResult DoSelfOK(bool isHardwareKey)
        {

            if (_ProviderType == null)
            { return LeftSideBasePage.EResult.Normal; }

            this.GetParametersFromUI();


            ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);
            TvSourcesManager._m.SaveTree();
            if (_ResultAction != null)
            {
                _ResultAction.Action(true);
            }
            _ResultAction = null;
            return LeftSideBasePage.EResult.Normal;
        }//ApplyOptions..

        /// <summary>
        /// Tells the callback false and clears it; nothing from the UI is saved.
        /// </summary>
        public override bool OnCancel()
        {

            if (_ResultAction != null)
            {
                _ResultAction.Action(false);
            }
            _ResultAction = null;
            return false;
        }



        /// <summary>
        /// Adds the forced-start DVB tables index task to the task manager only when its
        /// constructor returns bExist as false.
        /// </summary>
        internal static void UpdateDVBTables()
        {
            bool bExist;
            FilesIndexTask task = new FilesIndexTask(Task.EForceMode.AlwaysStart, out bExist, DateTime.MinValue, FilesIndexTask.EID.DVBTables);
            if (!bExist)
            {
                List<Task> list = new List<Task>();

                list.Add(task);
                TaskManager._m.AddTasks(list);
            }
        }


    }//class DvbTunerProperties


}//namespace UIC.TVSources
