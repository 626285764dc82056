using CPC.Providers;
using System.Collections.Generic;
using static CPC.Providers.Devices.NetProviders;

namespace CPC.Customization
{
    /// <summary>
    /// Engine customization: own VOD playback way and the URL-generating IPTV provider.
    /// </summary>
    internal class InfinityCustomCPC : CpcEnginesBaseCustom
    {
        public override BaseTypes.EPlayerWay GetDefault_PlaybackWay_VOD()
        {
            // The VOD player way is set by a raw enum value.
            return (BaseTypes.EPlayerWay)11;
        }

        public override void AddCustomMetaProviders(List<MetaProvider> list)
        {
            // Adds the URL-generating IPTV provider to the engine's meta providers.
            list.Add(g_GenUrlIPTV);
        }
    }
}
