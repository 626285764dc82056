/*
 * Plain data holder for a Chromecast device's name, description and identifier.
 */
namespace CPC.Engines
{
    public class ChromecastDeviceInfo
    {
        public string Name;
        public string Description;
        public string ID;
    }
}
