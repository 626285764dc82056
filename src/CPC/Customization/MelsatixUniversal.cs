using CPC;
using BaseTypes;
using CPC.Engines.Settings;
using CPC.UI;
using UIC.LeftSide;
using ChList;

namespace CPC.Customization
{
    /// <summary>
    /// Same as MelsatixTalvaLix but with other servers. The base constructor runs first, so both
    /// list slots already exist when they are overwritten here.
    /// </summary>
    internal class MelsatixUniversal : MelsatixTalvaLix
    {
        public MelsatixUniversal()
        {
            // Replaces entries by index and keeps their order: slot 0 is live TV and slot 1 is
            // VOD.
            Providers.GenUrlIptvProvider.g_DefaultValues[0] = new Providers.GenUrlIptvProvider.DefaultValue("IPTV", "http://pl.eastwave.example/@login@/@password@/tv.m3u", "", 480);
            Providers.GenUrlIptvProvider.g_DefaultValues[1] = new Providers.GenUrlIptvProvider.DefaultValue("VOD", "http://pl.eastwave.example/@login@/@password@/vodall.m3u", "", 480);
        }

        public override string GetAppEdition()
        {
            return " IPTV edition";
        }
    }
}
