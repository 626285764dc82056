/*
 * Keeps a fixed, ordered table of audio visualizations, each pairing a display name with a
 * delegate that builds a new instance. The name stored in AudioVisualizationOptions.CurrentName is
 * looked up in that table. Its index picks what Create builds and is also the current selection
 * reported alongside the names. An unknown or unset name falls back to the first entry. Applying
 * options is passed on to the control held in AudioVisualisationControl.g_ForApply.
 */
using System;
using System.Linq;
using UIC.OptionsElements;

namespace ElmeVex.AudioVisualizationItems
{
    /// <summary>
    /// The desktop's audio visualizations: their names for the options, and the one chosen there.
    /// Set as UIC.PlatformDepended.API.AudioVisualizationFactory at start.
    /// </summary>
    public class AudioVisualizationFactory : UIC.PlatformDepended.IAudioVisualizationFactory
    {
        /// <summary>
        /// Table order is what the options show, and the index GetNames returns points into it, so
        /// entry 0 doubles as the fallback.
        /// </summary>
        static readonly Tuple<string, Func<AudioVisualizationBaseItem>>[] g_Items =
        {
            Tuple.Create<string, Func<AudioVisualizationBaseItem>>(AudioVisualizationItem_VuMeter.Name, () => new AudioVisualizationItem_VuMeter()),
            Tuple.Create<string, Func<AudioVisualizationBaseItem>>(AudioVisualizationItem_MirrorEqualizer.Name, () => new AudioVisualizationItem_MirrorEqualizer()),
            Tuple.Create<string, Func<AudioVisualizationBaseItem>>(AudioVisualizationItem_LiquidPeaks.Name, () => new AudioVisualizationItem_LiquidPeaks()),
            Tuple.Create<string, Func<AudioVisualizationBaseItem>>(AudioVisualizationItem_ModernWaveform.Name, () => new AudioVisualizationItem_ModernWaveform()),
            Tuple.Create<string, Func<AudioVisualizationBaseItem>>(AudioVisualizationItem_Oscilloscope.Name, () => new AudioVisualizationItem_Oscilloscope()),
            Tuple.Create<string, Func<AudioVisualizationBaseItem>>(AudioVisualizationItem_SilkWave.Name, () => new AudioVisualizationItem_SilkWave()),
            Tuple.Create<string, Func<AudioVisualizationBaseItem>>(AudioVisualizationItem_NeonFountain.Name, () => new AudioVisualizationItem_NeonFountain()),
            Tuple.Create<string, Func<AudioVisualizationBaseItem>>(AudioVisualizationItem_NeonOrbitalGravity.Name, () => new AudioVisualizationItem_NeonOrbitalGravity()),
            Tuple.Create<string, Func<AudioVisualizationBaseItem>>(AudioVisualizationItem_PrismaticOrbit.Name, () => new AudioVisualizationItem_PrismaticOrbit()),
            Tuple.Create<string, Func<AudioVisualizationBaseItem>>(AudioVisualizationItem_ShockwaveRings.Name, () => new AudioVisualizationItem_ShockwaveRings()),
        };

        static int CurrentIndex()
        {
            int i = Array.FindIndex(g_Items, t => t.Item1 == AudioVisualizationOptions.CurrentName);
            // FindIndex gives -1 when no name matches exactly, for example a stored name no longer
            // in the table, and that maps to index 0.
            return i < 0 ? 0 : i;
        }

        /// <summary>The visualization chosen in the options (the first one if none is).</summary>
        public static AudioVisualizationBaseItem Create(bool forTv)
        {
            // Each call runs the delegate, so every caller gets a fresh instance.
            return g_Items[CurrentIndex()].Item2();
        }

        public override string[] GetNames(out int current)
        {
            current = CurrentIndex();
            // Names keep table order, so the index set in current lines up with this array.
            return g_Items.Select(t => t.Item1).ToArray();
        }

        public override void ApplyOptions(UIC.AppWindows.AppWindow wnd)
        {
            // When no control is registered, the null-conditional call makes this do nothing.
            AudioVisualisationControl.g_ForApply?.ApplySettings();
        }
    }
}
