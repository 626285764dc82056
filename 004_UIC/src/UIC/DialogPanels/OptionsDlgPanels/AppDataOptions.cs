/*
 * Builds the options page for the application's data folder, with buttons to export and import
 * settings archives, reset data and show a file-size report. The folder editor and its two helper
 * buttons exist only on Win32 platforms, so `_AppDataPath` can be null. Export and import each
 * open a platform file dialog and then run the archive work on a background task. While that work
 * runs, `SetWaitState` disables the three action buttons. Completion goes back to the UI thread
 * through `UIRunAsync`, which re-enables the buttons and reports the status. `ApplyOptions` stores
 * a changed folder for the next start and asks for a restart.
 */
using CPC.Loc;
using CPC.PlatformDepended.Selectors;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using UIC.DialogPanels.AppcastEmergencyDlgPanel;
using UIC.UIElementModels;
using UIC.UIElementModels.Folder;

namespace UIC.DialogPanels.OptionsDlgPanels
{
	public class AppDataOptions : BaseDlgPanel
	{
		/// <summary>
		/// Null unless the platform is Win32. `ToDefaultFolder` and `TryToFindProgDVB` write it but
		/// are wired only to buttons created in that same branch, and `ApplyOptions` null-checks
		/// it.
		/// </summary>
		private SimplePath _AppDataPath;
		private StatusLineModel _StatusLine;

		/// <summary>
		/// These three buttons are disabled and re-enabled together by `SetWaitState`, so no second
		/// transfer or reset can be started from them while one is running.
		/// </summary>
		private ButtonModel _ProgDVB_ExportButton;
		private ButtonModel _ProgDVB_ImportButton;
		private ButtonModel _ProgDVB_ResetButton;

		public AppDataOptions(ContextParams cp)
			: base(cp)
		{
			UIC.UIElementModels.UIElementModelsViewCreator creator = cp.Creator;

			new LabelModel(this, creator.RootGroup, CPC.Loc.g.GetString("ImportExportDataText"));

			if (CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
			{
				// The hint stays empty except on platform values 513 and 517, where an example
				// command line with a `/data` argument is shown.
				string cmdParamHint = "";
				if ((int)CPC.Customization.GlobalCPC.CpcPlatform == 513 || (int)CPC.Customization.GlobalCPC.CpcPlatform == 517)
				{
					cmdParamHint = "ProgTV.exe /data c:\\ProgTVinstance2";
				}

				// Starts with the data path currently in use, which `ApplyOptions` later compares
				// against the edited value.
				_AppDataPath = new SimplePath(this, "Folder", Tools.MyFolders.GetDataPath().GetPath(), "data", cmdParamHint);
				new ButtonModel(this, creator.RootGroup, CPC.Loc.g.GetString("Default"), "", delegate (object o, EventArgs ev) 
				{
					ToDefaultFolder();
				});
				if ((int)CPC.Customization.GlobalCPC.CpcPlatform == 513 || (int)CPC.Customization.GlobalCPC.CpcPlatform == 517)
				{
					new ButtonModel(this, creator.RootGroup, CPC.Loc.g.GetString("Try to find the ProgDVB folder"), "", delegate (object o, EventArgs ev)
					{
						TryToFindProgDVB();
					});
				}

				UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			}

			new ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Check files size"), "", delegate(object sender, EventArgs ev) 
			{
				ShowFileSizesReport();
			});


			_ProgDVB_ExportButton = new ButtonModel(this, creator.RootGroup, CPC.Loc.g.GetString("ExportImport_Export"), "", delegate (object o, EventArgs ev)
			{
				DoExport();
			});

			_ProgDVB_ImportButton = new ButtonModel(this, creator.RootGroup, CPC.Loc.g.GetString("ExportImport_Import"), "", delegate (object o, EventArgs ev)
			{
				DoImport();
			});
			_ProgDVB_ResetButton = new ButtonModel(this, creator.RootGroup, CPC.Loc.g.GetString("Reset of data"), "", delegate (object o, EventArgs ev) 
			{
				OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.Options_ResetAppConfics, UIC.RightSide.ERightSideMode.NoChange, new DlgPanelInitParams());
			});

			if ((int)CPC.Customization.GlobalCPC.CpcPlatform == 516 || (int)CPC.Customization.GlobalCPC.CpcPlatform == 517 || (int)CPC.Customization.GlobalCPC.CpcPlatform == 513)
			{
				UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

				new ButtonModel(this, creator.RootGroup, "MD Plugins", "", delegate(object o, EventArgs ev)
				{
					CPC.PlatformDepended.Application.OpenMDFolder();
				});
			}

			UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			// Created last so it sits below the final divider. `BeforeDestroy` must call
			// `OnDestroy` on it before the base teardown.
			_StatusLine = new StatusLineModel(this, Creator.RootGroup);
		}

		public override void BeforeDestroy()
		{
			_StatusLine.OnDestroy();
			base.BeforeDestroy();
		}

		/// <summary>
		/// The new folder is only recorded for the next start, and the running data path is left
		/// untouched. The comparison is an exact string match, so a path that differs only by a
		/// trailing separator also counts as a change and requests a restart.
		/// </summary>
		public override EApplyDialogResult ApplyOptions()
		{
			if (_AppDataPath != null)
			{
				if (Tools.MyFolders.GetDataPath().GetPath() != _AppDataPath.GetValueFromUI())
				{
					Tools.MyFolders.SetDataFolderForNextStart(_AppDataPath.GetValueFromUI());
					return EApplyDialogResult.ChangedNeedRefreshRestartApp;
				}
			}

			return EApplyDialogResult.NoChanged;
		}

		public override string GetCaption() { return CPC.Loc.g.GetString("App data"); }

		private void SaveAllBeforeFinish()
		{
		}

		public bool DoExport()
		{
			CPC.PlatformDepended.FileSystem.RequestExternalStoragePermissionsIfNeed();

			DateTime now = DateTime.Now;
			// `Year % 100` keeps two digits and every field is zero-padded, so the suggested name
			// has the form prefix + YYMMDD-HHmm + .zip.
			string fileNameSuger = string.Format("ProgData{0:d2}{1:d2}{2:d2}-{3:d2}{4:d2}.zip", now.Year % 100, now.Month, now.Day, now.Hour, now.Minute);

			// The dialog callback gets either a file path or an already opened stream, depending
			// on the platform. The archive work runs on a background task so the dialog callback
			// returns at once.
			PlatformDepended.API.PlatformDialogs.CreateFileDlg(Options.ExportPath, fileNameSuger, 
				delegate (string fname, Stream streamOrNull, string fileCaptionm)
				{
					SetWaitState(isWait: true);
					Task.Run(delegate
					{
						try
						{
							// `DoExportToZip` reports success or failure itself through
							// `OnExportFinish`. The catch sends a thrown exception's message down
							// the same path so the wait state is still cleared.
							SaveAllBeforeFinish();
							DoExportToZip(fname, streamOrNull);

							if(streamOrNull != null)
								streamOrNull.Dispose();
						}
						catch (Exception ex)
						{
							CPC.UILog.Log("Error! Export data setpath crash: " + ex.ToString());
							OnExportFinish(ex.Message);
						}
					});
				});

		  	return true;
		}

		public bool DoImport()
		{
			CPC.PlatformDepended.FileSystem.RequestExternalStoragePermissionsIfNeed();

			// Import starts browsing in the folder that the last export remembered in
			// `Options.ExportPath`.
			string startPath = Options.ExportPath;
			PlatformDepended.API.PlatformDialogs.OpenFileDialog(startPath, "*.zip", "",
				delegate(string fname, Stream streamOrNull, string fileCaption)
				{
					SetWaitState(true);
					Task.Run(delegate()
					{
						try
						{
							DoImportFromZip(fname, streamOrNull);

							if (streamOrNull != null)
								streamOrNull.Dispose();
						}
						catch (Exception ex)
						{
							CPC.UILog.Log("Error! Import data crash: " + ex.ToString());
							// Import failures reuse `OnExportFinish`, which resets the wait state
							// and shows the exception message in a message box and the status
							// line.
							OnExportFinish(ex.Message);
						}
					});

				}, false);

			return true;
		}

		/// <summary>
		/// The call with `false` is always made inside a `UIRunAsync` delegate, because the callers
		/// finish on a background task.
		/// </summary>
		private void SetWaitState(bool isWait)
		{
			OwnerAppWindow.MouseManager.SetWaitingCursor(isWait);

			if (isWait)
			{
				_ProgDVB_ExportButton.SetEnabled(false);
				_ProgDVB_ImportButton.SetEnabled(false);
				_ProgDVB_ResetButton.SetEnabled(false);
				_StatusLine.SetNormalText(CPC.Loc.g.GetString("This process can take time"));
			}
			else
			{
				_ProgDVB_ExportButton.SetEnabled(true);
				_ProgDVB_ImportButton.SetEnabled(true);
				_ProgDVB_ResetButton.SetEnabled(true);
				_StatusLine.SetNormalText("");
			}
		}

		private void DoExportToZip(string fname, Stream destStream)
		{
			// When writing to a path, only its directory is remembered for next time. When the
			// dialog supplied a stream, the raw name is stored as is.
			Options.ExportPath = destStream == null ? Path.GetDirectoryName(fname) : fname;

			string error = "";
			if (destStream != null)
			{
				error = Tools.ExportImport.ExportConfigsAndChannels(Tools.MyFolders.GetDataPath(), destStream);
			}
			else
			{
				// `FileMode.Create` overwrites an existing file of the same name.
				using (var stream = new FileStream(fname, FileMode.Create))
				{
					error = Tools.ExportImport.ExportConfigsAndChannels(Tools.MyFolders.GetDataPath(), stream);
				}
			}
			// Only a null error counts as success here. Any other value, empty included, takes the
			// error branch in `OnExportFinish`.
			OnExportFinish(error);
		}

		private void OnExportFinish(string error)
		{
			// Runs on the UI thread because this method is reached from the background export or
			// import task.
			CPC.PlatformDepended.Sync.UIRunAsync(delegate
			{
				SetWaitState(false);

				if (error != null)
				{
					PopupDialogs.MessageBox.ShowErrorMessageBox(error, OwnerAppWindow);
					_StatusLine.SetErrorText(error);
				}
				else
				{
					_StatusLine.SetNormalText(CPC.Loc.g.GetString("Completed"));
				}
			});
		}

		/// <summary>
		/// Reads the archive into the current data path. On success, the settings are reloaded
		/// before the wait state is cleared. On failure, the error text is shown under a localized
		/// heading and nothing is reloaded.
		/// </summary>
		private void DoImportFromZip(string fname, Stream srStream)
		{
			string retErros = "";

			if (srStream != null)
			{
				retErros = Tools.ExportImport.ImportConfigsAndChannelsFromZip(Tools.MyFolders.GetDataPath(), srStream);
			}
			else
			{
				using (var stream = new FileStream(fname, FileMode.Open))
				{
					retErros = Tools.ExportImport.ImportConfigsAndChannelsFromZip(Tools.MyFolders.GetDataPath(), stream);
				}
			}


			CPC.PlatformDepended.Sync.UIRunAsync(delegate
			{
				if (retErros != null)
				{
					SetWaitState(false);
					PopupDialogs.MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("Some file error") + "\n" + retErros, OwnerAppWindow);
				}
				else
				{
					// Reloading before `SetWaitState(false)` keeps the buttons disabled until the
					// imported configuration is in use.
					UseNewConfigFiles();
					SetWaitState(false);
					_StatusLine.SetNormalText(CPC.Loc.g.GetString("Completed"));
				}
			});
		}

		/// <summary>
		/// Reloads imported configuration in order: options prepare for reload, then the common
		/// settings, actions, skin and theme, and the user logo folder. Provider configs are
		/// reloaded next, followed by the actions once more. On platform value 516, it then offers
		/// a restart.
		/// </summary>
		public static void UseNewConfigFiles()
		{
			Options.BeforeReload();
			UIC.Helpers.ShortFunctions.LoadAllSettings(onlyCommon: true);

			Actions.ActionsManager._m.Reload();
			AppWindows.AppWindowsManager._m.ApplySkinAndTheme();

			Tools.ChLogos.ChannelLogosUserFolder._m.Init2();

			ProvidersEngine.ProvidersEngineInterface.ReloadConfigs();
			Actions.ActionsManager._m.Reload();


			if ((int)CPC.Customization.GlobalCPC.CpcPlatform == 516)
			{
				// Replaces the fixed application name in the localized text with the customized
				// original name before asking for a restart.
				string str = CPC.Loc.g.GetString("Result_Your_must_restart").Replace("ProgTV", CPC.Customization.Manager.OrigenalAppName);
				UIC.Helpers.ShortFunctions.MessageBox_Dlg(CPC.Loc.g.GetString("Caption_Confirmation"), str, delegate
				{
					CPC.PlatformDepended.Application.RestartApp();
				}, AppWindows.AppWindowsManager.DefaultDialogWindow);
			}
		}

		/// <summary>
		/// Gathers sizes for the channel base, guide base, logos, logs, record folder and timeshift
		/// folder, adds a Temp figure from the platform helper, and shows one line per item in a
		/// message box.
		/// </summary>
		public static void ShowFileSizesReport()
		{
			Tools.FileSizes sizes = Tools.FileSizes.Collect(Tools.MyFolders.GetLogsPath(),
				NoPCL.API.Owner.Folder_FromPath(CPC.Engines.Settings.EnginesSettings.Record.RecordPath),
				NoPCL.API.Owner.Folder_FromPath(CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsFolder));
			
			StringBuilder sb = new StringBuilder();

			AddReportLine(sb, CPC.Loc.g.GetString("FolderInfo_channels").Replace(".", ""), sizes.ChannelsBase);
			AddReportLine(sb, CPC.Loc.g.GetString("Guide"), sizes.GuideBase);
			AddReportLine(sb, CPC.Loc.g.GetString("Downloaded logos"), sizes.Logos);
			AddReportLine(sb, CPC.Loc.g.GetString("Logs folder"), sizes.Logs);
			AddReportLine(sb, CPC.Loc.g.GetString("Record folder"), sizes.RecordedFiles);
			AddReportLine(sb, CPC.Loc.g.GetString("Timeshift"), sizes.TimeshiftFiles);

			AddReportLine(sb, "Temp", NoPCLImp.PclFileImp.GetTempSizeIfPossileForSomeOSs());

			// `Trim` drops the trailing newline left by the last `AppendLine`.
			PopupDialogs.MessageBox.ShowMessageBox("", sb.ToString().Trim(), null, AppWindows.AppWindowsManager.DefaultDialogWindow);
		}

		private static void AddReportLine(StringBuilder sb, string caption, long size)
		{
			sb.Append(caption);
			sb.Append(": ");
			// The byte count is turned into display text by `MyInt64SizeToStringSize`, so every
			// line reads caption, colon, formatted size.
			sb.AppendLine(Tools.MyStrings.MyInt64SizeToStringSize(size));
		}

		private void TryToFindProgDVB()
		{
			// A null or empty result plays the error sound and leaves the folder field unchanged.
			string correct = CPC.PlatformDepended.FileSystem.TryFindProgDVBFolder();

			if (string.IsNullOrEmpty(correct))
			{
				PlatformDepended.API.UiSounds.PlayError();
				return;
			}

			_AppDataPath.SetUIValue(correct);
		}

		private void ToDefaultFolder()
		{
			// Only the UI field changes here. The folder takes effect through `ApplyOptions` and a
			// restart.
			_AppDataPath.SetUIValue(CPC.PlatformDepended.FileSystem.GetDefaultAppDataFolder().GetPath());
		}


	}
}
