/*
 * Configures one branded profile. The constructor turns off the built-in internet TV source, turns
 * on the generic URL IPTV source with a single preset, and hooks a filter into channel import.
 * That filter runs before the import saves anything. It drops unwanted channels, forces a 16:9
 * ratio, sets logos for some sports channels, and renumbers what is left in source order using
 * Compare. The remaining overrides fix UI defaults, and OnShowTvSources opens the generic URL
 * provider's own dialog in place of the standard source list.
 */
using System;
using System.Collections.Generic;

using CPC;
using CPC.UI;
using static UIC.Options;
using ExchangeHub;
using ChList;
using BaseTypes;
using UIC.LeftSide;
using UIC.RightSide;
using CPC.Engines.Settings;
using Providers;

namespace CPC.Customization
{
    class InfinityCustom: BaseCustom
    {
        public InfinityCustom()
        {
            GlobalUI.IsAdsVersion2 = false;

            GenUrlIptvProvider.g_DefaultValues = new List<GenUrlIptvProvider.DefaultValue>();
            // Both URL templates carry @login@ and @password@ tokens; the second points at an
            // XMLTV guide.
            GenUrlIptvProvider.g_DefaultValues.Add(new GenUrlIptvProvider.DefaultValue(
                "StreamOne",
                "http://panel.streamone.example:8080/get.php?username=@login@&password=@password@&type=m3u_plus&output=ts",
                "http://panel.streamone.example:8080/xmltv.php?username=@login@&password=@password@",
                480
                ));

            Providers.Devices.NetProviders.g_InternetTV.m_bEnabled = false;
            Providers.Devices.NetProviders.g_GenUrlIPTV.m_bEnabled = true;

            // The event is static, so each constructed instance adds another handler to it.
            ChList.ChannelList.OnAsyncImportChannelBeforeImport += ImportChannelBeforeImport;
        }

        /// <summary>
        /// Edits the import list in place; a null list is left untouched.
        /// </summary>
        private void ImportChannelBeforeImport(ChList.ImportChannelsParams _params)
        {
            if (_params.Channels == null)
                return;

            string[] categories = new string[]
            {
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
            // Keys are lowercased here and folder names are lowercased at lookup, so matching
            // ignores case; Dictionary.Add throws if two entries lowercase to the same key.
            Dictionary<string, bool> s_CategoryList = new Dictionary<string, bool>();
            foreach(string c in categories)
            {
                s_CategoryList.Add(c.ToLower(), true);
            }

            List<Channel> sportsPass = new List<Channel>();
            for (int i = 0; i < _params.Channels.Count; i++)
            {
                Channel ch = _params.Channels[i];

                // A channel is removed if its folder is null or empty, its caption starts with
                // "-=", or its folder is listed; the null check comes first, so ToLower never runs
                // on a null folder.
                bool inset = false;
                if (string.IsNullOrEmpty(ch.m_FolderName) || ch.m_Caption != null && ch.m_Caption.IndexOf("-=") == 0 || s_CategoryList.TryGetValue(ch.m_FolderName.ToLower(), out inset))
                {
                    // The i-- makes the loop revisit index i, which now holds the channel that
                    // shifted down after the removal.
                    _params.Channels.RemoveAt(i--);
                    continue;
                }

                ch.m_Ratio = new Ratio(16, 9);

                // This is an exact, case-sensitive folder match. The logo key is the caption's
                // first word, lowercased: "NBA TV 1" gives "nba" and .../logos/nba.jpg. A caption
                // with no space is used whole, and a leading space gives pos 0, so nothing is cut.
                if (ch.m_FolderName == "Sports Pass")
                {
                    string logoName = (ch.m_Caption ?? string.Empty).ToLower();
                    int pos = logoName.IndexOf(' ');
                    if (pos > 0)
                        logoName = logoName.Substring(0, pos);

                    if (logoName == "nba" || logoName == "nfl" || logoName == "nlb" || logoName == "nhl")
                    {
                        ch.SetLogoUrl(EChangesSourceType.Manual, string.Format("http://streamone.example/logos/{0}.jpg", logoName));
                    }
                }
            }

            // Sorting by m_IndexInSourceList restores source order after the removals; List.Sort
            // is not stable, so channels with equal indexes may swap.
            _params.Channels.Sort(Compare);
            sportsPass.Sort(Compare);
            _params.Channels.AddRange(sportsPass);

            // Renumbers from 0 with no gaps, e.g. survivors with indexes 2, 5 and 9 become 0, 1
            // and 2.
            for (int i = 0; i < _params.Channels.Count; i++)
            {
                _params.Channels[i].m_IndexInSourceList = (ushort)i;
            }
        }

        /// <summary>
        /// The result is negative, zero or positive as n1 comes before, with or after n2; indexes 5
        /// and 3 give 2, so n1 sorts after n2.
        /// </summary>
        public int Compare(Channel n1, Channel n2)
        {
            return n1.m_IndexInSourceList - n2.m_IndexInSourceList;
        }

        public override EColorScheme GetDefault_ColorScheme()
        {
            return EColorScheme.Black;
        }

        public override int GetDefault_FontSize()
        {
            return 85;
        }

        public override string GetDefault_Update_HistoryUrlOrNull()
        {
            return "https://streamone.example/xtv.streamone.txt";
        }

        public override string GetDefault_Update_BaseNameOrNull()
        {
            return "https://streamone.example/apk/progtv.std.{0}.StreamOne.apk";
        }

        /// <summary>
        /// The listed flags are forced hidden and TimelineTV is forced visible; any other flag
        /// falls through to the base rules.
        /// </summary>
        public override bool IsHide(EHideFlags f)
        {
            switch (f)
            {
                case EHideFlags.SplashAds:
                case EHideFlags.NotAskParentControlPswForTvSources:
                case EHideFlags.OpenURL:
                case EHideFlags.Site:
                case EHideFlags.ChListManual_PAM:
                case EHideFlags.AboutMe_SupportEmail:
                case EHideFlags.AboutMe_Rate:
                case EHideFlags.AboutMe_Credits:
                    return true;
                case EHideFlags.TimelineTV:
                    return false;
                case EHideFlags.Grid_nowLine:
                case EHideFlags.HideDisableOfNotifications:
                    return true;
            }

            return base.IsHide(f);
        }

        /// <summary>
        /// Three defaults are switched on here; all others come from the base.
        /// </summary>
        public override bool GetDefault_BoolValue(EBool v)
        {
            switch (v)
            {
                case EBool.GuideIfFirstInContextMenu:
                    return true;
                case EBool.ForceUpdateAllOnStart:
                    return true;
                case BaseCustom.EBool.HighVisibleColorScheme:
                    return true;
                default:
                    return base.GetDefault_BoolValue(v);
            }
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
        /// When the generic URL provider exists, its basic dialog is shown with no owner window and
        /// a MyAfterTVSourceResultAction bound to that provider, and true is returned; without the
        /// provider, the base handling decides.
        /// </summary>
        public override bool OnShowTvSources(BaseTypes.DeviceID deviceID)
        {
            Provider provider = ProvidersManager._m.FindProviderForDeviceID(Providers.Devices.NetProviders.g_GenUrlIPTV.m_BaseDeviceID.m_ID);
            if (provider == null)
                return base.OnShowTvSources(deviceID);

            provider.GetProviderType().ShowBasicDialog(new ProviderType.ShowBasicDialogParams(new PEWrapper.DialogOwner(null), new MyAfterTVSourceResultAction(provider)));
            return true;
        }
    }
}
