/*
 * Builds the debug-and-repair options panel and runs its actions. The constructor adds
 * platform-dependent elements and buttons. Their handlers call the private methods here or switch
 * the owner window to other panels, and the two custom-button overrides reach the same log export
 * and speed test. SwitchSimpleMode reads the fields filled in the Android branch to show or hide
 * the tuner-related elements, and it notifies the owner only when the mode flips. Both the log
 * export and the speed test go through platform dialogs and finish their work in the dialog
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CPC.Customization;
using CPC.Engines;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class DebugOptions : BaseDlgPanel
    {
        /// <summary>
        /// These four elements and _Div1 are assigned only on Android; on other platforms they stay
        /// null, and SwitchSimpleMode skips them as a group by testing _Div1.
        /// </summary>
        private UIC.UIElementModels.UIElementBaseModel _LockTunerEveryCh;
        private UIC.UIElementModels.UIElementBaseModel _SendDiseqEveryCh;
        private UIC.UIElementModels.UIElementBaseModel _DisableCAM;
        private UIC.UIElementModels.UIElementBaseModel _MinSR;
        private UIC.UIElementModels.IDivLineView _Div1;
        /// <summary>
        /// Holds the last mode passed to SwitchSimpleMode. It starts false, so a first call with
        /// false sets visibility but sends no relayout notification.
        /// </summary>
        private bool _bSimpleMode = false;

        public DebugOptions(ContextParams cp)
            : base(cp)
        {
            if (GlobalCPC.CpcPlatform == CPC.PlatformDepended.EPlatform.Android)
            {
                var f = UIC.UIElementModels.UIElementModelsViewCreator.Factory;
                f.CreateMeldaTraElement(this, UIC.UIElementModels.EMeldaTraElements.RecoveryDialog);
                f.CreateMeldaTraElement(this, UIC.UIElementModels.EMeldaTraElements.RestartAfterCrash2);

                // This divider is replaced in _Div1 at the end of the block, so after construction
                // the field refers to the last divider created there.
                this._Div1 = f.CreateDivLiveView(cp.Creator.RootGroup);
                this._LockTunerEveryCh=f.CreateMeldaTraElement(this, UIC.UIElementModels.EMeldaTraElements.LockTunerEveryCh);
                this._SendDiseqEveryCh=f.CreateMeldaTraElement(this, UIC.UIElementModels.EMeldaTraElements.SendDiseqEveryCh);
                this._DisableCAM=f.CreateMeldaTraElement(this, UIC.UIElementModels.EMeldaTraElements.DisableCAM);
                this._MinSR=f.CreateMeldaTraElement(this, UIC.UIElementModels.EMeldaTraElements.MinSR);
                f.CreateDivLiveView(cp.Creator.RootGroup);
                f.CreateMeldaTraElement(this, UIC.UIElementModels.EMeldaTraElements.SimpleOSDMode);

                this._Div1 =  f.CreateDivLiveView(cp.Creator.RootGroup);
            }


            // The logs mode combo box is added on every platform except Win32.
            if (GlobalCPC.CpcPlatform != CPC.PlatformDepended.EPlatform.Win32)
            {
                var trrr = new UIC.UIElementModels.ComboBox.LogsMode(this);
            }

            // wasAnyItem is set only by the Export logs button. Each later optional section clears
            // it after adding its button, so a section adds a leading divider only when Export
            // logs was added and no optional section came before it.
            bool wasAnyItem = false;
            if (!CPC.Customization.GlobalUI.bFixedLogsAndNoExportImport)
            {
                new UIC.UIElementModels.ButtonModel(this, this.Creator.RootGroup, CPC.Loc.g.GetString("Export logs"), "", delegate(object sender, EventArgs ev) { ExportLogs(); }, false, false);
                wasAnyItem = true;
            }
            else if (GlobalCPC.CpcPlatform == CPC.PlatformDepended.EPlatform.UWP)
            {
                // When logs are fixed and export is disabled, UWP shows the recording folder as a
                // selectable value instead of the export button.
                new UIC.UIElementModels.LabelModel(this, this.Creator.RootGroup, CPC.Engines.Settings.EnginesSettings.Record.m_Folder, isValue: true, isSelectable: true, isMultiLine: false);
            }

            if (wasAnyItem)
                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(this.Creator.RootGroup);

            // Speed test is offered only with the DVBLib engine, only when FFmpeg is possible, and
            // never on Android.
            if (CPC.Engines.Settings.EnginesSettings.UsedEngine == CPC.Engines.Settings.EnginesSettings.EEngine.DVBLib && GlobalCPC.IsFFMpegPossible && GlobalCPC.CpcPlatform != CPC.PlatformDepended.EPlatform.Android)
            {
                if (wasAnyItem)
                    UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(this.Creator.RootGroup);
                wasAnyItem = false;
                new UIC.UIElementModels.ButtonModel(this, this.Creator.RootGroup, CPC.Loc.g.GetString("Speed test"), "", delegate(object sender, EventArgs ev) { SpeedTest(); }, false, false);
            }

            if (CPC.PlatformDepended.PlatformDeviceInfo.IsMediaCodecsPossible())
            {
                if (wasAnyItem)
                    UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(this.Creator.RootGroup);
                wasAnyItem = false;
                new UIC.UIElementModels.ButtonModel(this, this.Creator.RootGroup,  CPC.Loc.g.GetString("Media Codec list"), "", delegate(object sender, EventArgs ev)
                {
                    base.OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_Debug_MediaCodecs, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams());
                }, false, false);
            }
            // The remaining buttons are added regardless of platform or configuration.
            new UIC.UIElementModels.ButtonModel(this, this.Creator.RootGroup,  CPC.Loc.g.GetString("Check files size"), "", delegate (object sender, EventArgs ev) { AppDataOptions.ShowFileSizesReport(); }, false, false);
            UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(this.Creator.RootGroup);
            new UIC.UIElementModels.ButtonModel(this, this.Creator.RootGroup, CPC.Loc.g.GetString("Remove channel from base"), "", delegate(object o, EventArgs ev)
            {
                base.OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelList_RemoveChannelsFromBase, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams());
            }, false, false);


            new UIC.UIElementModels.ButtonModel(this, this.Creator.RootGroup, CPC.Loc.g.GetString("Reset of data"), "", delegate(object o, EventArgs ev)
            {
                base.OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_ResetAppConfics, RightSide.ERightSideMode.NoChange, new DlgPanelInitParams());
            }, false, false);
        }

        public override void SwitchSimpleMode(bool simple)
        {
            // hideForSimple is true when the combined available device functions include every bit
            // of the Selectable flag.
            bool hideForSimple = (Providers.ProvidersManager._m.GetAllAvailableFunctions() & Providers.EDeviceFunctions.Selectable) == Providers.EDeviceFunctions.Selectable;

            // A non-null _Div1 stands for all five Android-only fields. Outside simple mode
            // everything is shown; in simple mode the elements hide only when Selectable is
            // available. Visibility is reapplied on every call, even when the mode has not
            // changed.
            if (this._Div1 != null)
            {
                if (!simple)
                    hideForSimple = false;

                this._Div1.IDivLineView_SetVisible(!hideForSimple);
                this._LockTunerEveryCh.SetVisible(!hideForSimple);
                this._SendDiseqEveryCh.SetVisible(!hideForSimple);
                this._DisableCAM.SetVisible(!hideForSimple);
                this._MinSR.SetVisible(!hideForSimple);
            }

            // The relayout notification goes out only when the mode actually changes.
            if (this._bSimpleMode == simple) return;
            this._bSimpleMode = simple;
            this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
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
            var dt = System.DateTime.Now;
            // The default name is ProgLogs, then the two-digit year, month and day, a dash, then
            // hour and minute, each zero-padded to two digits, with a .zip extension.
            var defaultName = $"ProgLogs{dt.Year % 100:d2}{dt.Month:d2}{dt.Day:d2}-{dt.Hour:d2}{dt.Minute:d2}.zip";

            PlatformDepended.API.PlatformDialogs.CreateFileDlg(Options.ExportPath, defaultName, delegate(string fname, Stream streamOrNull, string fileCaption)
            {
                try
                {
                    try
                    {
                        // With no stream, the dialog gave a path, so its directory is remembered;
                        // with a stream, the returned name itself is stored. A failure here is
                        // logged by the inner catch, so the export still runs.
                        Options.ExportPath = streamOrNull == null ? Path.GetDirectoryName(fname) : fname;
                    }
                    catch (Exception ex)
                    {
                        CPC.UILog.Log("Error! ExportLogs setpath crash: "+ex.ToString());
                    }

                    // This runs before the archive is built from the logs folder.
                    CPC.PlatformDepended.SystemFunctions.DumpAndroidLogToFile();

                    // ExportLogs gets the logs folder, the chosen target as a file object and the
                    // optional stream. A false result selects the error box and true selects the
                    // completion box, both posted through UIRunAsync from this callback.
                    if (!Tools.ExportImport.ExportLogs(Tools.MyFolders.GetLogsPath(), NoPCL.API.Owner.File_FromUri(fname), streamOrNull))
                        CPC.PlatformDepended.Sync.UIRunAsync(delegate
                        {
                            UIC.PopupDialogs.MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("Some file error"), this.OwnerAppWindow);
                        });
                    else
                        CPC.PlatformDepended.Sync.UIRunAsync(delegate
                        {
                            UIC.PopupDialogs.MessageBox.ShowMessageBox("", CPC.Loc.g.GetString("Completed"), null, this.OwnerAppWindow);
                        });

                    // The stream is disposed here only when the dialog supplied one.
                    if (streamOrNull != null)
                        streamOrNull.Dispose();
                }
                catch (Exception ex)
                {
                    // Any exception in the export is logged and swallowed, so none leaves the
                    // dialog callback.
                    CPC.UILog.Log("Error! ExportLogs crash: " + ex.ToString());
                }
            });
        }


        private void SpeedTest()
        {
            // In media store mode, the test file is picked from the recorded files provider's
            // list; otherwise a plain open-file dialog is used.
            if (CPC.Engines.Settings.EnginesSettings.Record.m_AndroidMediaStoreMode)
            {
                List<BaseTypes.Channel> speedTestChannels = null;
                Providers.LocalFiles.RecordedFilesProvider prov = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_LocalFiles_Recorded.m_BaseDeviceID.m_ID) as Providers.LocalFiles.RecordedFilesProvider;
                if (prov != null)
                {
                    bool fake=false;
                    speedTestChannels = prov.ReadFolders(ref fake);
                }

                // A missing provider leaves the list null and an empty list gives nothing to
                // choose; in both cases only the error sound plays.
                if (speedTestChannels!=null && speedTestChannels.Count > 0)
                {
                    List<string> speedTestChannelsNames = new List<string>();
                    foreach(var ch in speedTestChannels)
                        speedTestChannelsNames.Add(ch.m_Caption);

                    PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(speedTestChannelsNames, -1, CPC.Loc.g.GetString("Select file"), delegate(int idx)
                    {
                        // The chosen index is mapped back to a caption, and the first channel with
                        // that caption is played, so with duplicate captions the earlier entry
                        // wins.
                        var name = speedTestChannelsNames[idx];
                        foreach (var ch in speedTestChannels)
                            if (ch.m_Caption == name)
                            {
                                SpeedTestPlayback(ch.m_Url);
                                break;
                            }
                    }, false);
                }
                else
                {
                    UIC.PlatformDepended.API.UiSounds.PlayError();
                }
            }
            else
            {
                // RecordPath and test.ts are joined by plain concatenation to form the dialog's
                // starting name.
                var name = CPC.Engines.Settings.EnginesSettings.Record.RecordPath + "test.ts";

                PlatformDepended.API.PlatformDialogs.OpenFileDialog(name, "*.*", "ts", delegate(string fn, Stream streamOrNull, string fileCaption)
                {
                    // Playback is started through UIRunAsync from inside the dialog callback.
                    CPC.PlatformDepended.Sync.UIRunAsync(delegate
                    {
                        SpeedTestPlayback(fn);
                    });
                }, false);
            }
        }

        private void SpeedTestPlayback(string fname)
        {
            // The speed playback channel is set first, then the left side is closed and the right
            // side switches to Video2.
            CPC.Engines.Main.SetCurrentChannel(CPC.Engines.SetChannelParams.ForSpeedPlayback(fname));
            base.OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, RightSide.ERightSideMode.Video2, new DlgPanelInitParams());
        }

        /// <summary>
        /// The custom buttons map to the export and speed test actions, and each reports the press
        /// as handled by returning true.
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
