/*
 * Builds the properties panel for a DVB tuner source and writes its settings back to the engine.
 * DvbTunerProperties first resolves the tuner's provider type. It then composes a Diseqc device
 * combo for satellite tuners, an LNB section that is rebuilt whenever the Diseqc type changes, and
 * a BdaPropertiesHelper whose driver options stay hidden behind a button until the user asks for
 * them. On Scan or OK, GetParametersFromUI pulls values from the LNB section and then from the BDA
 * helper, after which the provider type is registered and the source tree is saved. The provider
 * type and the result callback are static, so all instances share them.
 */
using BaseEngine;
using BaseTypes;
using CPC.Engines.ProgEngine;
using static CPC.Loc;
using static CPC.PlatformDepended;
using ExchangeHub;
using Providers;
using ProvidersEngine;
using System;
using System.Collections.Generic;
using Tools;
using static UIC.PlatformDepended.API;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB
{
    /// <summary>
    /// Holds the BDA options for one device in its own group: a divider plus an options button at
    /// first, and the full set of option controls once ShowOptions has loaded the options from the
    /// engine.
    /// </summary>
    class BdaPropertiesHelper
    {
        DeviceID _DeviceID;
        /// <summary>
        /// Remains null until ShowOptions succeeds; GetParametersFromUI treats null as "controls
        /// never built" and writes nothing.
        /// </summary>
        BaseEngine.BDAOptions _BDA = null;

        UIElementModels.UIElementModelsViewCreator _Creator;
        BaseDlgPanel _Context;
        private bool _bSatMode;

        UIElementModels.MyGroupModel _MyLayout;
        UIElementModels.ButtonModel _OptionsButton;
        /// <summary>
        /// Top divider of the group; it may be hidden at construction, but ShowOptions always makes
        /// it visible.
        /// </summary>
        private UIElementModels.IDivLineView _Div1 =null;

        UIElementModels.ComboBox.BdaApiMode _BdaApiMode;
        UIElementModels.CheckBox.BdaUseDemux _BdaUseDemux;
        UIElementModels.CheckBox.BdaUseTunerRequest _BdaUseTunerRequest;
        UIElementModels.CheckBox.BdaSymbolInKS _BdaSymbolInKS;
        UIElementModels.CheckBox.BdaHybrCT _BdaHybrCT;
        UIElementModels.TextBoxModel _DiseqRepeats;
        UIElementModels.TextBoxModel _DiseqDelay;
        UIElementModels.CheckBox.BdaNoMoreOne _BdaNoMoreOne;

        /// <summary>
        /// Only the group, the divider and the button are created here; no option control exists
        /// until ShowOptions runs.
        /// </summary>
        internal BdaPropertiesHelper(BaseDlgPanel context, UIElementModels.IGroup group, DeviceID dev, bool needTopDiv, bool satMode)
        {
            _DeviceID = dev;
            _Creator = context.Creator;
            _Context = context;
            _bSatMode = satMode;

            _MyLayout = new UIElementModels.MyGroupModel(context);
            _Div1 = UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(_MyLayout.GetGroup());
            _OptionsButton = new UIElementModels.ButtonModel(context, _MyLayout.GetGroup(), g.GetString("Addition options"), "", ModuleDialog_Click, false, false);
            if (!needTopDiv) _Div1.IDivLineView_SetVisible(false);
        }
        private void ModuleDialog_Click(Object obj, EventArgs ar)
        {
            ShowOptions();
        }
        public void ShowOptions()
        {

            // When the engine has no BDA options for this device, the platform's own device dialog
            // opens instead and the button stays, so the user can try again.
            _BDA = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Get_BDA(_DeviceID);
            if (_BDA == null)
            {
                EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Devices_ShowDialog(_Context.Creator.LeftMenuPageOwnerApi.GetParentWndForDialog(), _DeviceID);
                return;
            }
            // Swaps the button for the divider, so the expanded state cannot be entered twice
            // through the button.
            _OptionsButton.SetVisible(false);
            _Div1.IDivLineView_SetVisible(true);
            
            _BdaApiMode= new UIElementModels.ComboBox.BdaApiMode(_Context, _MyLayout.GetGroup(), _BDA);
            _BdaUseDemux = new UIElementModels.CheckBox.BdaUseDemux(_Context, _MyLayout.GetGroup(), _BDA);
            _BdaUseTunerRequest = new UIElementModels.CheckBox.BdaUseTunerRequest(_Context, _MyLayout.GetGroup(), _BDA);
            _BdaSymbolInKS = new UIElementModels.CheckBox.BdaSymbolInKS(_Context, _MyLayout.GetGroup(), _BDA);
            // The hybrid C/T checkbox exists only when the device reports it as possible, which is
            // why GetParametersFromUI checks it for null.
            if (_BDA.m_bHybridTuner_C_T_Possible)
                _BdaHybrCT = new UIElementModels.CheckBox.BdaHybrCT(_Context, _MyLayout.GetGroup(), _BDA);
            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(_MyLayout.GetGroup());
            _BdaNoMoreOne= new UIElementModels.CheckBox.BdaNoMoreOne(_Context, _MyLayout.GetGroup(), _BDA);

            // The Diseqc repeat count and delay are offered only in satellite mode; the delay is
            // edited as milliseconds, so a delay of half a second shows as "500".
            if (_bSatMode)
            {
                _DiseqRepeats = new UIElementModels.TextBoxModel(_Context, _MyLayout.GetGroup(), g.GetString("repeat diseqc"), _BDA.m_DiseqRepeatCount2.ToString(), "BDA_rep", null);
                _DiseqRepeats.SetMinWidthID(UIElementModels.ESetMinWidthIDParam.TextBoxShortWidth);
                _DiseqDelay = new UIElementModels.TextBoxModel(_Context, _MyLayout.GetGroup(), g.GetString("Diseqc delay"), _BDA.m_DiseqDelay.TotalMilliseconds.ToString(), "BDA_delay", null);
                _DiseqDelay.SetMinWidthID(UIElementModels.ESetMinWidthIDParam.TextBoxShortWidth);
            }
            // The owner page must relayout after controls were added or their visibility changed.
            _Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();

        }

        /// <summary>
        /// Each control's OnOK copies its value into _BDA, the two text boxes are parsed as
        /// integers, and BDA_Set applies the result; true only when the engine answers OK.
        /// </summary>
        public bool GetParametersFromUI()
        {
            if (_BDA == null) return false;
            _BdaApiMode.OnOK();
            _BdaUseDemux.OnOK();
            _BdaUseTunerRequest.OnOK();
            _BdaSymbolInKS.OnOK();
            if(_BdaHybrCT!=null) _BdaHybrCT.OnOK();
            _BdaNoMoreOne.OnOK();
            if (_DiseqRepeats != null)
                _BDA.m_DiseqRepeatCount2 = MyStrings.SafeToInt(_DiseqRepeats.GetValueFromUI());
            if (_DiseqDelay != null)
                _BDA.m_DiseqDelay = TimeSpan.FromMilliseconds(MyStrings.SafeToInt(_DiseqDelay.GetValueFromUI()));
            return EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.BDA_Set(_DeviceID, _BDA)==IEnginePlatformApi.EDialogResult.OK;
        }
    }

    public class DvbTunerProperties : BaseDlgPanel
    {
        /// <summary>
        /// Static, so a newly constructed panel replaces the value seen by every other instance.
        /// </summary>
        private static Providers.DvbTunerProviderType _ProviderType;
        private BdaPropertiesHelper _BdaPropertiesHelper;
        
        /// <summary>
        /// Receives one item per port when a Diseqc switch type is chosen; see
        /// UpdateLnbPropertiesLinearLayout.
        /// </summary>
        private List<UIC.UIElementModels.TvSourceItem> _TvSourceItemButtons = new List<UIC.UIElementModels.TvSourceItem>();

        private static DialogResultAction _ResultAction;
        UIElementModels.MyGroupModel _LnbLayout;
        private LnbPropertiesHelper _LnbPropertiesHelper=new LnbPropertiesHelper();

        UIElementModels.ComboBox.DiseqDeviceType _DiseqDeviceType;
        UIElementModels.ButtonModel _DiseqOptions;


        public DvbTunerProperties(DlgPanelsFactory.CreateParams p) : base(p.cp)
        {
            // The provider type comes from the given provider when there is one; otherwise it is
            // looked up from the device ID through TvSourcesManager.
            var tp = p.Imps != null ? (DvbTunerProvider)p.Imps.Provider : null;
            if(tp!=null)
            {
                _ProviderType = tp.GetProviderType();
            }else
            {
                _ProviderType = p.Imps != null ? (DvbTunerProviderType)Providers.TvSourcesManager._m.GetTunerForDevice(p.Imps.DeviceID) : null;
            }

            // With no provider type the panel is left empty, and the overridden methods below
            // check for null before using it.
            if (_ProviderType == null) return;
            if(p!=null) _ResultAction = p.Imps.ResultAction;


            BaseTypes.ETunerTypes tunerType = _ProviderType.GetTunerType();



            // The Diseqc device combo and its options button exist only for DVB-S tuners; the
            // button is visible only for a positioner.
            if (tunerType == BaseTypes.ETunerTypes.DVB_S)
            {

                _DiseqDeviceType = new UIElementModels.ComboBox.DiseqDeviceType(this, _ProviderType, 0);
                _DiseqDeviceType.OnChangeEvent += OnDieseqDeviceChange;
                _DiseqOptions = new UIElementModels.ButtonModel(this, Creator.RootGroup, g.GetString("UI Options"), "", DiseqOptionsClick, false, true);
                _DiseqOptions.SetVisible(_DiseqDeviceType.Current == BaseTypes.EDiseqTypes.DT_Positioner);
            }


            // The LNB controls live in their own group, so they can be cleared and rebuilt without
            // touching the rest of the panel.
            _LnbLayout = new UIElementModels.MyGroupModel(this);
            UpdateLnbPropertiesLinearLayout();

            // IPTV tuners get no divider above the BDA options; only DVB-S puts the helper in
            // satellite mode.
            bool needTopDiv = _ProviderType.GetTunerType() != ETunerTypes.IPTV;

            //BDA
            _BdaPropertiesHelper = new BdaPropertiesHelper(this, Creator.RootGroup, _ProviderType.GetDeviceID(), needTopDiv, _ProviderType.GetTunerType() == ETunerTypes.DVB_S);

            // Hook for subclasses to add controls between the BDA options and the disable button.
            AddCustomModels();
            if (p.Imps.bShowDisableTvSource)
            {
                // On non-Windows platforms a divider separates the disable button from the
                // controls above it.
                if (CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.Windows)
                    UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                new UIElementModels.OptionsDisableTvSourceButton2(this, _ProviderType == null ? null: _ProviderType.DeviceInfo, _ResultAction);
            }
        }

        protected void HideTransponderListButton()
        {
            _LnbPropertiesHelper.HideTranspondersList();
        }

        protected BaseTypes.EDiseqTypes GetDiseqType()
        {
            return _DiseqDeviceType.Current;
        }

        /// <summary>
        /// Returns null unless the LNB helper's position combo is a satellite combo.
        /// </summary>
        protected List<ShortProviderID> GetCurrentProvider()
        {
            UIElementModels.ComboBox.Satelitte s = _LnbPropertiesHelper._PositionComboBox as UIElementModels.ComboBox.Satelitte;
            if (s == null) return null;
            return s.GetCurrentrProviders();
        }

        protected virtual void AddCustomModels()
        {
        }

        public override string GetCaption()
        {
            if (_ProviderType == null) return "noname";
            return _ProviderType.GetCaption();
        }

        /// <summary>
        /// The Scan button is offered unless the provider type is missing or the tuner type is
        /// unknown or in error.
        /// </summary>
        public override string GetCustomButtonCaptionOrNull()
        {
            if (_ProviderType == null) return null;
            ETunerTypes ett = _ProviderType.GetTunerType();
            if (ett == ETunerTypes.UNKNOW || ett == ETunerTypes.TUNER_ERROR) return null;
            return g.GetString("Button_Scan");
        }

        /// <summary>
        /// On Windows the positioner commands dialog opens with port 0 as its parameter; other
        /// platforms open the positioner properties page.
        /// </summary>
        private void DiseqOptionsClick(Object obj, EventArgs ar)
        {
            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Windows)
            {
                DlgPanelInitParams p = new DlgPanelInitParams();
                p.ObjectParam = _ProviderType.GetPort(0);
                OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.ProgDvb_PositionerCommandsDialog, UIC.RightSide.ERightSideMode.NoChange, p);
            }
            else
            {
                OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.PositionerProperties, UIC.RightSide.ERightSideMode.NoChange, new DlgPanelInitParams());
            }
        }

        /// <summary>
        /// Clears and rebuilds the LNB group from the current tuner type and Diseqc choice.
        /// Positioner or no Diseqc shows the full LNB editor; any other Diseqc type resets the
        /// helper and lists the ports of port 0 instead.
        /// </summary>
        private void UpdateLnbPropertiesLinearLayout()
        {
            _LnbLayout.RemoveAll();
            ETunerTypes ett = _ProviderType.GetDeviceIDWT().m_TunerType;

            if (ett == ETunerTypes.DVB_S)
            {
                if (_DiseqDeviceType.Current == BaseTypes.EDiseqTypes.DT_Positioner || _DiseqDeviceType.Current == BaseTypes.EDiseqTypes.DT_NONE)
                {
                    _LnbPropertiesHelper.Init( this, _LnbLayout.GetGroup(), ett, _ProviderType, 0, _ProviderType, null);
                }
                else
                {
                    _LnbPropertiesHelper.Reset(_ProviderType);
                    var ti = _ProviderType.GetPort(0);
                    if (ti != null)
                    {
                        UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(_LnbLayout.GetGroup());
                        // One TvSourceItem per port, for example four items for a port that
                        // reports GetPortCount() == 4.
                        for (int j = ti.GetPortCount(), a = 0; a < j; a++)
                        {
                            UIElementModels.TvSourceItem b = new UIElementModels.TvSourceItem(this, _LnbLayout.GetGroup(), ti, a);
                            _TvSourceItemButtons.Add(b);
                        }
                    }
                }
            }
            else
            {
                _LnbPropertiesHelper.Init( this, _LnbLayout.GetGroup(), ett, _ProviderType, 0, _ProviderType, null);
            }

        }

        /// <summary>
        /// The LNB helper is released before the base panel tears down its views.
        /// </summary>
        public override void BeforeDestroy()
        {
            if (_LnbPropertiesHelper != null) _LnbPropertiesHelper.BeforeDestroy();
            base.BeforeDestroy();
        }

        /// <summary>
        /// The order matters: current UI values are saved into the provider type before the layout
        /// is rebuilt, because RemoveAll discards the old LNB controls and their edits.
        /// </summary>
        protected virtual void OnDieseqDeviceChange(int index, string value)
        {
            _DiseqOptions.SetVisible(_DiseqDeviceType.Current == BaseTypes.EDiseqTypes.DT_Positioner);
            GetParametersFromUI();
            UpdateLnbPropertiesLinearLayout();
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }


        /// <summary>
        /// LNB values are read first, then BDA values; the BDA result is not checked here.
        /// </summary>
        private void GetParametersFromUI()
        {
            _LnbPropertiesHelper.GetParametersFromUI();
            _BdaPropertiesHelper.GetParametersFromUI();
        }


        /// <summary>
        /// Saves everything, then scans the selected providers of this tuner. With several, the
        /// user picks one from a list and the scan starts in the callback, so true is returned
        /// before the scan begins; with one, the scan starts directly and false is returned if it
        /// fails to start.
        /// </summary>
        public override bool DoCustomButton()
        {
            if (_ProviderType != null)
            {
                GetParametersFromUI();
                Providers.ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);
                Providers.TvSourcesManager._m.SaveTree(null, null);
                var ar = _ProviderType.GetProvidersOfTuner(Providers.EGetProvidersType.OnlySelected | Providers.EGetProvidersType.NoTuners);
                if (ar.Count > 0)
                {
                    if(ar.Count >1)
                    {
                        List<string> providers_captions = new List<string>();
                        foreach (var it in ar)
                        {
                            providers_captions.Add(it.GetCaption());
                        }

                        PlatformDialogs.ShowCustomListDlg(providers_captions, -1, g.GetString("Button_Scan"), (int index)=>
                        {
                          OwnerAppWindow.MouseManager.SetWaitingCursor(true);
                            // The index comes from the list of captions, which was built in the
                            // same order as ar, so it selects the matching provider.
                            UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB.SatIpProperties.StartScannerDialog(OwnerAppWindow, (DvbTunerProvider)ar[index]);
                            OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                        }, false);
                    }else
                    {
                        OwnerAppWindow.MouseManager.SetWaitingCursor(true);
                        if(!UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB.SatIpProperties.StartScannerDialog(OwnerAppWindow, (DvbTunerProvider)ar[0]))
                        {
                          OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                          return false;
                        }
                        OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                    }
                }
            }

            return _ProviderType != null;
        }


        /// <summary>
        /// Saves the settings only when a provider type exists, then reports success to the
        /// caller's callback.
        /// </summary>
        public override BaseDlgPanel.EResult DoSelfOK(bool isHardwareKey)
        {
            if (_ProviderType != null)
            {
                GetParametersFromUI();
                Providers.ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);
                Providers.TvSourcesManager._m.SaveTree(null, null);
                if (_ResultAction !=null) _ResultAction.Action(true);
                // Cleared after use so that a later OK or Cancel cannot invoke the same callback
                // again.
                _ResultAction = null;
            }

            return EResult.Normal;
        }

        /// <summary>
        /// Reports cancellation to the callback and clears it; returns false.
        /// </summary>
        public override bool OnCancel()
        {
            if (_ResultAction != null) _ResultAction.Action(false);
            _ResultAction = null;
            return false;
        }

        /// <summary>
        /// Builds the DVB tables index task and queues it only when its constructor reports bSame
        /// as false.
        /// </summary>
        internal static void UpdateDVBTables()
        {
            bool bSame;
            var fl=new FilesIndexTask(Task.EForceMode.None, out bSame, DateTime.MinValue, FilesIndexTask.EID.DVBTables);
            if (!bSame)
            {
                var l = new List<Task>();
                l.Add(fl);
                ExchangeHub.TaskManager._m.AddTasks(l);
            }
        }
    }
}
