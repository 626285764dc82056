/*
 * Builds and caches the application version string. The string can be set directly through the
 * string Init, or read once from the file version info of the assembly passed to the other Init.
 * GetFullVersionString appends the current customization's edition text.
 */
using System.Diagnostics;
using System.Reflection;
using UIC.PlatformDepended;

namespace UIC.Helpers
{	
	public class AppVersion
	{
		static Assembly m_MainAssembly;

		public static void Init(Assembly assemblyExe)
		{
			m_MainAssembly = assemblyExe;
		}

        static string g_Version = "";

        public static string GetFullVersionString()
        {                        
            return Get() + CPC.Customization.Manager.Current.GetAppEdition();
        }
		public static void Init(string v)
		{
			g_Version = v;
		}
		public static string Get()
		{
			if(g_Version == "")
			{
				try
				{
                    // With no assembly nothing is cached, so the next call tries again.
                    if (m_MainAssembly == null) return "";

					var f = FileVersionInfo.GetVersionInfo(m_MainAssembly.Location);
                    string a = string.Format("{0}.{1:00}", f.ProductMajorPart, f.ProductMinorPart);

                    if (f.ProductBuildPart > 0)
                    {
                        a += string.Format(".{0:00}", f.ProductBuildPart);
                    }
                    if (f.ProductPrivatePart > 0)
                    {
                        a += (char)('a' + f.ProductPrivatePart - 1);
                    }                    
                    g_Version = a;
				}
				catch
				{
					// Any failure while reading version info caches "1.0" for good.
					g_Version = "1.0";
				}
			}

			return g_Version;
		}
	}
}
