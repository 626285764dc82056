/*
 * Models the option-dialog checkboxes, each tied to one boolean setting. In every model, GetValue
 * reads the stored setting, GetValueName supplies a key string, and GetCaption and GetToolTip
 * supply text, mostly through Loc.g.GetString. OnOK copies the checkbox state from GetValueFromUI
 * back into the setting. It returns an EApplyDialogResult saying whether anything changed and, for
 * some engine options, returns ChangedNeedRefreshChannel. Settings live either in static stores or
 * in an object handed to the constructor, which such models store before calling UpdateValue. A
 * few models also show, hide or enable other controls from OnChanged2.
 */
using System;
using System.Text;

using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Engines.ProgEngine;
using CPC.Engines.Storage;

using ExchangeHub;

using UIC.DialogPanels;
using UIC.Buttons;
using UIC.UIElementModels;

using Providers;
using Providers.Satellite.Objects;
using Providers.TvSourcesTemplates;

using EPG.Data;

using BaseTypes;

using CPC.PlatformDepended;
using BaseEngine;
using CPC.Loc;
using CPC;


namespace UIC.UIElementModels.CheckBox
{
    /// <summary>
    /// Checkbox for the Chromecast switch, read from and written to the Chromecast class rather
    /// than a settings field.
    /// </summary>
    class UseChromecast : BaseModel
    {
        public UseChromecast(BaseDlgPanel context)
            : base(context, null)
        {
            // When Chromecast.IsPossible reports false the checkbox is disabled but still built,
            // and GetValue still reads Chromecast.IsEnabled.
            if (!Chromecast.IsPossible())
            {
                SetEnabled(false);
            }
        }
        /// <summary>
        /// Passes the UI state to Chromecast.SetEnabled even when it is unchanged, and reports
        /// NoChanged on every path, so the dialog result does not reflect this option.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            Chromecast.SetEnabled(GetValueFromUI());
            return EApplyDialogResult.NoChanged;
        }
        /// <summary>
        /// Public accessor for the current UI state, which can differ from Chromecast.IsEnabled
        /// until OnOK has run.
        /// </summary>
        public bool GetUIValue()
        {
            return GetValueFromUI();
        }
        protected override bool GetValue()
        {
            return Chromecast.IsEnabled();
        }
        protected override string GetValueName()
        {
            return "Options_Chromecast";
        }
        protected override string GetCaption()
        {
            return "Chromecast";
        }
    }



    /// <summary>
    /// Bound to the static EnginesSettings.bUseEngineForExternalPlayer, so GetValue needs no object
    /// and the constructor has an empty body.
    /// </summary>
    class UseEngineForExternalPlayer : BaseModel
    {
        public UseEngineForExternalPlayer(BaseDlgPanel context)
            : base(context, null)
        {
        }
        public override EApplyDialogResult OnOK()
        {
            // Compares before writing so an unchanged checkbox yields NoChanged; a real change
            // stores the flag and returns ChangedNeedRefreshChannel rather than plain Changed.
            if (EnginesSettings.bUseEngineForExternalPlayer == GetValueFromUI()) return EApplyDialogResult.NoChanged;
            EnginesSettings.bUseEngineForExternalPlayer = GetValueFromUI();
            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }
        /// <summary>
        /// Public accessor for the UI state, which may differ from the stored flag until OnOK runs.
        /// </summary>
        public bool GetUIValue()
        {
            return GetValueFromUI();
        }
        protected override bool GetValue()
        {
            return EnginesSettings.bUseEngineForExternalPlayer;            
        }
        protected override string GetValueName()
        {
            return "Options_EngineForEP";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Use Engine for EP");
        }
        protected override string GetToolTip()
        {
            return Loc.g.GetString("Use Engine for EP.Hint");
        }
    }

    /// <summary>
    /// Checkbox for EnginesSettings.bRemuxForOpenMAX; its tooltip text says it costs some extra CPU
    /// time.
    /// </summary>
    class RemuxTrafficForOpenMAX : BaseModel
    {
        public RemuxTrafficForOpenMAX(BaseDlgPanel context)
            : base(context, null)
        {
            // Disabled when EnginePlatformApiCPCImp.IsPossible is false; GetValue still reads the
            // stored flag in that case.
            if (!EnginePlatformApiCPCImp.IsPossible)
            {
                SetEnabled(false);
            }
        }
        public override EApplyDialogResult OnOK()
        {
            // An unchanged state returns NoChanged; otherwise the flag is stored and
            // ChangedNeedRefreshChannel is returned.
            if (EnginesSettings.bRemuxForOpenMAX == GetValueFromUI()) return EApplyDialogResult.NoChanged;

            EnginesSettings.bRemuxForOpenMAX = GetValueFromUI();

            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }
        public bool GetUIValue()
        {
            return GetValueFromUI();
        }
        protected override bool GetValue()
        {
            return EnginesSettings.bRemuxForOpenMAX;
        }
        protected override string GetValueName()
        {
            return "Options_RemuxOpenMAX";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Remux TS for OpenMAX and MP+");
        }
        protected override string GetToolTip()
        {
            return Loc.g.GetString("Reqeust some addition CPU time but help open some channels.");
        }
    }

    /// <summary>
    /// Checkbox for EnginesSettings.bSavePictureFromPreviousChannel, guarded by the same
    /// EnginePlatformApiCPCImp.IsPossible check as RemuxTrafficForOpenMAX.
    /// </summary>
    class SavePictureFromOldChannel : BaseModel
    {
        public SavePictureFromOldChannel(BaseDlgPanel context)
            : base(context, null)
        {
            if (!EnginePlatformApiCPCImp.IsPossible)
            {
                SetEnabled(false);
            }
        }
        public override EApplyDialogResult OnOK()
        {
            // A change here returns plain Changed, not ChangedNeedRefreshChannel, so applying it
            // does not request a channel refresh.
            if (EnginesSettings.bSavePictureFromPreviousChannel == GetValueFromUI()) return EApplyDialogResult.NoChanged;

            EnginesSettings.bSavePictureFromPreviousChannel = GetValueFromUI();

            return EApplyDialogResult.Changed;
        }
        public bool GetUIValue()
        {
            return GetValueFromUI();
        }
        protected override bool GetValue()
        {
            return EnginesSettings.bSavePictureFromPreviousChannel;
        }
        protected override string GetValueName()
        {
            return "Options_SavePicture";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Save picture from previous channel");
        }
        protected override string GetToolTip()
        {
            return Loc.g.GetString("Switching of channels look better");
        }
    }

    /// <summary>
    /// Checkbox for the provider's m_bProxyEnable flag that also shows or hides the proxy host and
    /// port text boxes. This class overrides no OnOK, so it does not write m_bProxyEnable itself.
    /// </summary>
    class M3uEnableProxy : BaseModel
    {
        /// <summary>
        /// Host and port boxes arrive later through SetHostPort; both stay null until then, and
        /// visibility is only managed once _Host is set.
        /// </summary>
        TextBoxModel _Host;
        TextBoxModel _Port;

        /// <summary>
        /// Taken from the panel so OnChanged2 can notify the left-menu page owner after visibility
        /// changes.
        /// </summary>
        UIElementModelsViewCreator _Creator;
        CustomListProvider _Prov;

        public M3uEnableProxy(BaseDlgPanel context, CustomListProvider prov)
            : base(context, null)
        {
            _Creator = context.Creator;

            _Prov = prov;

            // Called after _Prov is stored because GetValue reads it; with a null provider the box
            // reads false.
            UpdateValue();
        }
        protected override bool GetValue()
        {
            if (_Prov == null) return false;

            return _Prov.m_bProxyEnable;
        }
        protected override string GetValueName()
        {
            return "Options_ProxyEnabled";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Enable UDP to HTTP Proxy");
        }
        /// <summary>
        /// Must be called after construction to link the text boxes. If the checkbox is currently
        /// unchecked, both boxes are hidden at once; if it is checked, their visibility is left as
        /// it is.
        /// </summary>
        public void SetHostPort(TextBoxModel host, TextBoxModel port)
        {
            _Host = host;
            _Port = port;
            if (!GetValueFromUI() && _Host != null)
            {
                _Host.SetVisible(false);
                _Port.SetVisible(false);
            }
        }

        /// <summary>
        /// Runs the base handling first, then makes host and port visible exactly when the box is
        /// checked; for example, unchecking hides both. Before SetHostPort has run, only the base
        /// handling happens.
        /// </summary>
        public override void OnChanged2(bool v)
        {
            base.OnChanged2(v);

            if (_Host != null)
            {
                _Host.SetVisible(v);
                _Port.SetVisible(v);

                // Visibility changed, so the page owner is asked to update its layout for the new
                // set of visible items.
                _Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
            }
        }
    }
    /// <summary>
    /// Checkbox whose value is fixed by the constructor argument rather than read from a setting;
    /// it has no OnOK, so toggling it writes nothing here.
    /// </summary>
    class UseHLS2 : BaseModel
    {
        bool _HLS;

        public UseHLS2(BaseDlgPanel context, bool v)
            : base(context, null)
        {
            _HLS = v;
            // Called after _HLS is set because GetValue returns that field.
            UpdateValue();
        }

        protected override bool GetValue()
        {
            return _HLS;
        }
        protected override string GetValueName()
        {
            return "Options_UseHLS";
        }
        protected override string GetCaption()
        {
            return "HLS";
        }
    }

    /// <summary>
    /// Checkbox for EpgDataStorage.bStoreArchiveMode; its tooltip text notes it needs additional
    /// resources.
    /// </summary>
    class TwoWeeksArchive : BaseModel
    {
        public TwoWeeksArchive(BaseDlgPanel context)
            : base(context, null)
        {
        }

        public override EApplyDialogResult OnOK()
        {
            // Reads the UI state once and reuses it for both the comparison and the write.
            bool aa = GetValueFromUI();
            if (EpgDataStorage.bStoreArchiveMode == aa) return EApplyDialogResult.NoChanged;

            EpgDataStorage.bStoreArchiveMode = aa;
            // The EPG configuration is saved only after an actual change; an unchanged box returns
            // before SaveConfig is reached.
            EPG.EpgInstance.SaveConfig();

            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            return EpgDataStorage.bStoreArchiveMode;            
        }

        protected override string GetValueName()
        {
            return "Options_2weeksArchive";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("2 Weeks archive");
        }
        protected override string GetToolTip()
        {
            return Loc.g.GetString("Request some additional resources");
        }
    }

    /// <summary>
    /// Checkbox enabling one Internet TV provider; both its caption and its value name come from
    /// the provider itself.
    /// </summary>
    class ItvProvider : BaseModel
    {
        InternetTVProvider _Provider;
        public ItvProvider(BaseDlgPanel context, InternetTVProvider prov)
            : base(context, null)
        {
            _Provider = prov;

            // Value and caption are refreshed after _Provider is stored because GetValue and
            // GetCaption depend on it.
            UpdateValue();
            UpdateCaption();
        }
        public override EApplyDialogResult OnOK()
        {
            // With a null provider, or an unchanged state, nothing is written and NoChanged is
            // returned.
            if (_Provider != null && _Provider.Enabled != GetValueFromUI())
            {
                _Provider.Enabled = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
            return EApplyDialogResult.NoChanged;
        }
        protected override bool GetValue()
        {
            if (_Provider == null) return false;
            return _Provider.Enabled;
        }
        protected override string GetValueName()
        {
            // Builds a per-provider key from the device's DllID, so a DllID of 7 gives "ItvProv7"
            // and each provider's checkbox gets a distinct name; without a provider the fixed key
            // Options_Itv is used.
            if (_Provider != null)
                return "ItvProv" + _Provider.GetDeviceID().DllID;
            return "Options_Itv";
        }
        protected override string GetCaption()
        {
            if (_Provider != null)
                return _Provider.GetCaption();
            // An empty caption is shown when no provider was given.
            return "";
        }
    }

    /// <summary>
    /// Checkbox for the m_bPower flag of one Lnb, placed in the IGroup passed on to the base.
    /// </summary>
    class LnbPower : BaseModel
    {
        Lnb _Lnb;

        public LnbPower(BaseDlgPanel context, IGroup group, Lnb l)
            : base(context, group)
        {
            _Lnb = l;

            UpdateValue();
            UpdateCaption();
        }
        /// <summary>
        /// Writes m_bPower when an Lnb is present and returns Changed in every case, without
        /// comparing against the old value.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if (_Lnb != null)
            {
                _Lnb.m_bPower = GetValueFromUI();
            }
            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_Lnb == null) return false;

            return _Lnb.m_bPower;
        }
        protected override string GetValueName()
        {
            return "Lnb_Power";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("LNB_Power");
        }
    }

    /// <summary>
    /// The following Bda models share one shape. Each binds one flag of a BDAOptions instance and
    /// joins the given group. Each reads false while the options object is null. On OK, each writes
    /// the flag when the object is present and returns Changed in every case.
    /// </summary>
    class BdaUseDemux : BaseModel
    {
        BDAOptions _BDA;

        public BdaUseDemux(BaseDlgPanel context, IGroup group, BDAOptions bda)
            : base(context, group)
        {
            _BDA = bda;

            // Value and caption are refreshed after _BDA is stored because GetValue reads it.
            UpdateValue();
            UpdateCaption();
        }
        public override EApplyDialogResult OnOK()
        {
            if (_BDA != null)
            {
                _BDA.m_IsUseDemultiplexor = GetValueFromUI();
            }
            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_BDA == null) return false;

            return _BDA.m_IsUseDemultiplexor;
        }
        protected override string GetValueName()
        {
            return "BDA_BdaUseDemux";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Use Demultiplexor and TIF");
        }
    }
    /// <summary>
    /// Binds BDAOptions.m_IsUseTunerRequest, following the same pattern as BdaUseDemux.
    /// </summary>
    class BdaUseTunerRequest : BaseModel
    {
        BDAOptions _BDA;

        public BdaUseTunerRequest(BaseDlgPanel context, IGroup group, BDAOptions bda)
            : base(context, group)
        {
            _BDA = bda;

            UpdateValue();
            UpdateCaption();
        }
        public override EApplyDialogResult OnOK()
        {
            if (_BDA != null)
            {
                _BDA.m_IsUseTunerRequest = GetValueFromUI();
            }
            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_BDA == null) return false;

            return _BDA.m_IsUseTunerRequest;
        }
        protected override string GetValueName()
        {
            return "BDA_TunerR";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Use ITunerRequest");
        }
    }

    /// <summary>
    /// Binds m_IsUseSymbolrateinKS, captioned as giving the symbol rate in kilo-symbols.
    /// </summary>
    class BdaSymbolInKS : BaseModel
    {
        BDAOptions _BDA;

        public BdaSymbolInKS(BaseDlgPanel context, IGroup group, BDAOptions bda)
            : base(context, group)
        {
            _BDA = bda;

            UpdateValue();
            UpdateCaption();
        }
        public override EApplyDialogResult OnOK()
        {
            if (_BDA != null)
            {
                _BDA.m_IsUseSymbolrateinKS = GetValueFromUI();
            }
            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_BDA == null) return false;

            return _BDA.m_IsUseSymbolrateinKS;
        }
        protected override string GetValueName()
        {
            return "BDA_SR";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Symbol Rate in kilo-symbols");
        }
    }

    /// <summary>
    /// Binds m_bHybridTuner_C_T, shown as the hybrid DVB-C/T tuner option.
    /// </summary>
    class BdaHybrCT : BaseModel
    {
        BDAOptions _BDA;

        public BdaHybrCT(BaseDlgPanel context, IGroup group, BDAOptions bda)
            : base(context, group)
        {
            _BDA = bda;

            UpdateValue();
            UpdateCaption();
        }
        public override EApplyDialogResult OnOK()
        {
            if (_BDA != null)
            {
                _BDA.m_bHybridTuner_C_T = GetValueFromUI();
            }
            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_BDA == null) return false;

            return _BDA.m_bHybridTuner_C_T;
        }
        protected override string GetValueName()
        {
            return "BDA_Hybr";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Hybrid DVB-CT tuner");
        }
    }

    /// <summary>
    /// Binds m_IsNotStartMoreOneDeviceAtOnce, captioned as allowing no more than one device.
    /// </summary>
    class BdaNoMoreOne : BaseModel
    {
        BDAOptions _BDA;

        public BdaNoMoreOne(BaseDlgPanel context, IGroup group, BDAOptions bda)
            : base(context, group)
        {
            _BDA = bda;

            UpdateValue();
            UpdateCaption();
        }
        public override EApplyDialogResult OnOK()
        {
            if (_BDA != null)
            {
                _BDA.m_IsNotStartMoreOneDeviceAtOnce = GetValueFromUI();
            }
            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_BDA == null) return false;

            return _BDA.m_IsNotStartMoreOneDeviceAtOnce;
        }
        protected override string GetValueName()
        {
            return "BDA_MoreOne";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("No more than one device");
        }
    }

    /// <summary>
    /// Checkbox for one URL entry of a TvSourcesTemplate, using the entry's Enabled2 flag, Caption
    /// and Comment.
    /// </summary>
    class M3uTemplateUrl : BaseModel
    {
        TvSourcesTemplate.UrlItem _Item;
        public M3uTemplateUrl(BaseDlgPanel context, TvSourcesTemplate.UrlItem url)
            : base(context, null)
        {
            _Item = url;
            // All three are refreshed after _Item is stored because the value, caption and tooltip
            // overrides all read it.
            UpdateValue();
            UpdateCaption();
            UpdateTooltip();
        }
        public override EApplyDialogResult OnOK()
        {
            if (_Item != null)
            {
                // Changed is returned only when an item exists and its Enabled2 differs from the
                // UI state; every other case falls through to NoChanged.
                bool a = GetValueFromUI();
                if (_Item.Enabled2 != a)
                {
                    _Item.Enabled2 = a;
                    return EApplyDialogResult.Changed;
                }
            }
            return EApplyDialogResult.NoChanged;
        }

        protected override bool GetValue()
        {
            if (_Item == null) return false;

            return _Item.Enabled2;
        }
        protected override string GetValueName()
        {
            // The key is Options_Url_ followed by the item ID, so ID 3 gives "Options_Url_3"; with
            // no item it is just "Options_Url_".
            return "Options_Url_"+( _Item == null ? "" : _Item.ID.ToString());
        }
        protected override string GetCaption()
        {
            if (_Item != null)
                return _Item.Caption;
            return "";
        }
        protected override string GetToolTip()
        {
            if (_Item != null)
                return _Item.Comment;
            return "";
        }
    }

    /// <summary>
    /// Checkbox for the provider's EnhancersSettings.bMergeChannelsWithSameName.
    /// </summary>
    class MergeChannelsWithSameName : BaseModel
    {
        CustomListProvider _Provider;

        public MergeChannelsWithSameName(BaseDlgPanel context, CustomListProvider prov)
            : base(context, null)
        {
            _Provider = prov;

            // Called after _Provider is stored because GetValue reads it.
            UpdateValue();
        }
        public override EApplyDialogResult OnOK()
        {
            // Compares first so that only a real change is written and reported as Changed.
            if (_Provider.EnhancersSettings.bMergeChannelsWithSameName == GetValueFromUI()) return EApplyDialogResult.NoChanged;

            _Provider.EnhancersSettings.bMergeChannelsWithSameName = GetValueFromUI();

            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_Provider == null) return false;
            return _Provider.EnhancersSettings.bMergeChannelsWithSameName;
        }
        protected override string GetValueName()
        {
            return "Options_MergeChannelsWithSameName";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Merge channels with same name");
        }
    }

    /// <summary>
    /// Shows the inverse of EnhancersSettings.bCutVertDiv: the box is checked when bCutVertDiv is
    /// false.
    /// </summary>
    class UseOriginalChannelNames : BaseModel
    {
        Provider _Provider;

        public UseOriginalChannelNames(BaseDlgPanel context, Provider prov)
            : base(context, null)
        {
            _Provider = prov;

            UpdateValue();
        }
        public override EApplyDialogResult OnOK()
        {
            // The comparison is against the negated UI state, matching the inversion in GetValue;
            // for example, a checked box (true) with bCutVertDiv false returns NoChanged.
            if (_Provider.EnhancersSettings.bCutVertDiv == !GetValueFromUI()) return EApplyDialogResult.NoChanged;

            // A chained assignment stores the same negated value into both bCutVertDiv and
            // b3HashAsFolder, so checking the box sets both to false. Only bCutVertDiv is
            // compared, so b3HashAsFolder is updated only when bCutVertDiv changes.
            _Provider.EnhancersSettings.b3HashAsFolder = _Provider.EnhancersSettings.bCutVertDiv = ! GetValueFromUI();

            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_Provider == null) return false;
            // Negated so the box reads checked when bCutVertDiv is off; a null provider reads
            // false.
            return ! _Provider.EnhancersSettings.bCutVertDiv;
        }
        protected override string GetValueName()
        {
            return "Options_OrigName";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Use channel names as source");
        }
    }

    /// <summary>
    /// Checkbox for CustomListProvider.m_bImportXmlTVFromM3u.
    /// </summary>
    class ImportGuidUrlFromM3u : BaseModel
    {
        CustomListProvider _Provider;

        public ImportGuidUrlFromM3u(BaseDlgPanel context, CustomListProvider prov)
            : base(context, null)
        {
            _Provider = prov;

            UpdateValue();
        }
        /// <summary>
        /// Writes the UI state with no comparison and returns Changed every time.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            _Provider.m_bImportXmlTVFromM3u =  GetValueFromUI();

            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_Provider == null) return false;
            return _Provider.m_bImportXmlTVFromM3u;
        }
        protected override string GetValueName()
        {
            return "Options_GuidUrlFromM3u";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Import Guide links from M3U");
        }
    }

    /// <summary>
    /// Maps the checkbox onto the provider's EPG parse mode rather than onto a boolean field.
    /// </summary>
    class ImportGuidFromStream : BaseModel
    {
        CustomListProvider _Provider;

        public ImportGuidFromStream(BaseDlgPanel context, CustomListProvider prov)
            : base(context, null)
        {
            _Provider = prov;

            UpdateValue();
        }
        public override EApplyDialogResult OnOK()
        {
            // Checked stores ParseFromStream and unchecked stores ParseFromM3uAndHexUrl; Changed
            // is returned every time.
            _Provider.ProviderParams.m_DvbEpgParseMode = GetValueFromUI() ? EDvbEpgParseMode.ParseFromStream : EDvbEpgParseMode.ParseFromM3uAndHexUrl;

            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_Provider == null) return false;

            // Checked for any mode other than ParseFromM3uAndHexUrl, so a stored mode that is
            // neither of the two written above also shows as checked, and becomes ParseFromStream
            // once OnOK runs.
            return _Provider.ProviderParams.m_DvbEpgParseMode != EDvbEpgParseMode.ParseFromM3uAndHexUrl;
        }
        protected override string GetValueName()
        {
            return "Options_ImportGuidFromStream";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Guide from stream");
        }
    }

    /// <summary>
    /// Checkbox for m_bImportChannelsAsRadio; like ImportGuidUrlFromM3u, OnOK writes without
    /// comparing and returns Changed every time.
    /// </summary>
    class ImportChannelsAsRadio : BaseModel
    {
        CustomListProvider _Provider;

        public ImportChannelsAsRadio(BaseDlgPanel context, CustomListProvider prov)
            : base(context, null)
        {
            _Provider = prov;

            UpdateValue();
        }
        public override EApplyDialogResult OnOK()
        {
            _Provider.m_bImportChannelsAsRadio = GetValueFromUI();
            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_Provider == null) return false;
            return _Provider.m_bImportChannelsAsRadio;
        }
        protected override string GetValueName()
        {
            return "Options_ImportChannelsAsRadio";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Import channels as radio");
        }
    }

    /// <summary>
    /// Checkbox for the update notificator held by TaskManager._m.
    /// </summary>
    class NewVersionNotificator : BaseModel
    {
        public NewVersionNotificator(BaseDlgPanel context)
            : base(context, null)
        {
        }
        public override EApplyDialogResult OnOK()
        {
            // Returns Changed on both paths: an unchanged state skips SetEnableState but still
            // reports Changed. Unlike NewAppVersion, nothing is saved here.
            if (TaskManager._m.NewVersionNotificator.IsEnabled == GetValueFromUI()) return EApplyDialogResult.Changed;

            TaskManager._m.NewVersionNotificator.SetEnableState(GetValueFromUI());

            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            return TaskManager._m.NewVersionNotificator.IsEnabled;
        }
        protected override string GetValueName()
        {
            return "Options_NewVersionNotificator";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Check for updates on startup");
        }
    }

    /// <summary>
    /// Checkbox for Options.ExitDialog, the confirm-on-exit option.
    /// </summary>
    class ExitDialog : BaseModel
    {
        public ExitDialog(BaseDlgPanel context)
            : base(context, null)
        {
        }
        public override EApplyDialogResult OnOK()
        {
            if (Options.ExitDialog == GetValueFromUI()) return EApplyDialogResult.NoChanged;

            Options.ExitDialog = GetValueFromUI();

            return EApplyDialogResult.Changed;
        }
        protected override bool GetValue()
        {
            return Options.ExitDialog;
        }
        protected override string GetValueName()
        {
            return "Options_ExitDialog";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Show confirmation dialog on exit");
        }
    }

    /// <summary>
    /// Checkbox for OpenUrlManager.bAddChannelToList that also controls the visibility of a caption
    /// text box.
    /// </summary>
    class AddChannelToList : BaseModel
    {
        /// <summary>
        /// Public field set from outside the class after construction; while it is null, OnChanged2
        /// only does the base handling.
        /// </summary>
        public TextBoxModel _CaptionTextBox;

        public AddChannelToList(BaseDlgPanel context)
            : base(context, null)
        {
        }
        public override EApplyDialogResult OnOK()
        {
            if (OpenUrlManager.bAddChannelToList == GetValueFromUI()) return EApplyDialogResult.NoChanged;

            OpenUrlManager.bAddChannelToList = GetValueFromUI();

            return EApplyDialogResult.Changed;
        }
        protected override bool GetValue()
        {
            return OpenUrlManager.bAddChannelToList;
        }
        protected override string GetValueName()
        {
            return "OpenUrl_AddChannel";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Add channel to list");
        }

        /// <summary>
        /// Shows the caption box exactly when the box is checked. Unlike M3uEnableProxy, nothing
        /// hides it initially and no page update is requested.
        /// </summary>
        public override void OnChanged2(bool v)
        {
            base.OnChanged2(v);

            if (_CaptionTextBox != null)
            {
                _CaptionTextBox.SetVisible(v);
            }
        }
    }

    /// <summary>
    /// Checkbox that enables or disables one engine module described by a ModuleInfo, paired with a
    /// button that opens that module's options dialog.
    /// </summary>
    class ModuleCheckBox : BaseModel
    {
        /// <summary>
        /// The module whose bEnabled flag this box binds; it also supplies the value name (ID) and
        /// the caption (Name).
        /// </summary>
        public BaseEngine.ModuleInfo Info;

        ButtonModel _Options;

        public ModuleCheckBox(BaseDlgPanel context, BaseEngine.ModuleInfo info)
            : base(context, null)
        {
            Info = info;

            // Caption and value are refreshed after Info is stored, since GetCaption and GetValue
            // read it.
            UpdateCaption();
            UpdateValue();

            // The options button is added to the creator's root group rather than to a group of
            // this model, and it starts enabled only if the module is enabled.
            _Options = new ButtonModel(context, context.Creator.RootGroup, Loc.g.GetString("UI Options"), "", _Options_Click, false, false);
            _Options.SetEnabled(Info.bEnabled);
        }
        /// <summary>
        /// Opens the module dialog for this module's ID with no owner window handle (IntPtr.Zero),
        /// listing all module types, for the current graph.
        /// </summary>
        void _Options_Click(System.Object sender, System.EventArgs args)
        {
            EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.Module_ShowDialog(System.IntPtr.Zero, EModuleListType.All, Info.ID, BaseEngine.GraphID.Current());
        }
        /// <summary>
        /// Keeps the options button enabled exactly while the box is checked, even before OnOK has
        /// stored anything.
        /// </summary>
        public override void OnChanged2(bool v)
        {
            base.OnChanged2(v);

            if (_Options != null)
            {
                _Options.SetEnabled(v);
            }
        }
        public override EApplyDialogResult OnOK()
        {
            // An unchanged state returns NoChanged; a change updates Info.bEnabled and returns
            // ChangedNeedRefreshChannel.
            if (Info.bEnabled == GetValueFromUI()) return EApplyDialogResult.NoChanged;

            Info.bEnabled = GetValueFromUI();

            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }
        protected override bool GetValue()
        {
            if (Info == null) return false;

            return Info.bEnabled;
        }
        protected override string GetValueName()
        {
            // The module ID doubles as the value name; a single space is returned when Info is
            // null.
            if (Info != null) return Info.ID;
            return " ";
        }
        protected override string GetCaption()
        {
            if (Info != null) return Info.Name;
            return " ";
        }
    }

    /// <summary>
    /// Checkbox for EnginesSettings.DVBEngine.m_bRefreshChannelForNetworkChannel, carrying a Debug_
    /// value name.
    /// </summary>
    class RefreshSignalIfLost : BaseModel
    {
        public RefreshSignalIfLost(BaseDlgPanel context)
            : base(context, null)
        {
        }
        public override EApplyDialogResult OnOK()
        {
            if (EnginesSettings.DVBEngine.m_bRefreshChannelForNetworkChannel == GetValueFromUI()) return EApplyDialogResult.NoChanged;

            EnginesSettings.DVBEngine.m_bRefreshChannelForNetworkChannel = GetValueFromUI();

            return EApplyDialogResult.Changed;
        }
        protected override bool GetValue()
        {
            return EnginesSettings.DVBEngine.m_bRefreshChannelForNetworkChannel;
        }
        protected override string GetValueName()
        {
            return "Debug_RefCh";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Refresh channel if lost signal");
        }
    }

    /// <summary>
    /// Checkbox for Options.bUseXmlReader, which the caption applies to all XMLTV data.
    /// </summary>
    class UseXmlReader : BaseModel
    {
        public UseXmlReader(BaseDlgPanel context)
            : base(context, null)
        {
        }
        public override EApplyDialogResult OnOK()
        {
            if (Options.bUseXmlReader == GetValueFromUI()) return EApplyDialogResult.NoChanged;

            Options.bUseXmlReader = GetValueFromUI();

            return EApplyDialogResult.Changed;
        }
        protected override bool GetValue()
        {
            return Options.bUseXmlReader;
        }
        protected override string GetValueName()
        {
            return "Debug_UseXmlReader";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Use XmlReader for all xmltv");
        }
    }

    /// <summary>
    /// A second checkbox over the same TaskManager._m.NewVersionNotificator state as
    /// NewVersionNotificator, with its own value name and caption.
    /// </summary>
    class NewAppVersion : BaseModel
    {
        public NewAppVersion(BaseDlgPanel context)
            : base(context, null)
        {
        }
        public override EApplyDialogResult OnOK()
        {
            // An unchanged state returns NoChanged; otherwise the state is set and
            // TaskManager._m.Settings.SaveSettings is called straight away.
            if (TaskManager._m.NewVersionNotificator.IsEnabled == GetValueFromUI())
                return EApplyDialogResult.NoChanged;

            TaskManager._m.NewVersionNotificator.SetEnableState(GetValueFromUI());
            TaskManager._m.Settings.SaveSettings();

            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            return TaskManager._m.NewVersionNotificator.IsEnabled;
        }
        protected override string GetValueName()
        {
            return "NewAppVersion";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("new app versions");
        }
    }

    /// <summary>
    /// Public checkbox for EnginesSettings.LibVlc.bUseHardware, the libVLC hardware decoding
    /// switch.
    /// </summary>
    public class LibVlcHardware : BaseModel
    {

        public LibVlcHardware(BaseDlgPanel context)
            : base(context, null)
        {
        }
        public override EApplyDialogResult OnOK()
        {
            // On a change the flag is stored, saved through EnginesSettings.LibVlc.Save, and
            // ChangedNeedRefreshChannel is returned.
            if (EnginesSettings.LibVlc.bUseHardware == GetValueFromUI()) return EApplyDialogResult.NoChanged;

            EnginesSettings.LibVlc.bUseHardware = GetValueFromUI();
            EnginesSettings.LibVlc.Save();

            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }
        protected override bool GetValue()
        {
            return EnginesSettings.LibVlc.bUseHardware;
        }
        protected override string GetValueName()
        {
            return "vlcHW";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Hardware decoding");
        }

    }

    /// <summary>
    /// The three MyMedia models each bind one display flag of a MyMusicFolderProvider. Each reads
    /// false while the provider is null and returns Changed only when its flag actually changes.
    /// This one controls m_bHideExt.
    /// </summary>
    class MyMediaHideExt : BaseModel
    {
        Providers.LocalFiles.MyMusicFolderProvider _Prov;

        public MyMediaHideExt(BaseDlgPanel context, Providers.LocalFiles.MyMusicFolderProvider prov)
            : base(context, null)
        {
            _Prov = prov;

            // Called after _Prov is stored because GetValue reads it.
            UpdateValue();
        }
        public override EApplyDialogResult OnOK()
        {
            if (_Prov.m_bHideExt == GetValueFromUI()) return EApplyDialogResult.NoChanged;

            _Prov.m_bHideExt = GetValueFromUI();

            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_Prov == null) return false;

            return _Prov.m_bHideExt;
        }
        protected override string GetValueName()
        {
            return "HideExt";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Hide file ext");
        }
    }

    /// <summary>
    /// Binds m_bHideFirstNumberInCaption, captioned as hiding the caption number.
    /// </summary>
    class MyMediaHideNumber : BaseModel
    {
        Providers.LocalFiles.MyMusicFolderProvider _Prov;

        public MyMediaHideNumber(BaseDlgPanel context, Providers.LocalFiles.MyMusicFolderProvider prov)
            : base(context, null)
        {
            _Prov = prov;

            UpdateValue();
        }
        public override EApplyDialogResult OnOK()
        {
            if (_Prov.m_bHideFirstNumberInCaption == GetValueFromUI()) return EApplyDialogResult.NoChanged;

            _Prov.m_bHideFirstNumberInCaption = GetValueFromUI();

            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_Prov == null) return false;

            return _Prov.m_bHideFirstNumberInCaption;
        }
        protected override string GetValueName()
        {
            return "HideNumber";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Hide caption number");
        }
    }

    /// <summary>
    /// Binds m_bUseCaptionFromTags, captioned as taking captions from tags.
    /// </summary>
    class MyMediaCaptionFromTags : BaseModel
    {
        Providers.LocalFiles.MyMusicFolderProvider _Prov;

        public MyMediaCaptionFromTags(BaseDlgPanel context, Providers.LocalFiles.MyMusicFolderProvider prov)
            : base(context, null)
        {
            _Prov = prov;

            UpdateValue();
        }
        public override EApplyDialogResult OnOK()
        {
            if (_Prov.m_bUseCaptionFromTags == GetValueFromUI()) return EApplyDialogResult.NoChanged;

            _Prov.m_bUseCaptionFromTags = GetValueFromUI();

            return EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            if (_Prov == null) return false;

            return _Prov.m_bUseCaptionFromTags;
        }
        protected override string GetValueName()
        {
            return "TagsCaption";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Use caption from tags");
        }
    }
}
