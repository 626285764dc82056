/*
 * Builds the debug and repair page. On ProgDVB Android it first adds engine tuning toggles, then
 * log mode, log export, speed test, codec list, file-size report and buttons that open the
 * channel-removal and data-reset pages. SwitchSimpleMode hides the four tuning toggles and _Div1
 * only in simple mode with the provider TV UI. ExportLogs zips the logs folder to a user-chosen
 * file. SpeedTest picks a recorded file, from the media store or a file dialog, and
 * SpeedTestPlayback plays it through a speed-playback channel. The two custom buttons run export
 * and speed test directly.
 */
using System;
using System.Collections.Generic;
using CPC.Customization;
using CPC.Loc;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using CPC.PlatformDepended;

using System.Text;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.PlatformDepended;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;

namespace UIC.OptionsPages
{


	public class DebugOptions : LeftSideBasePage
	{
		#region UI Elements

		/// <summary>
		/// Kept as fields only so SwitchSimpleMode can hide them; they are assigned only on ProgDVB
		/// Android, and SwitchSimpleMode tests _Div1 before touching them.
		/// </summary>
		private UIElementBaseModel _LockTunerEveryCh;
		private UIElementBaseModel _SendDiseqEveryCh;
		private UIElementBaseModel _DisableCAM;
		private UIElementBaseModel _MinSR;
		private IDivLineView _Div1;
		#endregion



		public DebugOptions(object parentView, ContextParams cp) : base(cp)
		{
			if (GlobalCPC.CpcPlatform == ECpcPlatform.AndroidWithProgDVB)
			{
				UIElementModels.IUIElementsFactory factory = UIElementModels.UIElementModelsViewCreator.Factory;
				factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.RecoveryDialog);
				factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.RestartAfterCrash2);
				_Div1 = factory.CreateDivLiveView(cp.Creator.RootGroup);
				
				_LockTunerEveryCh = factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.LockTunerEveryCh);
				_SendDiseqEveryCh = factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.SendDiseqEveryCh);
				_DisableCAM = factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.DisableCAM);
				_MinSR = factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.MinSR);
				factory.CreateDivLiveView(cp.Creator.RootGroup);
				factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.SimpleOSDMode);
				// Reassigning _Div1 leaves it pointing at this later divider, which is the one
				// SwitchSimpleMode toggles.
				_Div1 = factory.CreateDivLiveView(cp.Creator.RootGroup);
				
			}
			
			if (GlobalCPC.CpcPlatform != ECpcPlatform.WindowsNative)
			{
				new LogsMode(this);
			}

			// Set after a button group is added, so the next group gets a separating divider; each
			// group then clears it.
			bool bBut = false;

			if (!GlobalUI.bFixedLogsAndNoExportImport)
			{
				new ButtonModel(this, Creator.RootGroup, g.GetString("Export logs"), "", delegate(object sender, EventArgs ev)
				{
					ExportLogs();
				}, false, false);
				bBut = true;

			} else if (GlobalCPC.CpcPlatform == ECpcPlatform.AndroidNonox86Tablet)
			{
				// With fixed logs and no export, the record folder path is shown instead of an
				// export button.
				new LabelModel(this, Creator.RootGroup, CPC.Engines.Settings.EnginesSettings.Record.m_Folder, true, true, false);
			}


			if (bBut) UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

			// Speed Test
			if (EnginesSettings.UsedEngine == EnginesSettings.EEngine.FFmpeg && GlobalCPC.IsFFMpegPossible && GlobalCPC.CpcPlatform != ECpcPlatform.AndroidWithProgDVB)
			{
				if (bBut) UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				bBut = false;
				new ButtonModel(this, Creator.RootGroup, g.GetString("Speed test"), "", delegate(object sender, EventArgs ev)
				{
					SpeedTest();
				}, false, false);
			}

			// Codecs list
			if (CPC.PlatformDepended.PlatformDeviceInfo.IsMediaCodecsPossible())
			{
				if (bBut) UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				bBut = false;
				new ButtonModel(this, Creator.RootGroup, g.GetString("Media Codec list"), "", delegate(object sender, EventArgs ev)
				{
					OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_Debug_MediaCodecs, ERightSideMode.NoChange, new LeftSideInitParams());
				}, false, false);
			}


			// Check file size
			new ButtonModel(this, Creator.RootGroup, g.GetString("Check files size"), "", delegate(object sender, EventArgs ev)
			{
				AppDataOptions.ShowFileSizesReport();
			}, false, false);

			UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

			// Remove missing channels
			new ButtonModel(this, Creator.RootGroup, g.GetString("Remove channel from base"), "", delegate(object o, EventArgs ev)
			{
				OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelList_RemoveChannelsFromBase, ERightSideMode.NoChange, new LeftSideInitParams());
			}, false, false);

			// Other reset

			new ButtonModel(this, Creator.RootGroup, g.GetString("Reset of data"), "", delegate(object o, EventArgs ev)
			{
				OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.Options_ResetAppConfics, ERightSideMode.NoChange, new LeftSideInitParams());
			}, false, false);
	

		}

		bool _bSimpleMode=false;

		public override void SwitchSimpleMode(bool simple)
		{
			// Runs before the unchanged-mode check, so visibility is recomputed on every call. The
			// toggles hide only when simple is true and IsProviderUITvMode is true; when simple is
			// false, they are always shown.
			if (_Div1 != null)
			{
				bool bVisible0g = IsProviderUITvMode;
				if (!simple) bVisible0g = false;
				_Div1.IDivLineView_SetVisible(!bVisible0g);
				_LockTunerEveryCh.SetVisible(!bVisible0g);
				_SendDiseqEveryCh.SetVisible(!bVisible0g);
				_DisableCAM.SetVisible(!bVisible0g);
				_MinSR.SetVisible(!bVisible0g);
			}

			// Only a real mode change triggers the owner's relayout.
			if (this._bSimpleMode == simple) return;
			this._bSimpleMode = simple;
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		public override bool IsNeedButtons()
		{
			return false;
		}


		public override string GetCaption()
		{
			return g.GetString("Debug and repair");
		}


		private void ExportLogs()
		{
			DateTime dt = DateTime.Now;
			// Year modulo 100 gives two digits, and d2 pads each field, so month 3 becomes 03 in
			// the suggested name.
			string suggestedFileName = "ProgLogs" + string.Format("{0:d2}{1:d2}{2:d2}-{3:d2}{4:d2}.zip", (dt.Year % 100), dt.Month, dt.Day, dt.Hour, dt.Minute);
			API.PlatformDialogs.CreateFileDlg(Options.ExportPath, suggestedFileName, delegate
			(string fname, System.IO.Stream streamOrNull, string fileCaption)
			{
				try
				{
					try
					{
						// With no stream, fname is treated as a file path and only its folder is
						// kept; with a stream, fname is stored as is. The inner try keeps a
						// failure here from stopping the export.
						Options.ExportPath = streamOrNull == null ? System.IO.Path.GetDirectoryName(fname) : fname;
					} catch (Exception exc0)
					{
						CPC.UILog.Log("Error! ExportLogs setpath crash: " + exc0.ToString());
					}

					// The Android log is dumped into a file first, so it is included in the logs
					// folder being zipped.
					SystemFunctions.DumpAndroidLogToFile();
					if (Tools.ExportImport.ExportLogs(Tools.MyFolders.GetLogsPath(), NoPCL.API.Owner.File_FromUri(fname), streamOrNull) == false)
					{
						// Result messages are posted to the UI through Sync.UIRunAsync rather than
						// shown directly from this callback.
						Sync.UIRunAsync(delegate
						{
							UIC.PopupDialogs.MessageBox.ShowErrorMessageBox(g.GetString("Some file error"), OwnerAppWindow);
						});
					} else
					{
						Sync.UIRunAsync(delegate
						{
							UIC.PopupDialogs.MessageBox.ShowMessageBox("", g.GetString("Completed"), null, OwnerAppWindow);
						});
					}

					if (streamOrNull != null)
					{
						streamOrNull.Dispose();
					}
				} catch (Exception exc)
				{
					CPC.UILog.Log("Error! ExportLogs crash: " + exc.ToString());
				}
			});
		}


		#region Speed test

		void SpeedTest()
		{
			// In media-store mode, recordings come from the local recorded-files provider instead
			// of a file dialog.
			if (CPC.Engines.Settings.EnginesSettings.Record.m_AndroidMediaStoreMode)
			{
				Providers.LocalFiles.RecordedFilesProvider p = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_LocalFiles_Recorded.m_BaseDeviceID.m_ID) as Providers.LocalFiles.RecordedFilesProvider;
				System.Collections.Generic.List<BaseTypes.Channel> channels = null;

				if (p != null)
				{
					bool ff = false;
					channels = p.ReadFolders(ref ff);
				}

				// A missing provider or an empty recording list plays an error sound instead of
				// opening a list.
				if (channels != null && channels.Count > 0)
				{
					List<string> items = new List<string>();
					foreach (var it in channels)
					{
						items.Add(it.m_Caption);
					}

					API.PlatformDialogs.ShowCustomListDlg(items, -1, CPC.Loc.g.GetString("Select file"), (int idx) => 
					{
						string fn = items[idx];
						// The chosen caption is matched back to a channel; with duplicate
						// captions, the first match is played.
						foreach (var it in channels)
						{
							if (it.m_Caption == fn)
							{
								SpeedTestPlayback(it.m_Url);
								break;
							}
						}
					},false);
				}
				else
					API.UiSounds.PlayError();
				return;
			}


				// The file dialog is prefilled with test.ts in the recording folder.
				var fname = CPC.Engines.Settings.EnginesSettings.Record.RecordPath + "test.ts";

			API.PlatformDialogs.OpenFileDialog(fname, "*.*", "ts", delegate
			(string fn, System.IO.Stream streamOrNull, string fileCaption)
			{
				Sync.UIRunAsync(delegate
				{
					SpeedTestPlayback(fn);
				});
			}, false);
		}

		void SpeedTestPlayback(string fname)
		{
			// Sets a speed-playback channel for the file, then switches to the video view so
			// playback shows.
			CPC.Engines.Main.SetCurrentChannel(CPC.Engines.SetChannelParams.ForSpeedPlayback(fname));
			OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None, ERightSideMode.Video2, new LeftSideInitParams());
		}

		#endregion


		/// <summary>
		/// Returns true after starting the export.
		/// </summary>
		public override bool DoCustomButton()
		{
			ExportLogs();
			return true;
		}

		/// <summary>
		/// Returns true after starting the speed test.
		/// </summary>
		public override bool DoSecondCustomButton()
		{
			SpeedTest();
			return true;
		}

	}
}
