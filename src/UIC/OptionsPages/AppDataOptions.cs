/*
 * Builds an options page for the app data folder and runs zip export, zip import, a reset switch
 * and a disk usage report from it. The constructor adds models to the creator's root group, so
 * they appear in creation order. The folder field and its helper buttons are created only on Win32
 * platforms; elsewhere _AppDataPath stays null, and ApplyOptions checks for that. Export and
 * import each open a platform file dialog, put the page into a wait state and do the zip work in
 * Task.Run. Results come back to the UI thread through Sync.UIRunAsync, which ends the wait state
 * and shows the outcome on the status line.
 */
using System;
using CPC.Loc;
using UIC.LeftSide;
using UIC.Specific;
using UIC.UIElementModels;
using UIC.UIElementModels.Folder;
using CPC.Customization;
using CPC.NoPCL;
using CPC.PlatformDepended;
using System.IO;
using Tools;
using CPC.CustomPopups;
using System.Text;
using System.Threading.Tasks;
using NoPCLImp;
using UIC.Helpers;
using UIC.PopupDialogs;

namespace UIC.OptionsPages
{
	/// <summary>
	/// Page for the app data folder: folder choice, zip export and import, reset and a disk usage
	/// report.
	/// </summary>
	public class AppDataOptions : LeftSideBasePage
    {
        /// <summary>
        /// Folder field, created only on Win32 platforms and null on the others; it starts with the
        /// current data path.
        /// </summary>
        SimplePath _AppDataPath;
        StatusLineModel _StatusLine;
        /// <summary>
        /// These three buttons are disabled and re-enabled together by SetWaitState, so a second
        /// export, import or reset can't start while one is running.
        /// </summary>
        ButtonModel _ProgDVB_ExportButton;
        ButtonModel _ProgDVB_ImportButton;
        ButtonModel _ProgDVB_ResetButton;

         /// <summary>
         /// The order of the statements below is the order of the controls on the page; moving a
         /// call moves its control.
         /// </summary>
         public AppDataOptions(object parentView, LeftSideBasePage.ContextParams cp) : base(cp)
        {
            UIElementModelsViewCreator UIEVC = cp.Creator;

			new LabelModel(this, UIEVC.RootGroup, g.GetString("ImportExportDataText"), false, false, false);

            if (GlobalCPC.IsWin32WindowsCpcPlatform)
            {
                string startParam = "";

                if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win32Form_progTv_cs ||
                    GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win32FormDevUAP_cs)
                {
                    // Example command line for running a second instance with its own data folder.
                    startParam = "ProgTV.exe /data c:\\ProgTVinstance2";
                }

                // The field starts with the current data path, so ApplyOptions sees a change only
                // after the user edits it or uses one of the two helper buttons.
                _AppDataPath = new SimplePath(this, "Folder", Tools.MyFolders.GetDataPath().GetPath(), "data", startParam);

                new ButtonModel(this, UIEVC.RootGroup, g.GetString("Default"), "", (object o, EventArgs ev) => { ToDefaultFolder(); });
                
                if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win32Form_progTv_cs ||
                    GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win32FormDevUAP_cs)
                {
                    new ButtonModel(this, UIEVC.RootGroup, g.GetString("Try to find the ProgDVB folder"), "", (object o, EventArgs ev) => { TryToFindProgDVB(); });
                }

                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            }

            new ButtonModel(this, Creator.RootGroup, g.GetString("Check files size"), "", (object sender, EventArgs ev) => { ShowFileSizesReport(); });

            _ProgDVB_ExportButton = new ButtonModel(this, UIEVC.RootGroup, g.GetString("ExportImport_Export"), "", (object o, EventArgs ev) => { DoExport(); });
            _ProgDVB_ImportButton = new ButtonModel(this, UIEVC.RootGroup, g.GetString("ExportImport_Import"), "", (object o, EventArgs ev) => { DoImport(); });
            // Reset does no work on this page; it switches the left side to the reset page and
            // leaves the right side unchanged.
            _ProgDVB_ResetButton = new ButtonModel(this, UIEVC.RootGroup, g.GetString("Reset of data"), "", (object o, EventArgs ev) => {
                OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Options_ResetAppConfics, UIC.RightSide.ERightSideMode.NoChange, new LeftSideInitParams());
            });

            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win32Form_progTv_cs ||
                GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win32FormDevUAP_cs ||
                GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.DFDTVsmart_cs)
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

                new ButtonModel(this, UIEVC.RootGroup, "MD Plugins", "", (object o, EventArgs ev) => {
                    Application.OpenMDFolder();
                });
            }

            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            // The status line is created last, so it sits at the bottom of the page; SetWaitState
            // and both finish paths write to it.
            _StatusLine = new StatusLineModel(this, Creator.RootGroup);
        }

		public override void BeforeDestroy()
		{
			// The status line is destroyed before the base page runs its own teardown.
			_StatusLine.OnDestroy();
			base.BeforeDestroy();
		}

		public override EApplyDialogResult ApplyOptions()
		{
			// A new folder is only stored for the next start; the running app keeps the current
			// one, hence the restart result.
			if (_AppDataPath != null && (MyFolders.GetDataPath().GetPath() != _AppDataPath.GetValueFromUI()))
			{
				// Example: the current path is c:\A and the field holds c:\B, so c:\B is stored
				// for the next start and the restart result is returned; equal strings give
				// NoChanged.
				Tools.MyFolders.SetDataFolderForNextStart(_AppDataPath.GetValueFromUI());
				return EApplyDialogResult.ChangedNeedRefreshRestartApp;
			}

			return EApplyDialogResult.NoChanged;
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("App data");
		}

		private void SaveAllBeforeFinish()
        {
        }

		/// <summary>
		/// Returns true as soon as the dialog is requested; the export result arrives later,
		/// through OnExportFinish.
		/// </summary>
		public bool DoExport()
        {
			FileSystem.RequestExternalStoragePermissionsIfNeed();

			DateTime date = DateTime.Now;
			// Name from two-digit year, month, day, hour and minute, e.g. 14:05 on 3 March 2024
			// gives ProgData240303-1405.zip.
			string defaultName = String.Format("ProgData{0:d2}{1:d2}{2:d2}-{3:d2}{4:d2}.zip", date.Year % 100, date.Month, date.Day, date.Hour, date.Minute);

			UIC.PlatformDepended.API.PlatformDialogs.CreateFileDlg(
                Options.ExportPath,
				defaultName, 
                (string fname, Stream streamOrNull, string fileCaptionm) => {
					// The wait state is set in the dialog callback before the task starts, so the
					// buttons stay disabled for the whole background run.
					SetWaitState(true);

					// Save user settings and wait window
					Task task = Task.Run(() => {
						try
						{
							SaveAllBeforeFinish();
							DoExportToZip(fname, streamOrNull);
                            // A stream handed over by the platform dialog is owned here and
                            // disposed after use.
                            if( streamOrNull != null )
                                streamOrNull.Dispose();
                        }
						catch (System.Exception ex)
						{
                            // The task is not awaited, so exceptions are caught inside it;
                            // OnExportFinish then ends the wait state and shows ex.Message.
                            CPC.UILog.Log("Error! Export data setpath crash: " + ex.ToString());
							OnExportFinish(ex.Message);
                        }
                    });

				}
            );

            return true;
		}

		/// <summary>
		/// Like DoExport, returns true at once, and the outcome is shown later from the worker
		/// task.
		/// </summary>
		public bool DoImport()
        {
			FileSystem.RequestExternalStoragePermissionsIfNeed();

			UIC.PlatformDepended.API.PlatformDialogs.OpenFileDialog(
                Options.ExportPath,
                "*.zip", 
                "",
                (string fname, Stream streamOrNull, string fileCaption) => {
					SetWaitState(true);

					// Save user settings and wait window
					Task task = Task.Run(() => {
						try
						{
							DoImportFromZip(fname, streamOrNull);
                            if (streamOrNull != null)
                                streamOrNull.Dispose();
                        }
						catch (System.Exception ex)
						{
                            CPC.UILog.Log("Error! Import data crash: " + ex.ToString());
							// Import exceptions reuse the export finish path, so they re-enable
							// the buttons and show the message on the status line and in a message
							// box.
							OnExportFinish(ex.Message);
						}
					});
			}, false);

			return true;
		}

		/// <summary>
		/// Sets the waiting cursor and the button states together, so every call with true needs a
		/// later call with false to give the page back.
		/// </summary>
		private void SetWaitState(bool isWait)
        {
            OwnerAppWindow.MouseManager.SetWaitingCursor(isWait);

            if (isWait)
            {
				_ProgDVB_ExportButton.SetEnabled(false);
                _ProgDVB_ImportButton.SetEnabled(false);
                _ProgDVB_ResetButton.SetEnabled(false);
				_StatusLine.SetNormalText(g.GetString("This process can take time"));
            }
            else
            {
				_ProgDVB_ExportButton.SetEnabled(true);
				_ProgDVB_ImportButton.SetEnabled(true);
                _ProgDVB_ResetButton.SetEnabled(true);
                _StatusLine.SetNormalText("");
			}
		}

		/// <summary>
		/// Runs on the worker task, not on the UI thread; all UI work happens later in
		/// OnExportFinish.
		/// </summary>
		private void DoExportToZip(string fname, Stream destStream)
        {
			// With a platform stream the file name itself is remembered as the export path,
			// otherwise its folder.
			Options.ExportPath = destStream == null ? Path.GetDirectoryName(fname) : fname;

            string errorMessage = "";

			if (destStream != null)
                errorMessage = Tools.ExportImport.ExportConfigsAndChannels(MyFolders.GetDataPath(), destStream);
            else
			{
				// FileMode.Create overwrites an existing file of the same name; the using block
				// closes the file before OnExportFinish is called.
				using (FileStream fs = new FileStream(fname, FileMode.Create))
				    errorMessage = Tools.ExportImport.ExportConfigsAndChannels(Tools.MyFolders.GetDataPath(), fs);
			}
			OnExportFinish(errorMessage);
        }

		/// <summary>
		/// Can be called from the worker task, so all UI work is posted to the UI thread with
		/// Sync.UIRunAsync.
		/// </summary>
		private void OnExportFinish(string error)
        {
            Sync.UIRunAsync(() => {
                SetWaitState(false);

                // Export and import report success with a null error string.
                if (error != null)
                {
					MessageBox.ShowErrorMessageBox(error, OwnerAppWindow);
                    _StatusLine.SetErrorText(error);
                    return;
                }

				_StatusLine.SetNormalText(g.GetString("Completed"));
			});

		}

		private void DoImportFromZip(string fname, Stream srStream)
		{
            string errorMessages = "";

            if (srStream != null)
                errorMessages = Tools.ExportImport.ImportConfigsAndChannelsFromZip(MyFolders.GetDataPath(), srStream);
			else
            {
				// FileMode.Open throws if the file no longer exists; that exception is caught in
				// DoImport's task.
				using (FileStream fs = new FileStream(fname, FileMode.Open))
					errorMessages = Tools.ExportImport.ImportConfigsAndChannelsFromZip(Tools.MyFolders.GetDataPath(), fs);
			}
            // A successful import reloads the settings with UseNewConfigFiles before the buttons
            // are enabled again, so the user can't start another action mid-reload.
            Sync.UIRunAsync(() =>
            {
                // New settings are loaded only when the import reported no error.
                if (errorMessages != null)
                {
					SetWaitState(false);

					MessageBox.ShowErrorMessageBox(g.GetString("Some file error") + "\n" + errorMessages, OwnerAppWindow);
                    return;
                }
                UseNewConfigFiles();
                SetWaitState(false);
				_StatusLine.SetNormalText(g.GetString("Completed"));
			});
        }

        /// <summary>
        /// Reloads all settings from the data folder after an import; ActionsManager is reloaded
        /// both before and after the provider configs.
        /// </summary>
        public static void UseNewConfigFiles()
        {
            // BeforeReload runs before LoadAllSettings(true), and the skin, logos and provider
            // configs are reloaded after the settings they read.
            Options.BeforeReload();
            ShortFunctions.LoadAllSettings(true); 
            UIC.Actions.ActionsManager._m.Reload();
            UIC.AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
            Tools.ChLogos.ChannelLogosUserFolder._m.Init2();
            ProvidersEngine.ProvidersEngineInterface.ReloadConfigs();
			UIC.Actions.ActionsManager._m.Reload();

            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.DFDTVsmart_cs)
            {
                // On this platform a restart is offered, with the localized text adjusted to the
                // app's original name.
                string text = g.GetString("Result_Your_must_restart").Replace("ProgTV", CPC.Customization.Manager.OrigenalAppName);

                ShortFunctions.MessageBox_Dlg(CPC.Loc.g.GetString("Caption_Confirmation"), text, () => { CPC.PlatformDepended.Application.RestartApp(); },
                    AppWindows.AppWindowsManager.DefaultDialogWindow);
            }
        }

        public static void ShowFileSizesReport()
        {
            // Log, record and timeshift folders are passed in from the current settings, so the
            // report reflects the paths configured now.
            FileSizes folderSizes = FileSizes.Collect(
                MyFolders.GetLogsPath(), 
                NoPCL.API.Owner.Folder_FromPath(CPC.Engines.Settings.EnginesSettings.Record.RecordPath),
                NoPCL.API.Owner.Folder_FromPath(CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsFolder));

            StringBuilder m = new StringBuilder();

            // Any period in the localized channels caption is removed before ": " is added.
            AddReportLine(m, g.GetString("FolderInfo_channels").Replace(".", ""), folderSizes.ChannelsBase);
            AddReportLine(m, g.GetString("Guide"), folderSizes.GuideBase);
            AddReportLine(m, g.GetString("Downloaded logos"), folderSizes.Logos);
            AddReportLine(m, g.GetString("Logs folder"), folderSizes.Logs);
            AddReportLine(m, g.GetString("Record folder"), folderSizes.RecordedFiles);
            AddReportLine(m, g.GetString("Timeshift"), folderSizes.TimeshiftFiles);
            // Temp size comes from the platform, which may not report it on every OS.
            AddReportLine(m, "Temp", PclFileImp.GetTempSizeIfPossileForSomeOSs());

			// Trim removes the line break that AppendLine leaves after the last entry.
			UIC.PopupDialogs.MessageBox.ShowMessageBox("", m.ToString().Trim(), null, UIC.AppWindows.AppWindowsManager.DefaultDialogWindow);
		}

        static void AddReportLine(StringBuilder sb, string caption, long size)
        {
            sb.Append(caption);
            sb.Append(": ");
            // Each line reads caption, ": " and the size text from MyInt64SizeToStringSize.
            sb.AppendLine(Tools.MyStrings.MyInt64SizeToStringSize(size));
        }


        void TryToFindProgDVB()
		{
			string progDVBdataPath = FileSystem.TryFindProgDVBFolder();

			// No folder found only plays an error sound; the path field is left unchanged.
			if (string.IsNullOrEmpty(progDVBdataPath))
			{
				UIC.PlatformDepended.API.UiSounds.PlayError();
				return;
			}

			// Only the field changes here; the folder takes effect through ApplyOptions at the
			// next start.
			_AppDataPath.SetUIValue(progDVBdataPath);
		}

		void ToDefaultFolder()
		{
			// Sets the field only; like a manual edit, it is stored by ApplyOptions and used from
			// the next start.
			_AppDataPath.SetUIValue(FileSystem.GetDefaultAppDataFolder().GetPath());
		}
	}
}
