/*
 * Overrides the base engine customisation with its own defaults: a one-second buffer, two flags
 * forced on, one extra meta provider, and a playback way picked by display format.
 */
using CPC.Customization;
using BaseTypes;
using System.Collections.Generic;
using Providers.Devices.NetProviders;
using UIC.Customization;
using CPC.Engines.Settings;

namespace UIC.Customization
{
	public class PelroFenCustomCPC : CpcEnginesBaseCustom
	{
		public override EPlayerWay GetDefault_PlaybackWay(EChannelCodecClass id, ref string codec)
		{
			// Only the base codec class is overridden here; other classes and the codec string go
			// to the base implementation unchanged.
			if (id == EChannelCodecClass.Base)
			{
				if (DisplayState.DisplayFormat2 != 0)
				{
					return EPlayerWay.AspectProportional;
				}

				return EPlayerWay.SmartScale;
			}

			return base.GetDefault_PlaybackWay(id, ref codec);
		}
		
		public override int GetDefault_BufferingMS()
		{
			return 1000;
		}

		public override bool GetDefault_BoolValue(ECpcBool v)
		{
			switch(v)
			{
				case ECpcBool.CheckCompany: return true;
				case ECpcBool.ReduceOpenTune: return true;
			}

			return base.GetDefault_BoolValue(v);
		}

		public override void AddCustomMetaProviders(List<MetaProvider> list)
		{
			list.Add(PelroFenCustom.ProviderMetaID);
		}
	}
}
