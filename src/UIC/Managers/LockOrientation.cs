using UIC.PlatformDepended;

namespace UIC.Managers
{
    /// <summary>
    /// Keeps the saved orientation lock (_Mode) apart from the one in effect now (_CurrentMode),
    /// which may be overridden temporarily.
    /// </summary>
    public class LockOrientation
    {
        private static CPC.Helpers.ELockOrientation _CurrentMode, _Mode;

        public static void SetModeAndSAve(CPC.Helpers.ELockOrientation m)
        {
            // Skips only when the mode is both saved and in effect, so a value equal to a
            // temporary override is still saved.
            if (_Mode == m && _CurrentMode == m) return;
            SetCurrentMode(m);
            _Mode = m;
            Options.OsIni.WriteInt("Controls", "LockOrientation", (int)m);
        }

        /// <summary>
        /// Changes only the active lock and does not persist it or change SettingsMode.
        /// </summary>
        public static void SetMode2(CPC.Helpers.ELockOrientation m)
        {
            if (_CurrentMode == m) return;
            _CurrentMode = m;
            API.DisplayPlatformApi.ApplyLockOrientation(_CurrentMode);
        }

        public static void LoadSettings()
        {
            int i = Options.OsIni.ReadInt("Controls", "LockOrientation", (int)CPC.Customization.Manager.Current.GetDefaultLockOrientation());
            _Mode = (CPC.Helpers.ELockOrientation)i;
            _CurrentMode = (CPC.Helpers.ELockOrientation)i;
            // Apply checks for a null platform API, unlike the other methods, so loading can
            // happen before the display API exists.
            Apply();
        }

        public static void Apply()
        {
            if (API.DisplayPlatformApi != null)
            {
                API.DisplayPlatformApi.ApplyLockOrientation(_CurrentMode);
            }
        }

        public static CPC.Helpers.ELockOrientation CurrentMode
        {
            get { return _CurrentMode; }
        }

        public static CPC.Helpers.ELockOrientation SettingsMode
        {
            get { return _Mode; }
        }

        public static void SetCurrentMode(CPC.Helpers.ELockOrientation m)
        {
            CPC.Helpers.ELockOrientation old = _CurrentMode;
            // None means dropping the temporary override and going back to the saved mode.
            if (m == CPC.Helpers.ELockOrientation.None)
                _CurrentMode = _Mode;
            else
                _CurrentMode = m;
            if (old != _CurrentMode)
            {
                API.DisplayPlatformApi.ApplyLockOrientation(_CurrentMode);
            }
        }
    }
}
