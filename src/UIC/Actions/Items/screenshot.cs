/*
 * Captures a screenshot and saves it under a generated, non-colliding file name. The name comes
 * from the record file-name generator, using the current channel and its EPG item for now. The
 * folder is the configured screenshot folder, or one the user is asked for. The image is always
 * captured as BMP, either full screen or from the current graph, and is then converted when a
 * different format is set. A successful capture shows the final path on the OSD. A failure logs,
 * plays the error sound and sets BoolResult false.
 */
using System;
using UIC.PlatformDepended;
using static UIC.PlatformDepended.API;
using CPC.Customization;
using static CPC.Loc;
using static CPC.PlatformDepended;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Engines.Storage;
using UIC.OSD;
using CrossPlatformCpp;
using Tools;
using EPG;
using System.IO;
using BaseEngine;
using UIC.AppWindows;

namespace UIC.Actions.Items
{
    public class ScreenShot : BaseAction
    {
        public ScreenShot()
        {
            _RcKey = "Screen Shot";
            _BindKey_OS = MyKeycode.F12;
        }

        public override EAction GetID()
        {
            return EAction.Screenshot;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Record;
        }

        public override string GetECommandString()
        {
            return "ScreenShot";
        }

        public override string GetCaption()
        {
            return g.GetString("Screenshort");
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
        /// Returns a name without extension that does not exist with ext. If "shot.jpg" exists it
        /// tries "shot (1)", "shot (2)" and so on up to "shot (999)". If all of those are taken, it
        /// returns fname unchanged, and that existing file may then be overwritten.
        /// </summary>
        private string GenUniqName(string fname, string ext)
        {
            if (!File.Exists(fname + ext))
                return fname;

            for (int i = 1; i < 1000; i++)
            {
                string s = String.Format("{0} ({1})", fname, i);
                if (!File.Exists(s + ext))
                    return s;
            }
            return fname;
        }

        public override void Execute(ExecuteParam prm)
        {

            CPC.Engines.Settings.RecordSettings.EScreenshotFormat fmt = EnginesSettings.Record.m_ScreenshotFormat;

            Graph graph = Main.GetCurrentGraph();
            BaseTypes.Channel ch = CurrentChannelStore.GetLocalCopyOfCurrentChannel(graph);
            RecordFileNameGenerator.EpgParams epgParams = null;
            if (ch != null)
            {
                epgParams = EpgInstance.GetEpgItemForRecord(ch.m_ID, ChannelTime.UtcNow());
            }
            string FName = RecordFileNameGenerator._m.Make(CPC.Engines.Settings.CpcEnginesOptions.RecordFormat, ch, epgParams, DateTime.Now);

            // Capture always produces a BMP first, so only non-Bmp formats need a conversion step
            // afterwards.
            bool convertToOtherFormat = CPC.Engines.Settings.RecordSettings.EScreenshotFormat.Bmp != fmt;


                // A configured folder is created if it is missing, and any creation error is
                // swallowed. Writing the file later is then the point where a bad path shows up.
                if (!string.IsNullOrEmpty(CPC.Engines.Settings.EnginesSettings.Record.m_ScreenShortsFolder))
                {
                    //try to create folder
                    try
                    {
                        if (!Directory.Exists(CPC.Engines.Settings.EnginesSettings.Record.m_ScreenShortsFolder))
                        {
                            Directory.CreateDirectory(CPC.Engines.Settings.EnginesSettings.Record.m_ScreenShortsFolder);
                        }
                    }
                    catch { }

                    FName = Path.Combine(CPC.Engines.Settings.EnginesSettings.Record.m_ScreenShortsFolder, FName);//сохраняем в папку CPC.Engines.Settings.EnginesSettings.Record.m_ScreenShortsFolder
                }
                else
                {
                    // With no folder configured, the user is asked for one. Cancelling (null) ends
                    // the action with BoolResult false and no capture.
                    string dir = FileSystem.GetRecordDirectoryAndAsk();
                    if (dir == null)
                    {
                        prm.BoolResult = false;
                        return;
                    }

                    FName = Path.Combine(dir, FName);
                }

            string ext = GetExtForFormat();

            //Make uniq filename for screenshot
            FName = GenUniqName(FName, ext);


            string bmpFName = FName + ".bmp";
            if (CPC.Customization.GlobalCPC.ScreenShortMode == CPC.Customization.GlobalCPC.EScreenShotMode.FullScreen)
            {
                CPC.PlatformDepended.Application.ScreenShot(bmpFName);
            }
            else
            {
                // The graph capture returns the path it actually wrote. An empty or null result is
                // treated as failure below.
                bmpFName = Main.GetCurrentGraph().CreateScreenShot(bmpFName);
            }

            if (!string.IsNullOrEmpty(bmpFName))
            {
                if (convertToOtherFormat)
                {
                    try
                    {
                        string name = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(bmpFName), System.IO.Path.GetFileNameWithoutExtension(bmpFName));
                        // The converted file takes FName plus the format extension, checked for
                        // uniqueness again. The BMP is deleted only if ConvertBitmap reports
                        // success. If conversion fails or throws, the BMP stays and is the file
                        // reported.
                        name = GenUniqName(FName, ext) + ext;
                        if (UIC.PlatformDepended.API.FrameworkFunctions.ConvertBitmap(EnginesSettings.Record.m_ScreenshotFormat, bmpFName, name))
                        {
                            File.Delete(bmpFName);
                            bmpFName = name;
                        }
                    }
                    catch { }

                }

                if (ActionsWindow.OSD != null)
                    ActionsWindow.OSD.ShowMsgInfoTextIfPossible(bmpFName, OSDManager.ETextInfoType.ScreenShot, true,true);
            }
            else
            {
                CPC.UILog.Log("SnapshotAction error!");
                UiSounds.PlayError();
                prm.BoolResult = false;
            }
        }

        /// <summary>
        /// Maps the configured format to a file extension. Any value not listed falls back to
        /// ".bmp".
        /// </summary>
        private string GetExtForFormat()
        {
            switch (CPC.Engines.Settings.EnginesSettings.Record.m_ScreenshotFormat)
            {
                case CPC.Engines.Settings.RecordSettings.EScreenshotFormat.Bmp: return ".bmp";
                case CPC.Engines.Settings.RecordSettings.EScreenshotFormat.Jpeg: return ".jpg";
                case CPC.Engines.Settings.RecordSettings.EScreenshotFormat.Png: return ".png";
                case CPC.Engines.Settings.RecordSettings.EScreenshotFormat.Tiff: return ".tiff";
                default: return ".bmp";
            }
        }
    }
}
