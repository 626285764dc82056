/*
 * Settings panel for a SAT>IP provider type. It edits the caption and host, two capability flags,
 * four satellite transponder lists and one cable and one terrestrial transponder list. The fields
 * are built from the provider type given at construction. DiSEqC switch changes show or hide
 * satellite slots 2–4. OK and Scan both copy the visible fields back into the type and register
 * it. Scan then opens channel search for one of its providers. OK and Cancel report the outcome
 * once through the stored result action.
 */
using CPC.Loc;
using Providers;
using Providers.Satellite;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.DialogPanels.TVSourcesDlgPanel;
using UIC.LeftSide;
using UIC.PlatformDepended.API;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.TextBox;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB
{
    public class SatIpProperties : BaseDlgPanel
    {
        /// <summary>
        /// Static, so the last provider type and result action survive between panel instances. A
        /// construction without a provider reuses them.
        /// </summary>
        private static SatIpProviderType _ProviderType;
        private static ProvidersEngine.DialogResultAction _ResultAction;
        private TextBoxModel _CaptionTextBox;
        private TextBoxModel _IpTextBox;
        private List<Satelitte> _SatelitteComboBoxs;
        private Cable _CableComboBox;
        private Terristeral2 _TerristeralComboBox;
        private BaseModel2 _AllPidsSupport;
        private BaseModel2 _DiseqSwitchPresent;

        public SatIpProperties(ContextParams cp, DlgPanelInitParams imps) : base(cp)
        {
            var prov = imps != null ? (SatIpProvider)imps.Provider : null;
            if (prov != null) _ProviderType = (SatIpProviderType)prov.GetProviderType();
            if (prov != null) _ResultAction = imps.ResultAction;
            // If no transponder tables are loaded for the first satellite tuner's type, the DVB
            // tables are refreshed before the combo boxes are filled.
            var lsts = TranspondersBase.MuxTablesManager._m.GetListByType(_ProviderType.SatTuners[0].GetTunerType());
            if (lsts == null || lsts.Count == 0)
            {
                DvbTunerProperties.UpdateDVBTables();
            }
            _CaptionTextBox = new CaptionTextBox(this, Creator.RootGroup, _ProviderType.m_Caption);
            _IpTextBox = new TextBoxModel(this, Creator.RootGroup, g.GetString("Host"), _ProviderType.m_Host,
                "Options_IP");
            _AllPidsSupport = new BaseModel2(this, g.GetString("Support of all pids at once"),
                _ProviderType.m_bAllPidsSupport, null);
            _DiseqSwitchPresent = new BaseModel2(this, g.GetString("DiSEqC switch present"),
                _ProviderType.m_bDiseqSwitchPresent, null);
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _SatelitteComboBoxs = new List<Satelitte>();
            // One combo box per satellite tuner. This assumes the provider type has at least four
            // SatTuners entries.
            for (int iSat = 0; iSat < 4; iSat++)
            {
                _SatelitteComboBoxs.Add(new Satelitte(this,
                    _ProviderType.SatTuners[iSat].GetTransponderListID(), Creator.RootGroup));
            }
            _CableComboBox = new Cable(this,
                _ProviderType.CableTuner.GetTransponderListID(), Creator.RootGroup);
            _TerristeralComboBox = new Terristeral2(this,
                _ProviderType.TerTuner.GetTransponderListID(), Creator.RootGroup);
            _DiseqSwitchPresent.Changed += OnDiseqSwitchPresentChanged;
            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);            
            if (imps != null && imps.bShowDisableTvSource)
            {
                new OptionsDisableTvSourceButton2(this, _ProviderType.DeviceInfo, _ResultAction);
            }
            // Sets the initial visibility from the checkbox value and the provider type's cable
            // and terrestrial flags.
            UpdateTunerVisibility();
        }

        public override string GetCaption()
        {
            return _ProviderType.GetCaption();
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return g.GetString("Button_Scan");
        }

        private void OnDiseqSwitchPresentChanged(bool v)
        {
            UpdateTunerVisibility();
        }

        /// <summary>
        /// Slot 0 is always visible, and slots 1–3 only while the DiSEqC switch box is checked. The
        /// page owner is notified afterwards so it can re-layout.
        /// </summary>
        private void UpdateTunerVisibility()
        {
            bool diseqState = _DiseqSwitchPresent.GetValueFromUI();
            for (int iSat = 0; iSat < _SatelitteComboBoxs.Count; iSat++)
            {
                _SatelitteComboBoxs[iSat].SetVisible(diseqState || iSat == 0);
            }
            _CableComboBox.SetVisible(_ProviderType.m_bCablePresent);
            _TerristeralComboBox.SetVisible(_ProviderType.m_bTerPresent);
            
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }
        private void GetParametersFromUI()
        {
            //----caption---
            string sCaption = _CaptionTextBox.GetValueFromUI().Trim();
            // An empty or blank caption falls back to the default SAT>IP caption. The chosen
            // caption is also passed to the network meta provider when there is one.
            _ProviderType.m_Caption = string.IsNullOrEmpty(sCaption) ? SatIpProviderType.stGetCaption() : sCaption;
            if (_ProviderType.DeviceInfo != null && _ProviderType.DeviceInfo.NetMetaProvider != null)
            {
                _ProviderType.DeviceInfo.NetMetaProvider.SetCaption(_ProviderType.m_Caption);
            }
            _ProviderType.m_Host = _IpTextBox.GetValueFromUI();
            int from = _ProviderType.m_Host.IndexOf("://");
            if (from >= 0) _ProviderType.m_Host = _ProviderType.m_Host.Substring(from + 3);
            
            //----AllPidsSupport---
            _ProviderType.m_bAllPidsSupport = _AllPidsSupport.GetValueFromUI();
            _ProviderType.m_bDiseqSwitchPresent = _DiseqSwitchPresent.GetValueFromUI();

            // Only visible combo boxes are committed, so hidden satellite slots keep their
            // previous transponder IDs in the provider type.
            for (int iSat = 0; iSat < _SatelitteComboBoxs.Count; iSat++)
            {
                if (!_SatelitteComboBoxs[iSat].IsVisible()) continue;
                _SatelitteComboBoxs[iSat].OnOK();
                _ProviderType.SatTuners[iSat].SetTransponderID(_SatelitteComboBoxs[iSat].GetCurrentID());
            }

            if (_CableComboBox.IsVisible())
            {
                _CableComboBox.OnOK();
                _ProviderType.CableTuner.SetTransponderID(_CableComboBox.GetCurrentID());
            }

            if (_TerristeralComboBox.IsVisible())
            {
                _TerristeralComboBox.OnOK();
                _ProviderType.TerTuner.SetTransponderID(_TerristeralComboBox.GetCurrentID());
            }
        }


        /// <summary>
        /// The type is registered before its providers are queried. With several providers, the
        /// user picks one from a list and the scanner starts from the callback, so this returns
        /// true at once. With none, an error sound plays. It returns false only when the single
        /// provider cannot be opened.
        /// </summary>
        public override bool DoCustomButton()
        {
            GetParametersFromUI();
            ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);
            List<Provider> provs = _ProviderType.GetProvidersOfTuner(EGetProvidersType.AllWithoutMultistreamDryProviders);
            if( provs.Count > 0 )
            {
                if( provs.Count > 1 )
                {
                    List<string> strs = new System.Collections.Generic.List<string>();
                    foreach( var p in provs ) strs.Add(p.GetCaption());
                    PlatformDialogs.ShowCustomListDlg(strs, -1, g.GetString("Button_Scan"),
                        delegate (int index)
                        {
                            StartScannerDialog(OwnerAppWindow, (SatIpProvider)provs[index]);
                        } );
                }
                else
                {
                    if (!StartScannerDialog(OwnerAppWindow, (SatIpProvider)provs[0]))
                        return false;
                }
            }
            else
                UiSounds.PlayError();

            return true;

        }

        /// <summary>
        /// Switches the main window to channel searching for the given provider. It returns false
        /// without switching when the provider is null.
        /// </summary>
        public static bool StartScannerDialog(AppWindow wnd, Provider prov)
        {
            DlgPanelInitParams imp = new DlgPanelInitParams();
            imp.Provider = prov;
            if (imp.Provider == null) return false;
            wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelSearching, ERightSideMode.NoneNone, imp);            
            return true;
        }
      
        /// <summary>
        /// The result action is invoked with true at most once, then cleared so a later Cancel does
        /// not report again.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            GetParametersFromUI();
            ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);
            if (_ResultAction != null)
            {
                _ResultAction.Action(true);
            }
            _ResultAction = null;
            return EResult.Normal;
        }

 


        /// <summary>
        /// Reports cancellation through the result action if one is still pending, then clears it.
        /// </summary>
        public override bool OnCancel()
        {
            if (_ResultAction != null) _ResultAction.Action(false);
            _ResultAction = null;
            return false;
        }
    }
}
