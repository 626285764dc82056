/*
 * Sorts the content a window is about to show into a window class (EWCID) and, on Windows, decides
 * whether that content should open in a child window of its own instead of the current one.
 * GetWindowClassID works out the class from the left-side mode, the right-side mode and the dialog
 * parameters. TryOpenInNewWindow uses that class to find, reuse or create a window through
 * AppWindowsManager and then switches that window to the requested modes. The other static lookups
 * give per-class traits: text alias, modality, caption and which header buttons apply.
 * SetMenuCaption applies the caption to a window.
 */
using System.Linq;
using System.Text;
using CPC.Customization;

// ReSharper disable InconsistentNaming
namespace UIC.AppWindows
{
    public class MultiAppWindow
    {
        /// <summary>
        /// Window classes. Unknow is the result whenever no mode combination matches, and
        /// TryOpenInNewWindow refuses to open a window for it.
        /// </summary>
        public enum EWCID
        {
            Main,
            Guide,
            Teletext,
            Scheduler,
            Scanner,
            Options,
            TVSources,
            Update,
            ChProperties,
            TVSourceProperties,
            ChannelInfo,
            About,
            DownloadInstaller,
            OpenURL,
            Rename,
            ParentControl,
            AskPassword,
            LearnKey,
            SchedulerTask,
            ReminderPropertiesTask,
            DoReminder,
            MessageBox,
            SleepTimer,
            PurchasesDlg,
            DownloadSkin,
            RecordingInfoDlg,
            RecordingEditDlg,
            NewVersionNotify,
            Unknow
        }

        /// <summary>
        /// Returns a short text key per class. Every named class has its own case, so only Unknow
        /// reaches the default "unknow".
        /// </summary>
        public static string GetTextAlias(EWCID eID)
        {
	        switch (eID)
            {
                case EWCID.Main: return "main";
                case EWCID.Guide: return "guide";
                case EWCID.Teletext: return "txt";
                case EWCID.Scheduler: return "sched";
                case EWCID.Scanner: return "scan";
                case EWCID.TVSources: return "sources2";
                case EWCID.Options: return "options";
                case EWCID.Update: return "update";
                case EWCID.ChProperties: return "chprop";
                case EWCID.TVSourceProperties: return "srcprop";
                case EWCID.ChannelInfo: return "chinfo";
                case EWCID.About: return "about";
                case EWCID.NewVersionNotify: return "newver";
                case EWCID.DownloadInstaller: return "dwn_inst";
                case EWCID.OpenURL: return "ourl";
                case EWCID.Rename: return "rename";
                case EWCID.ParentControl: return "pc";
                case EWCID.AskPassword: return "password";
                case EWCID.LearnKey: return "learnkey";
                case EWCID.SchedulerTask: return "sch_task";
                case EWCID.ReminderPropertiesTask: return "reminder_prom";
                case EWCID.DoReminder: return "reminder";
                case EWCID.MessageBox: return "msg";
                case EWCID.SleepTimer: return "sleep_timer";
                case EWCID.PurchasesDlg: return "purchase";
                case EWCID.DownloadSkin: return "dwn_skin";
                case EWCID.RecordingInfoDlg: return "rec_info";
                case EWCID.RecordingEditDlg: return "rec_edit";
                default: return "unknow";
            }
        }

        /// <summary>
        /// The result is passed as the modality flag to CreateChildAppWindow in TryOpenInNewWindow.
        /// Classes with no case (DownloadSkin, RecordingInfoDlg, RecordingEditDlg, Unknow) fall to
        /// false, while Main answers true.
        /// </summary>
        public static bool IsModal(EWCID eID)
        {
            switch (eID)
            {
                case EWCID.Main: return true;
                case EWCID.Guide:  return false;
                case EWCID.Teletext:  return false;
                case EWCID.Scheduler:  return false;
                case EWCID.Scanner:  return true;
                case EWCID.Options:  return false;
                case EWCID.TVSources:  return false;
                case EWCID.Update:  return false;
                case EWCID.ChProperties:  return false;
                case EWCID.TVSourceProperties: return true;
                case EWCID.ChannelInfo:  return false;
                case EWCID.About:  return false;
                case EWCID.DownloadInstaller: return false;
                case EWCID.OpenURL: return false;
                case EWCID.Rename: return true;
                case EWCID.ParentControl: return true;
                case EWCID.AskPassword: return true;
                case EWCID.LearnKey: return true;
                case EWCID.SchedulerTask: return true;
                case EWCID.ReminderPropertiesTask: return true;
                case EWCID.DoReminder: return true;
                case EWCID.MessageBox: return true;
                case EWCID.SleepTimer: return true;
                case EWCID.PurchasesDlg: return true;
                case EWCID.NewVersionNotify: return true;
                default: return false;
            }
        }
        /// <summary>
        /// An empty string means the class has no fixed caption, and SetMenuCaption then keeps the
        /// caption it was given. TVSources reads its text from Manager.Current instead of from
        /// CPC.Loc.g like the others.
        /// </summary>
        public static string GetCaption(EWCID eID)
        {
            switch (eID)
            {
                case EWCID.Main: return "";
                case EWCID.Guide: return CPC.Loc.g.GetString("Guide");
                case EWCID.Teletext: return CPC.Loc.g.GetString("Teletext");
                case EWCID.Scheduler: return CPC.Loc.g.GetString("Scheduler");
                case EWCID.Scanner: return CPC.Loc.g.GetString("Scanner_Caption");
                case EWCID.TVSources: return Manager.Current.GetStringValue(BaseCustom.EString.TvSources);
                case EWCID.Options: return CPC.Loc.g.GetString("UI Options");
                case EWCID.ChProperties: return CPC.Loc.g.GetString("Properties");
                case EWCID.Update: return CPC.Loc.g.GetString("Updating");
                case EWCID.TVSourceProperties: return "";
                case EWCID.ChannelInfo: return CPC.Loc.g.GetString("Information");
                case EWCID.About: return CPC.Loc.g.GetString("AboutMe");
                default: return "";
            }
        }
        /// <summary>
        /// Resolution runs in three stages. Left-side dialog modes win outright, whatever the right
        /// side shows. Next the right-side mode decides (guide, teletext, scheduler, or Main for
        /// video and radio). Only when the right mode matches none of those is the left mode
        /// checked a second time. Example: Menu with Video2 gives Main even if imps asks for
        /// OptionsRoot2, while Menu with NoneNone and OptionsRoot2 gives Options.
        /// </summary>
        public static EWCID GetWindowClassID(AppWindow wnd, LeftSide.ELeftSideMode leftSideMode, RightSide.ERightSideMode vmode, DialogPanels.DlgPanelInitParams imps)
        {
            switch (leftSideMode)
            {
                case LeftSide.ELeftSideMode.ChannelProperties: return EWCID.ChProperties;
                case LeftSide.ELeftSideMode.UpdatingStatus: return EWCID.Update;
                case LeftSide.ELeftSideMode.ChannelSearching: return EWCID.Scanner;
                case LeftSide.ELeftSideMode.ChFormatInfo: return EWCID.ChannelInfo;
                case LeftSide.ELeftSideMode.AboutMe: return EWCID.About;
                case LeftSide.ELeftSideMode.AboutMe_Credits: return EWCID.About;
                case LeftSide.ELeftSideMode.OpenURL: return EWCID.OpenURL;
                case LeftSide.ELeftSideMode.AppRegistration: return EWCID.PurchasesDlg;
                case LeftSide.ELeftSideMode.SchedulerTask: return EWCID.SchedulerTask;
                case LeftSide.ELeftSideMode.ReminderPropertiesTask: return EWCID.ReminderPropertiesTask;
                case LeftSide.ELeftSideMode.DoReminder: return EWCID.DoReminder;
                case LeftSide.ELeftSideMode.DownloadSkin: return EWCID.DownloadSkin;
                case LeftSide.ELeftSideMode.RecordingInfoDlg: return EWCID.RecordingInfoDlg;
                case LeftSide.ELeftSideMode.RecordingEditDlg: return EWCID.RecordingEditDlg;
                case LeftSide.ELeftSideMode.NewVersionNotify: return EWCID.NewVersionNotify;
            }

            switch (vmode)
            {
		        case RightSide.ERightSideMode.EPG_GridNormal:
		        case RightSide.ERightSideMode.EPG_GridTV:
		        case RightSide.ERightSideMode.EPG_List: return EWCID.Guide;
		        case RightSide.ERightSideMode.Teletext: return EWCID.Teletext;
		        case RightSide.ERightSideMode.Scheduler: return EWCID.Scheduler;
		        case RightSide.ERightSideMode.Video2:
		        case RightSide.ERightSideMode.RadioOnRight:
		        case RightSide.ERightSideMode.RadioOnTop2: return EWCID.Main;
                default:
                    // Fallback on the left mode; every case here that breaks ends in Unknow.
                    switch (leftSideMode)
                    {
                        case LeftSide.ELeftSideMode.ChannelList_TvRadio:
                            // A TV/radio channel list counts as the guide only while the window's
                            // channel list is in EPG mode, which is why the wnd argument is
                            // needed.
                            if (wnd.ChannelListState.bEpgMode) return EWCID.Guide;
                            break;
                        case LeftSide.ELeftSideMode.Menu:
                            // imps may be null here; with no parameters a plain menu stays Unknow.
                            if (imps != null && imps.MenuMode == LeftSide.EMenuMode.OptionsRoot2) return EWCID.Options;
                            if (imps != null && imps.MenuMode == LeftSide.EMenuMode.TVSourcesRoot) return EWCID.TVSources;
                            break;
                        case LeftSide.ELeftSideMode.TvSources2: return EWCID.TVSources;

	                    // These modes are listed only to map them explicitly to Unknow.
	                    case LeftSide.ELeftSideMode.ChannelList_Undelete:
	                    case LeftSide.ELeftSideMode.ChannelList_Properties:
	                    case LeftSide.ELeftSideMode.ChannelList_RemoveChannelsFromBase:
	                    case LeftSide.ELeftSideMode.IPTV_Tricolor:
	                    case LeftSide.ELeftSideMode.XtreamCustom:break;
	                    // All of these source-configuration panels share the TVSourceProperties
	                    // class, so they are looked up and reused as one window class.
	                    case LeftSide.ELeftSideMode.IPTV_Properties:
	                    case LeftSide.ELeftSideMode.IPTV_GenUrl:
	                    case LeftSide.ELeftSideMode.IPTV_PelroFen:
	                    case LeftSide.ELeftSideMode.IPTV_VodList:
	                    case LeftSide.ELeftSideMode.IPTV_VodFilesFolder:
	                    case LeftSide.ELeftSideMode.IPTV_IptvOrg:
	                    case LeftSide.ELeftSideMode.LocalFolderProperties:
	                    case LeftSide.ELeftSideMode.DVB_OverIP:
	                    case LeftSide.ELeftSideMode.M3U_Template:
	                    case LeftSide.ELeftSideMode.OTTProperties:
	                    case LeftSide.ELeftSideMode.LnbProperties:
	                    case LeftSide.ELeftSideMode.DVBTunerProperties: return EWCID.TVSourceProperties;
	                    case LeftSide.ELeftSideMode.PositionerProperties: return EWCID.TVSourceProperties;
	                    case LeftSide.ELeftSideMode.SatPositionsProperties: break;
                    }
                    
                    break;
            }

	        return EWCID.Unknow;
        }

        /// <summary>
        /// These predicates depend only on the class, so windows of the same class always get the
        /// same buttons and header behaviour.
        /// </summary>
        public static bool IsNeedBackButton(EWCID eWCID)
        {
	        return eWCID == EWCID.Guide;
        }

        public static bool IsLockButton(EWCID eWCID)
        {
	        return eWCID == EWCID.Main;
        }
        
        public static bool IsRecordAndUpdateButtons(EWCID eWCID)
        {
	        return eWCID == EWCID.Guide || eWCID == EWCID.Main;
        }
        
        public static bool IsNeedMenu(EWCID eWCID)
        {
	        return false;
        }
        public static bool IsForceAppWindowHeader(EWCID eWCID)
        {
	        return eWCID != EWCID.Main;
        }

        public static bool IsNeedMaximizationButton(EWCID eWCID)
        {
	        return eWCID == EWCID.Guide ||
		           eWCID == EWCID.Teletext ||
                   eWCID == EWCID.Main ||
		           eWCID == EWCID.TVSources ||
				   eWCID == EWCID.Scheduler;
        }

        /// <summary>
        /// Tells whether the main window's right side is already occupied. TryOpenInNewWindow uses
        /// this to send a guide, scheduler or TV-sources request to a separate window rather than
        /// docking it. Update and ChProperties count as busy whatever the right mode is.
        /// </summary>
        private static bool IsWindowBusy(RightSide.ERightSideMode right, EWCID newWCID)
        {
            if (newWCID == EWCID.Update || newWCID == EWCID.ChProperties) return true;

            switch (right)
            {
                case RightSide.ERightSideMode.RadioOnRight:
                case RightSide.ERightSideMode.RadioOnTop2:
                case RightSide.ERightSideMode.Video2:
                case RightSide.ERightSideMode.Teletext:
                case RightSide.ERightSideMode.Scheduler:
                case RightSide.ERightSideMode.ChannelsRelations:
                case RightSide.ERightSideMode.VOD_Info:
                case RightSide.ERightSideMode.EPG_GridNormal:
                case RightSide.ERightSideMode.EPG_GridTV:
                case RightSide.ERightSideMode.EPG_List: 
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true when the request has been routed to a window of its own class, whether
        /// existing or newly created, and false when no separate window took it. The platform and
        /// option gates come first, then the class lookup, then the busy check for the three
        /// dockable classes, and only then is a window searched for or created.
        /// </summary>
        public static bool TryOpenInNewWindow(AppWindow from, LeftSide.ELeftSideMode leftSideMode, RightSide.ERightSideMode vmode, DialogPanels.DlgPanelInitParams imps)
        {
            // Only the Windows platform gets separate windows.
            if (GlobalCPC.CpcPlatform != ECpcPlatform.Windows) return false;
            // Separate windows need the multi-window option, unless the main window is in
            // all-screen mode, which allows them anyway.
            if (!Options.bMultiWindow && !AppWindowsManager.MainWindow.DisplayState.bAllScreenMode) return false;

            EWCID windowClassId = GetWindowClassID(from, leftSideMode, vmode, imps);
            // Guide, scheduler and TV sources open separately only when the main window forces
            // all-screen on a small screen or its right side is busy. Example: the main window
            // shows Video2 and a guide is requested, so the window counts as busy and the code
            // goes on to a separate window. With NoneNone and no forced all-screen, the method
            // returns false.
            if (
                windowClassId == EWCID.Guide ||
                windowClassId == EWCID.Scheduler ||
                windowClassId == EWCID.TVSources
                )
            {
                AppWindow main = AppWindowsManager.MainWindow;
                if ((main == null
	                 ||
                     main.DisplayState == null
	                 ||
                     !main.DisplayState.bForceAllScreenOnSmallScreen) &&
                    !IsWindowBusy(main.RightSideManager.RightSideMode,
                        windowClassId)) return false;
                
            }

	        if (windowClassId == EWCID.Unknow) return false;

	        // Looks up an open window of the requested class so it can be reused rather than
	        // duplicated.
	        AppWindow w = AppWindowsManager._m.FindWindow(windowClassId);
            // The request targets the window it came from. A request that is neither Main nor Menu
            // is applied in place, only if the left mode actually changes, and the window is
            // activated and true returned. Main or Menu requests return false.
            if (w == from)
            {

                if (windowClassId != EWCID.Main && leftSideMode != LeftSide.ELeftSideMode.Menu)
                {
                	if (w.LeftSideManager.LeftSideMode != leftSideMode)
                    {
                        // NoChange is replaced by NoneNone before modes are applied, as on the
                        // reuse/create path below.
                        if (vmode == RightSide.ERightSideMode.NoChange) vmode = RightSide.ERightSideMode.NoneNone;
                        w.intApplyMode(leftSideMode, vmode, imps);
                    }
                            
                    w.PlatformDependedWindowApi.IAppMainWindow_ActiveWindow();
                    return true;
                }
                
                return false;
            }

        	if (w == null)
        	{
                // A new window gets its modality from IsModal. If creation fails, the request is
                // reported as not handled.
                w = AppWindowsManager._m.CreateChildAppWindow(windowClassId, IsModal(windowClassId));
        		if (w == null) return false;

                // Hooks the dialog's close-owner event so that it closes this particular child
                // window, which the lambda captures as w.
                imps.PopupDoCloseOwner2 += () => AppWindowsManager._m.CloseChildAppWindow2(w); 
        	}
            else
            {
                // An already open window of the class is activated before its modes are switched.
                AppWindowsManager._m.ActiveWindow(w);
            }
        	
            if (vmode == RightSide.ERightSideMode.NoChange) vmode = RightSide.ERightSideMode.NoneNone;
            	
	        w.IUIMainApi_SwitchMode(leftSideMode, vmode, imps);
            // For any class but Main, SetEpgMode(false) is called on the main window's channel
            // list state. Its bEpgMode flag is what GetWindowClassID reads to classify
            // ChannelList_TvRadio as Guide.
            if (windowClassId != EWCID.Main)
	        {
                AppWindowsManager.MainWindow.ChannelListState.SetEpgMode(false);
            }

            return true;
        }

        /// <summary>
        /// Prefers the class's fixed caption from GetCaption and falls back to the given caption
        /// when that is empty. For example, Guide shows its fixed text, while Main or
        /// TVSourceProperties show the caption passed in.
        /// </summary>
        public static void SetMenuCaption(AppWindow w, string caption)
        {
            var new_caption = GetCaption(w.WindowClassID);
            if (new_caption == "") new_caption = caption;
                
            w.PlatformDependedWindowApi.IAppMainWindow_SetAppCaption(null, new_caption);
        }

    }

}
