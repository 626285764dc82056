/*
 * Connects the channel list, engine, scheduler and OSD to one shared EPG storage. Init hooks
 * AddNewEvent into the stream manager, subscribes the storage to alias updates and reads the
 * default guide language, and Done unhooks the callback and saves the language. Incoming events
 * are matched to channels through a sorted cache ordered by this class's own comparer, and every
 * channel change empties that cache. The shared instance also serves the EPG renderer's back API:
 * building channel lists from the channel tree, switching channels, and translating scheduler
 * intervals and archive bounds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ElmeVex;
using EPG;
using EPG.UI;
using EPG.Data;
using ChFormat;

namespace ElmeVex
{
    /// <summary>
    /// The static members do the storage work; the instance exists to act as comparer, render back
    /// API and OSD handler.
    /// </summary>
    public class EpgHelper : EPG.UI.IEpgRenderBackAPI,
                                        IComparer<MinoBex.EPGStreamManager.NewEpgEventParams>
    {
            public static string             m_IniSection = "EPGFormParams";
            /// <summary>
            /// Single storage that every static method here reads and writes.
            /// </summary>
            public static EpgDataStorage     MainStorage = new EpgDataStorage();
            /// <summary>
            /// Must stay declared before the cache, because static field initializers run in
            /// textual order and the cache takes _m as its comparer.
            /// </summary>
            public static EpgHelper          _m = new EpgHelper(); //not singleton    
            /// <summary>
            /// Maps raw event IDs to resolved channels, null results included, so each key is
            /// looked up in the channel list once per channel change.
            /// </summary>
            private static SortedDictionary<MinoBex.EPGStreamManager.NewEpgEventParams, BaseTypes.Channel> g_StaticChannelsIDCache = new SortedDictionary<MinoBex.EPGStreamManager.NewEpgEventParams, BaseTypes.Channel>(_m);

            /// <summary>
            /// Orders by channel ID, then NID_SourceID, then TID; keys equal in all three share one
            /// cache entry.
            /// </summary>
            public int Compare(MinoBex.EPGStreamManager.NewEpgEventParams x, MinoBex.EPGStreamManager.NewEpgEventParams y)
            {
                int r = x.ChannelID.CompareIDes(y.ChannelID);
                if (r != 0)
                    return r;
                //compate NID_SourceID
                r = x.NID_SourceID - y.NID_SourceID;
                if (r != 0)
                    return r;
                //compare TID
                r = x.TID - y.TID;
                return r;
            }
            /// <summary>
            /// Clearing the cache first forces every lookup to resolve again after the switch.
            /// </summary>
            public static void              OnChannelChange(BaseTypes.ChannelID id)
            {
                g_StaticChannelsIDCache.Clear();
                MainStorage.OnChannelChange(id);
                //fix for static channels
                if (id.m_DevID.m_Type == BaseTypes.ETunerTypes.TunerBDA_StaticChannel && 
                    MainStorage.CurrentEpgEvent.IsEmpty)
                {
                    BaseTypes.Channel c = ChList.ChannelList._m.FindChannel(id);
                    MainStorage.CurrentEpgEvent.SetStaticString(ItvFunctions.GetStatusText(c));
                    //see tuner devices
                    if (c != null)
                        MainStorage.CurrentChannelID2 = id;
                }
            }
            /// <summary>
            /// Registered with the stream manager by Init and called for each new event; resolves
            /// the channel through the cache, then either posts a status message, drops the event
            /// or stores it.
            /// </summary>
            public static void              AddNewEvent(MinoBex.EPGStreamManager.NewEpgEventParams rawID, BaseTypes.EpgEvent ev)
            {
                BaseTypes.Channel c = null;
                if (!g_StaticChannelsIDCache.TryGetValue(rawID, out c))
                {
                    // State-text events carry the full channel ID; other events are matched to a
                    // channel from their raw IDs.
                    if (rawID.m_bIsStateText)
                        c = ChList.ChannelList._m.FindChannel(rawID.ChannelID); // full channel name was send
                    else
                        c = ChList.ChannelList._m.GetChannelForEpgEvent(rawID);
                    // A null result is cached too, so unmatched IDs are not looked up again until
                    // the next channel change.
                    g_StaticChannelsIDCache.Add(rawID, c);
                }
                if (c == null)
                {
                    //static text message from TunerBDA_StaticChannel
                    if (rawID.m_bIsStateText)
                    {
                        // Without a channel, a state-text event becomes a status message only when
                        // its caption in the default language is not empty; other unmatched events
                        // are dropped.
                        string defaultCaption = ev.GetDefaultCaption(MainStorage.MainBaseDefaultLanguage);
                        if (!String.IsNullOrEmpty(defaultCaption))
                            MainStorage.DoNewTextStatusEvent(_m, defaultCaption, true);
                    }
                    return;
                }
                if (rawID.FromEIT && !String.IsNullOrEmpty(c.m_EpgAlias))
                    return; //do not accepte eit for channel withs epg alias.
                MainStorage.AddNewEIT(c, ev, rawID.m_bIsStateText);
            }
            /// <summary>
            /// Builds the renderer's channel list from the tree; a null tree yields an empty list
            /// with no number flags.
            /// </summary>
            public static EPGChannelListHelperParams     MakeEPGChannelListHelperParams(ElmeVex.ChList.ChannelTree tree)
            {
                EPGChannelListHelperParams ret = new EPGChannelListHelperParams();
                ret.Storage = MainStorage;
                ret.ChannelNumberMode = 0;
                ret.Nodes.Clear();
                //number mode
                if (tree != null)
                {
                    // Copies three flags one by one from the channel-list enum to the EPG enum; no
                    // other bits are carried over.
                    if ((tree.m_Parameters.m_ChannelNumberMode & ChList.EChannelNumberMode.DrawChannelNumber) != 0)
                        ret.ChannelNumberMode |= EChannelNumberMode.DrawChannelNumber;
                    if ((tree.m_Parameters.m_ChannelNumberMode & ChList.EChannelNumberMode.Symplify3dMarkerInEpgList) != 0)
                        ret.ChannelNumberMode |= EChannelNumberMode.Symplify3dMarkerInEpgList;
                    if ((tree.m_Parameters.m_ChannelNumberMode & ChList.EChannelNumberMode.ForceIntegerMarkerInEpgList) != 0)
                        ret.ChannelNumberMode |= EChannelNumberMode.ForceIntegerMarkerInEpgList;
                }
                //make list with tree
                if (tree != null)
                {
                    // Only top-level channels and folders are taken; inside a folder only direct
                    // channel children are listed, and other node types at either level are
                    // skipped.
                    foreach (ChList.Node node in tree.Nodes)
                    {
                        switch (node.Type)
                        {
                            case ChList.Node.EType.Channel:
                                ret.Nodes.Add(node.Channel);
                                break;
                            case ChList.Node.EType.Folder:
                                EPGChannelListHelperParams.Folder sf = new EPGChannelListHelperParams.Folder();
                                sf.Caption = node.Text;
                                foreach (ChList.Node scNode in node.Nodes)
                                {
                                    if (scNode.Type == ChList.Node.EType.Channel)
                                        sf.Channels.Add(scNode.Channel);
                                }
                                ret.Nodes.Add(sf);
                                break;
                        }
                    }
                    //Current folder
                    ChList.Node selNode = tree._Parent == null ? null : tree._Parent.GetSelectedNode(); //selected folder!
                    if (selNode != null)
                    {
                        // A selected group contributes its own children; any other selection is
                        // taken as lying inside a folder and its siblings are used.
                        ChList.NodesCollection col = (selNode.Type == ChList.Node.EType.Group)
                                               ? selNode.Nodes
                                               : selNode.Parent.Nodes; // default selNode.Type == ChList.Node.EType.Folder
                        foreach (ChList.Node node in col)
                        {
                            if (node.Type == ChList.Node.EType.Channel)
                                ret.ChannelsInCurrentFolder.Add(node.Channel.m_ID); //easy way to determine current folder
                        }
                    }
                }
                //filter
                ret.ChannelsFilter = EChannelsFilter.NoChefck;
                return ret;
            }
            /// <summary>
            /// Returns null unless the stored item has a caption or a description, so the file name
            /// generator gets either some text or nothing.
            /// </summary>
            public static RecordFileNameGenerator.EpgParams GetEpgItemForRecord(BaseTypes.ChannelID id, DateTime utcTime)
            {
                BaseTypes.EpgEventText item = MainStorage.GetEpgItemForRecord(id, utcTime);
                RecordFileNameGenerator.EpgParams ret = null;
                if (!String.IsNullOrEmpty(item.Caption) || !String.IsNullOrEmpty(item.Description))
                {
                    ret = new RecordFileNameGenerator.EpgParams();
                    ret.Caption = item.Caption;
                    ret.Description = item.Description;
                }
                return ret;
            }
            /// <summary>
            /// Initialises the storage with the channels path before AddNewEvent is registered; the
            /// language is read from the EPG section with eng as the default.
            /// </summary>
            public static void               Init(BaseTypes.ISyncController SyncController, EPG.Data.EpgDataStorage.ITimeshiftEpgApi pTimeshiftEpgApi)
            {
                MainStorage.Init(SyncController, pTimeshiftEpgApi, ChList.ChannelList.GetChannelsPath());
                IniFiles.CIniFile ini = new IniFiles.CIniFile(CMyOptions.GetConfigName());
                MainStorage.MainBaseDefaultLanguage.SetLanguageID3(ini.ReadString("EPG", "DefaultLanguage", "eng"));
                MinoBex.EPGStreamManager.SetCallbackFunc(AddNewEvent);
                ElmeVex.ChList.EpgChannelsRelations.OnEpgAliasUpdated += new ElmeVex.ChList.EpgChannelsRelations.EpgAliasUpdatedEventHandler(MainStorage.OnEpgAliasUpdated);
                ElmeVex.COSDManager osdManager = ElmeVex.COSDManager.manager;
                // Uses the shared instance because ShowOsdDialog is an instance method.
                osdManager.ShowEpgDialog += _m.ShowOsdDialog;
            }
            /// <summary>
            /// Clears the callback before shutting the storage down, so the stream manager no
            /// longer calls AddNewEvent; the language is then saved under the key Init reads.
            /// </summary>
            public static void              Done()
            {
                MinoBex.EPGStreamManager.SetCallbackFunc(null);
                MainStorage.Done();
                IniFiles.CIniFile ini = new IniFiles.CIniFile(CMyOptions.GetConfigName());
                ini.WriteString("EPG", "DefaultLanguage", MainStorage.MainBaseDefaultLanguage.GetLanguageID3());
            }
            /// <summary>
            /// Opens the grid OSD when the configured render type is Grid and the list OSD
            /// otherwise; any exception is swallowed, so nothing propagates to whoever raised
            /// ShowEpgDialog.
            /// </summary>
            protected void                   ShowOsdDialog()
            {
                try
                {
                    if (EPG.UIForms.CommonFunctions.GetDefaultRenderType(CMyOptions.GetConfigName()) == EPG.UI.ERender.Grid)
                        ElmeVex.COSDManager.manager.osdEPGGrid.Show();
                    else
                        ElmeVex.COSDManager.manager.osdEPGList.Show(); //list or timer mode
                }
                catch (Exception)
                {
                }
            }

            //XmlTV import
            public static void               ImportItems(List<EPG.Data.EpgChannel> epgList, string realUrl, string alias, ElmeVex.Providers.Provider prov)
            {
                // Null or empty lists are ignored.
                if (epgList != null && epgList.Count > 0)
                {
                    // With no provider, or one that asks for aliases, channels are auto-linked and
                    // the list's channel IDs are converted before import; otherwise the list goes
                    // in as received.
                    if (prov == null || prov.IsRequestEpgAliases())
                    {
                        ElmeVex.ChList.ChannelList._m.m_EpgChannelsRelations.AutoLinkEpgAlieas(null, true, BaseTypes.EChangesSourceType.SourceDownloader, prov); //link channels
                        bool fIsConverted;
                        epgList = ElmeVex.ChList.ChannelList._m.m_EpgChannelsRelations.UpdateChannelIDinEpgList(epgList, realUrl, alias, out fIsConverted, prov);
                    }
                    MainStorage.ImportList(epgList);
                }
            }

            #region EPG.IEpgRenderBackAPI
            public BaseTypes.Channel                                         IEpgRenderBackAPI_GetCurrentChannel()
            {
                return MinoBex.Engine.GetCurrentChannel();
            }
            /// <summary>
            /// Passes the start time along with the channel; success means ActionList_SetChannel
            /// returned a non-null result.
            /// </summary>
            public bool                                                      IEpgRenderBackAPI_SetCurrentChannel(BaseTypes.ChannelID id, DateTime utcTimeOrMin)
            {
                UIApi.CSetChannelParams ret = new UIApi.CSetChannelParams(id);
                ret.m_UtcStartTime = utcTimeOrMin;
                return null != UIApi._m.ActionList_SetChannel(ret);
            }
            /// <summary>
            /// Subscribes directly to the scheduler list's event, so the renderer must unregister
            /// with the same handler.
            /// </summary>
            public void                                                      IEpgRenderBackAPI_SchedulerTableChanged_EventRegistration(EventHandler proc)
            {
                Win.Scheduler.List.OnUpdateSchedulerList += proc;
            }
            public void                                                      IEpgRenderBackAPI_SchedulerTableChanged_EventUnRegistration(EventHandler proc)
            {
                Win.Scheduler.List.OnUpdateSchedulerList -= proc;
            }
            public ImageList                                                 IEpgRenderBackAPI_GetChannelTypesImages()
            {
                return GlobalResources.m_ChannelTreeImageList;
            }
            /// <summary>
            /// Only two strings are mapped; any other value gives an empty string.
            /// </summary>
            public string                                                    IEpgRenderBackAPI_GetString(ELocalStrings s)
            {
                switch (s)
                {
                    case ELocalStrings.Encrypted: return EPG.UIForms.CommonFunctions.GetString("EPG_Encrypted");
                    case ELocalStrings.Unknown:   return EPG.UIForms.CommonFunctions.GetString("EPG_unknown");
                }
                return "";
            }
            /// <summary>
            /// Converts the scheduler's intervals to renderer intervals; a null result from the
            /// scheduler yields an empty list.
            /// </summary>
            public List<SchedulerTimeInterval>                               IEpgRenderBackAPI_GetSchedulerIntervals(List<BaseTypes.ChannelID> listID, DateTime begin, DateTime end)
            {
                List<SchedulerTimeInterval> ret = new List<SchedulerTimeInterval>();
                List<Win.Scheduler.STimeInterval> l = Win.Scheduler.List.GetIntervals(listID, begin, end);
                if (l != null)
                {
                    SchedulerTimeInterval stri;
                    foreach (Win.Scheduler.STimeInterval sti in l)
                    {
                        stri = new SchedulerTimeInterval();
                        stri.ChannelID = sti.m_ChannelID;
                        stri.UtcStart = sti.m_UtcStart;
                        stri.UtcEnd = sti.m_UtcEnd;
                        // Scheduler is the default; only Record and Remind are mapped to their own
                        // types.
                        stri.Type = ESchedulerEventTypes.Scheduler;
                        switch (sti.m_Type)
                        {
                            case ElmeVex.Win.Scheduler.EType.Record:
                                stri.Type = ESchedulerEventTypes.Record; break;
                            case ElmeVex.Win.Scheduler.EType.Remind:
                                stri.Type = ESchedulerEventTypes.Remind; break;
                        }
                        ret.Add(stri);
                    }
                }
                return ret;
            }
            /// <summary>
            /// False when no provider serves the channel's device; otherwise the provider decides
            /// and fills in the bounds.
            /// </summary>
            public bool                                                      IEpgRenderBackAPI_GetArchiveBounds(BaseTypes.ChannelID id, ref DateTime utcBegin, ref DateTime utcEnd)
            {
                ElmeVex.Providers.Provider p = ElmeVex.Providers.ProvidersManager._m.FindProviderForDeviceID(id.m_DevID);
                if (p == null)
                    return false;
                return p.GetArchiveBounds(id, ref utcBegin, ref utcEnd);
            }    
            #endregion
    }
}
