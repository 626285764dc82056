/*
 * Plain holder for the application name, long name, version and package name, filled by
 * IAppResources.GetAppInfo; every field starts null.
 */
namespace UIC.PlatformDepended
{
    public class AppInfo
    {
        public string Name = null;
        public string LongName = null;
        public string Version = null;
        public string PackageName = null;
    }
}
