/*
 * Turns file names, folders and startup arguments into playback or channel-list actions. Do
 * expands folders in place into supported media files found by the recursive ScanFiles, then
 * routes on the first name alone: an XSPF or M3U playlist becomes an IPTV source, a .pls becomes a
 * playback list, several names become a playback list opened at its first file, and one name is
 * played as a URL. OpenFolderWithDialog scans a picked folder the same way and remembers it in the
 * OS ini. At startup TryPlay refuses .tvst names so that TryDoTVST can download or read them and
 * install them as TV source templates, while local M3U names go through a confirmation; each sets
 * the shared ref startupWay to None on the paths that handle the name.
 */
using ChList;
using static CPC.PlatformDepended;
using CPC.PEWrapper;
using Providers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NoPCL;
using System.Linq;
using BaseTypes;

namespace UIC.Managers {
    using CPC.Engines;
    using CPC.Engines.Storage;
    using DialogPanels;
    using global::Tools;
    using PopupDialogs;
    using ProvidersEngine;
    using Providers.LocalFiles;
    using UIC.AppWindows;
    using UIC.Helpers;
    using UIC.UIElementModels;
    using Providers.TvSourcesTemplates;
    using ChList.Import;

    public class OpenFilesManager {

        /// <summary>
        /// True if at least one name has a video, audio or m3u/m3u8 extension; the other names are
        /// not checked.
        /// </summary>
        public static bool IsSupported(string[] fnames) {
            // A null or empty array is reported as unsupported without looking at any name.
            if (fnames == null || fnames.Length == 0) {
                return false;
            }
            foreach (string fn in fnames) {
                // Lower-casing lets ".MP4" match the same way as ".mp4".
                string ext = Path.GetExtension(fn).ToLower();
                if (LocalFilesProviderBase.VIDEO_EXT.IndexOf(ext) >= 0 || LocalFilesProviderBase.AUDIO_EXT.IndexOf(ext) >= 0) {
                    return true;
                }
                if (ext == ".m3u" || ext == ".m3u8") {
                    return true;
                }

            }
            return false;
        }

        public static bool Do(MyDialogOwner parent, string[] fnames) {
            List<string> lst = new List<string>();
            // The names are copied into a new list, so the caller's array is not changed when the
            // list overload expands folders in place.
            lst.AddRange(fnames);
            return Do(parent, lst);
        }
        
        /// <summary>
        /// The list passed in is changed in place: each folder is replaced by the media files found
        /// under it. A name is checked as a playlist or .pls before checking the count, so only the
        /// first entry matters for those types.
        /// </summary>
        public static bool Do(MyDialogOwner parent, List<string> fnames) {
            if (fnames == null || fnames.Count == 0) {
                return false;
            }
            if (parent == null) {
                // Without an owner, one is created with a null argument, so the IPTV call below
                // always gets a non-null parent.
                parent = new CPC.PEWrapper.DialogOwner(null);
            }

            // если есть папка, то файлы заменить всеми файлами в папке
            for (int i = 0; i < fnames.Count; i++) {
                string fn = fnames[i];
                // Example: [a.mp4, D, b.mp4] where D holds x and y. At i=1, D is removed and [x,
                // y] is inserted at 1, giving [a.mp4, x, y, b.mp4]. Then i becomes 2, and the
                // loop's i++ moves it to 3, which is b.mp4. If D holds no media, i drops to 0 and
                // then returns to 1, so the name that slid into D's slot is still checked.
                if (Directory.Exists(fn)) {
                    fnames.RemoveAt(i);
                    // When the folder was the last entry, removal leaves i equal to Count, so its
                    // files are appended straight to the end and the loop stops.
                    if (i >= fnames.Count) {
                        // последняя
                        ScanFiles(fn, fnames);
                        break;
                    }
                    List<string> newfiles = new List<string>();
                    ScanFiles(fn, newfiles);
                    fnames.InsertRange(i, newfiles);
                    // Moves i past the inserted files, so they are not checked again as folders;
                    // the loop's i++ adds the remaining 1.
                    i += newfiles.Count - 1;
                }
            }

            // If every folder held no media, the list can be empty at this point.
            if (fnames.Count == 0) {
                return false;
            }
            // Only this first entry picks the route; the remaining names matter only for the
            // multi-file playlist below.
            string fname = fnames[0];
            string ext = Path.GetExtension(fname).ToLower();

            // проверить, что это может быть плейлист IPTV
            if (ChList.Import.XspfImport.IsXspf(NoPCL.API.Owner.File_FromUri(fname))) {
                ProvidersManager._m.SetIptvUrlOrNewIptvProvider(parent, fname);
                return true;
            }
            bool local;
            // Checked after XSPF, so a name that passes both tests is always handled by the XSPF
            // branch.
            if (ChList.Import.M3uFormat.win32_IsM3uFileName(fname, out local)) {
                ProvidersManager._m.SetIptvUrlOrNewIptvProvider(parent, fname);
                return true;
            }
            // проверить, что это может быть псевдоплейлист
            if (ext == ".pls") {
                // The .pls name is passed as the playlist source, with no array of files.
                FilesPlaybackListProvider.CreatePlaylistAndOpenFirst(fname, null);
                return true;
            }



            // открыть как набор файлов
            if (fnames.Count > 1) {
                // Reached only when the first name is not a playlist or .pls, and the whole
                // expanded list is used in order.
                FilesPlaybackListProvider.CreatePlaylistAndOpenFirst(null, fnames.ToArray());
                return true;
            }


            // A single media name is played directly; the second argument is true here, whereas
            // TryPlay passes false.
            CPC.Engines.Main.SetCurrentChannel(SetChannelParams.PlaybackAnyUrl(fname, true));

            return true;
        }


        public static void OpenFolderWithDialog() {
            // An empty string is the default when no folder has been remembered yet.
            string lastFolder = Options.OsIni.ReadString("History", "LastOpenFolder", "");


            UIC.PlatformDepended.API.PlatformDialogs.SelectFolderDialogAsync(lastFolder,
                delegate(string folder) {
                    // The folder is saved before scanning, so it is remembered even when the scan
                    // or playlist creation throws.
                    Options.OsIni.WriteString("History", "LastOpenFolder", folder);
                    List<string> files = new List<string>();
                    try {
                        // Errors from reading folders or building the playlist are logged and
                        // shown in a message box over the playback window, not rethrown.
                        ScanFiles(folder, files);
                        FilesPlaybackListProvider.CreatePlaylistAndOpenFirst(null, files.ToArray());
                    } catch (Exception ex) {
                        ChList.ChannelList.g_Log.WriteLine("Error! OpenFolderWithDialog " + ex.ToString());
                        MessageBox.ShowMessageBox(CPC.Loc.g.GetString("Caption_Error"), ex.Message, null, AppWindowsManager.PlaybackWindow);
                    }
                }
            );

        }

        /// <summary>
        /// Collects matching files depth-first, with subfolder contents placed before the files in
        /// this folder.
        /// </summary>
        static void ScanFiles(string folder, List<string> files) {
            // папки вглубь
            string[] dirs = Directory.GetDirectories(folder);
            // Example: folder A holding a1.mp4 and subfolder B holding b1.mp4 yields [b1.mp4,
            // a1.mp4].
            foreach (string d in dirs) {
                ScanFiles(d, files);
            }
            // файлы в этой папке
            string[] allfiles = Directory.GetFiles(folder);
            foreach (string f in allfiles) {
                string ext = Path.GetExtension(f).ToLower();
                // Files are kept or dropped by extension alone; their contents are not opened.
                if (LocalFilesProviderBase.IsSupportedVideoOrAudio(ext)) {
                    files.Add(f);
                }
            }
        }

        /// <summary>
        /// If a TV source with this URL already exists, its properties are opened instead of
        /// installing it again. Otherwise the user is asked to confirm, and the method returns true
        /// before that answer is known.
        /// </summary>
        static bool TryInstallM3u(AppWindow w, string url, ref UIC.LifeCycle.EStartupWay startupWay) {
            // startupWay is cleared before anything else, whatever the later outcome.
            startupWay = UIC.LifeCycle.EStartupWay.None;
            if (ShowIPTVOptionsByUrl(url)) {
                return true;
            }
            StartupLog.stWriteLine("AppParamsProcessor: installing new m3u");
            {
                // The main menu is shown first, so the confirmation opens on top of it.
                w.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.Menu, UIC.RightSide.ERightSideMode.NoneExtOrRadio,
                    new DlgPanelInitParams(UIC.LeftSide.EMenuMode.MainMenu));
                ShortFunctions.MessageBox_Dlg(CPC.Loc.g.GetString("Caption_Confirmation")
                    , CPC.Loc.g.GetString("Do you wish use this file like list of channels"),
                    delegate() {
                        StartupLog.stWriteLine("AppParamsProcessor: installing...");

                        DialogOwner owner = new DialogOwner(null);
                        // After confirmation the URL is set or added as an IPTV provider, then
                        // looked up again to open its properties; a failure at either step plays
                        // the error sound.
                        if (!ProvidersManager._m.SetIptvUrlOrNewIptvProvider(owner, url)) {
                            UIC.PlatformDepended.API.UiSounds.PlayError();
                            return;
                        }
                        if (!ShowIPTVOptionsByUrl(url)) {
                            UIC.PlatformDepended.API.UiSounds.PlayError();
                            return;
                        }
                        StartupLog.stWriteLine("AppParamsProcessor: installing OK");
                    },
                    AppWindowsManager.DefaultDialogWindow);
            }

            return true;
        }

        /// <summary>
        /// Returns true only when a matching TV source was found and its properties dialog was
        /// opened.
        /// </summary>
        static bool ShowIPTVOptionsByUrl(string url) {
            CustomListProvider c = ProvidersManager._m.FindTvSourceNodeForUrlOrEmpty(url);
            if (c != null) {
                StartupLog.stWriteLine("AppParamsProcessor: installing m3u but same in TV sources");
                // query edit
                DialogOwner owner = new DialogOwner(null);
                PEMain.st.Dialogs.ProviderPropertiesDlg(
                    new ProviderPropertiesDlgParams(
                            new Providers.ProviderType.ShowBasicDialogParams(owner, null)
                        , c));
                return true;
            }
            return false;
        }

        public bool TryDoTVST(AppWindow w, string fname, ref UIC.LifeCycle.EStartupWay startupWay) {
            bool bOk = false;
            try {
                if (string.IsNullOrEmpty(fname)) {
                    StartupLog.stWriteLine("AppParamsProcessor: none");
                    // An empty name is treated as success, so no error box is shown.
                    bOk = true; // none
                } else {
                    StartupLog.stWriteLine("AppParamsProcessor: " + fname);
                    // Names under 7 characters leave bOk false and produce the error box, even if
                    // they do not end in .tvst.
                    if (fname.Length < 7) {
                        StartupLog.stWriteLine("AppParamsProcessor: Error! less then 7 chars");
                    } else if (CfgString.ToLower(Path.GetExtension(fname)) != ".tvst") {
                        // A non-.tvst name returns here, which skips the error box at the end.
                        return false;
                    } else {
                        bool bIsFile = CfgString.ToLower(fname.Substring(0, 7)) == "file://";
                        bool bIsUrl = CfgString.ToLower(fname.Substring(0, 7)) == "http://";
                        if (!bIsFile && !bIsUrl) {
                            StartupLog.stWriteLine("AppParamsProcessor: Error! not URL and not file.");
                        } else {
                            if (bIsUrl) {
                                PclFile tmpName = NoPCL.API.Owner.File_GetTempFile();
                                StartupLog.stWriteLine("tmp file: " + tmpName.GetLongFileName());
                                if (tmpName == null) {
                                    StartupLog.stWriteLine("AppParamsProcessor: Error! no tmp file");
                                } else {
                                    StartupLog.stWriteLine("AppParamsProcessor: downloading...");
                                    MyWebClient wc = NoPCL.API.Owner.WebClient_Create();
                                    // A URL is downloaded into a temporary file, which is imported
                                    // and then deleted.
                                    wc.DownloadFile(fname, tmpName);
                                    bOk = DoImportFile(w, tmpName, ref startupWay);

                                    tmpName.DeleteFile();
                                    NoPCL.API.Owner.WebClient_Destroy(wc);
                                }

                            } else if (bIsFile) {
                                bOk = DoImportFile(w, NoPCL.API.Owner.File_FromUri(fname.Substring(7)), ref startupWay);
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                // An exception leaves bOk at whatever it held before the throw.
                StartupLog.stWriteLine("AppParamsProcessor: Error! Exception +" + ex.ToString());
            }
            // Every failure, including parse and import errors, is reported with the same
            // network-error message.
            if (!bOk) {
                CPC.PlatformDepended.Dialogs.ErrorMessageBox(CPC.Loc.g.GetString("Network error"));
            }
            return bOk;
        }

        public static bool TryPlay(AppWindow w, string fname, ref UIC.LifeCycle.EStartupWay startupWay) {
            try {
                if (string.IsNullOrEmpty(fname)) {
                    return false;
                }
                string ext = CfgString.ToLower(Path.GetExtension(fname));
                // .tvst names return false, so the caller can pass them on to TryDoTVST.
                if (ext == ".tvst") {
                    return false;
                }
                if (fname.Length >= 8 && fname.Substring(0, 7) == "file://") {
                    fname = fname.Substring(7);
                }
                // Only a local M3U goes through the install confirmation; a remote M3U falls
                // through and is played as a URL.
                if (MyUrl.IsLocalStrict(fname)) {
                    if (ext == ".m3u" || ext == ".m3u8") {
                        return TryInstallM3u(w, fname, ref startupWay);
                    }
                }

                StartupLog.stWriteLine("AppParamsProcessor: try start URL. " + fname);
                OpenUrlManager.bWaitingAddChannelToList = false;
                // startupWay is cleared only when setting the channel returns a valid result.
                if (!CPC.Engines.Main.SetCurrentChannel(SetChannelParams.PlaybackAnyUrl(fname, false)).IsInvalid) {
                    // открыли
                    startupWay = UIC.LifeCycle.EStartupWay.None;
                }
            } catch (Exception ex) {
                StartupLog.stWriteLine("AppParamsProcessor: Error! Exception +" + ex.ToString());
            }
            // Returns true for any non-.tvst name, even if playback failed or an exception was
            // caught; startupWay is cleared only when playback starts.
            return true;
        }

        bool DoImportFile(AppWindow w, PclFile fname, ref UIC.LifeCycle.EStartupWay startupWay) {
            TvSourcesTemplate templ;

            // The template is installed from the file and given the name part of the file's long
            // name; if this fails, startupWay is left unchanged.
            if (!TvSourcesTemplateManager.Install(fname, null, out templ, Path.GetFileName(fname.GetLongFileName()))) {
                StartupLog.stWriteLine("AppParamsProcessor: Import error!");
                return false;
            }
            StartupLog.stWriteLine("AppParamsProcessor: Imported");

            DlgPanelInitParams initP = new DlgPanelInitParams();
            // If no template object came back, an empty device ID is passed when showing the TV
            // sources.
            CPC.Customization.Manager.Current.OnShowTvSources(templ == null ? DeviceID.Empty() : templ.GetDeviceID());
            startupWay = UIC.LifeCycle.EStartupWay.None;
            return true;
        }

    }

}
