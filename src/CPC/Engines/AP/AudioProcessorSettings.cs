/*
 * Holds the equalizer band gains and AGC options of the engine's audio processor in one shared
 * instance, APSettings. Load reads every value from an ini and remembers that ini, but neither
 * saves nor sends anything. Each later setter goes through Changed, which first writes all values
 * back with Save and then pushes them to the engine with AfterStartEngine. Save falls back to
 * CpcEnginesOptions.Ini when Load was never called, and both Save and AfterStartEngine return
 * quietly when there is no ini or no engine wrapper. FindPreset and SetPreset compare and copy
 * whole band arrays against EqualizerPreset lists.
 */
using System;
using System.Collections.Generic;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using Tools;

namespace CPC.Engines.AP
{
    /// <summary>
    /// Equalizer (10 bands, -200..200) and AGC settings of the engine's audio processor. Every
    /// change is saved to the ini and sent to the engine.
    /// </summary>
    public class AudioProcessorSettings
    {
        /// <summary>
        /// The shared instance starts with all bands at zero, the equalizer and AGC off, and a 3 s
        /// AGC period.
        /// </summary>
        public static AudioProcessorSettings APSettings = new AudioProcessorSettings();

        const string SECTION = "AudioProcessor";
        public const int BANDS = 10;

        /// <summary>
        /// One gain per band index 0..9, where zero means flat. SetDefault replaces the array,
        /// while Load and SetPreset fill it in place.
        /// </summary>
        int[] _Bands = new int[BANDS];
        bool _bEnabled;
        bool _bAgcEnabled;
        bool _bAgcFirstPeriod;
        TimeSpan _AgcPeriod = TimeSpan.FromSeconds(3);
        /// <summary>
        /// Stays null until Load runs; until then Save writes to CpcEnginesOptions.Ini instead.
        /// </summary>
        NetIniFile _Ini;

        public bool bEnabled
        {
            get { return _bEnabled; }
            // Every assignment, even of the same value, saves and resends the whole settings.
            set { _bEnabled = value; Changed(); }
        }

        public bool bAgcEnabled
        {
            get { return _bAgcEnabled; }
            set { _bAgcEnabled = value; Changed(); }
        }

        /// <summary>
        /// Resets the fields only; nothing is saved or sent, and Load relies on this to start from
        /// a clean state.
        /// </summary>
        public void SetDefault()
        {
            _Bands = new int[BANDS];
            _bEnabled = false;
            _bAgcEnabled = false;
            _bAgcFirstPeriod = false;
            _AgcPeriod = TimeSpan.FromSeconds(3);
        }

        public void Load(NetIniFile ini)
        {
            _Ini = ini;
            // The reset sets _AgcPeriod to 3 s, and the AgcPeriodMS read below uses that as its
            // default when the key is missing.
            SetDefault();
            _bEnabled = ini.ReadBool(SECTION, "Enabled", false);
            _bAgcEnabled = ini.ReadBool(SECTION, "Agc", false);
            _bAgcFirstPeriod = ini.ReadBool(SECTION, "AgcFirstPeriod", false);
            // The period is kept in whole milliseconds; for example, 3 s is stored as 3000.
            _AgcPeriod = TimeSpan.FromMilliseconds(ini.ReadInt(SECTION, "AgcPeriodMS", (int)_AgcPeriod.TotalMilliseconds));
            // The keys are Band0 through Band9, and a missing key gives 0.
            for (int i = 0; i < BANDS; i++)
                _Bands[i] = ini.ReadInt(SECTION, "Band" + i, 0);
        }

        void Save()
        {
            NetIniFile ini = _Ini ?? CpcEnginesOptions.Ini;
            if (ini == null)
                return;
            ini.WriteBool(SECTION, "Enabled", _bEnabled);
            ini.WriteBool(SECTION, "Agc", _bAgcEnabled);
            ini.WriteBool(SECTION, "AgcFirstPeriod", _bAgcFirstPeriod);
            ini.WriteInt(SECTION, "AgcPeriodMS", (int)_AgcPeriod.TotalMilliseconds);
            for (int i = 0; i < BANDS; i++)
                ini.WriteInt(SECTION, "Band" + i, _Bands[i]);
        }

        /// <summary>
        /// Saving comes before sending, so the ini already holds the new values even if no engine
        /// is running.
        /// </summary>
        void Changed()
        {
            Save();
            AfterStartEngine();
        }

        /// <summary> sends the settings to the engine </summary>
        public void AfterStartEngine()
        {
            EnginePlatformApiCPCImp api = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
            if (api == null || api.OsWrapper == null)
                return;
            // The processor is on when either the equalizer or AGC is enabled. The equalizer
            // counts as active only when it is enabled and some band is non-zero. The period is
            // sent as 0 while AGC is off. Example: equalizer enabled, all bands 0, AGC off gives
            // (true, false, 0, firstPeriod).
            api.OsWrapper.EnAPI_AP_SetSettings(_bEnabled || _bAgcEnabled, _bEnabled && !IsEqNone(), _bAgcEnabled ? (int)_AgcPeriod.TotalMilliseconds : 0, _bAgcFirstPeriod);
            // All ten bands are sent on every call, even while the equalizer is off.
            api.OsWrapper.EnAPI_AP_Equalizer_SetBands(0, _Bands[0], _Bands[1], _Bands[2], _Bands[3], _Bands[4], _Bands[5], _Bands[6], _Bands[7], _Bands[8], _Bands[9]);
        }

        /// <summary>
        /// There is no range check, so i outside 0..9 throws IndexOutOfRangeException.
        /// </summary>
        public int GetEqBand(int i)
        {
            return _Bands[i];
        }

        /// <summary>
        /// Stores v as given, then saves and sends the full settings.
        /// </summary>
        public void SetEqBand(int i, int v)
        {
            _Bands[i] = v;
            Changed();
        }

        /// <summary>
        /// Flat bands count as "none". Since the array always has BANDS entries, the loop checks
        /// all ten.
        /// </summary>
        public bool IsEqNone()
        {
            foreach (int b in _Bands)
                if (b != 0)
                    return false;
            return true;
        }

        /// <summary> index of the preset with the current bands, or -1 </summary>
        public int FindPreset(List<EqualizerPreset> list)
        {
            // Returns the first preset whose ten bands all match exactly. With flat bands and a
            // list built by LoadPresets, this is index 0, the all-zero "disabled" preset.
            for (int i = 0; i < list.Count; i++)
            {
                int k = 0;
                // k stops at the first band that differs, so reaching BANDS means every band
                // matched.
                while (k < BANDS && list[i].m_Band[k] == _Bands[k])
                    k++;
                if (k == BANDS)
                    return i;
            }
            return -1;
        }

        public void SetPreset(EqualizerPreset p)
        {
            // Copies the values, so later edits to the preset's array do not reach these settings.
            p.m_Band.CopyTo(_Bands, 0);
            Changed();
        }

        /// <summary> firstPeriod: the level is measured in the first period only </summary>
        public void GetAgcSettings(out bool enabled, out bool firstPeriod, out TimeSpan period)
        {
            enabled = _bAgcEnabled;
            firstPeriod = _bAgcFirstPeriod;
            period = _AgcPeriod;
        }

        /// <summary>
        /// All three values are assigned before a single Changed call, so they are saved and sent
        /// once.
        /// </summary>
        public void SetAgcSettings(bool enabled, bool firstPeriod, TimeSpan period)
        {
            _bAgcEnabled = enabled;
            _bAgcFirstPeriod = firstPeriod;
            _AgcPeriod = period;
            Changed();
        }
    }
}
