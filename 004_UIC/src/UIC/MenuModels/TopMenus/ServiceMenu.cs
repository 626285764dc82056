/*
 * Builds the Service top menu and the record items that other menus can reuse through
 * AddRecordCommands. Create reads the provider function flags and the current channel once. It
 * then appends the record commands, one entry per record status, and the screenshot, guide, EPG,
 * scheduler, teletext, VOD, mosaic and module entries, each gated by those flags or by playback
 * and recording state. AddRecordCommands works out record, clip and download possibilities from
 * the current graph, and AddRecordClipMenuItem fills a clip submenu from EPG events or from fixed
 * durations. Entries carry lambdas, so downloading, scheduling, recording or opening a module
 * dialog runs only when the user picks the entry.
 */
using System;
using System.Collections.Generic;

using static CPC.Loc;
using CPC.Scheduler;

using EPG.Data;
using EPG;

using ExchangeHub;

using UIC.Actions;
using UIC.Actions.Items;
using UIC.Actions.MenuHotKeysActions;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MenuModels.PlaybackMenusSubs;
using UIC.RightSide;
using UIC.PlatformDepended;
using static UIC.PlatformDepended.API;
using UIC.Managers;

using Providers;

using CPC;
using CPC.PEWrapper.Wrapper;
using CPC.Helpers;
using CPC.Engines.Close;
using CPC.Engines.CaProvider;
using CPC.Engines.Record.RecorderHelpers;

using ElmeVex.General;

using BaseEngine;
using BaseTypes;
using Tools;
using CPC.Engines;
using CPC.Instances;
using CPC.PlatformDepended;
using CPC.PEWrapper;
using CPC.Engines.ProgEngine;
using CPC.Engines.MultiChannel;
using CPC.Engines.CCI.Stream;
using CPC.Engines.CCI;
using CPC.Trash;
using CPC.Helpers.OsdMessanger;
using CPC.Trash.Tuning;
using CPC.PEWrapper.My;
using CPC.PEWrapper.MessageProcessor;

namespace UIC.MenuModels.TopMenus
{
    public class ServiceMenu
    {
        /// <summary>
        /// Entries are appended in display order, and separators split them into record, tools,
        /// media and module groups. Every check on af uses (af &amp; flag) == flag, so all bits of
        /// a flag must be set for its entries to appear.
        /// </summary>
        public static UicMenuItemList Create(AppWindow wnd)
        {
            UicMenuItemList list = new UicMenuItemList(wnd);
            AvailableFunctions af = ProvidersManager._m.GetAllAvailableFunctions();
            Channel current_channel = CurrentChannelStore.UI_GetCurrent_Channel();
            AddRecordCommands(list, true);
            list.AddSeparatorMark();

            // Each entry shows the record's file name after RemoveRecordPathIfNeed and opens that
            // record's parameter dialog. Because foreach declares a fresh variable on each pass,
            // each lambda keeps its own rec.
            foreach (RecordStatus rec in RecordIdCollection._m.GetStatusAll())
            {

                string progName = MyFolders.RemoveRecordPathIfNeed(rec.m_FileName);
                list.AddProcItem(progName, () => UicRecordInfoMenuHotKeyAction.ShowRecordParamsDialog(rec.m_RecordProcessID)).MenuLogos = UicMenuItem.EMenuLogos.Record;
            }

            //### Screenshot
            bool ia = Main.IsAnyPlayback();
            // Screenshot is listed but enabled only while some playback runs. AddActionItem can
            // return null, hence the check.
            UicMenuItem mi = list.AddActionItem(EAction.Screenshot);
            if (mi != null)
                mi.bEnabled = ia;
            list.AddSeparatorMark();


            System.Diagnostics.Debug.Assert(current_channel != null, "126");
            // A null channel still gets the Guide entry; only an EPG data grabber channel hides
            // it.
            if (current_channel == null || current_channel.m_TunerType != ETunerType.EpgDataGrabber)
                list.AddActionItem(EAction.Guide);  // There is not present channel for DataGrabber
            list.AddMenuHotkeyAction(Shortcuts.UpdateAndScanEpg);
            list.AddMenuHotkeyAction(Shortcuts.Scheduler);
            MediaProperties mp = Main.CurrentGraph_GetMediaInfo();
            // Teletext is listed when the running media reports teletext or the provider flags
            // include it, and only while the prog engine works. It is enabled only when the
            // current channel has MPEG data with a teletext PID above 0.
            if ((mp != null && mp.m_IsTeletextPresent)
                || ((af & AvailableFunctions.Teletext) == AvailableFunctions.Teletext)
                )
            {
                if (Main.IsProgEngineWorking)
                    list.AddActionItem(EAction.Teletext).bEnabled = (current_channel != null) && (current_channel.Mpeg != null) && (current_channel.Mpeg.GetTeletextPid() > 0);
            }
            
            list.AddSeparatorMark();

            if ((af & AvailableFunctions.ModuleInMosaik) == AvailableFunctions.ModuleInMosaik)
            {
                // VOD and mosaic stay visible during a recording but are disabled. Mosaic also
                // needs a current channel.
                list.AddMenuHotkeyAction(Shortcuts.Vod).bEnabled = !(RecordProcessID.IsAnyRecording());
            }
            if ((af & AvailableFunctions.Mosaik) == AvailableFunctions.Mosaik)
            {
                if (current_channel != null)
                {
                    var mih = list.AddMenuHotkeyAction(Shortcuts.Mosaic);
                    if (mih != null)
                        mih.bEnabled = !(RecordProcessID.IsAnyRecording());
                }
            }

            list.AddSeparatorMark();

            // Modules meant for the service menu are appended last, one entry each.
            if ((af & AvailableFunctions.ProgEngineFunctions) == AvailableFunctions.ProgEngineFunctions)
            {
                UpdateModuleList(list);
            }
            return list;
        }

        /// <summary>
        /// When there is no graph, the graph ID is invalid or no RecordPossibility comes back, all
        /// three flags stay false, so no Stop, Start or Record Clip entries appear. The download
        /// section also needs a graph.
        /// </summary>
        public static void AddRecordCommands(UicMenuItemList list, bool includeClip)
        {
            var graph = Main.GetCurrentGraph();
            // True when there is no graph or the graph reports a media channel status.
            // AddRecordClipMenuItem disables Record Clip when this is false.
            bool is_current_not_playback = ((graph == null) || (graph.GetMediaChannelStatus() != null));
            Channel current_channel = CurrentChannelStore.UI_GetCurrent_Channel();
            bool is_recording = false;
            bool is_possible_record = false;
            bool is_possible_clip = false;
            BaseEngine.RecordPossibility rp = null;
            if (graph != null)
            {
                if (!graph.ID.IsInvalid)
                {
                    rp = graph.GetRecordPossibility();

                    if (rp != null)
                    {
                        is_recording = rp.m_bIsRecodingNow;
                        // The Record and ClipRecord bits are read separately, so both can be set
                        // at once. rp is passed by ref, and the Download lambda captures the
                        // variable, so it uses whatever this call leaves in rp.
                        var poss = Record.IsPossibleRecord(GraphID.Current(), ref rp);
                        is_possible_record = ((poss & Record.EPossible.Record) != 0);
                        is_possible_clip = ((poss & Record.EPossible.ClipRecord) != 0);
                    }
                }
            }

            // Record entries are added only if the SwitchRecord action exists. Its GUI hotkey goes
            // on Stop record while recording and on Start record otherwise, so the key never shows
            // on both.
            BaseAction ba = ActionsManager._m.FintByID(EAction.SwitchRecord);
            if (ba != null)
            {
                MyKeycode mk = ba.GuiHotKey;
                if (is_recording)
                {
                    list.AddActionItem(EAction.StopRecord).Hotkey = mk;
                }
                if (is_possible_record)
                {
                    list.AddActionItem(EAction.StartRecord).Hotkey = (is_recording ? MyKeycode.Unknown : mk);

                    if (includeClip)
                    {
                        AddRecordClipMenuItem(list, graph, is_recording, is_current_not_playback);
                    }
                }
            }

            if (graph != null)
            {
                // The DownloadOnly collection only decides whether more than one download URL
                // exists. asuc is then passed by ref to the Record-filtered call before the
                // submenu is built.
                AdditionStreamUrlCollection asuc = AdditionStreamUrlManager.GetAdditionStreamUrlCollecttion(current_channel, graph.ID, AdditionStreamUrlManager.EFilter.DownloadOnly);
                bool more_one = (asuc != null) && asuc.IsMoreOneItemPressent();
                if (is_possible_clip || more_one)
                {
                    AdditionStreamUrlManager.GetAdditionStreamUrlCollecttion(current_channel, graph.ID, AdditionStreamUrlManager.EFilter.Record, ref asuc);
                    UicMenuItemList ulist = new UicMenuItemList(list.OwnerAppWindow);
                    bool playedByExtVideoPlayer = false;
                    SubChannelsMenuGenerator.InitSubChannelsMenuItem(Main.GetCurrentGraph(), ulist, AdditionStreamUrlManager.EFilter.Record, ref playedByExtVideoPlayer, null);
                    // With no sub-channel items, a clip-capable graph gets one Download entry
                    // using rp. One item is renamed Download and added directly, and two or more
                    // go into a Download submenu. When clips are not possible and ulist is empty,
                    // nothing is added.
                    if (is_possible_clip && ulist.Count == 0)
                    {
                        list.AddProcItem(g.GetString("Download"), () => DownloadClipClick(rp));
                    }
                    else if (ulist.Count > 0)
                    {
                        if (ulist.Count == 1)
                        {
                            ulist[0].Text = g.GetString("Download");
                            list.Add(ulist[0]);
                        }
                        else
                        {
                            list.AddSubList(g.GetString("Download"), ulist);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A RecordPossibility tag supplies its clip URL and extension; any other tag is cast to
        /// AdditionStreamUrl and supplies its URL and record extension. Both paths ask for the
        /// record directory and pass the clip to ClipsDownloadManager for the current channel, and
        /// a false result plays the error sound.
        /// </summary>
        private static void DownloadClipClick(object tag)
        {
            if (tag is BaseEngine.RecordPossibility)
            {
                BaseEngine.RecordPossibility rp = (BaseEngine.RecordPossibility)tag;
                NoPCL.PclFolder destFolder = NoPCL.API.Owner.Folder_FromPath(CPC.PlatformDepended.FileSystem.GetRecordDirectoryAndAsk());

                if (false == ClipsDownloadManager._m.DownloadClip((Channel)CurrentChannelStore.UI_GetCurrent_Channel(), rp.m_ClipUrl, rp.m_ClipExt, destFolder))
                    UiSounds.PlayError();
            }
            else
            {
                BaseEngine.AdditionStreamUrl asu = (BaseEngine.AdditionStreamUrl)tag;
                NoPCL.PclFolder destFolder = NoPCL.API.Owner.Folder_FromPath(CPC.PlatformDepended.FileSystem.GetRecordDirectoryAndAsk());

                if (false == ClipsDownloadManager._m.DownloadClip((Channel)CurrentChannelStore.UI_GetCurrent_Channel(), asu.m_Url, asu.m_RecordExt, destFolder))
                    UiSounds.PlayError();
            }
        }

        /// <summary>
        /// A Record Clip entry is always added. It stays disabled with no submenu when the graph ID
        /// is invalid or the current graph is a playback.
        /// </summary>
        private static void AddRecordClipMenuItem(UicMenuItemList destList, BaseEngine.Graph graph, bool is_recording, bool is_current_not_playback)
        {
            UicMenuItem cb = new UicMenuItem(destList.OwnerAppWindow, g.GetString("Record Clip"), null, null);
            destList.Add(cb);
            BaseEngine.GraphID id = graph.ID;
            if (id.IsInvalid || !is_current_not_playback)
            {
                cb.bEnabled = false;
                return;
            }
            {
                Channel channel;
                UicMenuItemList list = new UicMenuItemList(destList.OwnerAppWindow);

                // Each EPG event becomes an entry captioned with its UTC start time, its duration
                // and shortened text. For example, an event of 1 h 30 min shows "(01:30)" after
                // the time.
                List<EpgEvent> epgList = EpgInstance.MainStorage.GetEventsForClipRecoring(out channel);
                if (epgList.Count > 0)
                {
                    var utcNow = DateTime.UtcNow;
                    DateTime activeDate = utcNow.Date;
                    foreach (var ev in epgList)
                    {
                        var evt = ev.GetDefaultEpgText(EpgInstance.MainStorage.MainBaseDefaultLanguage);
                        string cp = evt.Caption + " " + evt.Description;
                        // Caption and description together are cut to 80 characters on a word
                        // boundary before technical characters are replaced.
                        cp = Tools.MyStrings.LimitWithElipsesOnWordBoundary(cp, 80);
                        cp = Tools.MyStrings.ReplaceTechChars(cp);

                        string captn = TimeFormat.ShortTimeStringUtc(ev.UtcTimeAsDT) + string.Format("  ({0:d2}:{1:d2}) - {2}", ev.DurationAsTS.Hours, ev.DurationAsTS.Minutes, cp);

                        var eventLocalTime = ev.UtcTimeAsDT.ToLocalTime();
                        // activeDate starts at today's UTC date and is compared with each event's
                        // local date. A separator is inserted whenever that date changes, so each
                        // new day starts its own group.
                        if (activeDate != eventLocalTime.Date)
                        {
                            activeDate = eventLocalTime.Date;
                            list.AddSeparatorMark();
                        }
                        // An event that has already started records now for its remaining time:
                        // ending at 21:00 with now at 20:40 gives 20 minutes. A future event
                        // becomes a scheduler entry. utcNow is fixed when the menu is built, not
                        // when the entry is clicked.
                        if (utcNow >= ev.UtcTimeAsDT)
                        {
                            list.AddProcItem(captn, () => ClipRecNowParamsMenuItemClick((ev.UtcEndTimeAsDT - utcNow)));
                        }
                        else
                        {
                            list.AddProcItem(captn, () => ClipSchedulerParamsMenuItemClick(channel, ev));
                        }

                        // Filling stops once the list holds more than 15 entries.
                        if (list.Count > 15) break;
                    }
                }
                else
                {
                    // Without EPG events, fixed lengths of 5, 15, 30, 60 and 120 minutes each
                    // start a record of that length.
                    int[] times = { 5, 15, 30, 60, 120 };
                    foreach (int minute in times)
                    {
                        list.AddProcItem(string.Format("{0} {1}", minute, g.GetString("Minutes")),
                            () => ClipRecNowParamsMenuItemClick(System.TimeSpan.FromMinutes(minute)));
                    }
                }

                // The submenu is attached through SubList, and this mode value marks the entry as
                // having one.
                cb.ActionSubMenu = EMenuMode.RESERVED_FOR_SUBLIST_IN_PARAM2;
                cb.SubList = list;
            }
        }

        /// <summary>
        /// The record is widened by AdditionTime on both sides. With 5 minutes and an event at
        /// 20:00 lasting 60 minutes, the start is 19:55 and the duration 70 minutes, ending at
        /// 21:05.
        /// </summary>
        private static void ClipSchedulerParamsMenuItemClick(Channel ch, EpgEvent ev)
        {
            SchedulerItem si = new SchedulerItem();

            si.m_ChannelID = ch.m_ID;
            si.m_UtcStartTime = ev.UtcTimeAsDT - OptionsElements.SchedulerOptions.AdditionTime;
            si.m_Duration = ev.DurationAsTS + OptionsElements.SchedulerOptions.AdditionTime + OptionsElements.SchedulerOptions.AdditionTime;
            si.m_Name = ev.GetDefaultCaption(EpgInstance.MainStorage.MainBaseDefaultLanguage);
            // EPG parameters for the file name are looked up 2 seconds after the event start, a
            // moment inside the event itself. The name uses the configured record format and the
            // event's local start time.
            var epgParams = EpgInstance.GetEpgItemForRecord(ch.m_ID, ev.UtcTimeAsDT + TimeSpan.FromSeconds(2));
            si.m_FileName = RecordFileNameGenerator._m.Make(CPC.Engines.Settings.CpcEnginesOptions.RecordFormat, ch, epgParams, ev.UtcTimeAsDT.ToLocalTime());
            CPCScheduler._m.AddSchedulerItem(si);
        }

        /// <summary>
        /// Starts a record of the given length on the current graph, or on GraphID.Current() when
        /// there is none, with SwitchToStandbyIfNoRecording as the scheduler command.
        /// </summary>
        private static void ClipRecNowParamsMenuItemClick(System.TimeSpan durationOr0)
        {
            var graph = Main.GetCurrentGraph();
            UIC.Actions.Items.StartRecord.MainStartRecordPoint(
                false, graph != null ? graph.ID : BaseEngine.GraphID.Current(), "", durationOr0, ESchedulerCommand.SwitchToStandbyIfNoRecording);
        }

        /// <summary>
        /// Flips the sleep timer flag for this running app instance.
        /// </summary>
        private static void SleepTimerClick()
        {
            SleepTimerManager.bEnabledForInctanseOfApp = !SleepTimerManager.bEnabledForInctanseOfApp;
        }

        /// <summary>
        /// The count out value is ignored, and a null module list adds nothing.
        /// </summary>
        private static void UpdateModuleList(UicMenuItemList list)
        {

            int count;
            List<BaseEngine.ModuleInfo> arr = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Module_GetList(BaseEngine.EModuleListType.InServiceMenu, out count);
            if (arr != null)
            {
                foreach (var module in arr)
                {
                    list.AddProcItem(module.Name, () => ModuleClick(module));
                }
            }
        }

        /// <summary>
        /// Opens the module's own dialog for the current graph, owned by the main window.
        /// </summary>
        private static void ModuleClick(BaseEngine.ModuleInfo module)
        {
            EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.Module_ShowDialog(CPC.PlatformDepended.Application.GetMainWinHandleForDialogs(), BaseEngine.EModuleListType.InServiceMenu, module.ID, BaseEngine.GraphID.Current());
        }

        /// <summary>
        /// Opens the dialog of the first service-menu module whose lower-cased name contains
        /// "server", then returns. Nothing happens if no name matches.
        /// </summary>
        public static void DebugStartServer()
        {
            int count;
            List<BaseEngine.ModuleInfo> arr = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Module_GetList(BaseEngine.EModuleListType.InServiceMenu, out count);
            if (arr != null)
            {
                foreach (var module in arr)
                {
                    if (module.Name.ToLower().IndexOf("server") >= 0)
                    {
                        ModuleClick(module);
                        return;
                    }
                }
            }
        }
    }
}
