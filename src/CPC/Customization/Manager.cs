/*
 * Chooses the active BaseCustom for the running package and, for some packages, also installs a
 * matching engine-side customization in CpcEnginesCustomManager. InitCustomization stores the app
 * names, picks the instance and then runs that instance's config extraction, so extraction always
 * uses the chosen class's overrides. The remaining classes are preset IPTV customizations that
 * disable the generic internet TV provider and route the TV sources screen to their own provider
 * dialog.
 */
using BaseTypes;
using System.Collections.Generic;
using UIC.Customization;

namespace CPC.Customization
    {
    public class Manager
        {
        /// <summary>
        /// Factory supplied by the caller for packages whose customization is built outside this
        /// file. It returns the UI customization and passes the engine customization back through
        /// cpcCustom.
        /// </summary>
        public delegate BaseCustom CreateCustomModePro(EProgTVCustomMode mode, out CpcEnginesBaseCustom cpcCustom);

        public static string OriginalAppName;
        public static string OriginalLongAppName;
        /// <summary>
        /// Starts as NormalVersion so queries made before InitCustomization still get standard
        /// answers.
        /// </summary>
        public static BaseCustom Current = new NormalVersion();

        public static void InitCustomization(string pkg_name, string appname, string applongname, CreateCustomModePro proc)
            {
            OriginalAppName = appname;
            OriginalLongAppName = applongname;
            // Selection must come before ExtractConfigsIfNeed, because the extraction call is
            // virtual and runs on the newly chosen instance.
            Current = CreateCurrentIfNeed(pkg_name, appname, proc);
            Current.ExtractConfigsIfNeed();
            }

        internal const string PKG_MUSIC_RUSTORE = "com.meldatra.progmusic.store";
        internal const string PKG_MUSIC_GOOGLE  = "com.meldatra.progmusic.gp";
        internal const string PKG_MUSIC_SITE = "com.meldatra.progmusic";
        static BaseCustom CreateCurrentIfNeed(string pkg_name, string appname, CreateCustomModePro proc)
            {
            // Matches on the exact package name. Several cases also replace
            // CpcEnginesCustomManager.Current; the factory case does so through its out parameter.
            switch (pkg_name)
                {
                case PKG_MUSIC_RUSTORE:
                case PKG_MUSIC_GOOGLE:
                case PKG_MUSIC_SITE:    return new ProgMusicCustom(pkg_name);
                case "team.bridadex.android.mediaengine":
                case "team.bridadex.android.demotvengine.beta":
                    return new Bridadex.BridadexCustom();
                case "com.meldatra.progtva_Infinity":
                    CpcEnginesCustomManager.Current = new InfinityCustomCPC();
                    return new InfinityCustom();
                case "com.meldatra.progtva_magic":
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

                }
            // An unknown package keeps whatever is already current, which is NormalVersion on a
            // first call.
            return CPC.Customization.Manager.Current;
            }
        public static bool IsBoolDefault(string pkgname)
            {
            // True only for the package that uses the caller-supplied factory.
            return
                pkgname == "com.meldatra.progtva_magic";
            }
        }

    /// <summary>
    /// Fixes the app to a single preset M3U provider. The sources screen opens that provider's
    /// dialog directly, and the first-start sources screen is skipped.
    /// </summary>
    class PresetUrlIptvCustom : BaseCustom
        {

        class PresetUrlIptvCustomCPC : CpcEnginesBaseCustom
            {
            /// <summary>
            /// Enables the preset provider, turns off the internet TV provider and registers the
            /// preset one in the list.
            /// </summary>
            public override void AddCustomMetaProviders(List<Providers.Devices.NetProviders.MetaProvider> list)
                {
                Providers.Devices.NetProviders.g_PresetM3uIptv.m_bEnabled = true;
                Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
                list.Add(Providers.Devices.NetProviders.g_PresetM3uIptv);
                }
            public override void GetForcedDevices(List<DeviceIDWT> forceEnabledList)
                {
                // Forces the preset provider's base device on.
                forceEnabledList.Add(Providers.Devices.NetProviders.g_PresetM3uIptv.m_BaseDeviceID);
                }
            }
        /// <summary>
        /// Installing the engine-side customization here means that constructing this object
        /// changes global provider state immediately.
        /// </summary>
        public PresetUrlIptvCustom()
            {
            CpcEnginesCustomManager.Current = new PresetUrlIptvCustomCPC();
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            Providers.PresetM3uIPTVProvider.g_PresetCaption = "Provider test";
            Providers.PresetM3uIPTVProvider.g_PresetM3uUrl = "http://preset.example";
            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.AppAbout;
            }

        /// <summary>
        /// The edition text is the preset caption, so it carries no leading space, unlike the base
        /// result.
        /// </summary>
        public override string GetAppEdition()
            {
            return Providers.PresetM3uIPTVProvider.g_PresetCaption;
            }

        public override bool IsHide(EHideFlags f)
            {
            // Only TvSourcesOnFirstStart is hidden. The base is not consulted, so flags the base
            // hides, such as Dislike, are shown here.
            switch (f)
                {
                case EHideFlags.TvSourcesOnFirstStart: return true;
                }
            return false;
            }

        public virtual void AddCustomMetaProviders(List<Providers.Devices.NetProviders.MetaProvider> list)
            {
            }
        public virtual void GetForcedDevices(List<DeviceIDWT> forceEnabledList)
            {
            }
        public override bool OnShowTvSources(DeviceID deviceID)
            {
            // Falls back to the standard sources screen when no provider exists yet for the preset
            // device; otherwise it shows that provider's dialog, and confirming it queues an
            // update.
            var provider = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_PresetM3uIptv.m_BaseDeviceID.m_ID);
            if (provider == null)
                return base.OnShowTvSources(deviceID);
            provider.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(new PEWrapper.DialogOwner(null), new MyAfterTVSourceResultAction(provider)));
            return true;
            }
        }

    /// <summary>
    /// Fixes the app to the URL-generating IPTV provider with a single default entry, whose URL
    /// template contains login and password placeholders.
    /// </summary>
    class BaseGenUrlIptvCustom : BaseCustom
        {
        class BaseGenUrlIptvCustomCPC : CpcEnginesBaseCustom
            {
            public override void AddCustomMetaProviders(List<Providers.Devices.NetProviders.MetaProvider> list)
                {
                list.Add(Providers.Devices.NetProviders.g_GenUrlIPTV);
                }
            }
        public BaseGenUrlIptvCustom()
            {
            CpcEnginesCustomManager.Current = new BaseGenUrlIptvCustomCPC();
            // Replaces any earlier default list, so this entry is the only one offered.
            Providers.GenUrlIptvProvider.g_DefaultValues = new List<Providers.GenUrlIptvProvider.DefaultValue>();
            Providers.GenUrlIptvProvider.g_DefaultValues.Add(new Providers.GenUrlIptvProvider.DefaultValue("IPTV", "http://iptv-service.example:8080/get.php?username=@login@&password=@password@&type=m3u_plus&output=hls", "", 480));
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            Providers.Devices.NetProviders.g_GenUrlIPTV.m_bEnabled = true;
            GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.AppAbout;
            }
        /// <summary>
        /// Only UrlsInReport is hidden, and the base flags are not consulted.
        /// </summary>
        public override bool IsHide(EHideFlags f)
            {
            switch(f)
                {
                case EHideFlags.UrlsInReport: return true;
                }
            return false;
            }

        public override bool OnShowTvSources(DeviceID devID)
            {
            // Same flow as the preset class, but keyed to the URL-generating provider's device.
            var provider = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_GenUrlIPTV.m_BaseDeviceID.m_ID);
            if (provider == null)
                return base.OnShowTvSources(devID);
            provider.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(new PEWrapper.DialogOwner(null), new MyAfterTVSourceResultAction(provider)));
            return true;
            }
        }
    /// <summary>
    /// Engine-side customization for one package. It sets the default VOD playback path and
    /// registers the URL-generating provider.
    /// </summary>
    class InfinityCustomCPC : CpcEnginesBaseCustom
        {
        public override BaseTypes.EPlayerWay GetDefault_PlaybackWay_VOD() { return BaseTypes.EPlayerWay.UsedLibVlc_Fast; }
        public override void AddCustomMetaProviders(List<Providers.Devices.NetProviders.MetaProvider> list)
            {
            list.Add(Providers.Devices.NetProviders.g_GenUrlIPTV);
            }
        }
    }
