namespace CPC.Customization
{
    /// <summary>The engine-side customization in use, and the provider an edition presets.</summary>
    public class CpcEnginesCustomManager
    {
        public class DefaultProviderParams
        {
            public string Caption;
            public string Host;
            public BaseTypes.DeviceID DeviceID;
        }

        public static CpcEnginesBaseCustom Current = new CpcEnginesBaseCustom();
        public static EEngineCustomMode EngineCustomMode = EEngineCustomMode.None;
        /// <summary>Null when the edition presets no provider.</summary>
        public static DefaultProviderParams g_DefaultProviderParams;
    }
}
