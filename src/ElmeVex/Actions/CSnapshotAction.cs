/*
 * Takes a screenshot of the current video graph and saves it under a name built the same way as
 * recording file names, using the current channel and its programme-guide entry. The image goes to
 * the configured screenshot folder, which is created if missing, or else to a record folder
 * obtained from the platform layer. The graph always writes a BMP first; for JPG, PNG or TIFF
 * settings, that BMP is re-saved in the chosen format and then deleted. On success the saved name
 * is shown on the on-screen display.
 */
using System;
using System.Text;
using static ElmeVex.PLoc;
using System.Windows.Forms;
using PritaRio.Actions;
using UIC.OSD;
using CPC;
using CrossPlatformCpp;
using CPC.Engines.Settings;

namespace ElmeVex.Actions
{
	class CSnapshotAction : CAction
	{
		public CSnapshotAction()
		{
			m_RcKey = "Screen shot";
			m_Key = Keys.F11;
			m_ActionType = EActionType.Video;
		}

		public override string GetSaveName()
		{
			return "ScreenShot";
		}
		
		// strings: BaseAction.ActionScreenShort
		public override string GetCaption()
		{
			return PLoc.P.GetString("ActionScreenShort");
		}

		public override bool IsSchedulerAction()
		{
			return true;
		}

		public override bool IsImportantCommandLineAction()
		{
			return true;
		}
		
		/// <summary>
		/// Returns a base name without extension: fname itself if fname+ext is free, otherwise
		/// "fname (1)", "fname (2)" and so on, e.g. if "Shot.png" exists it returns "Shot (1)".
		/// After 999 taken candidates it falls back to fname.
		/// </summary>
		string GenUniqName(string fname, string ext)
		{
			string fexists = fname + ext;
			if (!System.IO.File.Exists(fexists))
					return fname;

			const int cMaxUnique = 1000;
			for (int i = 1; i < cMaxUnique; ++i) {
				string proposedName = string.Format("{0} ({1})", fname, i) ;
				fexists = proposedName + ext;
				if (!System.IO.File.Exists(fexists))
					return proposedName;
			}
			return fname;
		}
		
		/// <summary>
		/// Returns false when no record folder is obtained or the graph produces no file, and true
		/// otherwise.
		/// </summary>
		public override object Execute(string cmd)
		{
			var graph = CPC.Engines.Main.GetCurrentGraph();
			var ch = graph.GetCurrentChannel();
			Tools.RecordFileNameGenerator.EpgParams epg = null;
			if (ch != null) {
				// The guide entry is looked up only when a channel is current; otherwise epg stays
				// null for the name generator.
				epg = EPG.EpgInstance.GetEpgItemForRecord(ch.m_ID, ChannelTime.UtcNow());
			}

			// 23.05.2022: use same filename format as for recording
			// reason: sometimes user want rename his screenshot to record
			var fileName = Tools.RecordFileNameGenerator._m.Make(CpcEnginesOptions.RecordFormat, ch, epg, DateTime.Now);

			// 14.10.2022 - change screenshot saving
			bool mkDuplicateInSubFolder = (CPC.Engines.Settings.EnginesSettings.Record.m_ScreenshotFormat != RecordSettings.EScreenshotFormat.BMP);
			// BMP keeps these defaults: the graph's own .bmp output is the final file and no
			// conversion runs.
			System.Drawing.Imaging.ImageFormat imgmake = null;
			string imgext = ".bmp";
			switch (CPC.Engines.Settings.EnginesSettings.Record.m_ScreenshotFormat) {
			case RecordSettings.EScreenshotFormat.BMP: 
				// first zero default 
				break;
			case RecordSettings.EScreenshotFormat.JPG:
				imgext = ".jpg";
				imgmake = System.Drawing.Imaging.ImageFormat.Jpeg;
				break;
			case RecordSettings.EScreenshotFormat.PNG:
				imgext = ".png";
				imgmake = System.Drawing.Imaging.ImageFormat.Png;
				break;
			case RecordSettings.EScreenshotFormat.TIFF:
				imgext = ".tiff";
				imgmake = System.Drawing.Imaging.ImageFormat.Tiff;
				break;
			}

			// set path - screenshot folder if exists, record otherwise
			if (!string.IsNullOrEmpty(CPC.Engines.Settings.EnginesSettings.Record.m_ScreenShortsFolder)) {
				// Failures creating the folder are ignored; the path is combined regardless.
				try {
					if (!System.IO.Directory.Exists(CPC.Engines.Settings.EnginesSettings.Record.m_ScreenShortsFolder)) {
						System.IO.Directory.CreateDirectory(CPC.Engines.Settings.EnginesSettings.Record.m_ScreenShortsFolder);
					}
				} catch {}
				fileName = System.IO.Path.Combine(CPC.Engines.Settings.EnginesSettings.Record.m_ScreenShortsFolder, fileName);
			}
			else {
				var folderString = CPC.PlatformDepended.FileSystem.GetRecordDirectoryAndAsk() ;
				// A null folder is treated as the user declining, so nothing is captured.
				if (folderString == null) {
					return false;
				}
				fileName = System.IO.Path.Combine(folderString, fileName);
			}

			// Uniqueness is checked against the final image extension, not against the
			// intermediate .bmp.
			fileName = GenUniqName(fileName, imgext);

			string orgName = CPC.Engines.Main.GetCurrentGraph().CreateScreenShot(fileName + ".bmp");
			if (!string.IsNullOrEmpty(orgName)) {



				// second mode: convert file to proper format
				if (mkDuplicateInSubFolder) {
					try {
						// The bitmap is disposed before the source file is deleted, since GDI+
						// holds the file open while the Bitmap lives.
						using (System.Drawing.Bitmap bm = new System.Drawing.Bitmap(orgName)) {

							// The name is rebuilt from the graph-returned path, so the converted
							// file sits beside the BMP and gets its own unique suffix if needed.
							fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(orgName), System.IO.Path.GetFileNameWithoutExtension(orgName));
							fileName = GenUniqName(fileName, imgext);
							// fix overwrite whole folder with files 2022-07-25 -
							bm.Save(fileName + imgext, imgmake);
						}
						System.IO.File.Delete(orgName);
					} catch {}
				}

				var osd = UIC.AppWindows.AppWindowsManager.CurrentWindow.OSD;
				if (osd != null)
					osd.ShowMsgInfoTextIfPossible(fileName, OSDManager.ETextInfoType.ScreenShot, false, true);
			}
			else {
				CPC.UILog.Log("CSnapshotAction error!");
				GuiSounds.ErrorBeep();
				return false;
			}
			return true;
		}
	}

}
