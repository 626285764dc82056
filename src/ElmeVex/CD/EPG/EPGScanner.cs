/*
 * Scans broadcast EPG data by tuning through each distinct transponder of a set of channels, one
 * after another. StartEpgScanner builds the scan points: channels are grouped by source, channels
 * on an already listed transponder are dropped, and each point gets parallel lists of transponders
 * and the channels they came from, plus its provider and diseq parameters. DoModalProcedure then
 * either runs the XmlTV download tasks or shows the scanner form, which is handed this object.
 * OnTimer watches the received and stored event counters and decides when the current transponder
 * has gone quiet, and FindNextTransponder advances the position. StartScanner and StopScanner
 * record and restore the channel that was playing before the scan.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using ElmeVex;
using ChList;
using MinoBex;
using EPG.UIForms;
using ElmeVex.Diseq;

namespace ElmeVex.CD.EPG
{
    public class EPGScanner
    {
        /// <summary>
        /// Upper bound on time spent on one transponder; OnTimer moves on once this has passed
        /// since the last tuning, even while data still arrives.
        /// </summary>
        private TimeSpan MaxTime_Transponder = TimeSpan.FromMinutes(10);
        /// <summary>
        /// If the storage's total event count stays unchanged this long, OnTimer treats the
        /// transponder as exhausted.
        /// </summary>
        private TimeSpan MaxTime_InBase      = TimeSpan.FromSeconds(30);
        /// <summary>
        /// If the stream manager's received counter stays unchanged this long, OnTimer moves on.
        /// </summary>
        private TimeSpan MaxTime_Received    = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Pause after each tuning, read from the engine settings in the constructor; OnTimer
        /// sleeps for it and shifts all three timestamps past it.
        /// </summary>
        private TimeSpan m_DelayAfterSetChannel = TimeSpan.Zero;
        /// <summary>
        /// Scan points in scanning order; in each element the Transponders and TransponderChannels
        /// lists are parallel, index for index.
        /// </summary>
        private List<CEpgScanPoint> EpgScanPointList = new List<CEpgScanPoint>();
        /// <summary>
        /// Current point and the index into both of its lists; null until the first
        /// FindNextTransponder call, and the getters below return defaults while it is null.
        /// </summary>
        private CEpgScanPoint CurrentEpgScanPoint;
        private int CurrentTransponderIndex;
        private DateTime LastBaseChangedTime = DateTime.MinValue;
        /// <summary>
        /// MinValue makes the first OnTimer call see the per-transponder limit as long exceeded, so
        /// the first call always tunes.
        /// </summary>
        private DateTime LastSetChannelTime = DateTime.MinValue;
        private DateTime LastCounterChangeTime = DateTime.MinValue;        
        /// <summary>
        /// Starting at -1 means the first OnTimer call never matches a real count, so no counter
        /// timeout fires before a baseline is taken.
        /// </summary>
        private int LastBaseCounter = -1;
        private int LastReceivedCount = -1;
        /// <summary>
        /// Set when any channel has an EPG alias; DoModalProcedure then runs only the XmlTV
        /// downloads and no transponder scan.
        /// </summary>
        private bool RequestUpdateXmlTV;
        /// <summary>
        /// One-based position of the current transponder across all points, to be read against
        /// GetTotalSteps.
        /// </summary>
        private int m_StepNumber;
        private BaseTypes.Channel SaveChannelBeforeScanner;
        /// <summary>
        /// Stream manager's received total at StartScanner, subtracted in GetReceivedCounter.
        /// </summary>
        private int EpgCounterBeforeStart;

        private EPGScanner(List<BaseTypes.Channel> channels)
        {
            m_DelayAfterSetChannel = CPC.Engines.Settings.EnginesSettings.DVBEngine.m_AdditionDelayAfterSetTransponder;
            //
            MakeScanPointList(channels);
        }
        /// <summary>
        /// Rebuilds the scan point list from the channels; a null list leaves no points and no
        /// XmlTV request, so DoModalProcedure shows nothing.
        /// </summary>
        private void MakeScanPointList(List<BaseTypes.Channel> channels)
        {
            RequestUpdateXmlTV = false;
            EpgScanPointList.Clear();
            if (channels == null)
                return;
            //make point list
            Hashtable t = new Hashtable();
            foreach (BaseTypes.Channel c in channels)
            {
                // Aliased channels are not scanned, and a single one is enough to switch the whole
                // run to XmlTV mode.
                if (c.m_EpgAlias != null && !c.m_EpgAlias.IsEmpty())
                {
                    RequestUpdateXmlTV = true;
                    continue;
                }
                // HTTP and RTSP streams carry no guide to scan.
                if (c.m_ID.m_DevID.IsNetDevice && c.m_Url != null &&
                    (c.m_Url.StartsWith("http", StringComparison.OrdinalIgnoreCase) || c.m_Url.StartsWith("rtsp", StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }
                //
                // One scan point a source: the device, and for DVB-S the LNB and satellite
                // position; its provider is looked up from the channel below.
                BaseTypes.ShortProviderID key = new BaseTypes.ShortProviderID();
                key.m_DeviceID = c.m_ID.m_DevID;
                if (c.m_TunerType == BaseTypes.ETunerTypes.DVB_S)
                {
                    key.m_Lnb = c.m_ID.LnbPort;
                    key.m_Position = c.m_ID.Position;
                }
                // Points are found by key equality in the hashtable, so channels on the same
                // device, and for DVB-S the same LNB and position, share one point.
                CEpgScanPoint sp = (CEpgScanPoint)t[key];
                if (sp == null)
                {
                    sp = new CEpgScanPoint();
                    t.Add(key, sp);
                }
                //searching same transponder
                bool fFind = false;
                // Only the first channel of each transponder is kept, so each transponder is tuned
                // once per point; for example three channels on two transponders give two entries.
                foreach (BaseTypes.Channel s in sp.TransponderChannels)
                {
                    if (s.IsSameTransponder(c))
                    {
                        fFind = true;
                        break;
                    }
                }
                if (!fFind)
                {
                    sp.TransponderChannels.Add(c);
                }
                //make list
                EpgScanPointList.Clear();
                foreach (CEpgScanPoint csp in t.Values)
                    EpgScanPointList.Add(csp);
            }
            //fixup transponders
            foreach (CEpgScanPoint sp in EpgScanPointList)
            {
                // Transponders is filled in the same order as TransponderChannels, which keeps the
                // two lists parallel for the index-based getters and OnTimer.
                foreach (BaseTypes.Channel chInfo in sp.TransponderChannels)
                {
                    BaseTypes.TransponderInfo tp = new BaseTypes.TransponderInfo();
                    tp.m_Frequency = chInfo.m_Frequency;
                    tp.m_SymbolRate = chInfo.m_SymbolRate;
                    tp.m_IsVertPol = chInfo.m_IsVertPol;
                    tp.m_DvbModulationPack = chInfo.m_DvbModulationPack;
                    tp.m_S2Ext = chInfo.m_S2Ext;
                    tp.m_Url = chInfo.m_Url;
                    sp.Transponders.Add(tp);
                }
                //diseq
                BaseTypes.Channel tpChannel = sp.TransponderChannels[0];
                // Prefers the provider found for the exact channel ID and tuner type, falling back
                // to the one for the device.
                sp.Provider = global::Providers.TvSourcesManager._m.FlexyFindProviderForChannelID(tpChannel.m_ID, tpChannel.m_TunerType) ?? global::Providers.ProvidersManager._m.FindProviderForDeviceID(tpChannel.m_ID.m_DevID);
                // Without a provider the default item from the field initializer remains.
                if (sp.Provider != null)
                    sp.DiseqTreeItem = sp.Provider.ProviderParams;
                else
                    UILog.Log("EPG scanner - no good diseq item");
            }
        }
        /// <summary>
        /// Blocks until the chosen dialog closes and always returns true; with neither aliases nor
        /// points nothing is shown.
        /// </summary>
        private bool DoModalProcedure(IWin32Window parent)
        {
            //XmlTV only
            if (RequestUpdateXmlTV)
            {
                List<global::ExchangeHub.Task> l = new List<global::ExchangeHub.Task>();
                // Collects the EPG tasks into l; the download dialog appears only if there is at
                // least one.
                global::ExchangeHub.TaskManager._m.GetAllEpgTasks(l, false, global::ExchangeHub.Task.EForceMode.All);
                if (l.Count != 0)
                {
                    DownloadingProgressForm.MyShowDialog(parent, l, true);
                }
            }
            else if (EpgScanPointList.Count > 0)
            {
                // The form receives this scanner and is disposed when the dialog closes.
                using (ElmeVex.UiEpg.EpgScannerForm form = new ElmeVex.UiEpg.EpgScannerForm(this))
                {
                    form.ShowDialog(parent);
                }
            }
            return true;
        }
        /// <summary>
        /// Counts transponders over all points; for example points with 3 and 2 transponders give 5
        /// steps.
        /// </summary>
        internal int GetTotalSteps()
        {
            int ret = 0;
            foreach (CEpgScanPoint sp in EpgScanPointList)
                ret += sp.Transponders.Count;
            return ret;
        }
        internal int GetStepNumber()
        {
            return m_StepNumber;
        }
        /// <summary>
        /// Before the first step this and the following getters return null, an empty ID, UNKNOW or
        /// an empty caption instead of indexing.
        /// </summary>
        internal BaseTypes.TransponderInfo GetCurrentTransponder()
        {
            if (CurrentEpgScanPoint == null)
                return null;
            return CurrentEpgScanPoint.Transponders[CurrentTransponderIndex];
        }
        internal BaseTypes.DeviceID GetCurrentDeviceID()
        {
            if (CurrentEpgScanPoint == null)
                return BaseTypes.DeviceID.Empty();
            // Reads the channel at the same index as the transponder, relying on the two lists
            // being parallel.
            return CurrentEpgScanPoint.TransponderChannels[CurrentTransponderIndex].m_ID.m_DevID;
        }
        internal BaseTypes.ETunerTypes GetTunerType()
        {
            if (CurrentEpgScanPoint == null)
                return BaseTypes.ETunerTypes.UNKNOW;
            return CurrentEpgScanPoint.TransponderChannels[CurrentTransponderIndex].m_TunerType;
        }
        internal string GetCurrentSourceCaption()
        {
            if (CurrentEpgScanPoint == null)
                return "";
            return CurrentEpgScanPoint.Provider == null ? "" : CurrentEpgScanPoint.Provider.GetCaption();
        }
        /// <summary>
        /// Counts only events received since StartScanner took its baseline.
        /// </summary>
        internal int GetReceivedCounter()
        {
            return MinoBex.EPGStreamManager.TotalReceivedCounter - EpgCounterBeforeStart;
        }
        /// <summary>
        /// Takes the baseline for GetReceivedCounter and remembers the playing channel so
        /// StopScanner can return to it.
        /// </summary>
        internal void StartScanner()
        {
            EpgCounterBeforeStart = MinoBex.EPGStreamManager.TotalReceivedCounter;
            SaveChannelBeforeScanner = MinoBex.Engine.GetCurrentChannel();
        }
        /// <summary>
        /// Tunes back to the saved channel in normal mode; if nothing was playing at start, the
        /// tuner stays on the last scanned transponder.
        /// </summary>
        internal void StopScanner()
        { 
            if (SaveChannelBeforeScanner != null)
                UIApi._m.ActionList_SetChannel(new ElmeVex.UIApi.CSetChannelParams(SaveChannelBeforeScanner.m_ID, BaseEngine.ESetChildChannelMode.Normal)); 
        }

        /// <summary>
        /// Returns true when the scan is over and false otherwise; isTransponderChanged reports
        /// whether this call decided to leave the current transponder.
        /// </summary>
        public bool OnTimer(out bool isTransponderChanged)
        {
            isTransponderChanged = false;
            if (EpgScanPointList == null)
                return true;
            //test
            DateTime now = DateTime.Now;
            // Only the very first call, before any counter change has been stamped, starts out
            // with a switch.
            isTransponderChanged = LastCounterChangeTime == DateTime.MinValue;
            // When the received counter is stale, switch once it has not moved for
            // MaxTime_Received; for example stamped at 102 s, a check at 105.5 s switches.
            if (LastReceivedCount == MinoBex.EPGStreamManager.TotalReceivedCounter)
            {
                isTransponderChanged = (now - LastCounterChangeTime > MaxTime_Received);
            }
            else
                LastCounterChangeTime = now;
            //
            if (LastBaseCounter == global::EPG.EpgInstance.MainStorage.TotalEventsCount)
                isTransponderChanged = (now - LastBaseChangedTime > MaxTime_InBase) ? true : isTransponderChanged;
            // The per-transponder limit applies whether or not data is still coming in.
            isTransponderChanged = isTransponderChanged || now - LastSetChannelTime > MaxTime_Transponder;
            // Baselines for the next call are taken only after all comparisons.
            LastBaseCounter = global::EPG.EpgInstance.MainStorage.TotalEventsCount;
            LastReceivedCount = MinoBex.EPGStreamManager.TotalReceivedCounter;
            if (isTransponderChanged)
            {
                // Advances first; past the end nothing is tuned and true reports completion.
                if (FindNextTransponder())
                    return true;
                BaseEngine.IBaseEngine engine = CPC.Engines.Main.Engines.Current;
                // Tunes with the transponder, the point's diseq item and the matching channel;
                // with no current engine the position still advances.
                if (engine != null)
                    engine.Engine_SetTransponder(CurrentEpgScanPoint.Transponders[CurrentTransponderIndex], CurrentEpgScanPoint.DiseqTreeItem, CurrentEpgScanPoint.TransponderChannels[CurrentTransponderIndex]);
                // Blocks the calling thread for the settling delay.
                Thread.Sleep(m_DelayAfterSetChannel);
                // Stamps are set past the delay so timeouts start once tuning settles; for example
                // now at 100 s with a 2 s delay gives 102 s, so the ten-minute limit fires after
                // 702 s.
                LastSetChannelTime = now + m_DelayAfterSetChannel;
                LastCounterChangeTime = now + m_DelayAfterSetChannel;
                LastBaseChangedTime = now + m_DelayAfterSetChannel;
            }
            return false;
        }
        /// <summary>
        /// Moves to the next transponder and returns true once every point is used up; the first
        /// call selects the first transponder of the first point and relies on the list being
        /// non-empty, which DoModalProcedure checks before showing the form.
        /// </summary>
        private bool FindNextTransponder()
        {
            if (EpgScanPointList == null)
                return true;
            if (CurrentEpgScanPoint == null)
            {
                CurrentEpgScanPoint = EpgScanPointList[0];
                CurrentTransponderIndex = 0;
                m_StepNumber = 1;
                return false;
            }
            //
            CurrentTransponderIndex ++;    
            m_StepNumber++;
            if (CurrentTransponderIndex >= CurrentEpgScanPoint.Transponders.Count)
            {
                int indx = EpgScanPointList.IndexOf(CurrentEpgScanPoint);
                // After the last transponder of the last point the step number is left one past
                // the total.
                if (indx + 1 >= EpgScanPointList.Count)
                    return true;
                CurrentEpgScanPoint = EpgScanPointList[indx + 1];
                CurrentTransponderIndex = 0;
            }
            return false;
        }

        /// <summary>
        /// Builds the scan points and runs the dialog for them; the result is always true.
        /// </summary>
        public static bool StartEpgScanner(List<BaseTypes.Channel> channels, IWin32Window parent)
        {
            EPGScanner em = new EPGScanner(channels);
            //
            return em.DoModalProcedure(parent);
        }

        /// <summary>
        /// One source to scan: its provider, the diseq parameters used when tuning, and parallel
        /// lists of unique transponders and the channel each one was taken from.
        /// </summary>
        private class CEpgScanPoint
        {
            public Providers.Provider Provider;
            /// <summary>
            /// Stays a default instance when no provider is found.
            /// </summary>
            public BaseEngine.ProviderParams DiseqTreeItem = new BaseEngine.ProviderParams();
            public List<BaseTypes.TransponderInfo> Transponders = new List<BaseTypes.TransponderInfo>();
            public List<BaseTypes.Channel> TransponderChannels = new List<BaseTypes.Channel>();
        }
    }
}
