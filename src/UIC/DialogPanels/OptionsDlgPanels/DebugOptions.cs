/*
 * Provides two debug pages. DebugMediaCodecsOptions shows the platform's audio and then video
 * media codec lists in one label, with no dialog buttons. DebugOptions builds the debug-and-repair
 * page: ProgDVB tuner elements on WinPhone, a logs mode selector except on WindowsForms, then
 * buttons for log export, speed test, codec list, file sizes, channel removal and data reset.
 * Dividers between these buttons are driven by a wasButton flag. SwitchSimpleMode hides the
 * WinPhone tuner elements in simple mode when ProgLauncher has been executed. ExportLogs writes
 * the logs through a file dialog, SpeedTest picks a recorded file and starts speed playback, and
 * the custom buttons start these two actions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using BaseTypes;

using CPC;
using CPC.Customization;
using CPC.Engines;
using static CPC.PlatformDepended;

using NoPCL;

using Tools;

using UIC.LeftSide;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using static UIC.PlatformDepended.API;
using UIC.PopupDialogs;


namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class DebugMediaCodecsOptions : BaseDlgPanel
    {
        public DebugMediaCodecsOptions(ContextParams cp)
            : base(cp)
        {
            StringBuilder sb = new StringBuilder();
            // Both lists go into the same builder, separated by one empty line, so the label shows
            // audio first and video second.
            PlatformDeviceInfo.GetCodecsText("Audio:", sb, true);
            sb.AppendLine();
            PlatformDeviceInfo.GetCodecsText("Video:", sb, false);
            
            LabelModel l = new LabelModel(this, Creator.RootGroup, sb.ToString(), false, false, false);
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Media Codec list");
        }
        public override bool IsNeedButtons()
        {
            return false;
        }
    }


    public class DebugOptions : BaseDlgPanel
    {
		/// <summary>
		/// These are created only on WinPhone. SwitchSimpleMode treats a non-null _Div1 as proof
		/// that they exist.
		/// </summary>
		UIElementModels.UIElementBaseModel _LockTunerEveryCh, _SendDiseqEveryCh, _DisableCAM, _MinSR;
		bool _bSimpleMode = false;
		IDivLineView _Div1;

        public DebugOptions(ContextParams cp)
            : base(cp)
        {
            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WinPhone)
            {
                IUIElementsFactory f = UIElementModelsViewCreator.Factory;
                f.CreateProgDVBElement(this, EProgDVBElements.RecoveryDialog);
                f.CreateProgDVBElement(this, EProgDVBElements.RestartAfterCrash2);

				_Div1 = f.CreateDivLiveView(cp.Creator.RootGroup);
                _LockTunerEveryCh = f.CreateProgDVBElement(this, EProgDVBElements.LockTunerEveryCh);

                _SendDiseqEveryCh = f.CreateProgDVBElement(this, EProgDVBElements.SendDiseqEveryCh);

                _DisableCAM = f.CreateProgDVBElement(this, EProgDVBElements.DisableCAM);

                _MinSR = f.CreateProgDVBElement(this, EProgDVBElements.MinSR);
                                
                f.CreateDivLiveView(cp.Creator.RootGroup);
                f.CreateProgDVBElement(this, EProgDVBElements.SimpleOSDMode);

                // This divider replaces the one stored earlier in _Div1, so SwitchSimpleMode
                // toggles this later one.
                _Div1 = f.CreateDivLiveView(cp.Creator.RootGroup);
            }

            if (GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.WindowsForms)
            {
                new LogsMode(this);
            }

           

            // Records that a button was just added, so that a divider can separate it from the
            // next section.
            bool wasButton = false;

            if (!GlobalUI.bFixedLogsAndNoExportImport)
            {
                ButtonModel b = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Export logs"), "", (object sender, EventArgs ev) =>
                {
                    ExportLogs();
                }, false, false);

                wasButton = true;
            }
            else
            {
                if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Android)
                {
                    // When logs are fixed and export is unavailable, Android shows the record
                    // folder path in place of the export button.
                    LabelModel l = new LabelModel(this, Creator.RootGroup, CPC.Engines.Settings.EnginesSettings.Record.m_Folder, true, true,false);
                }
            }

            if (wasButton)
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
           


            // The speed test is offered only when ffmpeg is both selected and possible, and never
            // on WinPhone.
            if (CPC.Engines.Settings.EnginesSettings.UsedEngine == CPC.Engines.Settings.EnginesSettings.EEngine.ffmpeg && GlobalCPC.IsFFMpegPossible && GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.WinPhone)
            {
                if (wasButton)
                    UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                // Cleared so the next section does not add another divider for this button.
                wasButton = false;

                ButtonModel b = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Speed test"), "", (object sender, EventArgs ev) =>
                {
                    SpeedTest();
                }, false, false);
            }

            if (PlatformDeviceInfo.IsMediaCodecsPossible())
            {
                if (wasButton)
                    UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                wasButton = false;

                ButtonModel b = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Media Codec list"), "", (object sender, EventArgs ev) =>
                {
                    OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Options_Debug_MediaCodecs, ERightSideMode.NoChange, new DlgPanelInitParams());
                }, false, false);
            }

            ButtonModel b3 = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Check files size"), "", (object sender, EventArgs ev) =>
            {
                AppDataOptions.ShowFileSizesReport();
            }, false, false);

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);


            ButtonModel b2 = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Remove channel from base"), "",
               (object o, EventArgs ev) => OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_RemoveChannelsFromBase, ERightSideMode.NoChange, new DlgPanelInitParams()), false, false);

            ButtonModel b4 = new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Reset of data"), "",
                (object o, EventArgs ev) => OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Options_ResetAppConfics, ERightSideMode.NoChange, new DlgPanelInitParams()), false, false);

        }

		public override void SwitchSimpleMode(bool simple)
		{
			Providers.AvailableFunctions af = Providers.ProvidersManager._m.GetAllAvailableFunctions();
			// The executed-ProgLauncher bit is tested with a mask, so other bits in af do not
			// matter.
			bool bExecutedProgLauncher = (af & Providers.AvailableFunctions.ExecutedProgLauncher) == Providers.AvailableFunctions.ExecutedProgLauncher;

			if (_Div1 != null)
			{
				// Outside simple mode the flag is forced false, so the tuner elements stay
				// visible. They are hidden only in simple mode when ProgLauncher has been
				// executed.
				if (!simple)
					bExecutedProgLauncher = false;

				_Div1.IDivLineView_SetVisible(!bExecutedProgLauncher);
				_LockTunerEveryCh.SetVisible(!bExecutedProgLauncher);
				_SendDiseqEveryCh.SetVisible(!bExecutedProgLauncher);
				_DisableCAM.SetVisible(!bExecutedProgLauncher);
				_MinSR.SetVisible(!bExecutedProgLauncher);
			}

			// Visibility is refreshed above even when the mode is unchanged, but the relayout
			// below runs only on a real change.
			if (_bSimpleMode == simple)
				return;

			_bSimpleMode = simple;

			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		public override bool IsNeedButtons()
        {
            return false;
        }
        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Debug and repair");
        }

        private void ExportLogs()
        {
            DateTime dt = DateTime.Now;
            // Two-digit year, month, day, hour and minute, each zero-padded by d2, so month 7
            // becomes 07 and minute 5 becomes 05.
            string fileName = string.Format("ProgLogs{0:d2}{1:d2}{2:d2}-{3:d2}{4:d2}.zip", dt.Year % 100, dt.Month, dt.Day, dt.Hour, dt.Minute);

            PlatformDialogs.CreateFileDlg(Options.ExportPath, fileName, (fname, streamOrNull, fileCaption) =>
            {
                try
                {
                    try
                    {
                        // With a stream, fname itself is remembered as the export path; without
                        // one, its directory is remembered. A failure here is only logged, and the
                        // export continues.
                        Options.ExportPath = (streamOrNull == null)
                            ? Path.GetDirectoryName(fname)
                            : fname;
                    }
                    catch (Exception e)
                    {
                        UILog.Log("Error! ExportLogs setpath crash: " + e.ToString());
                    }

                    // The Android log is dumped to file before the logs folder is exported.
                    SystemFunctions.DumpAndroidLogToFile();

                    if (!ExportImport.ExportLogs(MyFolders.GetLogsPath(), NoPCL.API.Owner.File_FromUri(fname), streamOrNull))
                    {
                        // The result message is queued through Sync.UIRunAsync instead of being
                        // shown directly from the dialog callback.
                        Sync.UIRunAsync(() =>
                        {
                            MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("Some file error"), OwnerAppWindow);
                        });
                    }
                    else
                    {
                        Sync.UIRunAsync(() =>
                        {
                            MessageBox.ShowMessageBox("", CPC.Loc.g.GetString("Completed"),null, OwnerAppWindow);
                        });
                    }

                    // The callback disposes the stream after the export has run.
                    if (streamOrNull != null)
                        streamOrNull.Dispose();
                }
                catch (Exception e)
                {
                    // Any exception in the callback is logged and not rethrown.
                    UILog.Log("Error! ExportLogs crash: " + e.ToString());
                }
            });
        }

        private void SpeedTest()
        {
            // In media store mode, recorded files come from the recorded-files provider and are
            // listed by caption. Otherwise an open-file dialog starts at the record path.
            if (CPC.Engines.Settings.EnginesSettings.Record.m_AndroidMediaStoreMode)
            {
                List<Channel> channels = null;

                var p = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_LocalFiles_Recorded.m_BaseDeviceID.m_ID) as Providers.LocalFiles.RecordedFilesProvider;
                if (p != null)
                {
                    bool b = false;
                    channels = p.ReadFolders(ref b);
                }
                if (channels != null && channels.Count > 0)
                {
                    List<string> names = new List<string>();
                    foreach (var ch in channels)
                    {
                        names.Add(ch.m_Caption);
                    }
                    PlatformDialogs.ShowCustomListDlg(names, -1, CPC.Loc.g.GetString("Select file"), (int idx) =>
                      {
                          // The chosen caption is mapped back to the first channel with that
                          // caption, so duplicate captions always play the first match.
                          string filterName = names[idx];
                          foreach (var ch in channels)
                          {
                              if (ch.m_Caption == filterName)
                              {
                                  SpeedTestPlayback(ch.m_Url);
                                  break;
                              }
                          }
                      }, false);
                }
                else
                    UiSounds.PlayError();
            }
            else
            {
                // The dialog starts at a test.ts file name in the record path.
                string startFolder = CPC.Engines.Settings.EnginesSettings.Record.RecordPath + "test.ts";
                PlatformDialogs.OpenFileDialog(startFolder, "*.*", "ts", (string fn, Stream streamOrNull, string fileCaption) =>
                {
                    Sync.UIRunAsync(() =>
                    {
                        this.SpeedTestPlayback(fn);
                    });
                }, false);
            }
        }

        private void SpeedTestPlayback(string fname)
        {
            // The speed-playback channel is set first, then the left side is closed and the right
            // side switches to video.
            Main.SetCurrentChannel(SetChannelParams.ForSpeedPlayback(fname));
            OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.Video2, new DlgPanelInitParams());
        }

        /// <summary>
        /// The first custom button exports logs, and the second starts the speed test. Both return
        /// true after starting their action.
        /// </summary>
        public override bool DoCustomButton()
        {
            ExportLogs();
            return true;
        }

        public override bool DoSecondCustomButton()
        {
            SpeedTest();
            return true;
        }
    }
}
