/*
 * Defines three editions that set global app settings in their constructors and answer the host's
 * queries through BaseCustom overrides. Each constructor replaces the GenUrlIptvProvider default
 * list and turns off g_InternetTV. Because these settings are global, the values in force are
 * those of the last customization constructed. InfinityCustom also hooks the static channel-import
 * event to drop blocked folders, set channels to 16:9, attach league logos and renumber the list.
 * The OnShowTvSources overrides skip the generic source screen and open one fixed provider's basic
 * dialog instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CPC.Customization
{
    class InfinityCustom : BaseCustom
    {
        public InfinityCustom()
        {
            UIC.GlobalUI.IsAdsVersion2 = false;
            // Assigning a new list discards any defaults set earlier, so this edition offers
            // exactly one provider template.
            Providers.GenUrlIptvProvider.g_DefaultValues = new List<Providers.GenUrlIptvProvider.DefaultValue>();
            Providers.GenUrlIptvProvider.g_DefaultValues.Add(new Providers.GenUrlIptvProvider.DefaultValue("Nova", "http://nova-tv.example:8080/get.php?username=@login@&password=@password@&type=m3u_plus&output=ts"
                , "http://nova-tv.example:8080/xmltv.php?username=@login@&password=@password@", 480));


            // Turning g_InternetTV off while enabling g_GenUrlIPTV leaves the URL generator as the
            // IPTV source.
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            //Show: IPTV
            Providers.Devices.NetProviders.g_GenUrlIPTV.m_bEnabled = true;



            // The event is static, so each InfinityCustom constructed adds another subscription,
            // and the handler then runs once per subscription on every import.
            ChList.ChannelList.OnAsyncImportChannelBeforeImport += ImportChannelBeforeImport;
        }
        /// <summary>
        /// Runs before an import is applied. It removes unwanted channels and changes the survivors
        /// in place, then sorts them by their source index and rewrites those indexes as 0..n-1.
        /// </summary>
        void ImportChannelBeforeImport(ChList.ImportChannelsParams _params)
        {
            if (_params.Channels == null)
            {
                return;
            }
            string[] _al = new string[]{
                    "4K LIVE TV",
"AFRICAN TEST",
"ARABIC TEST",
"ARGENTINA",
"AUSTRALIA",
"BRASIL",
"CHILE",
"COLOMBIA",
"DOMINICAN",
"ECUADOR & BOLIVIA",
"FRANCE & BELGIUM TEST",
"GERMAN/DUTCH",
"GREECE",
"HONDURAS",
"INDIA & PAKISTAN Test",
"ITALIA TEST",
"NICARAGUA",
"PERU",
"PHILLIPINES",
"PORTUGUESE",
"SALVADOR & COSTA RICA",
"SOUTH AFRICA SUPERSPORTS (TEST)",
"VENEZUELA & PARAGUAY",
"SPAIN",
"PHILIPPINES",
"PANAMA & URUGUAY",
};
            // Add throws on a repeated key, so two entries that differ only in case, such as
            // "Spain" and "SPAIN", would make the handler fail.
            SortedDictionary<string, bool> _hs = new SortedDictionary<string, bool>();
            foreach (string str in _al)
            {
                _hs.Add(str.ToLower(), true);
            }
            List<BaseTypes.Channel> _In4KList = new List<BaseTypes.Channel>();


            for (int i = 0; i < _params.Channels.Count; i++)
            {
                var ch = _params.Channels[i];
                // IsNullOrEmpty is tested first so ToLower never sees a null folder. && binds
                // tighter than ||, so the caption test is a single alternative. For example, the
                // caption "-=INFO=-" is dropped, while "News -=" is kept because IndexOf returns
                // 5, not 0. Folder matching ignores case because both sides are lowered.
                if (string.IsNullOrEmpty(ch.m_FolderName) ||
                    ch.m_Caption != null && ch.m_Caption.IndexOf("-=") == 0 ||//At least one tests have this
                    _hs.TryGetValue(ch.m_FolderName.ToLower(), out _))
                {
                    // The post-decrement makes the loop look at index i again, where the next
                    // channel has slid after RemoveAt. With [A,B,C] and A removed at i=0, i
                    // becomes -1 and then 0, so B is checked.
                    _params.Channels.RemoveAt(i--);
                    continue;
                }
                ch.m_Ratio = new BaseTypes.Ratio(16, 9);
                // Only the exact, case-sensitive folder name "Sports Pass" qualifies, and the
                // caption test keeps ToLower off a null caption.
                if (ch.m_FolderName == "Sports Pass" && ch.m_Caption != null)
                {
                    // A "Sports Pass" channel with a null caption is skipped by the test above.
                    var s = ch.m_Caption.ToLower();
                    // Keeps the text before the first space, so "NHL 03 Home" gives "nhl". A
                    // caption with no space is used whole. A leading space (index 0) also keeps
                    // the whole string, which then matches none of the four names.
                    var s2 = s.IndexOf(' ');
                    if (s2 > 0)
                    {
                        s = s.Substring(0, s2);
                    }
                    if (s == "nba" || s == "nfl" || s == "nlb" || s == "nhl")
                    {
                        // The logo file is named after the matched word, so "nfl" yields a URL
                        // ending in nfl.jpg.
                        ch.SetLogoUrl(BaseTypes.EChangesSourceType.Provider, string.Format("http://nova.vendor.example/logos/{0}.jpg", s), true);
                    }
                }
            }
            //Sort
            _params.Channels.Sort(Compare);
            // Both lists are ordered by the m_IndexInSourceList each channel arrived with, so the
            // removals leave the survivors in their original relative order.
            _In4KList.Sort(Compare);
            //Add 4k at end
            _params.Channels.AddRange(_In4KList);
            //ReSet column indexes
            for (int i = 0; i < _params.Channels.Count; i++)
            {
                // Indexes become consecutive from 0: survivors that had 0, 3 and 4 get 0, 1 and 2.
                // The cast keeps only the low 16 bits, so in the default unchecked context the
                // channel at position 65536 would get 0.
                _params.Channels[i].m_IndexInSourceList = (ushort)i;
            }
        }
        /// <summary>
        /// The sign of the difference gives the order. Indexes 7 and 3 give 4, so the first channel
        /// sorts after the second.
        /// </summary>
        public int Compare(BaseTypes.Channel n1, BaseTypes.Channel n2)
        {
            return n1.m_IndexInSourceList - n2.m_IndexInSourceList;
        }
        public override UIC.Options.EColorScheme GetDefault_ColorScheme()
        {
            //Hide: Чтобы не перепутать со стандартной версией и не делать новый ярлык
            return UIC.Options.EColorScheme.Black;
        }
        public override int GetDefault_FontSize()
        {
            return 85;
        }
        public override String GetDefault_Update_HistoryUrlOrNull()
        {
            //Show: Upgrade from web-site
            return "https://nova.vendor.example/xtv.nova.txt";
        }
        public override String GetDefault_Update_BaseNameOrNull()
        {
            //Show: Upgrade from web-site
            return "https://nova.vendor.example/apk/progtv.std.{0}.Nova.apk";
        }
        /// <summary>
        /// The listed flags are answered directly, and TimelineTV is explicitly kept visible. Every
        /// other flag defers to BaseCustom.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.SplashAds:
                    return true;
                case EHideFlags.NotAskParentControlPswForTvSources:
                    return true;
                case EHideFlags.OpenURL:
                    return true;
                case EHideFlags.Site:
                    return true;
                case EHideFlags.ChListManual_PAM:
                    return true;
                case EHideFlags.AboutMe_SupportEmail:
                    return true;
                case EHideFlags.AboutMe_Rate:
                    return true;
                case EHideFlags.AboutMe_Credits:
                    return true;
                case EHideFlags.TimelineTV:
                    return false;


                case EHideFlags.Grid_nowLine:
                    return true;
                case EHideFlags.HideDisableOfNotifications:
                    return true;

            }
            return base.IsHide(f);
        }
        public override bool GetDefault_BoolValue(EBool v)
        {
            switch (v)
            {
                case EBool.GuideIfFirstInContextMenu:
                    return true;
                //по умолчанию true, чтобы при первом запуске после обновления выполнить обновление списка и EPG
                case EBool.ForceUpdateAllOnStart:
                    return true;
                case EBool.HighVisibleColorScheme:
                    return true;
            }
            return base.GetDefault_BoolValue(v);
        }
        public override string GetUrlErrorHint()
        {
            return "Channel temporarily offline";
        }
        public override UIC.OptionsElements.EpgGridSettings.EGuideMode GetDefault_EpgGridMode()
        {
            return UIC.OptionsElements.EpgGridSettings.EGuideMode.GridTV;
        }
        /// <summary>
        /// The lookup always uses g_GenUrlIPTV's base device ID, and deviceID is used only when
        /// falling back to BaseCustom. When the provider exists, its basic dialog opens with a
        /// DialogOwner built from null and a MyAfterTVSourceResultAction, and true is returned.
        /// </summary>
        public override bool OnShowTvSources(BaseTypes.DeviceID deviceID)
        {
            Providers.Provider pr = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_GenUrlIPTV.m_BaseDeviceID.m_ID);
            if (pr != null)
            {
                pr.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(new CPC.PEWrapper.DialogOwner(null), new MyAfterTVSourceResultAction(pr)));
                return true;
            }
            return base.OnShowTvSources(deviceID);
        }
    }
    //------------------------------------------------------------- IptvOnlineCustom
    class IptvOnline : BaseCustom
    {
        public IptvOnline()
        {
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            Core.GlobalCPC.ExtProvidersMode = Core.GlobalCPC.EExtProvidersMode.Default;

            // This is the nested IptvOnline.IptvOnlineCPC, which answers true for
            // PossibleDisableIptvUrlGenProvider and adds no meta providers.
            CpcEnginesCustomManager.Current = new IptvOnlineCPC();
            Providers.GenUrlIptvProvider.g_DefaultValues = new List<Providers.GenUrlIptvProvider.DefaultValue>();
            // The template carries only the @login@ token, with no @password@. The third argument
            // is empty, where InfinityCustom passes a second template.
            Providers.GenUrlIptvProvider.DefaultValue defaultValue = new Providers.GenUrlIptvProvider.DefaultValue("STREAM PLUS", "https://streamplus.example/play/@login@/m3u8", "", 480);
            defaultValue.m_bTokenMode = true;
            Providers.GenUrlIptvProvider.g_DefaultValues.Add(defaultValue);

            Providers.Devices.NetProviders.g_GenUrlIPTV.m_bEnabled = true;
            Providers.Devices.NetProviders.g_GenUrlIPTV.SetCaption("STREAM PLUS");

            //Hide: purchase options
            UIC.GlobalUI.IsPossiblePurchasePro = false;
            Core.GlobalCPC.NewVersionNotification = Core.GlobalCPC.ENewVersionNotification.None;

        }
        public override string GetAppEdition()
        {
            return " STREAM PLUS";
        }

        /// <summary>
        /// Unlike InfinityCustom, any flag not listed returns false instead of the BaseCustom
        /// answer, so only UpgradeToProfessional is hidden.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.UpgradeToProfessional:
                    return true;
            }
            return false;
        }
        public override bool GetDefault_BoolValue(EBool v)
        {
            switch (v)
            {
                case EBool.PossibleDisableIptvUrlGenProvider:
                    return true;

            }
            return base.GetDefault_BoolValue(v);
        }
        public override bool OnShowTvSources(BaseTypes.DeviceID deviceID)
        {
            Providers.Provider pr = Providers.ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_GenUrlIPTV.m_BaseDeviceID.m_ID);
            if (pr != null)
            {
                pr.GetProviderType().ShowBasicDialog(new Providers.ProviderType.ShowBasicDialogParams(new CPC.PEWrapper.DialogOwner(null), new MyAfterTVSourceResultAction(pr)));
                return true;
            }
            return base.OnShowTvSources(deviceID);
        }
        //------------------------------------------------------------- IptvOnlineCPC
        public class IptvOnlineCPC : CpcEnginesBaseCustom
        {
            /// <summary>
            /// Matches the outer class's EBool answer at engine level; other ECpcBool values keep
            /// the base default.
            /// </summary>
            public override bool GetDefault_BoolValue(CpcEnginesBaseCustom.ECpcBool v)
            {
                switch (v)
                {
                    case ECpcBool.PossibleDisableIptvUrlGenProvider:
                        return true;
                }
                return base.GetDefault_BoolValue(v);
            }
            /// <summary>
            /// Left empty, so the list it receives gets no meta providers from this customization.
            /// </summary>
            public override void AddCustomMetaProviders(List<Providers.Devices.NetProviders.MetaProvider> list)
            {
            }
        }
    }
    //------------------------------------------------------------- ObvanorCustom
   
    class Obvanor : BaseCustom
    {
        /// <summary>
        /// Registers the app as CustomPro and sets Russian.txt as the default language file. It
        /// installs one channel template, plus g_VogListTemplate, which is built on the same
        /// login/password path.
        /// </summary>
        public Obvanor()
        {
            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            UIC.GlobalUI.IsAdsVersion2 = false;
            UIC.Options.ProVersionRegistred = UIC.Options.EProVersionRegistredState.CustomPro;
            Core.GlobalCPC.ExtProvidersMode = Core.GlobalCPC.EExtProvidersMode.Default;

            // This resolves to Obvanor's own private nested IptvOnlineCPC, not
            // IptvOnline.IptvOnlineCPC, because nested names are looked up in the enclosing class
            // first.
            CpcEnginesCustomManager.Current = new IptvOnlineCPC();
            CPC.Loc.DEFAULT_LANG = "Russian.txt";
            Providers.GenUrlIptvProvider.g_DefaultValues = new List<Providers.GenUrlIptvProvider.DefaultValue>();
            var d1 = new Providers.GenUrlIptvProvider.DefaultValue("Personal Account"
                , "http://pl.vega-tv2.example/@login@/@password@/tv.m3u", "", 480);
            Providers.GenUrlIptvProvider.g_DefaultValues.Add(d1);
            Providers.GenUrlIptvProvider.g_VogListTemplate = "http://pl.vega-tv2.example/@login@/@password@/vodall.m3u";

            Providers.Devices.NetProviders.g_GenUrlIPTV.SetCaption("Personal Account");

            //Hide: purchase options
            UIC.GlobalUI.IsPossiblePurchasePro = false;

            //Hide: cоздавать только 1 список в случае множественных выделений
            ChList.ChListOptions._m.m_DefaultChNumberStrategy = ChList.ChListOptions.EChNumberStrategy.CachedOnUrl;
            
            Core.GlobalCPC.NewVersionNotification = Core.GlobalCPC.ENewVersionNotification.None;
        }
        public override string GetAppEdition()
        {
            return " Obvanor Edition Pro";
        }
        /// <summary>
        /// As in IptvOnline, any flag not in the switch returns false rather than the BaseCustom
        /// answer.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.UrlsInReport:
                    return true;
                case EHideFlags.UpgradeToProfessional:
                    return true;
            }
            return false;
        }
        public override bool GetDefault_BoolValue(EBool v)
        {
            switch (v)
            {
                case EBool.PossibleDisableIptvUrlGenProvider:
                    return true;
                case EBool.ForceOneColumnList:
                    return true;
            }
            return base.GetDefault_BoolValue(v);
        }
        //------------------------------------------------------------- IptvOnlineCPC
        class IptvOnlineCPC : CpcEnginesBaseCustom
        {
            public override bool GetDefault_BoolValue(CpcEnginesBaseCustom.ECpcBool v)
            {
                switch (v)
                {
                    case ECpcBool.PossibleDisableIptvUrlGenProvider:
                        return true;
                }
                return base.GetDefault_BoolValue(v);
            }
            public override void AddCustomMetaProviders(List<Providers.Devices.NetProviders.MetaProvider> list)
            {
            }
        }
    }
}
