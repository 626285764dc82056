namespace CPC.Engines.Settings
{
    /// <summary>
    /// Hands the changed settings to the running engine.
    /// </summary>
    public static class ProgDvbEngineSettings
    {
        /// <summary> codecs and playback ways </summary>
        public static void ApplyCodecSettings()
        {
            ProgEngine.WinCodec.Save();
        }

        /// <summary> what the engine takes on Engine_ApplySettings: codecs and the audio processor </summary>
        public static void ApplySettingsAndCodecs()
        {
            ApplyCodecSettings();
            AP.AudioProcessorSettings.APSettings.AfterStartEngine();
        }

        public static void ApplySettings2()
        {
            if (Main.Engines.Current != null)
                Main.Engines.Current.Engine_ApplySettings();
        }
    }
}
