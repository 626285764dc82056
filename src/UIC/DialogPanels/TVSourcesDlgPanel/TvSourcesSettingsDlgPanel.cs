/*
 * Builds and runs the TV sources settings list from the shared TvSourcesDialogState. Each listable
 * device gets a TvSourcesPanelItem, grouped by sort index with dividers between groups and
 * followed by optional import and advanced-sources entries. The constructor initialises the shared
 * state when needed and builds the list. Later, the filter command, imports and device syncs
 * rebuild it, either in place through CreatePanels or by switching the left-side mode. OK passes
 * the collected changes to TvSourcesDialogState.Apply, and Cancel restores the saved state first.
 * A device ID given at open, or taken from an imported template, is kept in _DeviceIDForOpen so
 * the matching network device can be enabled and clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using CPC;
using CPC.Engines;

using BaseTypes;
using BaseEngine;

using NoPCL;

using UIC;
using UIC.Actions;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.PlatformDepended;
using UIC.PopupDialogs;


using UIC.UIElementModels;

using Providers;

using ChList;

using Providers.Satellite.TranspondersBase;

using Providers.TvSourcesTemplates;


using ExchangeHub;


using UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg;

using Providers.Devices;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
    public class TvSourcesSettingsDlgPanel : BaseDlgPanel, IDiseqTreeComparerDialogs
    {
        List<TvSourcesPanelItem> _Panels;
        TvSourcesDevicesSorter.EFilter _CurrentFilter = TvSourcesDevicesSorter.EFilter.All;
		DeviceID _DeviceIDForOpen = default(DeviceID);
        /// <summary>Raised after RecreateTvSourcesAndSwitchToSource rebuilt the list in place.</summary>
        public event Action OnAfterRecreatePanels;

		public TvSourcesSettingsDlgPanel(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp)
		{
			UILog.Log("TvSourcesSettingsPage");

			// On the iPhone platform a playback engine is created, if needed, before the list is
			// built.
			if(CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.iPhone)
			{
				CPC.Engines.Main.CreatePlaybackWayEngineIfNeed(DeviceID.Empty(), null, EPlayerWay.RightLive, false, false);
			}

            if (imps != null)
			{
				_DeviceIDForOpen = imps.DeviceID;
				// The ID is cleared in the caller's params after being copied, so that params
				// object delivers it only once.
				imps.DeviceID = DeviceID.Empty();
			}

            // Init runs when devices are not yet initialised, and also whenever the panel is not
            // in right-options mode.
            if (!TvSourcesDialogState._m.IsDevicesInited || !bRightOptionsMode) TvSourcesDialogState._m.Init();

			CreatePanels();
		}

        internal void SendEnabledList(bool needSetEngine, bool forceRecreateTvSources)
        {
            bool needRefreshList;
            TvSourcesDialogState._m.SyncDevicesWithEngine(needSetEngine, out needRefreshList);
            // Both operands are plain bools, so the non-short-circuit | acts like ||. The list is
            // rebuilt when the engine sync reports a change or the caller forces it.
            if (needRefreshList | forceRecreateTvSources) RecreateTvSourcesAndSwitchToSource();
        }

        internal void RecreateTvSourcesAndSwitchToSource()
        {
            // On Vostok the list is rebuilt by switching the left side to TvSources2 with a reset,
            // carrying the device to open. Elsewhere it is rebuilt in place and
            // OnAfterRecreatePanels is raised.
            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Vostok)
            {
                DlgPanelInitParams p3 = new DlgPanelInitParams();
                p3.DeviceID = _DeviceIDForOpen;
                p3.ForceLeftPanelReset = true;
                OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.TvSources2, ERightSideMode.NoChange, p3);
            }
            else
            {
                TvSourcesDialogState._m.Init();
                CreatePanels();
                if (OnAfterRecreatePanels != null) OnAfterRecreatePanels();
            }
        }

        void AddDevice(DeviceInfoWrapper dev, ref TvSourcesPanelItem prev, ref bool addDiv)
        {
            // When a filter other than All is active, devices of another filter category are
            // skipped. prev and addDiv are left as they were, so a pending divider carries over to
            // the next accepted device.
            if (_CurrentFilter != TvSourcesDevicesSorter.EFilter.All)
            {
                var filter = TvSourcesDevicesSorter.GetFilter4ProviderDevice(dev);
                if (filter != _CurrentFilter) return;
            }


            if (addDiv)
            {
                prev = null;
                UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                addDiv = false;
            }

            TvSourcesPanelItem newItem = new TvSourcesPanelItem(this, dev);

            _Panels.Add(newItem);

            prev = newItem;
        }

        bool IsGoodFilterForImport
        {
            get
            {
                return _CurrentFilter == TvSourcesDevicesSorter.EFilter.All
                    || _CurrentFilter == TvSourcesDevicesSorter.EFilter.FreeInternet
                    || _CurrentFilter == TvSourcesDevicesSorter.EFilter.OTT;
            }
        }

        bool IsGoodFilterForWeb
        {
            get
            {
                return _CurrentFilter == TvSourcesDevicesSorter.EFilter.All
                    || _CurrentFilter == TvSourcesDevicesSorter.EFilter.FreeInternet;
            }
        }

        static public bool IsGoodDeviceForList(DeviceInfoWrapper dev)
        {
            // Service devices and devices in state None are never listed.
            return !NetProviders.IsServiceDevice(dev.m_ID.m_ID)
                && dev.m_State != BaseEngine.DeviceInfo.EState.None;
        }

        void CreatePanels()
        {
            UILog.Log("TV Sources Create panels");

			_Panels = new List<TvSourcesPanelItem>();

			// Existing children are removed, so each call replaces the whole list instead of
			// appending to it.
			Creator.RootGroup.ClearChilds();

			bool bNeedAddSite = !CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Site) &&
				_CurrentFilter == TvSourcesDevicesSorter.EFilter.OTT &&
				TvSourcesDialogState._m.Devices.Count < 5 ;

            bool addDiv = false;
			TvSourcesPanelItem prev = null;

			foreach(DeviceInfoWrapper dev in TvSourcesDialogState._m.Devices)
			{
				if(IsGoodDeviceForList(dev))
				{
					int index = TvSourcesDevicesSorter.GetSortNetProviderIndex(dev.m_ID);
					if(prev!=null)
					{
						int prevIndex = TvSourcesDevicesSorter.GetSortNetProviderIndex(prev.m_DeviceInfo.m_ID);
						// The group is given by the SI_MASK bits of the sort index. A divider goes
						// in only when those bits differ between a device and the one listed
						// before it. Two devices whose indexes differ only outside the mask stay
						// in one group.
						if((prevIndex & TvSourcesDevicesSorter.SI_MASK) != (index & TvSourcesDevicesSorter.SI_MASK))
						{
							addDiv = true;
						}
					}

					AddDevice(dev, ref prev, ref addDiv);
				}
			}

            // When DVB is present but no DVB-S tables are loaded, an update of the DVB tables is
            // started.
            if (TvSourcesDialogState._m.IsDvbPresent())
			{
				List<Providers.Satellite.TranspondersBase.ListInfo> list = Providers.Satellite.TranspondersBase.MuxTablesManager._m.GetListByType(ETunerTypes.DVB_S);
				if (list == null || list.Count == 0)
				{
					TVSourcesDlgPanels.ProvidersDlg.DVB.DvbTunerProperties.UpdateDVBTables();
				}
			}

            // Global import option
            if (  !CPC.Customization.Manager.Current.IsHide( CPC.Customization.BaseCustom.EHideFlags.TvSources_Import ) &&
                  CPC.Customization.GlobalUI.bPossibleOpenExternalFile  &&
                  IsGoodFilterForWeb )
            {
                // A divider separates the device list from the extra entries below it.
                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                if (bNeedAddSite)
                {
                    ButtonModel but = new ButtonModel(this, Creator.RootGroup,
                           Loc.g.GetString("Button_WebSite"), Loc.g.GetString("Playback_TvSourcesShort"),
						   delegate (object o, EventArgs ar)
                            {
								CPC.PlatformDepended.SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Update);
							},false, false);

                    bNeedAddSite = false;
                    prev = null;
                }

				// The import button also needs file operations allowed and a filter of All,
				// FreeInternet or OTT. Inside this block the filter is already All or
				// FreeInternet.
				if (CPC.Customization.GlobalCPC.IsAllowedFileOperation && IsGoodFilterForImport)
                {
                    ButtonModel but = new ButtonModel(this, Creator.RootGroup,
                        Loc.g.GetString("ExportImport_Import"), Loc.g.GetString("TVSources_Import_Tooltip"),
						delegate (object o, EventArgs ar)
                            {
                                // The file dialog starts from the last used file and filters for
                                // *.tvst. The path is remembered only when a stream was actually
                                // returned.
                                UIC.PlatformDepended.API.PlatformDialogs.OpenFileDialog(Options.LastTextFileForSource, "*.tvst", "", delegate (string fname, System.IO.Stream streamOrNull, string fileCaption)
                                {
                                    if (null != streamOrNull) Options.LastTextFileForSource = fname;

                                    try
                                    {
                                        TvSourcesTemplate template;
                                        // On success the template's device ID is kept for opening.
                                        // The engine is synced, and the list is rebuilt only if
                                        // the sync reports a change. On failure an error box is
                                        // shown.
                                        bool ok = TvSourcesTemplateManager.Install(NoPCL.API.Owner.File_FromUri(fname), streamOrNull, out template, null);
                                        if (ok)
                                        {
                                            {
                                                if (null != template)
                                                {
                                                    _DeviceIDForOpen = template.GetDeviceID();
                                                }
                                            }
                                            bool hz;
                                            TvSourcesDialogState._m.SyncDevicesWithEngine(false, out hz);
                                            if (hz) RecreateTvSourcesAndSwitchToSource();
                                        }
                                        else MessageBox.ShowErrorMessageBox(Loc.g.GetString("Some file error"), OwnerAppWindow);

                                        if (null != streamOrNull) streamOrNull.Dispose();
                                    }
                                    catch { }

                                }, false);
							}, false, false);

                }
            }


			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Vostok)
			{
				if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Vostok_AdvTVSources))
				{
					new ToAdvancedTvSources(this);
				}
			}

			UILog.Log("TV Sources Create panels. Finish");
		}

		public override void AfterCreateLeftPanel()
		{
			// The ID is cleared on the first match, so the request is used once. The
			// enable-and-click is queued with UIRunAsync rather than run inside this callback.
			if (!_DeviceIDForOpen.IsEmpty())
			{
				foreach (TvSourcesPanelItem p in _Panels)
				{
					if (p.GetDeviceID().IsNetDevice && p.GetDeviceID().IsSameNetBase2(_DeviceIDForOpen))
					{
						_DeviceIDForOpen = DeviceID.Empty();
						CPC.PlatformDepended.Sync.UIRunAsync(() => { p.DoEnableAndClick(); });
					}
				}

			}
		}

		public override string GetCaption()
		{
			// In right-options mode the caption names the current filter. Otherwise it is the
			// customised TV sources caption.
			if (bRightOptionsMode)
			{
				return TvSourcesRootMenu.GetCaption(_CurrentFilter);
			}
			else
				return CPC.Customization.Manager.Current.GetStringValue(CPC.Customization.BaseCustom.EString.TvSources);
		}

        public override bool OnCancel()
        {
            // The shared dialog state is restored before the base cancel runs.
            TvSourcesDialogState._m.Restore();
            return base.OnCancel();
        }

        public override EResult DoSelfOK(bool isHardwareKey)
        {
            // Task reporting is started before Apply pushes the collected state, with this panel
            // as the dialogs callback.
            TaskReportManager._m.OnStart();

            List<Provider> list = new List<Provider>();

            TvSourcesDialogState._m.Apply(this, list);

            return EResult.Normal;
        }

        public override bool SendSimpleCommand(AppWindows.EUICSimpleCommands cmd, AppWindows.UICSimpleCommandsArgs args)
        {
            if (cmd == AppWindows.EUICSimpleCommands.TvSourceFilter)
            {
                // Arguments of any other type still return true, marking the command as handled
                // without a change. With a valid filter the caption event is raised and the list
                // is rebuilt.
                TvSourcesRootMenu.UICFilterCommandsArgs a = args as TvSourcesRootMenu.UICFilterCommandsArgs;
                if (a != null)
                {
                    _CurrentFilter = a.Filter;
                    if (OnCaptionChanged != null) OnCaptionChanged();
                    CreatePanels();
                }
                return true;
            }

            return base.SendSimpleCommand(cmd, args);
        }


        #region IDiseqTreeComparerDialogs implementation

        public bool IDiseqTreeComparerDialogs_RemoveChannelsConfirmation(string msg)
        {
            // Channel-removal confirmations are always answered yes, with no prompt.
            return true;
        }

        public void IDiseqTreeComparerDialogs_TvSourcesSomeSourcesAddOrUpdate2(string msg, List<Provider> list)
        {
            // A localised heading line is placed above the given message. Confirming the box
            // starts a scan of the listed providers.
            msg = Loc.g.GetString("TvSourcesSomeSourcesAddOrUpdate") + "\n" + msg;
            MessageBox.ShowMessageBox(Loc.g.GetString("Caption_Confirmation"), msg, () =>
            {
                CpcApi2.Owner.DoScanProviders(list);
            }, OwnerAppWindow);
        }

        public void IDiseqTreeComparerDialogs_ShowDownloadingProgressForm(List<Task> list)
        {
            // Download tasks are handed to TaskManager, which shows their progress.
            TaskManager._m.AddTasks(list);
        }

        #endregion
    }
}
