/*
 * Carries Chromecast device data and a static event that tells subscribers the number of
 * Chromecast devices found has changed.
 */
using Tools;

namespace CPC.Engines
{
    public class ChromecastDeviceInfo
    {
        public string Name;
        public string Description;
        public string ID;
    }

    public class CpcChromecast
    {
        public static event CountOfChromecastDevicesChangedHandler CountOfChromecastDevicesChanged;
        /// <summary>
        /// Raises the event with the new count only when a handler is attached.
        /// </summary>
        public static void DoCountOfChromecastDevicesChanged(int c)
        {
            if (CountOfChromecastDevicesChanged != null)
            {
                CountOfChromecastDevicesChanged(c);
            }
        }

        public delegate void CountOfChromecastDevicesChangedHandler(int count);
    }
}
