/*
 * Builds and reads back the signal-source controls that the tuner and LNB pages share. Init picks
 * controls by tuner type. Positioner tuners get a satellite position selector, the LNB type, three
 * LOF text boxes and, on Win32, LNB power, all bound to an LNB found on a parent port or added to
 * it. Terrestrial, ATSC and cable tuners get a selector over a transponder list ID.
 * GetParametersFromUI writes the controls back into the LNB or the providers, and Init subscribes
 * to a files-updated event that BeforeDestroy must remove.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Providers.Satellite.Objects;
using BaseTypes;
using Providers;
using Providers.Satellite;
using UIC.LeftSide;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels;
using UIC.LeftMenuPages.TVSources.ProvidersDlg.DVB;
using CPC.Loc;
using UIC.RightSide;
using UIC.AppWindows;
using CPC.Customization;
using ExchangeHub;
using Providers.Satellite.TranspondersBase;
using Tools;

namespace UIC.TVSources
{
    class LnbPropertiesHelper
    {
        internal Lnb _Lnb;
        ETunerType _TunerType;
        /// <summary>
        /// Null for unsupported tuner types and after Reset; GetParametersFromUI and the update
        /// handler both treat null as having no selector.
        /// </summary>
        internal DVBPosition _PositionComboBox;
        ButtonModel _TransponderList;

        LnbType _LnbType;
        TextBoxModel _Lof1, _LofSwitch, _Lof2;

        internal LnbPower _Power;

        DvbTunerProviderType _ProviderType;
        Providers.TvSourceItem _ParentTvSourceItem;
        int _PortIndex;

        LeftSideBasePage _Context;

        /// <summary>
        /// Must run before GetParametersFromUI, which reads the fields set here. Each call
        /// overwrites those fields and creates new controls in the given group; DvbTunerProperties
        /// clears that group before it calls Init again.
        /// </summary>
        internal void Init(LeftSideBasePage context, IGroup group, ETunerType tunerType, Providers.TvSourceItem ParentTvSourceItem, int portIndex, DvbTunerProviderType pt, Lnb lnbIfNoPort)
        {
            this._Context = context;
            this._TunerType = tunerType;

            this._ParentTvSourceItem = ParentTvSourceItem;
            this._PortIndex = portIndex;
            this._ProviderType = pt;


            switch (_TunerType)
            {
                case ETunerType.MidleWare_DiseqcPositioner:
                    {
                        // A negative port index means the caller passed the LNB directly in
                        // lnbIfNoPort.
                        if (_PortIndex >= 0)
                        {
                            if (_ParentTvSourceItem.GetPort(_PortIndex) != null)
                            {
                                this._Lnb = _ParentTvSourceItem.GetPort(_PortIndex) as Lnb;
                                if (this._Lnb == null)
                                {
                                    // When the port holds some other item, that item's own port 0
                                    // is tried for the LNB.
                                    this._Lnb = _ParentTvSourceItem.GetPort(_PortIndex).GetPort(0) as Lnb;
                                }
                            }
                        }
                        else
                        {
                            this._Lnb = lnbIfNoPort;
                        }
                        // When no converter is found, a new one is made and placed on the asked
                        // port of the parent (port 0 when no port index is given).
                        if (this._Lnb == null)
                        {
                            this._Lnb = new Lnb(this._ParentTvSourceItem);
                            // Math.Max maps a negative index to port 0, so -1 places the new LNB
                            // on port 0.
                            this._ParentTvSourceItem.SetPort(Math.Max(_PortIndex, 0), this._Lnb);
                        }

                        
                        this._PositionComboBox = new Satelitte(context, this._Lnb, group);

                        if (GlobalCPC.CpcPlatform != CpcPlatform.Android2)
                        { 
                        new ButtonModel(context, group, g.GetString("Satellite positions"), "", MoreOnePositionClick, false, true);
                        }

                        this.AddTransponderListIfNeeded(context, group);

                        UIElementModelsViewCreator.Factory.CreateDivLiveView(group);                       

                        _LnbType = new LnbType(context, this._Lnb, group);

                        _LnbType.SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth );

                        // The LNB holds each LOF at 1000 times the shown number. Integer division
                        // drops the remainder, so 12345678 shows as "12345".
                        this._Lof1 = new TextBoxModel(context, group, g.GetString("LNB_LOF1"), (this._Lnb.m_LOF1 / 1000).ToString(), "Lnb_Lof1", null);
                        this._LofSwitch = new TextBoxModel(context, group, g.GetString("LNB_Switch"), (this._Lnb.m_Switch / 1000).ToString(), "Lnb_Switch", null);
                        this._Lof2 = new TextBoxModel(context, group, g.GetString("LNB_LOF2"), (this._Lnb.m_LOF2 / 1000).ToString(), "Lnb_Lof2", null);

                        _LnbType.SetLofTexts(this._Lof1, this._LofSwitch, this._Lof2);

                        if (GlobalCPC.IsWin32WindowsCpcPlatform)
                        {
                            // LNB power exists only on Win32 platforms, so _Power may stay null,
                            // and GetParametersFromUI checks for that.
                            this._Power = new LnbPower(context, group, this._Lnb);
                        }
                    }
                    break;
                case ETunerType.MidleWare_TerrCableATSC:
                    {                        
                        // Uses the provider type's single transponder list ID when it has one;
                        // otherwise a new ID with an empty name is made for this tuner type.
                        CTransponderListID tpID = _ProviderType.GetSingleProviderTransponderID();
                        if (tpID == null)
                        {
                            tpID = new CTransponderListID(BaseTypes.ETunerType.MidleWare_TerrCableATSC, "");
                        }
                        this._PositionComboBox = new ATSC(context, tpID, group);
                        this.AddTransponderListIfNeeded(context, group);
                    }
                    break;
                case ETunerType.MidleWare_TerrCable:
                case ETunerType.MidleWare_RTV:
                    {                     
                        // RTV tuners share the terrestrial/cable selector and, when they lack an
                        // ID, get a MidleWare_TerrCable ID rather than one of their own type.
                        CTransponderListID tpID = _ProviderType.GetSingleProviderTransponderID();
                        if (tpID == null)
                        {
                            tpID = new CTransponderListID(BaseTypes.ETunerType.MidleWare_TerrCable, "");
                        }
                        this._PositionComboBox = new Terristeral2(context, tpID, group);
                        this.AddTransponderListIfNeeded(context, group);
                    }
                    break;

                case ETunerType.MidleWare_Cable:
                    {
                        
                        CTransponderListID tpID = _ProviderType.GetSingleProviderTransponderID();
                        if (tpID == null)
                        {
                            tpID = new CTransponderListID(BaseTypes.ETunerType.MidleWare_Cable, "");
                        }
                        this._PositionComboBox = new Cable(context, tpID, group);
                        this.AddTransponderListIfNeeded(context, group);
                    }
                    break;
                // Other tuner types get no selector, so only the provider refresh in
                // GetParametersFromUI applies to them.
                default:
                    {
                        break;
                    }
            }//

            // A hidden selector is still created and read back. This only hides it when the
            // customization does not enable the source ID selector.
            if (!CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.ShowChannelSourceIDSelector) && this._PositionComboBox != null)
            {
                this._PositionComboBox.SetVisible(false);
            }



            if (this._PositionComboBox != null)
            {
                // Subscribes only when a selector exists. The removal in BeforeDestroy works with
                // a new delegate because delegates compare equal by target and method.
                TaskReportManager._m.OnAfterUpdateFilesEvent += new TaskReportManager.FinishEventHandler(m_OnAfterUpdateFilesEvent);
            }

        }//Init

        
        /// <summary>
        /// Refreshes the selector contents when the task report manager signals that files were
        /// updated.
        /// </summary>
        void m_OnAfterUpdateFilesEvent()
        {
            if (this._PositionComboBox != null)
            {
                this._PositionComboBox.Update();
            }
        }

        internal void BeforeDestroy()
        {
            TaskReportManager._m.OnAfterUpdateFilesEvent -= new TaskReportManager.FinishEventHandler(m_OnAfterUpdateFilesEvent);
        }

        public void HideTranspondersList()
        {
            if (this._TransponderList != null)
            {
                this._TransponderList.SetVisible(false);
            }
        }

        private void AddTransponderListIfNeeded(LeftSideBasePage context, IGroup group)
        {
            // The transponder list button exists only on Android2 and only when there is a
            // selector, so on other platforms HideTranspondersList has nothing to hide.
            if (GlobalCPC.CpcPlatform == CpcPlatform.Android2)
            {
                if (this._PositionComboBox != null)
                {
                    this._TransponderList = new ButtonModel(context, group, g.GetString("List of transponder"), "",
                       TransponderListClick, false, true);
                }
            }
        }


        /// <summary>
        /// Nulling the selector makes GetParametersFromUI skip the LNB and transponder writes,
        /// while it still refreshes the providers of the new provider type.
        /// </summary>
        internal void Reset(DvbTunerProviderType pt) //for diseq before OnDieseqDeviceChange and setting changed device type
        {                    
            _ProviderType = pt;
            _PositionComboBox = null;                                        
        }


        /// <summary>
        /// For positioner tuners, stores the LNB type, the three LOFs (multiplied back by 1000, so
        /// "12345" becomes 12345000), the position and the power into the LNB. Other tuners instead
        /// set the selected transponder list ID on every provider. Every provider of the tuner is
        /// then refreshed from the tree, even when there is no selector.
        /// </summary>
        internal void GetParametersFromUI()
        {
            if (this._PositionComboBox != null)
            {
                if (_TunerType == ETunerType.MidleWare_DiseqcPositioner)
                {
                    _LnbType.OnOK();
                    _Lnb.m_LOF1 = MyStrings.SafeToInt(_Lof1.GetValueFromUI()) * 1000;
                    _Lnb.m_Switch = MyStrings.SafeToInt(_LofSwitch.GetValueFromUI()) * 1000;
                    _Lnb.m_LOF2 = MyStrings.SafeToInt(_Lof2.GetValueFromUI()) * 1000;
                    this._PositionComboBox.OnOK();
                    if (this._Power != null)
                    {
                        this._Power.OnOK(); 
                    }
                }
                else
                {
                    foreach (Provider p in _ProviderType.GetProvidersOfTuner(EGetProvidersType.OnlyParentWithOptions))
                    {
                        ((DvbTunerProvider)p).SetTransponderID(this._PositionComboBox.GetCurrentID());
                    }
                }
            }
            foreach (Provider p in _ProviderType.GetProvidersOfTuner(EGetProvidersType.OnlyParentWithOptions))
            {
                DvbTunerProvider dvbtp = p as DvbTunerProvider;
                if (dvbtp != null)
                {
                    dvbtp.UpdateProviderParamsFromTree();
                }
            }
        }

        private void MoreOnePositionClick(object sender, EventArgs ev)
        {
            // The current position is committed first so the positions page starts from it, and
            // the selector is updated once SwitchMode returns.
            this._PositionComboBox.OnOK();
            LeftSideInitParams imps = new LeftSideInitParams ();
            imps.ObjectParam = _Lnb;
            _Context.OwnerAppWindow.IUIMainApi_SwitchMode (ELeftSideMode.SatPositionsProperties, ERightSideMode.NoneNone, imps);
            this._PositionComboBox.Update();
        }

        /// <summary>
        /// Loads the transponders for the selected list ID and device into a new list, then opens
        /// the transponder list editor on it, captioned with the ID's short name.
        /// </summary>
        private void TransponderListClick(object sender, EventArgs ev)
        {
            List<TransponderInfo> list = new List<TransponderInfo>();
           
            CTransponderListID ctlid = _PositionComboBox.GetCurrentID();

            DeviceID dIDWT = _ProviderType.GetDeviceID(); 

            LoadTranspondersListParams lp = new LoadTranspondersListParams(dIDWT, ctlid, list);
            MuxTablesManager._m.LoadTranspondersList(lp);
            
            TransponderListEditorParams tle = new TransponderListEditorParams();
            tle.TransponderList = list;
            tle.DeviceID = dIDWT;
            tle.TransponderListID = ctlid;
            tle.Caption = _PositionComboBox.GetCurrentID().GetShortName();         
            LeftSideInitParams imps = new LeftSideInitParams();
            imps.ObjectParam = tle;

            _Context.OwnerAppWindow.IUIMainApi_SwitchMode (ELeftSideMode.MeldaTra_TransponderList, ERightSideMode.NoneNone, imps);


        }//

    }
}
