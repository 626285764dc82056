/*
 * Builds the options panel for the application data folder, with buttons to export, import and
 * reset settings, report folder sizes, and open a plugin folder. Export and import each run the
 * same way: a platform file dialog hands back a file name and an optional stream,
 * `SetWaitState(true)` locks the buttons, and the zip work runs on a background task. The result
 * then goes back to the UI thread through `CPC.PlatformDepended.Sync.UIRunAsync`, which unlocks
 * the buttons and shows either an error or "Completed". A changed data folder is not used right
 * away: `ApplyOptions` only records it for the next start and asks for a restart.
 */
using CPC;
using CPC.Customization;
using CPC.Engines.Settings;
using NoPCL;
using NoPCL.API;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Tools;
using Tools.ChLogos;
using UIC.Actions;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Helpers;
using UIC.LeftSide;
using static UIC.PlatformDepended.API;
using UIC.PopupDialogs;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.Folder;
using IPlatformDialogs = UIC.PlatformDepended.IPlatformDialogs;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class AppDataOptions : BaseDlgPanel
    {
        #region LA 
        /// <summary>
        /// Created only on Win32 platforms, so every use of it either checks for null or is
        /// reachable only from buttons made in that same branch.
        /// </summary>
        SimplePath _AppDataPath;
        StatusLineModel _StatusLine;
        /// <summary>
        /// These three buttons are disabled together while an export or import runs and re-enabled
        /// when it finishes, so no second operation can start on top of a running one.
        /// </summary>
        ButtonModel _ProgDVB_ExportButton, _ProgDVB_ImportButton, _ProgDVB_ResetButton;
        #endregion

        public AppDataOptions(ContextParams cp) : base(cp)
        {
            var creator = cp.Creator;
            new LabelModel(this, creator.RootGroup, Loc.g.GetString("ImportExportDataText"), false, false);

            if (GlobalCPC.IsWin32WindowsCpcPlatform)
            {
                string restartArgs = "";
                // Only the two older Windows platforms get a non-empty restart argument string;
                // every other platform passes an empty one.
                if (GlobalCPC.CpcPlatform == ECpcPlatform.win_old || GlobalCPC.CpcPlatform == ECpcPlatform.win_old_2)
                    restartArgs = "ProgTV.exe /data c:\\ProgTVinstance2";
                this._AppDataPath = new SimplePath(this, "Folder", MyFolders.GetDataPath().GetPath(), "data", restartArgs);

                new ButtonModel(this, creator.RootGroup, Loc.g.GetString("Default"), "", (o, ev) => { ToDefaultFolder(); });
                if (GlobalCPC.CpcPlatform == ECpcPlatform.win_old || GlobalCPC.CpcPlatform == ECpcPlatform.win_old_2)
                    new ButtonModel(this, creator.RootGroup, Loc.g.GetString("Try to find the ProgDVB folder"), "", (o, ev) => { TryToFindProgDVB(); });
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            }
            new ButtonModel(this, Creator.RootGroup, Loc.g.GetString("Check files size"), "", (o, ev) => { ShowFileSizesReport(); });
            this._ProgDVB_ExportButton = new ButtonModel(this, creator.RootGroup, Loc.g.GetString("ExportImport_Export"), "", (o, ev) => { DoExport(); });
            this._ProgDVB_ImportButton = new ButtonModel(this, creator.RootGroup, Loc.g.GetString("ExportImport_Import"), "", (o, ev) => { DoImport(); });
            this._ProgDVB_ResetButton = new ButtonModel(this, creator.RootGroup, Loc.g.GetString("Reset of data"), "", (o, ev) => OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Options_ResetAppConfics,
                    UIC.RightSide.ERightSideMode.NoChange,
                    new DlgPanelInitParams()));
            // The condition is true exactly for win_2000, win_old_2 and win_old; for example,
            // win_old_2 makes the inner `&&` false, so its negation is true.
            if (!(GlobalCPC.CpcPlatform != ECpcPlatform.win_2000 && GlobalCPC.CpcPlatform != ECpcPlatform.win_old_2) || GlobalCPC.CpcPlatform == ECpcPlatform.win_old)
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                new ButtonModel(this, creator.RootGroup, "MD Plugins", "", (o, ev) => CPC.PlatformDepended.Application.OpenMDFolder());
            }
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _StatusLine = new StatusLineModel(this, Creator.RootGroup);
        }

        public override void BeforeDestroy()
        {
            this._StatusLine.OnDestroy();
            base.BeforeDestroy();
        }

        /// <summary>
        /// Compares the folder in use now with the one typed in the UI; a difference is stored for
        /// the next start rather than applied, and the result asks the caller to restart the app.
        /// </summary>
        public override EApplyDialogResult ApplyOptions()
        {
            if (this._AppDataPath != null)
            {

                if (MyFolders.GetDataPath().GetPath() != this._AppDataPath.GetValueFromUI())
                {
                    MyFolders.SetDataFolderForNextStart(this._AppDataPath.GetValueFromUI());
                    return EApplyDialogResult.ChangedNeedRefreshRestartApp;
                }
            }
            return EApplyDialogResult.NoChanged;
        }
        public override string GetCaption()
        {
            return Loc.g.GetString("App data");
        }
        void SaveAllBeforeFinish()
        {
        }
        public bool DoExport()
        {
            CPC.PlatformDepended.FileSystem.RequestExternalStoragePermissionsIfNeed();
            // The file name is built from a two-digit year, then month, day, hour and minute, each
            // padded to two digits, giving a name shaped like YYMMDD-HHMM.zip.
            var dt = DateTime.Now;
            string fnameOnly = String.Format("ProgData{0:d2}{1:d2}{2:d2}-{3:d2}{4:d2}.zip",
                 dt.Year % 100, dt.Month, dt.Day, dt.Hour, dt.Minute);

            UIC.PlatformDepended.API.PlatformDialogs.CreateFileDlg(Options.ExportPath, fnameOnly, (fname, streamOrNull, fileCaption) =>
            {
                // Runs in the dialog callback before the work moves to a background task, so the
                // buttons are locked before any export code runs.
                SetWaitState(true);
                Task.Run(() =>
                {
                    try
                    {
                        SaveAllBeforeFinish();
                        DoExportToZip(fname, streamOrNull);
                        streamOrNull?.Dispose();
                    }
                    catch (Exception ex)
                    {
                        // The exception message goes through `OnExportFinish` like a normal error,
                        // so the wait state is cleared and the buttons come back even after a
                        // crash.
                        UILog.Log("Error! Export data setpath crash: " + ex.ToString());
                        OnExportFinish(ex.Message);

                    }
                });
            });
            return true;
        }
        /// <summary>
        /// An exception during import is logged and reported like an export error, which also
        /// clears the wait state set below.
        /// </summary>
        public bool DoImport()
        {
            CPC.PlatformDepended.FileSystem.RequestExternalStoragePermissionsIfNeed();
            PlatformDepended.API.PlatformDialogs.OpenFileDialog(Options.ExportPath, "*.zip", "", (fname, streamOrNull, fileCaption) =>
            {
                SetWaitState(true);
                Task.Run(() =>
                {
                    try
                    {
                        DoImportFromZip(fname, streamOrNull);
                        streamOrNull?.Dispose();
                    }
                    catch (Exception ex)
                    {
                        UILog.Log("Error! Import data crash: " + ex.ToString());
                        OnExportFinish(ex.Message);
                    }
                });
            });
            return true;
        }
        /// <summary>
        /// Called from the dialog callback and from UI-thread continuations, because it touches the
        /// cursor, the buttons and the status line.
        /// </summary>
        void SetWaitState(bool isWait)
        {
            OwnerAppWindow.MouseManager.SetWaitingCursor(isWait);
            if (isWait)
            {
                this._ProgDVB_ExportButton.SetEnabled(false);
                this._ProgDVB_ImportButton.SetEnabled(false);
                this._ProgDVB_ResetButton.SetEnabled(false);
                this._StatusLine.SetNormalText(Loc.g.GetString("This process can take time"));
            }
            else
            {
                this._ProgDVB_ExportButton.SetEnabled(true);
                this._ProgDVB_ImportButton.SetEnabled(true);
                this._ProgDVB_ResetButton.SetEnabled(true);
                this._StatusLine.SetNormalText("");
            }
        }
        /// <summary>
        /// Runs on the background task. With a stream, it writes there and stores the returned path
        /// as the next export location. Without a stream, it creates or overwrites the file and
        /// stores only its directory. A non-null string from the exporter is an error message; null
        /// means success.
        /// </summary>
        void DoExportToZip(string fname, Stream destStream)
        {
            Options.ExportPath = (destStream == null)? Path.GetDirectoryName(fname): fname;
            string err;
            if (destStream != null)
                err = ExportImport.ExportConfigsAndChannels(MyFolders.GetDataPath(), destStream);
            else
                using (var fs = new FileStream(fname, FileMode.Create))
                    err = ExportImport.ExportConfigsAndChannels(MyFolders.GetDataPath(), fs);
            OnExportFinish(err);
        }
        /// <summary>
        /// Marshals back to the UI thread. It is used for both the exporter's result and caught
        /// exceptions from either operation, so a null `error` is the only success case.
        /// </summary>
        void OnExportFinish(string error)
        {
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                SetWaitState(false);
                if (error != null)
                {
                    MessageBox.ShowErrorMessageBox(error, OwnerAppWindow);
                    this._StatusLine.SetErrorText(error);
                }
                else
                {
                    this._StatusLine.SetNormalText(Loc.g.GetString("Completed"));
                }
            });
        }
        /// <summary>
        /// On success, the new config files are loaded before the buttons are unlocked. On failure,
        /// only a message box is shown, and the status line is left empty by `SetWaitState(false)`.
        /// </summary>
        void DoImportFromZip(string fname, Stream srStream)
        {
            string result = "";
            if (srStream != null)
                result = ExportImport.ImportConfigsAndChannelsFromZip(MyFolders.GetDataPath(), srStream);
            else
                using (var fs = new FileStream(fname, FileMode.Open))
                    result = ExportImport.ImportConfigsAndChannelsFromZip(MyFolders.GetDataPath(), fs);
            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                if (result != null)
                {
                    SetWaitState(false);
                    MessageBox.ShowErrorMessageBox(Loc.g.GetString("Some file error") + "\n" + result, OwnerAppWindow);
                }
                else
                {
                    AppDataOptions.UseNewConfigFiles();
                    SetWaitState(false);
                    this._StatusLine.SetNormalText(Loc.g.GetString("Completed"));
                }
            });
        }

        /// <summary>
        /// Reloads settings, actions, skin and theme, the user logo folder and provider configs
        /// after new files are placed in the data folder. `Options.BeforeReload` runs first, ahead
        /// of any loading. On win_2000, the user is also asked to restart, with the app name put
        /// into the message.
        /// </summary>
        public static void UseNewConfigFiles()
        {
            Options.BeforeReload();

            ShortFunctions.LoadAllSettings(true);
            ActionsManager._m.Reload();
            AppWindowsManager._m.ApplySkinAndTheme();
            Tools.ChLogos.ChannelLogosUserFolder._m.Init2();
            ProvidersEngine.ProvidersEngineInterface.ReloadConfigs();
            ActionsManager._m.Reload();
            if (CPC.Customization.GlobalCPC.CpcPlatform == ECpcPlatform.win_2000)
            {
                string info = Loc.g.GetString("Result_Your_must_restart").Replace("ProgTV", Manager.OriginalAppName);
                ShortFunctions.MessageBox_Dlg(Loc.g.GetString("Caption_Confirmation"), info, () => CPC.PlatformDepended.Application.RestartApp(), AppWindowsManager.DefaultDialogWindow);
            }
        }
        public static void ShowFileSizesReport()
        {
            // Collects sizes for the channel base, guide, logos and logs, plus the record and
            // timeshift folders taken from engine settings; the temp size comes from a separate
            // call.
            var fss = FileSizes.Collect(MyFolders.GetLogsPath(), Owner.Folder_FromPath(EnginesSettings.Record.RecordPath), Owner.Folder_FromPath(EnginesSettings.TimeShift.m_TsFolder));
            var sb = new StringBuilder();
            AddReportLine(sb, Loc.g.GetString("FolderInfo_channels").Replace(".", ""), fss.ChannelsBase);
            AddReportLine(sb, Loc.g.GetString("Guide"), fss.GuideBase);
            AddReportLine(sb, Loc.g.GetString("Downloaded logos"), fss.Logos);
            AddReportLine(sb, Loc.g.GetString("Logs folder"), fss.Logs);
            AddReportLine(sb, Loc.g.GetString("Record folder"), fss.RecordedFiles);
            AddReportLine(sb, Loc.g.GetString("Timeshift"), fss.TimeshiftFiles);
            AddReportLine(sb, "Temp", NoPCLImp.PclFileImp.GetTempSizeIfPossibleForSomeOSs());

            // `Trim` removes the newline left by the last `AppendLine`, so the box ends on the
            // temp line.
            MessageBox.ShowMessageBox("", sb.ToString().Trim(), null, AppWindowsManager.DefaultDialogWindow);
        }
        static void AddReportLine(StringBuilder sb, string caption, long size)
        {
            sb.Append(caption);
            sb.Append(": ");
            sb.AppendLine(MyStrings.MyInt64SizeToStringSize(size));
        }
        /// <summary>
        /// An empty or null search result only plays the error sound. A found folder only fills the
        /// path field and takes effect through `ApplyOptions`.
        /// </summary>
        void TryToFindProgDVB()
        {
            string s = CPC.PlatformDepended.FileSystem.TryFindProgDVBFolder();
            if (String.IsNullOrEmpty(s))
                PlatformDepended.API.UiSounds.PlayError();
            else
                _AppDataPath.SetUIValue(s);
        }
        /// <summary>
        /// Only fills in the UI value; nothing changes until `ApplyOptions` compares it with the
        /// folder in use.
        /// </summary>
        void ToDefaultFolder()
        {
            _AppDataPath.SetUIValue(CPC.PlatformDepended.FileSystem.GetDefaultAppDataFolder().GetPath());
        }
    }
}
