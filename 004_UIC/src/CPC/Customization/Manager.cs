using CPC.Customization.Bridadex;

namespace CPC.Customization
{
    /// <summary>
    /// Manager for custom versions.
    /// It is a manager for custom and standard versions. Custom versions are usually built from open source, but with their own settings for each device.
    /// </summary>
    public class Manager
    {
        /// <summary>
        /// You must set this constant when using the Custom class.
        /// Everything else is now set to defaults
        /// </summary>
        public static string OrigenalAppName;

        public static string OrigenalLongAppName;

        /// <summary>
        /// The standard version is used until InitCustomization picks another one.
        /// </summary>
        public static BaseCustom Current = new NormalVersion();

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pkg_name"></param>
        /// <param name="appname">Constant</param>
        /// <param name="applongname">Constant + version</param>
        public static void InitCustomization(string pkg_name, string appname, string applongname, CreateCustomModePro proc)
        {
            // The names are stored before the customization is created, so constructors can read
            // them.
            OrigenalAppName = appname;
            OrigenalLongAppName = applongname;
            // Customizations are chosen by package name. An unknown package keeps whatever Current
            // already holds.
            Current = CreateCurrentIfNeed(pkg_name, appname, proc);
            // Runs on the chosen customization, so its override, if any, is used.
            Current.ExtractConfigsIfNeed();
        }

        internal const string PKG_MUSIC_RUSTORE = "com.meldatra.progmusic.store";
        internal const string PKG_MUSIC_GOOGLE = "com.meldatra.progmusic.gp";
        internal const string PKG_MUSIC_SITE = "com.meldatra.progmusic";
        /// <summary>
        /// Returns the customization for the package or the current one.
        /// </summary>
        private static BaseCustom CreateCurrentIfNeed(string pkg_name, string appname, CreateCustomModePro proc)
        {
            switch (pkg_name)
            {
                case PKG_MUSIC_RUSTORE:
                case PKG_MUSIC_GOOGLE:
                case PKG_MUSIC_SITE:
                    return new UIC.Customization.ProgMusicCustom(pkg_name);
                case "team.bridadex.android.mediaengine":
                case "team.bridadex.android.demotvengine.beta":
                    return new BridadexCustom();
                case "com.meldatra.progtva_Infinity":
                    // The engine customization is set before the UI customization is returned.
                    CpcEnginesCustomManager.Current = new InfinityCustomCPC();
                    return new InfinityCustom();
                case "com.meldatra.progtva_magic":
                    // The caller's delegate builds this release and sets the engine customization
                    // through the out parameter.
                    return proc(EProgTVCustomMode.GalnoTor, out CpcEnginesCustomManager.Current);
                case "com.meldatra.progtva_elravik":
                    return new ElravikCustom();
                case "com.meldatra.progtva_TurkmenistanIptv":
                    return new TurkmenistanIptvCustom();
                case "com.meldatra.progtva_velrenor":
                    return new TurkmenistanIptvCustom2();
                case "com.meldatra.progtva_valrenex":
                    return new VALRENEXTurkmenistanIptvCustom();
                case "com.meldatra.progtva_custom_next_turkmenistan_iptv":
                    return new NextTurkmenistanIptvCustom();
                default:
                    // An unknown package keeps the current object, which is NormalVersion unless
                    // it was replaced earlier.
                    return Current;
            }
        }
        public static bool IsBoolDefault(string pkgname)
        {
            // True only for the magic package.
            return pkgname == "com.meldatra.progtva_magic";
        }
        /// <summary>
        /// Factory that returns the UI customization and sets the engine customization through the
        /// out parameter.
        /// </summary>
        public delegate BaseCustom CreateCustomModePro(EProgTVCustomMode mode, out CpcEnginesBaseCustom cpcCustom);
    }
}
