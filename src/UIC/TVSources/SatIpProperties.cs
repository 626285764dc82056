/*
 * Settings page for a SAT>IP source type. It shows a host field, four satellite transponder-list
 * combos, one cable combo, one terrestrial combo and a disable-source button. The class derives
 * from LeftSideBasePage directly, so it keeps the provider type and result action itself, in
 * static fields shared by all instances. GetParametersFromUI copies the UI into the provider type;
 * both DoSelfOK and the Scan button call it and then register the type with ProvidersManager. Scan
 * opens the channel search for a network provider, asking the user to pick one when there are
 * several.
 */
using System;
using System.Collections.Generic;
using CPC.Loc;
using ProvidersEngine;
using UIC.LeftSide;
using UIC.UIElementModels;
using CPC.Engines.Storage;
using static UIC.AppWindows.AppWindow;
using Providers;
using UIC.AppElements;
using UIC.RightSide;
using Providers.Satellite.TranspondersBase;
using UIC.UIElementModels.ComboBox;

namespace UIC.TVSources
{
    public class SatIpProperties : LeftSide.LeftSideBasePage
    {
        /// <summary>
        /// Static: it is set only when the init params carry a provider; otherwise the value from
        /// the previous page is reused.
        /// </summary>
        private static SatIpProviderType _ProviderType;
        /// <summary>
        /// Cleared after each call in DoSelfOK and OnCancel, so a later OK or cancel does not
        /// invoke it again.
        /// </summary>
        private static DialogResultAction _ResultAction = null;

        private UIC.UIElementModels.TextBoxModel _IpTextBox;

        private List<UIC.UIElementModels.ComboBox.Satelitte> _SatelitteComboBoxs;

        private UIC.UIElementModels.ComboBox.Cable _CableComboBox;
        private UIC.UIElementModels.ComboBox.Terristeral2 _TerristeralComboBox;

        public SatIpProperties(object parentView, ContextParams cp, LeftSideInitParams imps) : base(cp)
        {
            SatIpProvider provSat = (imps == null ? null : (SatIpProvider)imps.Provider);
            if (provSat != null)
            {
                _ProviderType = (SatIpProviderType)provSat.GetProviderType();
                _ResultAction = imps.ResultAction;
            }

            // If no mux tables exist for the first satellite tuner's type, the DVB tables are
            // updated before the combos are built.
            List<ListInfo> list = MuxTablesManager._m.GetListByType(_ProviderType.SatTuners[0].GetTunerType());
            if ((list == null)||(list.Count==0))
                DvbTunerProperties.UpdateDVBTables();

            _IpTextBox = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("Host"), _ProviderType.m_Host, "Options_IP", null);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

            _SatelitteComboBoxs = new List<UIC.UIElementModels.ComboBox.Satelitte>();

            // Indexes SatTuners 0 to 3, so the type needs at least four satellite tuners.
            for (int i = 0; i < 4; i++)
                _SatelitteComboBoxs.Add(new UIC.UIElementModels.ComboBox.Satelitte(this, _ProviderType.SatTuners[i].GetTransponderListID(), Creator.RootGroup));

            _CableComboBox = new UIC.UIElementModels.ComboBox.Cable(this, _ProviderType.CableTuner.GetTransponderListID(), Creator.RootGroup);
            _TerristeralComboBox = new UIC.UIElementModels.ComboBox.Terristeral2(this, _ProviderType.TerTuner.GetTransponderListID(), Creator.RootGroup);

            UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);

            if (!UIC.TVSources.BaseProviderProperties.bHideDisableSource)
                new UIC.UIElementModels.OptionsDisableTvSourceButton2(this, _ProviderType.DeviceInfo, _ResultAction);
        }

        public override string GetCaption()
        {
            return _ProviderType.GetCaption();
        }

        public override string GetCustomButtonCaptionOrNull()
        {
            return Loc.g.GetString("Button_Scan");
        }

        void GetParametersFromUI()
        {
            _ProviderType.m_Host = _IpTextBox.GetValueFromUI();

            int ddd = _ProviderType.m_Host.IndexOf("://");
            if (ddd >= 0)
                _ProviderType.m_Host = _ProviderType.m_Host.Substring(ddd + 3);


            // Combo i maps to SatTuners[i]; each combo commits its choice before its ID is read.
            for (int i = 0; i < _SatelitteComboBoxs.Count; i++)
            {
                _SatelitteComboBoxs[i].OnOK();
                _ProviderType.SatTuners[i].SetTransponderID(_SatelitteComboBoxs[i].GetCurrentID());
            }

            _CableComboBox.OnOK();
            _ProviderType.CableTuner.SetTransponderID(_CableComboBox.GetCurrentID());

            _TerristeralComboBox.OnOK();
            _ProviderType.TerTuner.SetTransponderID(_TerristeralComboBox.GetCurrentID());
        }

        public override bool DoCustomButton()
        {
            // The UI is copied into the type, and the type is registered, before any network
            // provider is looked up.
            GetParametersFromUI();
            ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);

            List<Provider> src = _ProviderType.GetProvidersOfTuner(EGetProvidersType.OnlyNetProviders);

            // With several providers, a picker starts the scan from its callback and the method
            // returns true at once; with one, the method returns false if it is not a
            // SatIpProvider; with none, an error sound plays and the method still returns true.
            if (src.Count > 0)
            {
                if (src.Count > 1)
                {

                    List<string> lst = new List<string>();
                    foreach (var prov in src)
                        lst.Add(prov.GetCaption());

                    PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(lst, -1, Loc.g.GetString("Button_Scan"),
                        new PlatformDepended.IPlatformDialogs.SelectItemEventHandler((index) =>
                    {
                        StartScannerDialog(OwnerAppWindow, src[index] as SatIpProvider);
                    }), false);
                }
                else
                {
                    if (!StartScannerDialog(OwnerAppWindow, src[0] as SatIpProvider))
                        return false; ;
                }
            }
            else
            {
                PlatformDepended.API.UiSounds.PlayError();
            }

            return true;
        }


        /// <summary>
        /// Returns false without switching when prov is null; callers' as-cast turns a
        /// non-SatIpProvider into null.
        /// </summary>
        public static bool StartScannerDialog(UIC.AppWindows.AppWindow wnd, Provider prov)
        {
            LeftSideInitParams li = new LeftSideInitParams();
            li.Provider = prov;

            if (li.Provider == null)
                return false;

            wnd.IUIMainApi_SwitchMode(ELeftSideMode.ChannelSearching, ERightSideMode.NoneNone, li);

            return true;
        }

        /// <summary>
        /// Commits and registers the type, reports success through the result action, then clears
        /// it.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            GetParametersFromUI();
            ProvidersManager.AddNewProviderTypeBeforeAction(_ProviderType);

            if (_ResultAction != null)
                _ResultAction.Action(true);

            _ResultAction = null;

            return EResult.Normal;
        }

        /// <summary>
        /// Reports cancellation through the result action, clears it and returns false.
        /// </summary>
        public override bool OnCancel()
        {
            if (_ResultAction != null)
                _ResultAction.Action(false);

            _ResultAction = null;

            return false;
        }
    }
}
