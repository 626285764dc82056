/*
 * Keeps one playback volume (0..MAX_VOLUME) and a mute flag in the shared instance _m, and pushes
 * them to the current graph through Apply whenever either changes. OnStart sets the startup values
 * without storing the volume and raises VolumeManualChanging with FirstInit. ProgDVBSetVolume is
 * the user path: it can store the volume in CpcEnginesOptions and raises the event with User.
 * Apply does nothing while no graph exists, so UpdateVolume lets the stored values be applied
 * later.
 */
using System;
using BaseEngine;
using CPC.Engines.Settings;

namespace CPC.Engines
{
    /// <summary>
    /// Volume and mute of playback; applied to the current graph on each change.
    /// </summary>
    public class Audio
    {
        public enum EControlType { Default, NativeSetMixer, Custom, VolumeStep }
        public enum EVolumeChangingSource { None, FirstInit, User }

        public delegate void VolumeManualChangingHandler(EVolumeChangingSource vcs);

        public const int MAX_VOLUME = 100;
        /// <summary> volume step of the volume keys, in 0..MAX_VOLUME units </summary>
        public static float CURRENT_VOLUME_STEP = 5;
        public static EControlType ControlType = EControlType.Default;

        public static Audio _m = new Audio();

        public event VolumeManualChangingHandler VolumeManualChanging;

        int _Volume = MAX_VOLUME;
        bool _bMute;

        public int VolumeRaw
        {
            get { return _Volume; }
            set
            {
                // Out-of-range values are clamped: 150 becomes 100 and -5 becomes 0.
                _Volume = Math.Max(0, Math.Min(value, MAX_VOLUME));
                Apply();
            }
        }

        public bool bMute
        {
            get { return _bMute; }
            set
            {
                _bMute = value;
                // The mute flag is written to the options at once, unlike the volume, which is
                // stored only when asked.
                CpcEnginesOptions.Mute = value;
                Apply();
            }
        }

        public void OnStart(int volume, bool mute, int step)
        {
            _Volume = Math.Max(0, Math.Min(volume, MAX_VOLUME));
            _bMute = mute;
            // A step of 0 or less keeps the previous step.
            if (step > 0)
                CURRENT_VOLUME_STEP = step;
            Apply();
            if (VolumeManualChanging != null)
                VolumeManualChanging(EVolumeChangingSource.FirstInit);
        }

        /// <summary> the user set the volume (0..100); save keeps it for the next start </summary>
        public void ProgDVBSetVolume(int volume, bool save)
        {
            VolumeRaw = volume;
            if (save)
                CpcEnginesOptions.Volume = _Volume;
            if (VolumeManualChanging != null)
                VolumeManualChanging(EVolumeChangingSource.User);
        }

        public void UpdateVolume()
        {
            Apply();
        }

        public int UpdateVolumeStepValuesAndGetMaxVolume2(int step)
        {
            if (step > 0)
                CURRENT_VOLUME_STEP = step;
            // The maximum is fixed, so this always returns 100 whatever the step.
            return MAX_VOLUME;
        }

        void Apply()
        {
            Graph g = Main.GetCurrentGraph();
            if (g == null)
                return;
            // The linear level runs from 0 to 1, and mute forces it to 0.
            float line = _bMute ? 0 : _Volume / (float)MAX_VOLUME;
            // the ear hears loudness logarithmically
            float log = line <= 0 ? 0 : (float)Math.Log10(1 + 9 * line);
            g.Graph_SetVolume(log, line);
        }
    }
}
