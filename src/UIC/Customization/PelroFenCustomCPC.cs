/*
 * Overrides a few engine defaults for one customization: how encrypted channels are played, a
 * fixed buffering time, two boolean options and one extra meta provider. Every query not matched
 * here falls through to the base class.
 */
using System.Collections.Generic;
using BaseTypes;
using CPC.Customization;
using static CPC.Engines.Main;
using CPC.Engines.Settings;
using Providers;
using static Providers.Devices.NetProviders;
using UIC.PlatformDepended;

namespace UIC.Customization
{
    public class PelroFenCustomCPC: CpcEnginesBaseCustom
    {
        public override EPlayerWay GetDefault_PlaybackWay(EChannelCodecClass id, ref string codec)
        {
            if (id == EChannelCodecClass.Encrypten)
            {
                // The TV2 display format sends encrypted channels through the decoder, and any
                // other format plays them directly. The codec reference is left untouched on this
                // path.
                return (DisplayState.DisplayFormat2 == EDisplayFormat.TV2) ? EPlayerWay.Decoder : EPlayerWay.Direct;
            }
            return base.GetDefault_PlaybackWay(id, ref codec);
        }

        public override int GetDefault_BufferingMS()
        { 
            // Buffering is fixed at one second for every channel.
            return 1000;  
        }

        public override  bool GetDefault_BoolValue(ECpcBool v)
        {
            switch (v)
            {
                case ECpcBool.DirectCodecNoCache:
                    return true;
                case ECpcBool.DoChannelChange_OpenProviderWhileStop:
                    return true;
                   
            }
            return base.GetDefault_BoolValue(v);
        }
        
        public override void AddCustomMetaProviders(List<MetaProvider> list)
        {
            // The base list is extended, not replaced, so providers that are already in it stay.
            list.Add(PelroFenCustom.ProviderMetaID);
        }
    }            
}
