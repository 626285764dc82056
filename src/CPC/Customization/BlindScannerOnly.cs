/*
 * Customization for a build that only runs the blind IPTV search. The constructor enables that
 * provider by default, sets its default search range, ports and caption, and turns off new-version
 * notices. The overrides hide updates and TV source import, list only that provider's device and
 * force a 16:9 picture ratio.
 */
using System;
using System.Collections.Generic;
using UIC.BaseTypes;

namespace CPC.Customization
{
  class BlindScannerOnly : BaseCustom
  {
    public BlindScannerOnly()
    {
      Providers.Devices.NetProviders.g_BlindSearchIPTV.m_bDefaultEnabled = true;

      Providers.BlindSearchIPTVProvider.g_DefaultFromMulticast = "237.2.2.2";
      Providers.BlindSearchIPTVProvider.g_DefaultToMulticast = "237.2.2.250";
      Providers.BlindSearchIPTVProvider.g_DefaultFromPort = "1234";
      Providers.BlindSearchIPTVProvider.g_DefaultToPort = "1234";
      Providers.BlindSearchIPTVProvider.g_DefaultCaptionOrEmpty = "TV";

      GlobalCPC.NewVersionNotification = GlobalCPC.ENewVersionNotification.None;
    }

    public override bool IsHide(EHideFlags f)
    {
      switch (f)
      {
        case EHideFlags.Update: return true;
        case EHideFlags.TvSources_Import: return true;
        default: return false;
      }
    }

    public override bool GetDefault_BoolValue(EBool v)
    {
      // Every boolean option defaults to true except starting the application after boot.
      if (v == EBool.StartApplicationAfterBoot)
        return false;
      return true;
    }

    public override String GetAppEdition()
    {
      return " Blind Search";
    }

    public override bool IsHideThisDevice(DeviceID devID)
    {
      // A nonzero Compare means a different ID, so every device except the blind search one is
      // hidden.
      return Providers.Devices.NetProviders.g_BlindSearchIPTV.m_BaseDeviceID.m_ID.Compare(devID) != 0;
    }

    public override List<UIC.BaseTypes.DeviceIDWT> GetCustomDeviceListOrNull()
    {
      return new List<UIC.BaseTypes.DeviceIDWT>() { Providers.Devices.NetProviders.g_BlindSearchIPTV.m_BaseDeviceID };
    }

    public override UIC.BaseTypes.Ratio GetForceRatio()
    {
      return new UIC.BaseTypes.Ratio(16, 9);
    }
  }
}
