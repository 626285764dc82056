/*
 * Runs a channel scan on a background thread. OnNewScan stores the request and owner, and Start
 * completes the transponder list, creates the engine scanner and starts ScanThread. The thread
 * scans each transponder, collects channels under a lock and reports progress to the owner.
 * SetStopFlag ends the loop. ApplyScannerResult or UpdateChannelsAfterScanner imports the
 * collected channels into the channel list once, and Destroy stops the thread and releases the
 * engine scanner.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BaseEngine;
using BaseTypes;
using Providers;

namespace CPC.Scanner
{
    /// <summary>
    /// Scans the transponders of a scan request one by one through the engine's scanner and
    /// collects the channels found; the result goes into the channel list at the end.
    /// </summary>
    public class ChannelsScannerProcessor
    {
        ScannerParams _Params;
        IChannelsScannerProcessorOwner _Owner;
        EngineScannerApi _Api;
        Thread _Thread;
        /// <summary>
        /// The scan thread reads this between transponders, so a stop set from another thread is
        /// seen without a lock.
        /// </summary>
        volatile bool _bStop;
        /// <summary>
        /// Makes sure a scan's channels are imported only once. OnNewScan resets it.
        /// </summary>
        bool _bApplied;
        DateTime _UtcStart;
        /// <summary>
        /// Both the scan thread and callers use this list, and every access locks it.
        /// </summary>
        readonly List<Channel> _Channels = new List<Channel>();

        /// <summary>Set when new channels or a new transponder came; the UI clears it.</summary>
        public bool m_bDataChanged;
        public int CurrentTransponderIndex;
        public TransponderInfo CurrentTransponderInfo;

        public Provider Provider { get { return _Params == null ? null : _Params.m_Provider; } }
        public int CurrentTransponderCount { get { return _Params == null || _Params.m_TransponderList == null ? 0 : _Params.m_TransponderList.Count; } }
        public int ChannelsCount { get { lock (_Channels) return _Channels.Count; } }
        public Channel GetChannel(int i) { lock (_Channels) return _Channels[i]; }

        public void OnNewScan(ScannerParams p, IChannelsScannerProcessorOwner owner)
        {
            _Params = p;
            _Owner = owner;
            _bApplied = false;
            lock (_Channels)
                _Channels.Clear();
        }

        public bool Start()
        {
            if (_Params == null || Provider == null)
                return false;
            // A provider scan tunes the transponders of the provider's list.
            if (_Params.m_TransponderList == null && !Provider.GetTransponderListID().IsEmpty())
            {
                // The new list is passed to the loader to be filled, and ScanThread then walks it.
                _Params.m_TransponderList = new List<TransponderInfo>();
                Providers.Satellite.TranspondersBase.MuxTablesManager._m.LoadTranspondersList(new Providers.Satellite.TranspondersBase.LoadTranspondersListParams(Provider.GetDeviceID(), Provider.GetTransponderListID(), _Params.m_TransponderList));
            }
            _Api = CPC.Engines.Main.Engines.Current.Engine_GetScannerAPI();
            // On this failure no thread is started and the caller gets false.
            if (_Api == null || !_Api.Create(Provider.ProviderParams, _Params.m_bBlindSearchMode))
                return false;
            // Cleared before the thread starts, so a stop flag left over from an earlier scan does
            // not end this scan at once.
            _bStop = false;
            _UtcStart = DateTime.UtcNow;
            if (_Owner != null)
                _Owner.IScannerProcessorOwner_UpdateTranspondersCount(CurrentTransponderCount);
            _Thread = new Thread(ScanThread);
            _Thread.IsBackground = true;
            _Thread.Name = "ChannelsScanner";
            _Thread.Start();
            return true;
        }

        void ScanThread()
        {
            // A null list counts as zero transponders: the loop is skipped, but the owner is still
            // told the scan finished.
            var list = _Params.m_TransponderList ?? new List<TransponderInfo>();
            for (int i = 0; i < list.Count && !_bStop; i++)
            {
                CurrentTransponderIndex = i;
                CurrentTransponderInfo = list[i];
                m_bDataChanged = true;
                if (_Owner != null)
                    _Owner.IScannerProcessorOwner_BeforeScanTransponder(list[i]);
                // A transponder the engine cannot scan is reported as skipped and adds no
                // channels.
                if (!_Api.ScanTransponder(list[i]))
                {
                    if (_Owner != null)
                        _Owner.IScannerProcessorOwner_UpdateAfterSkipTransponder();
                    continue;
                }
                bool bLock = false;
                var found = _Api.GetChannels(0, ref bLock);
                if (found != null && found.Count > 0)
                {
                    lock (_Channels)
                        _Channels.AddRange(found);
                    m_bDataChanged = true;
                    // This ends the scan at the first transponder that yields any channel.
                    if (_Params.m_bStopAfterFirstNetwork)
                        break;
                }
            }
            // Set to the full count after a stop, a break or a normal end, so progress shows as
            // complete and the time left is zero.
            CurrentTransponderIndex = list.Count;
            if (_Owner != null)
                _Owner.IScannerProcessorOwner_AfterFinish();
        }

        public void SetStopFlag(bool b)
        {
            _bStop = b;
            // The engine scan is aborted only when stopping, not when the flag is cleared.
            if (b && _Api != null)
                _Api.Abort();
        }

        /// <summary>Left is zero while it cannot be estimated.</summary>
        public void GetLeftAndElapsedTime(out TimeSpan left, out TimeSpan elapsed)
        {
            elapsed = _UtcStart == default(DateTime) ? TimeSpan.Zero : DateTime.UtcNow - _UtcStart;
            int done = CurrentTransponderIndex, count = CurrentTransponderCount;
            // Example: 60 s elapsed after 3 of 12 transponders gives 60 / 3 × 9 = 180 s left. When
            // 0 are done, the guard also prevents a division by zero.
            left = done > 0 && done < count ? TimeSpan.FromTicks(elapsed.Ticks / done * (count - done)) : TimeSpan.Zero;
        }

        /// <summary>Puts the channels found into the channel list (once).</summary>
        public void UpdateChannelsAfterScanner()
        {
            if (_bApplied || Provider == null)
                return;
            _bApplied = true;
            List<Channel> chs;
            // Copied under the lock, so the import works on a snapshot while the scan thread may
            // still add channels.
            lock (_Channels)
                chs = new List<Channel>(_Channels);
            ChList.ChannelList._m.ImportChannels(new ChList.ImportChannelsParams(Provider, chs, ChList.EUpdateChannelsMode.All));
        }

        /// <summary>Applies the result: the given channels, or all found when null; then frees the scanner.</summary>
        public void ApplyScannerResult(List<Channel> selectedOrNull)
        {
            // A given selection replaces the collected channels before the import; with null,
            // every channel found is imported.
            if (selectedOrNull != null)
                lock (_Channels)
                {
                    _Channels.Clear();
                    _Channels.AddRange(selectedOrNull);
                }
            UpdateChannelsAfterScanner();
            // Runs even when the result was already applied and the import is skipped.
            Destroy();
        }

        public void Destroy()
        {
            SetStopFlag(true);
            // Waits at most three seconds. If the thread is still running after that, the
            // references are dropped anyway.
            if (_Thread != null && _Thread.IsAlive)
                _Thread.Join(3000);
            _Thread = null;
            if (_Api != null)
                _Api.Destroy();
            _Api = null;
        }
    }
}
