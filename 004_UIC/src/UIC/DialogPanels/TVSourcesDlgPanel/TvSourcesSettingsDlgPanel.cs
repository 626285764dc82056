/*
 * Lists TV source devices as panel items, filtered by the current category and separated into
 * groups by dividers. It can also add website, import and advanced-sources entries. Device state
 * lives in TvSourcesDialogState._m: it is initialised on construction, applied on OK and restored
 * on cancel. A filter command or a sync that reports changes rebuilds the panels. A device ID
 * passed in at open is enabled and clicked once the left panel exists. As the
 * IDiseqTreeComparerDialogs callee, the panel approves channel removal without asking, confirms
 * scans through a message box and hands download tasks to TaskManager.
 */
using System.Collections.Generic;
using NoPCL;
using UIC.PlatformDepended.API;
using CPC.Loc;
using ExchangeHub;
using System;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{

    public class TvSourcesSettingsDlgPanel : BaseDlgPanel, Tuners.IDiseqTreeComparerDialogs
	{
		/// <summary>
		/// Rebuilt from scratch by each CreatePanels call.
		/// </summary>
		List<TvSourcesPanelItem> _Panels;

        /// <summary>
        /// Device to open once the left panel exists; Empty means none, and it is cleared after the
        /// first match.
        /// </summary>
        BaseTypes.DeviceID _DeviceIDForOpen;
        TvSourcesDevicesSorter.EFilter _CurrentFilter = TvSourcesDevicesSorter.EFilter.All;

        public TvSourcesSettingsDlgPanel(ContextParams cp, DlgPanelInitParams imps) : base(cp)
		{
            CPC.UILog.Log("TvSourcesSettingsPage");

            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.EPlatformType.eDesktop)
            {
                // у нас на десктопе таблицы передаются в зависимости от открытого источника, чтобы не возниркали подобные случаи
                // нет таблицы в одном случае и она же валит в другом
                var pengine = CPC.Engines.Main.CreatePlaybackWayEngineIfNeed(BaseTypes.DeviceID.Empty, null, BaseTypes.EPlayerWay.ProgPlayer, false, false);
            }

            if (imps != null)
            {
                // The ID is taken over and cleared in the params, so reusing the same params does
                // not open the device again.
                _DeviceIDForOpen = imps.DeviceID;
                imps.DeviceID = BaseTypes.DeviceID.Empty;
            }

            // State is re-initialised unless devices are already initialised and the panel is in
            // right options mode; in that case the existing state is kept.
            if (!TvSourcesDialogState._m.IsDevicesInited || !bRightOptionsMode)
                TvSourcesDialogState._m.Init();

            CreatePanels();
		}
		
		//Включаем список устройств и если что-то измениилось, то открываем TV Sources дефолтный для этого списка
		internal void SendEnabledList(bool needSetEngine, bool forceRecreateTvSources)
		{
			bool isSomething;
			// isSomething reports whether the sync changed anything; only then, or when forced, is
			// the list rebuilt.
			TvSourcesDialogState._m.SyncDevicesWithEngine(needSetEngine, out isSomething);
			if (isSomething || forceRecreateTvSources)
			{
                RecreateTvSourcesAndSwitchToSource();
			}
		}

        internal void RecreateTvSourcesAndSwitchToSource()
        {
            // On Vostok the whole left side is switched again with a forced reset, passing
            // _DeviceIDForOpen so the new panel opens it. Other platforms re-initialise state and
            // rebuild in place.
            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.EPlatformType.eVostok)
            {
                //Перезапускаем панель на Востоке. Выбраный деайс в DeviceID, сработает и выберете его
                var p = new DlgPanelInitParams();
                p.DeviceID = _DeviceIDForOpen;
                p.ForceLeftPanelReset = true;
                OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.TvSources2, RightSide.ERightSideMode.NoChange, p);
                return;
            }

            TvSourcesDialogState._m.Init();

            CreatePanels();
        }


        void AddDevice(Providers.Devices.DeviceInfoWrapper dev,
            ref TvSourcesPanelItem prev, ref bool addDiv)
        {
            // Devices outside the current filter are skipped, leaving prev and addDiv as they
            // were.
            if (_CurrentFilter != TvSourcesDevicesSorter.EFilter.All)
                if (TvSourcesDevicesSorter.GetFilter4ProviderDevice(dev) != _CurrentFilter)
                    return;

            // A pending divider is drawn before this item, and then cleared so it appears only
            // once.
            if (addDiv)
            {
                prev = null;
                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                addDiv = false;
            }

            var item = new TvSourcesPanelItem(this, dev);
            _Panels.Add(item);

            prev = item;
        }

        bool IsGoodFilterForImport
        {
            get
            {
                // Import is offered for All, FreeInternet and OTT.
                return
                    _CurrentFilter == TvSourcesDevicesSorter.EFilter.All ||
                    _CurrentFilter == TvSourcesDevicesSorter.EFilter.FreeInternet ||
                    _CurrentFilter == TvSourcesDevicesSorter.EFilter.OTT;
            }
        }

        bool IsGoodFilterForWeb
        {
            get
            {
                // The web/import block requires All or FreeInternet.
                return
                    _CurrentFilter == TvSourcesDevicesSorter.EFilter.All ||
                    _CurrentFilter == TvSourcesDevicesSorter.EFilter.FreeInternet;
            }
        }

        static public bool IsGoodDeviceForList(Providers.Devices.DeviceInfoWrapper dev)
        {
            // Service devices and devices in the Invalid state never get a panel.
            return !Providers.Devices.NetProviders.IsServiceDevice(dev.m_ID.m_ID) &&
                dev.m_State != BaseEngine.DeviceInfo.EState.Invalid;
        }

		void CreatePanels()
		{
            CPC.UILog.Log("TV Sources Create panels");

            _Panels = new List<TvSourcesPanelItem>();
			
			Creator.RootGroup.ClearChilds();
			
			// The website button needs the site not hidden, the OTT filter and fewer than five
			// devices in total, counted before any filtering.
			bool ottOption = !CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Site) &&
                _CurrentFilter == TvSourcesDevicesSorter.EFilter.OTT &&
                TvSourcesDialogState._m.Devices.Count < 5;

            bool createDiv = false;

            //сортируем на ходу
            TvSourcesPanelItem previosTvSourcesPanel = null;
            foreach (var dev in TvSourcesDialogState._m.Devices)
            {
                if (IsGoodDeviceForList(dev))
                {

                    // A divider is requested when this device's sort index differs from the
                    // previous panel's in the SI_MASK bits. If the device is then filtered out,
                    // createDiv stays set and the divider goes before the next device that is
                    // added.
                    int newSI = TvSourcesDevicesSorter.GetSortNetProviderIndex(dev.m_ID);
                    if (previosTvSourcesPanel != null && 
                        (TvSourcesDevicesSorter.GetSortNetProviderIndex(previosTvSourcesPanel.m_DeviceInfo.m_ID) & TvSourcesDevicesSorter.SI_MASK) !=
                        (newSI & TvSourcesDevicesSorter.SI_MASK))
                        createDiv = true;

                    AddDevice(dev, ref previosTvSourcesPanel, ref createDiv);
                }
            }

            // With a DVB device present and no satellite mux tables yet, the DVB tables are
            // updated.
            if (TvSourcesDialogState._m.IsDvbPresent())
            {
                var l = Providers.Satellite.TranspondersBase.MuxTablesManager._m.GetListByType(BaseTypes.ETunerType.TUNER_SAT);
                if (l == null || l.Count == 0)
                    UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.DVB.DvbTunerProperties.UpdateDVBTables();
            }

            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.TvSources_Import))
			if (CPC.Customization.GlobalUI.bPossibleOpenExternalFile && 
                IsGoodFilterForWeb)
			{
                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                if (ottOption)
				{
					new UIC.UIElementModels.ButtonModel(this, Creator.RootGroup, Loc.g.GetString("Button_WebSite"), Loc.g.GetString("Playback_TvSourcesShort"),
						delegate(object o, EventArgs ar)	{  CPC.PlatformDepended.SystemFunctions.OpenURL(Helpers.StartUrls.MeldaTra_Com_Update);  },
						bUnderlineText: false, bSubbuttonEnabled: false);
					ottOption = false;
					// previosTvSourcesPanel is cleared here so that a new divider is drawn.
					previosTvSourcesPanel = null; //нужен новый дивайдер, в другом случае полоска останется на старом месте
				}
                
                if (CPC.Customization.GlobalCPC.IsAllowedFileOperation && IsGoodFilterForImport)
				{
					new UIC.UIElementModels.ButtonModel(this, Creator.RootGroup, Loc.g.GetString("ExportImport_Import"), Loc.g.GetString("TVSources_Import_Tooltip"),
						delegate(object o, EventArgs ar)
						{
							// Opens a file dialog for *.tvst, starting from the last file used.
							PlatformDialogs.OpenFileDialog(UIC.Options.LastTextFileForSource, "*.tvst", "", 
								delegate(string fname, System.IO.Stream streamOrNull, string fileCaption)
								{
                                    // The file name is remembered only when a stream was provided.
                                    if (streamOrNull != null)
                                        UIC.Options.LastTextFileForSource = fname;
									try
									{
                                        // On a successful install, the template's device is opened
                                        // after the rebuild, which happens only if syncing reports
                                        // a change. A failed install shows an error box.
                                        if (Providers.TvSourcesTemplates.TvSourcesTemplateManager.Install(NoPCL.API.Owner.File_FromUri(fname), streamOrNull, out var templateOut))
                                        {
                                            if (templateOut != null)
                                            {
                                                _DeviceIDForOpen = templateOut.GetDeviceID();
                                            }


                                            bool isSomething;
                                            TvSourcesDialogState._m.SyncDevicesWithEngine(false, out isSomething);
                                            if (isSomething)
                                            {
                                                RecreateTvSourcesAndSwitchToSource();
                                            }
                                        }
                                        else
                                        {
                                            UIC.PopupDialogs.MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("Some file error"), OwnerAppWindow);
                                        }

                                        // The stream is disposed after the install attempt,
                                        // whether or not it succeeded.
                                        if (streamOrNull != null)
                                            streamOrNull.Dispose();
									}
									catch  { }
								}, false);
						}, bUnderlineText: false, bSubbuttonEnabled: false);
				}
            }

            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.GlobalCPC.EPlatformType.eVostok &&
                !CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Vostok_AdvTVSources))
            {
                // The advanced TV sources entry appears only on Vostok and when it is not hidden.
                new UIC.UIElementModels.ToAdvancedTvSources(this);
            }

            CPC.UILog.Log("TV Sources Create panels. Finish");
        }
		
		public override void AfterCreateLeftPanel()
		{
            if (!_DeviceIDForOpen.IsEmpty())
            {
                foreach (var p in _Panels)
                {
                    // Only network devices whose net base matches are clicked; the click is posted
                    // to the UI thread after the ID has been cleared.
                    if (p.GetDeviceID().IsNetDevice) 
                        if (p.GetDeviceID().IsSameNetBase2(_DeviceIDForOpen))
                        {
                            _DeviceIDForOpen = BaseTypes.DeviceID.Empty;
                            CPC.PlatformDepended.Sync.UIRunAsync(() => p.DoEnableAndClick());
                        }
                }
            }
        }

        public override string GetCaption()
        {
            // In right options mode the caption names the current filter; otherwise it comes from
            // customization.
            if (bRightOptionsMode)
            {
                return TvSourcesRootMenu.GetCaption(_CurrentFilter);
            }

            return CPC.Customization.Manager.Current.GetStringValue(CPC.Customization.BaseCustom.EString.TvSources);
        }
	
        public override bool OnCancel()
        {
            // Cancel rolls the device state back before the base cancel runs.
            TvSourcesDialogState._m.Restore();
            return base.OnCancel();
        }

		public override EResult DoSelfOK(bool isHardwareKey)
        {
            ExchangeHub.TaskReportManager._m.OnStart();

            var origProviders = new List<Providers.Provider>();

            // Passes this panel as the dialogs callee, together with a new empty provider list.
            TvSourcesDialogState._m.Apply(this, origProviders);

            return EResult.Normal;
        }

        public override bool SendSimpleCommand(AppWindows.EUICSimpleCommands cmd, AppWindows.UICSimpleCommandsArgs args)
        {
            if (cmd == AppWindows.EUICSimpleCommands.TvSourceFilter)
            {
                // The filter is changed, and the caption and panels refreshed, only when args has
                // the filter type; the command is reported handled either way.
                var p = args as TvSourcesRootMenu.UICFilterCommandsArgs;
                if (p != null)
                {
                    _CurrentFilter = p.Filter;
                    OnCaptionChanged?.Invoke();

					CreatePanels();
                }
                return true;
            }

            return base.SendSimpleCommand(cmd, args);
        }

        //interface IDiseqTreeComparerDialogs
        bool Tuners.IDiseqTreeComparerDialogs.RemoveChannelsConfirmation(string msg)
        {
            // Removal is approved without asking.
            return true;
        }
        void Tuners.IDiseqTreeComparerDialogs.TvSourcesSomeSourcesAddOrUpdate2(string msg, List<Providers.Provider> list)
        {
            msg = Loc.g.GetString("TvSourcesSomeSourcesAddOrUpdate") + "\n" + msg;
            // Confirming the message box scans the listed providers; dismissing it does nothing.
            UIC.PopupDialogs.MessageBox.ShowMessageBox(Loc.g.GetString("Caption_Confirmation"), msg, () => { CPC.CpcApi2.Owner.DoScanProviders(list); }, OwnerAppWindow);
        }
        void Tuners.IDiseqTreeComparerDialogs.ShowDownloadingProgressForm(List<ExchangeHub.Task> list)
        {
            // Download tasks go straight to TaskManager, with no progress form created here.
            TaskManager._m.AddTasks(list);
        }
    }
}
