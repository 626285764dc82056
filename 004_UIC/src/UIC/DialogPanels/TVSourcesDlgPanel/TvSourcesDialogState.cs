/*
 * Keeps the shared state of the TV sources dialog. It holds the working device list and, for the
 * length of one dialog session, a provider snapshot and a device and DiSEqC backup. Init opens a
 * session on its first call. Apply commits it by saving the tree and processing provider changes.
 * Restore rolls it back from the backup. Device edits are pushed to the engine through
 * SyncDevicesWithEngine, which also reloads the tree and provider settings.
 */
using System.Collections.Generic;
using Providers;
using Providers.Devices;
using CPC.Loc;
using UIC.PopupDialogs;
using BaseTypes;
using NoPCL;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
    public class TvSourcesDialogState
    {
        List<DeviceInfoWrapper> _Devices;
        DiseqTreeComparer _SaveScanPoints;
        SaveDeviceAndDiseqState _SaveDeviceAndDiseqState;
        bool _IsInDialog;
        public List<DeviceInfoWrapper> Devices => _Devices;
        public bool IsDevicesInited => _Devices != null;
        /// <summary>
        /// Single shared instance used by the dialog panels.
        /// </summary>
        public static TvSourcesDialogState _m = new TvSourcesDialogState();
        /// <summary>
        /// Reloads the device list on every call, but takes the snapshot and backup only when no
        /// session is open. Repeated calls during one session therefore keep the state from its
        /// start.
        /// </summary>
        public void Init()
        {
            _Devices = TvSourcesDevicesSorter.UI_GetSortedListOfDevices(true);
            if (!_IsInDialog)
            {
                _SaveScanPoints = new DiseqTreeComparer();
                _SaveDeviceAndDiseqState = new SaveDeviceAndDiseqState();
                _SaveDeviceAndDiseqState.Save(Tools.MyFolders.GetDataPath());
                _IsInDialog = true;
            }
        }

        /// <summary>
        /// Rolls back to the state saved when the session opened, if there is a backup, and then
        /// closes the session.
        /// </summary>
        public void Restore()
        {
            if (_SaveDeviceAndDiseqState != null)
            {
                _SaveDeviceAndDiseqState.Restore(Tools.MyFolders.GetDataPath());
            }
            _IsInDialog = false;
        }

        /// <summary>
        /// Requires a prior Init, which creates the comparer. Clearing the backup means a later
        /// Restore leaves the committed changes alone.
        /// </summary>
        public void Apply(IDiseqTreeComparerDialogs dlg, List<Provider> newProvidersOrNull)
        {
            TvSourcesManager._m.SaveTree(null, null);
            _SaveScanPoints.Check(dlg, newProvidersOrNull);        
            _SaveDeviceAndDiseqState = null;
            _IsInDialog = false;
        }

        /// <summary>
        /// Marks every entry with the given ID as disabled, then pushes the whole list to the
        /// engine and reloads.
        /// </summary>
        public void DisableDevice(BaseTypes.DeviceID id)
        {
            if (_Devices == null) return;
            foreach (DeviceInfoWrapper d in _Devices)
                if (d != null && d.m_ID.m_ID.Compare(id) == 0) d.Enabled = false;
            bool unusedNeedRefreshList;                 
            SyncDevicesWithEngine(true, out unusedNeedRefreshList);           
        }
        public bool IsDisabledDevice(BaseTypes.DeviceID id)
        {
            if (_Devices == null) return false;
            foreach (DeviceInfoWrapper d in _Devices)
                if (d != null && d.m_ID.m_ID.Compare(id) == 0) return !d.Enabled;
            return false;
        }
        /// <summary>
        /// True when any enabled, non-network device other than the TS reader is listed.
        /// </summary>
        public bool IsDvbPresent()
        {
            if (_Devices == null) return false;
            foreach (var d in _Devices)
            {
                if (!d.IsNetProvider && d.m_State != BaseEngine.DeviceInfo.EState.Disabled
                    && !TvSourcesDevicesSorter.IsTsReader(d.m_ID.m_ID)
                    )
                    return true;
            }
            return false;
        }
        public bool IsDvbSatellitePresent()
        {
            if (_Devices == null) return false;
            foreach (var d in _Devices)
            {
                if (!d.IsNetProvider && d.m_State != BaseEngine.DeviceInfo.EState.Disabled 
                    && !TvSourcesDevicesSorter.IsTsReader(d.m_ID.m_ID)
                    && ( (d.m_Info.m_Caps & BaseEngine.DeviceInfo.ECaps.SatTuner) != 0 || d.m_ID.m_TunerType == ETunerType.OnHdsdmr )) 

                    return true;
            }
            return false;
        }
        /// <summary>
        /// Precondition: Init has set the device list. Engine devices are matched to list entries
        /// by ID. For each match, the entry's tuner type, state and info are refreshed, while its
        /// Enabled flag is kept. Entries left in now have disappeared from the engine. Engine
        /// devices without a match are only counted, and are not added to the list.
        /// </summary>
        public void SyncDevicesWithEngine(bool needSetEngine, out bool needRefreshList)
        {
            needRefreshList = false;
            if (needSetEngine)
            {
                DeviceInfoWrapper.Set(_Devices);
                MessageBox.TestErrorMessageText();
            }
            var d2 = TvSourcesDevicesSorter.UI_GetSortedListOfDevices(true);

            List<DeviceInfoWrapper> now = new List<DeviceInfoWrapper>();
            now.AddRange(_Devices);
            int newDeviceCount = 0;
            bool userEnabledChanged = false;
            foreach (DeviceInfoWrapper d in d2)
            {
                for (int ii = 0; ii < now.Count; ii++)
                {
                    if (d.m_ID.m_ID.Compare(now[ii].m_ID.m_ID) == 0)
                    {
                        if (now[ii].Enabled != d.Enabled) userEnabledChanged = true;
                        now.RemoveAt(ii);
                        break;
                    }
                }
                bool find = false;
                foreach (DeviceInfoWrapper d2_NowTemp in _Devices)
                {
                    if (d.m_ID.m_ID.Compare(d2_NowTemp.m_ID.m_ID) == 0)
                    {
                        d2_NowTemp.m_ID.m_TunerType = d.m_ID.m_TunerType;
                        d2_NowTemp.m_State = d.m_State;
                        d2_NowTemp.m_Info = d.m_Info;
                        find = true;
                        break;
                    }
                }
                if (!find) newDeviceCount++;
            }

            // A refresh is needed if a device appeared, a device vanished, or an enabled flag
            // differs between the list and the engine.
            needRefreshList = (newDeviceCount > 0 || now.Count > 0) || userEnabledChanged;
            MessageBox.TestErrorMessageText();

            // After the device sync, the tree is reloaded and the provider settings are
            // re-initialised. The providers list passed in is not read afterwards.
            TvSourcesManager._m.LoadTree(null, null, true);
            MessageBox.TestErrorMessageText();

            List<Provider> unusedNoNeed = new List<Provider>();
            TvSourcesManager._m.StartupInitSettingsAndUpdateProvidersIfNeed(unusedNoNeed);
        }
    }
}
