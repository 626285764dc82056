/*
 * One row of the TV sources panel, bound to a device (or to none) and to the provider type found
 * for that device. The constructor creates the view through the factory. When a device is present,
 * it also pushes caption, description, check state and text colour to the view through
 * SetUpdateAllViewData. caption_Click chooses between disabling, first-time setup, editing
 * settings and enabling the device. It opens provider dialogs whose result actions (the nested
 * classes) refresh the row and the parent page's list after the dialog closes. The provider type
 * is cached in m_ProviderTypeOrNull and looked up again where it may have changed.
 */
using System;
using UIC.AppWindows;
using UIC.UIElementModels;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
    public class TvSourcesPanelItem
    {
        #region --------- view ---------

        private ITvSourcesMenuPanelItemView _View;

        #endregion -----------------------

        internal Providers.Devices.DeviceInfoWrapper m_DeviceInfo;
        internal TvSourcesSettingsDlgPanel m_ParentPage;
        /// <summary>
        /// Null when no provider type is found for the device, and also right after DisableDevice.
        /// </summary>
        private Providers.ProviderType m_ProviderTypeOrNull = null;
        public string Caption
        {
            get
            {
                // заглушки для Digital TVs
                switch (m_DeviceInfo.m_ID.m_ID.NetProviderID)
                {
                    // DVB and DvbOverSAT_IP rows get fixed captions even when a provider type
                    // exists. All other rows prefer the provider type's caption and fall back to
                    // the device name.
                    case Providers.Devices.ENetProvID.DVB:
                        {
                            return Providers.InternetTVProvider.GetCaption(m_DeviceInfo.m_ID.m_ID);
                        }
                    case Providers.Devices.ENetProvID.DvbOverSAT_IP:
                        {
                            return Providers.SatIpProviderType.stGetCaption();
                        }
                }

                return m_ProviderTypeOrNull != null
                    ? m_ProviderTypeOrNull.GetCaption()
                    : m_DeviceInfo.Name;
            }
        }
        public string Description
        {
            get
            {
                // An error state overrides every other description.
                if (m_DeviceInfo.m_State == BaseEngine.DeviceInfo.EState.EnabledButError)
                    return CPC.Loc.g.GetString("Network_State_Error");

                // For a DVB tuner with the customization flag on, the tuner's own description is
                // used, or the localized tuner type when that is empty. The network-provider texts
                // below are then never reached.
                Providers.DvbTunerProviderType DVBTuner = m_ProviderTypeOrNull as Providers.DvbTunerProviderType;
                if (DVBTuner != null)
                    if (CPC.Customization.CpcEnginesCustomManager.Current.GetDefault_BoolValue(CPC.Customization.ECpcBool.TvSourceDescriptionShowTunerTypeIfEmpty))
                    {
                        string s=DVBTuner.GetDescriptionForTVSources();
                        if (string.IsNullOrEmpty(s))
                            s=CPC.Loc.GetTunerTypeCaption(DVBTuner.GetTunerType());
                        return s;
                    }
                // Only network devices get a provider-specific text; every other case ends with an
                // empty string.
                if (m_DeviceInfo != null && m_DeviceInfo.m_ID.m_ID.IsNetDevice)
                {
                    switch (m_DeviceInfo.m_ID.m_ID.NetProviderID)
                    {
                        case Providers.Devices.ENetProvID.DVB:
                            return CPC.Loc.g.GetString("InternetTVToolTip");

                        // Настоящие сетевые провайдеры
                        case Providers.Devices.ENetProvID.Vodlist:
                            // The hint appears only while the source is disabled; an enabled
                            // source shows no description.
                            return m_DeviceInfo.Enabled ? "" : CPC.Loc.g.GetString("VodListTooltip");
                        case Providers.Devices.ENetProvID.OurPlaylist:
                        case Providers.Devices.ENetProvID.CustomPlaylist:
                            return m_DeviceInfo.Enabled ? "" : CPC.Loc.g.GetString("CustomM3uListHint");
                        // Другое
                        case Providers.Devices.ENetProvID.SpecialText:
                            string s = Providers.TvSourcesTemplates.TvSourcesTemplateManager.GetProviderComment(m_DeviceInfo.m_ID.m_ID);
                            return CPC.Loc.g.GetStringOrOriginal(s);
                        case Providers.Devices.ENetProvID.FreeIPTV:
                            return ("Huge list of free channels from all over the world. But half of channels not work.");

                        case Providers.Devices.ENetProvID.ProgDVBClient:
                            return CPC.Loc.g.GetStringApp("ProgDVBClientHint");
                        case Providers.Devices.ENetProvID.TorrentTV_Plugin:
                            return CPC.Loc.g.GetStringApp("TorrentTVClientHint");
                        case Providers.Devices.ENetProvID.Cydanor:
                            return Providers.CydanorTvProviderType.GetProvidersTextList();
                        case Providers.Devices.ENetProvID.FileTeleport:
                            return Providers.FileTeleportProviderType.GetProvidersTextList();
                    }
                }
                return "";
            }
        }
        /// <summary>
        /// Mirrors the device's Enabled flag, not the check state held by the view.
        /// </summary>
        public bool IsChecked { get { return m_DeviceInfo.Enabled; } }

        // Выключает устройство
        public void DisableDevice()
        {
            // Clearing the cache first means the refreshed row no longer uses the old provider
            // type's setup-needed state for its colour.
            m_ProviderTypeOrNull = null;

            OptionsDisableTvSourceButton2.DisableDevice(m_ParentPage.OwnerAppWindow, m_DeviceInfo);

            SetUpdateAllViewData();
        }

        public bool IsErrorTextColor
        {
            get
            {
                bool ok = true;

                // True only when the source is checked and its provider type reports that setup is
                // still needed.
                if (IsChecked)
                    if (m_ProviderTypeOrNull != null)
                    {
                        ok = !m_ProviderTypeOrNull.IsRequestSetup();
                    }

                return !ok;
            }
        }

        // oly для кнопок
        public BaseTypes.DeviceID GetDeviceID()
        {
            // Items built without a device return DeviceID.Empty().
            return m_DeviceInfo == null ? BaseTypes.DeviceID.Empty() : m_DeviceInfo.m_ID.m_ID;
        }

        #region Construct

        /// <summary>
        /// The provider type found here is looked up once more in CreateView.
        /// </summary>
        public TvSourcesPanelItem(TvSourcesSettingsDlgPanel a, Providers.Devices.DeviceInfoWrapper devInfo)
        {
            m_ParentPage = a;
            m_DeviceInfo = devInfo;
            m_ProviderTypeOrNull = Providers.TvSourcesManager._m.GetTunerForDevice(devInfo.m_ID.m_ID);
            CreateView(a);
        }
        /// <summary>
        /// Row without a device: the view is created, but no data is pushed to it.
        /// </summary>
        public TvSourcesPanelItem(TvSourcesSettingsDlgPanel a)
        {
            m_ParentPage = a;
            m_DeviceInfo = null;
            m_ProviderTypeOrNull = null;
            CreateView(a);
        }

        private bool CreateView(BaseDlgPanel context)
        {
            // The view is created before the null check, so both constructors end with a view.
            _View = UIElementModelsViewCreator.Factory.CreateTvSourcesMenuPanelItemView(context.Creator.RootGroup, this);

            if (m_DeviceInfo == null)
                return false;

            // Выставление цветов
            m_ProviderTypeOrNull = Providers.TvSourcesManager._m.GetTunerForDevice(m_DeviceInfo.m_ID.m_ID);

            SetUpdateAllViewData();

            return true;
        }

        private void SetUpdateAllViewData()
        {
            _View.ITvSourcesMenuPanelItemView_SetDesription(this.Description);
            _View.ITvSourcesMenuPanelItemView_SetCaption(this.Caption);
            _View.ITvSourcesMenuPanelItemView_SetChecked(this.IsChecked);
            // Error colour is used when the engine reports EnabledButError or the provider type
            // still needs setup, whatever the check state.
            _View.ITvSourcesMenuPanelItemView_SetTextColor(m_DeviceInfo.m_State == BaseEngine.DeviceInfo.EState.EnabledButError || (m_ProviderTypeOrNull != null && m_ProviderTypeOrNull.IsRequestSetup()));
        }

        #endregion

        internal void DoEnableAndClick()
        {
            // Only the view is checked here; m_DeviceInfo.Enabled is unchanged, so caption_Click
            // still sees the source as unchecked and takes the setup or enable path.
            _View.ITvSourcesMenuPanelItemView_SetChecked(true);
            caption_Click();
        }

        public void caption_Click(bool forceHideDisableOfSource = false)
        {
            // Devices without a settings dialog just toggle: checked ones are disabled, and
            // unchecked ones go through the add-provider dialog.
            if (Providers.ProvidersManager.IsNoDialog(m_DeviceInfo.m_ID.m_ID))
            {
                if (this.IsChecked)
                    this.DisableDevice();
                else
                    Providers.ProvidersManager.ShowDialogForAddNewProvider(new CPC.PEWrapper.DialogOwner(null),
                        m_DeviceInfo,
                        "",
                        new MyAddNewProviderAction(this, _View));
            }
            else
                if (m_DeviceInfo.IsNetProvider && !this.IsChecked)
                {
                    // Сетевой провайдер, еще не настроен, настраиваем перед включением
                    Providers.ProvidersManager.ShowDialogForAddNewProvider(new CPC.PEWrapper.DialogOwner(null),
                        m_DeviceInfo,
                        "",
                        new MyAddNewProviderAction(this, _View));
                }
                else
                {
                    // включить-выключить
                    if (this.IsChecked)
                    {
                        // Checked source: its settings are opened. If the cache is empty the
                        // provider type is looked up again, and if none exists the device is
                        // unchecked instead of showing a dialog.
                        if (m_ProviderTypeOrNull == null)
                            m_ProviderTypeOrNull = Providers.TvSourcesManager._m.GetTunerForDevice(m_DeviceInfo.m_ID.m_ID);

                        if (m_ProviderTypeOrNull != null)
                        {
                            var v1 = new Providers.ProviderType.ShowBasicDialogParams(new CPC.PEWrapper.DialogOwner(null), new MyProviderResultActionEdit(this, _View, null));
                            // BoolParam is the inverse of forceHideDisableOfSource, so the default
                            // call passes true.
                            v1.BoolParam = !forceHideDisableOfSource;
                            m_ProviderTypeOrNull.ShowBasicDialog(v1);
                        }
                        else
                        {
                            // Провайдер не найден - снимаем галочку
                            this.m_DeviceInfo.Enabled = false;
                        }
                    }
                    else
                    {
                        // перерегистрация
                        m_ParentPage.OwnerAppWindow.MouseManager.SetWaitingCursor(true);
                        // Enabled is set before the delayed block, so both SendEnabledList and the
                        // final SetUpdateAllViewData already see the source as on.
                        m_DeviceInfo.Enabled = true;

                        // Небольшая задержка перед обновлением списка и показом диалога настройки
                        System.Threading.Tasks.Task.Run(
                         () =>
                         {
                             // The work runs 50 ms later on a thread-pool thread and is then
                             // marshalled to the UI thread. caption_Click returns meanwhile, and
                             // the waiting cursor stays on until the UI callback ends.
                             System.Threading.Thread.Sleep(50);

                             CPC.PlatformDepended.Sync.UIRunAsync(() =>
                             {
                                 m_ParentPage.SendEnabledList(true, false); // без геометрии

                                 #region DiSEqC
                                 // A DVB-S tuner whose provider has no port 0 gets a new LNB with
                                 // an empty position list and the value 130. The tree is then
                                 // saved and its objects updated before the dialog below is shown.
                                 if (m_DeviceInfo.m_ID.m_TunerType == BaseTypes.ETunerTypes.DVB_S)
                                 {
                                     m_ProviderTypeOrNull = Providers.TvSourcesManager._m.GetTunerForDevice(m_DeviceInfo.m_ID.m_ID);
                                     Providers.Satellite.Objects.Lnb Lnb = new Providers.Satellite.Objects.Lnb(m_ProviderTypeOrNull);
                                     if (m_ProviderTypeOrNull != null && m_ProviderTypeOrNull.GetPort(0) == null)
                                     {
                                         Lnb.SetFirstPosition(new System.Collections.Generic.List<int>(), 130);
                                         m_ProviderTypeOrNull.SetPort(0, Lnb);
                                         Providers.TvSourcesManager._m.SaveTree(null, null);
                                         Providers.TvSourcesManager._m.UpdateTreeObjects();
                                     }
                                 }
                                 #endregion

                                 // Looked up again when still null. Without a provider type no
                                 // dialog is shown, but the cursor is still reset.
                                 if (m_ProviderTypeOrNull == null)
                                 {
                                     // побуждение обновить данные
                                     m_ProviderTypeOrNull = Providers.TvSourcesManager._m.GetTunerForDevice(m_DeviceInfo.m_ID.m_ID);
                                 }

                                 if (m_ProviderTypeOrNull != null)
                                 {
                                     // Uses the add-new action, so cancelling this dialog unchecks
                                     // the device again through DisableDevice.
                                     var v1 = new Providers.ProviderType.ShowBasicDialogParams(new CPC.PEWrapper.DialogOwner(null), new MyAddNewProviderAction(this, _View));
                                     v1.BoolParam = !forceHideDisableOfSource;
                                     m_ProviderTypeOrNull.ShowBasicDialog(v1);
                                 }

                                 m_ParentPage.OwnerAppWindow.MouseManager.SetWaitingCursor(false);
                             });
                         });
                    }
                }

            // Runs before the delayed block, so right after an enable click the row already shows
            // the device as checked.
            SetUpdateAllViewData();
        }


        #region Nested classes

        /// <summary>
        /// Result action for the settings dialog of an already enabled source. The prev action
        /// given to the constructor is handed to the base class.
        /// </summary>
        private class MyProviderResultActionEdit : ProvidersEngine.DialogResultAction
        {
            private ITvSourcesMenuPanelItemView _View;
            private TvSourcesPanelItem TvSourcesPanel;

            public MyProviderResultActionEdit(TvSourcesPanelItem p, ITvSourcesMenuPanelItemView c, ProvidersEngine.DialogResultAction prev)
                : base(prev)
            {
                _View = c;
                TvSourcesPanel = p;
            }

            public override void Action(bool result)
            {
                // On Cydanor the dialog can disable the source itself, so the list is rebuilt to
                // match.
                if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Cydanor && TvSourcesPanel.m_DeviceInfo != null)
                {
                    // Если устройство было выключено в диалоге - выключаем его и пересоздаём список
                    if (TvSourcesDialogState._m.IsDisabledDevice(TvSourcesPanel.m_DeviceInfo.m_ID.m_ID))
                    {
                        // If the dialog state reports the device as disabled after the dialog, the
                        // row is unchecked and the list is rebuilt.
                        TvSourcesPanel.DisableDevice();
                        TvSourcesPanel.m_ParentPage.RecreateTvSourcesAndSwitchToSource();
                    }
                }

                try
                {
                    // Exceptions from refreshing the row are swallowed so that base.Action still
                    // runs.
                    TvSourcesPanel.SetUpdateAllViewData();
                }
                catch { }

                base.Action(result);
            }
        }

        /// <summary>
        /// Result action for the setup dialog shown before enabling. OK sends the enabled list;
        /// cancel takes the check mark off again.
        /// </summary>
        private class MyAddNewProviderAction : Providers.ProvidersManager.MyProviderResultAction
        {
            private ITvSourcesMenuPanelItemView _View;
            private TvSourcesPanelItem TvSourcesPanel;

            public MyAddNewProviderAction(TvSourcesPanelItem p, ITvSourcesMenuPanelItemView c)
                : base(null, null)
            {
                TvSourcesPanel = p;
                _View = c;
            }

            public override void Action(bool result)
            {
                // The list is rebuilt outside the main window and on Cydanor.
                bool needRecreate = !(TvSourcesPanel.m_ParentPage.OwnerAppWindow == AppWindowsManager.MainWindow);
                // Example: in the main window on any other platform, needRecreate stays false.
                needRecreate |= CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Cydanor;

                if (result)
                {
                    // needRecreate goes to SendEnabledList as its second argument.
                    TvSourcesPanel.m_ParentPage.SendEnabledList(false, needRecreate);
                }
                else
                {
                    // было отменено -нужно снять галочку
                    TvSourcesPanel.DisableDevice();
                    // On cancel, the list is rebuilt only under the same rule.
                    if (needRecreate)
                        TvSourcesPanel.m_ParentPage.RecreateTvSourcesAndSwitchToSource();
                }
                base.Action(result);
            }
        }

        #endregion
    }
}
