/*
 * Holds one static event reporting how many Chromecast devices are known, which any caller raises
 * through the static helper.
 */
using System;

namespace CPC.Engines
{
    public class CpcChromecast
    {
        #region events

        public delegate void CountOfChromecastDevicesChangedHandler(int count);
        public static event CountOfChromecastDevicesChangedHandler CountOfChromecastDevicesChanged;

        public static void DoCountOfChromecastDevicesChanged(Int32 c)
        {
            // With no subscribers the event is null, so the check keeps the call from throwing.
            if (CpcChromecast.CountOfChromecastDevicesChanged != null)
                CpcChromecast.CountOfChromecastDevicesChanged(c);
        }

        #endregion
    }
}
