/*
 * Holds the device list and a saved snapshot for one session of the TV sources dialog, shared
 * through the static instance _m. Init loads the sorted device list. Only on the first call of a
 * session does it also save device and DiSEqC state and create the DiseqTreeComparer. Restore
 * (cancel) puts the saved state back; Apply (OK) saves the provider tree and lets the comparer
 * check which sources changed; both end the session. During the session, enable/disable changes go
 * through SyncDevicesWithEngine, which pushes the list to the engine, reads it back and reports
 * whether the panel must be rebuilt.
 */
using System.Collections.Generic;


namespace UIC.DialogPanels.TVSourcesDlgPanel
{
    public class TvSourcesDialogState
    {
        private List<Providers.Devices.DeviceInfoWrapper> _Devices;

        private DiseqTreeComparer _SaveScanPoints; // содержит провайдеров до диалога
        private SaveDeviceAndDiseqState _SaveDeviceAndDiseqState;
        /// <summary>
        /// Session flag: set by the first Init and cleared by Restore and Apply. It stops repeated
        /// Init calls from overwriting the snapshot taken when the dialog opened.
        /// </summary>
        private bool _IsInDialog = false;

        public static TvSourcesDialogState _m = new TvSourcesDialogState();

        public List<Providers.Devices.DeviceInfoWrapper> Devices { get { return _Devices; } }

        /// <summary>
        /// False until Init has run. Most queries below return false or do nothing while the list
        /// is null.
        /// </summary>
        public bool IsDevicesInited { get { return _Devices != null; } }

        public void Init()
        {
            // The list is reloaded on every call, even inside a session.
            _Devices = TvSourcesDevicesSorter.UI_GetSortedListOfDevices(true);

            if (!_IsInDialog)
            {
                _SaveScanPoints = new DiseqTreeComparer();
                _SaveDeviceAndDiseqState = new SaveDeviceAndDiseqState();
                _SaveDeviceAndDiseqState.Save(Tools.MyFolders.GetDataPath()); // специально не проверяем DLL

                _IsInDialog = true;
            }
        }

        public void Restore()
        {
            // при отмене восстанавливаем устройства и DiSEqC в исходное состояние
            if (_SaveDeviceAndDiseqState != null)
            {
                // The snapshot is kept after restoring; only Apply drops it.
                _SaveDeviceAndDiseqState.Restore(Tools.MyFolders.GetDataPath()); // специально не проверяем DLL
            }
            _IsInDialog = false;
        }

        public void Apply(IDiseqTreeComparerDialogs dlg, List<Providers.Provider> newProvidersOrNull)
        {
            Providers.TvSourcesManager._m.SaveTree(null, null); // because _SaveDeviceAndDiseqState.Restore

            // Needs Init to have run first, since _SaveScanPoints is created only there.
            _SaveScanPoints.Check(dlg, newProvidersOrNull);
            _SaveDeviceAndDiseqState = null; // уже не нужно
            _IsInDialog = false;
        }

        /// <summary>
        /// A source read during the dialog (its Update button): OK reads it again only if it is
        /// changed after that, also back to its state at the dialog's opening.
        /// </summary>
        public void AfterSourceRead(Providers.Provider p)
        {
            // Outside a session the read is not recorded.
            if (_IsInDialog)
                _SaveScanPoints.SaveStatus(p);
        }

        // disable/enable
        public void DisableDevice(BaseTypes.DeviceID id)
        {
            if (_Devices == null)
                return;

            // Every entry with a matching id is disabled, not only the first.
            foreach (Providers.Devices.DeviceInfoWrapper d in _Devices)
                if (d != null && d.m_ID.m_ID.Compare(id) == 0)
                {
                    d.Enabled = false;
                }

            // Сысываем состояние в engine
            bool t;
            // Pushes the change to the engine at once; the refresh flag returned here is ignored.
            SyncDevicesWithEngine(true, out t);
        }

        // возвращает enabled/disable состояние устройств
        public bool IsDisabledDevice(BaseTypes.DeviceID id)
        {
            // An unknown id and an unloaded list both count as enabled.
            if (_Devices == null)
                return false;

            foreach (Providers.Devices.DeviceInfoWrapper d in _Devices)
                if (d != null && d.m_ID.m_ID.Compare(id) == 0)
                {
                    return !d.Enabled;
                }

            return false;
        }

        // проверяет наличие DVB-тюнеров
        public bool IsDvbPresent()
        {
            if (_Devices == null)
                return false;

            // Any device that is neither a network provider nor tsreader counts as a DVB tuner.
            foreach (Providers.Devices.DeviceInfoWrapper d in _Devices)
                if (!d.IsNetProvider
                    && !TvSourcesDevicesSorter.IsTsReader(d.m_ID.m_ID))
                    return true;

            return false;
        }

        // проверяет наличие спутниковых DVB-тюнеров
        public bool IsDvbSatellitePresent()
        {
            if (_Devices == null)
                return false;

            // A satellite tuner also needs a state other than None, and either the DiSEqC
            // capability bit or tuner type DVB_S.
            foreach (Providers.Devices.DeviceInfoWrapper d in _Devices)
                if (!d.IsNetProvider && d.m_State != BaseEngine.DeviceInfo.EState.None
                    && !TvSourcesDevicesSorter.IsTsReader(d.m_ID.m_ID)
                    && ((d.m_Info.m_Caps & BaseEngine.DeviceInfo.ECaps.DiseqCommands) != 0 || d.m_ID.m_TunerType == BaseTypes.ETunerTypes.DVB_S))
                    return true;

            return false;
        }

        // Запускается при любом изменении списка устройств.
        // needSetEngine=true - сначала передать состояние устройств в engine
        public void SyncDevicesWithEngine(bool needSetEngine, out bool needRefreshList)
        {
            needRefreshList = false;

            if (needSetEngine)
            {
                // The engine gets the current Enabled flags before the list is read again, so the
                // new list reflects them.
                Providers.Devices.DeviceInfoWrapper.Set(_Devices);
                PopupDialogs.MessageBox.TestErrorMessageText();
            }

            List<Providers.Devices.DeviceInfoWrapper> newDevs = TvSourcesDevicesSorter.UI_GetSortedListOfDevices(true);

            // проверки на удаление/увеличения устройств
            // плагины могут как добавить, так и убрать
            List<Providers.Devices.DeviceInfoWrapper> needToDelete = new List<Providers.Devices.DeviceInfoWrapper>();
            // AddRange needs _Devices to have been loaded by Init; a null list throws
            // ArgumentNullException.
            needToDelete.AddRange(_Devices); // копируем, мусор - кого не найдем у нас = на удаление

            int needToUpdate = 0;
            bool enabledIsChanged = false;

            // Example: old {A, B} and new {B, C}. B removes itself from needToDelete and is found
            // in _Devices. C is not found, so needToUpdate = 1. A stays in needToDelete, and
            // needRefreshList ends up true.
            foreach (Providers.Devices.DeviceInfoWrapper neu in newDevs)
            {
                for (int i = 0; i < needToDelete.Count; i++)
                {
                    if (neu.m_ID.m_ID.Compare(needToDelete[i].m_ID.m_ID) == 0)
                    {
                        if (needToDelete[i].Enabled != neu.Enabled)
                            enabledIsChanged = true;
                        needToDelete.RemoveAt(i);

                        break;
                    }
                }

                bool isFounded = false;

                // поиск имеющихся в нашем списке
                foreach (Providers.Devices.DeviceInfoWrapper old in _Devices)
                {
                    // Existing entries keep their object and their Enabled flag; only tuner type,
                    // state and info are copied from the fresh list. New devices are not added to
                    // _Devices here; they are only counted.
                    if (neu.m_ID.m_ID.Compare(old.m_ID.m_ID) == 0)
                    {
                        // состояние
                        old.m_ID.m_TunerType = neu.m_ID.m_TunerType;
                        old.m_State = neu.m_State;
                        old.m_Info = neu.m_Info;

                        isFounded = true;

                        break;
                    }
                }

                if (!isFounded)
                    needToUpdate++;
            }

            // A refresh is also needed when only an Enabled flag differs between the old list and
            // the list read back.
            needRefreshList = (needToUpdate > 0 || needToDelete.Count > 0) || enabledIsChanged;

            PopupDialogs.MessageBox.TestErrorMessageText();



            // Реконфигурация выбранных провайдеров
            Providers.TvSourcesManager._m.LoadTree(null, null, true);
            PopupDialogs.MessageBox.TestErrorMessageText();

            List<Providers.Provider> newProvidersOrNull = new List<Providers.Provider>();

            // After the device list, the provider tree is reloaded and startup initialisation runs
            // again with a dialog owner built from null.
            Providers.TvSourcesManager._m.StartupInitSettingsAndUpdateProvidersIfNeed_FromStartApplication(new CPC.PEWrapper.DialogOwner(null));
        }
    }
}
