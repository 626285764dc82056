/*
 * Keeps two orientation lock values: the saved setting (_Mode) and the one in effect
 * (_CurrenMode). LoadSettings sets both from the ini and applies them. SetModeAndSAve changes both
 * and persists, while SetMode2 and SetCurrentMode change only the value in effect.
 */
using CPC;
using CPC.Helpers;
using Customization = CPC.Customization;

namespace UIC.Managers
{
    public class LockOrientation
    {
        private static ELockOrientation _CurrenMode;
        private static ELockOrientation _Mode;
        public static void SetModeAndSAve( ELockOrientation m )
        {
            // Skips only when the mode is both saved and in effect.
            if( _Mode == m && _CurrenMode == m )
                return;

            SetCurrentMode( m );
            _Mode = m;
            Options.OsIni.WriteInt( "Controls", "LockOrientation", (int)m );
        }

        /// <summary>
        /// Changes only the mode in effect, without saving it and without the Ignore handling of
        /// SetCurrentMode.
        /// </summary>
        public static void SetMode2( ELockOrientation m )
        {
            if( _CurrenMode == m )
                return;

            _CurrenMode = m;
            PlatformDepended.API.DisplayPlatformApi.ApplyLockOrientation( _CurrenMode );
        }

        public static void LoadSettings()
        {
            int i = Options.OsIni.ReadInt( "Controls", "LockOrientation", (int)Customization.Manager.Current.GetDefaultLockOrientation() );
            _Mode = (ELockOrientation)i;
                _CurrenMode = (ELockOrientation)i;
            Apply();
        }

        /// <summary>
        /// Skips the platform call when no display API is set.
        /// </summary>
        public static void Apply()
        {
            if (PlatformDepended.API.DisplayPlatformApi != null)
            PlatformDepended.API.DisplayPlatformApi.ApplyLockOrientation( _CurrenMode );
        }

        public static ELockOrientation CurrentMode
        {
            get
            {
                return _CurrenMode;
            }
        }

        public static ELockOrientation SettingsMode
        {
            get
            {
                return _Mode;
            }
        }

        /// <summary>
        /// Ignore restores the saved mode. The platform is called only when the mode in effect
        /// actually changes.
        /// </summary>
        public static void SetCurrentMode( ELockOrientation m )
        {

            var oldmod = _CurrenMode;
            if( m == ELockOrientation.Ignore )
                _CurrenMode = _Mode;
            else
                _CurrenMode = m;

            if( oldmod != _CurrenMode )
                PlatformDepended.API.DisplayPlatformApi.ApplyLockOrientation( _CurrenMode );
        }
    }
}
