using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Windows.Forms;
using CPC;

namespace ElmeVex
{
    public class GlobalResources
    {
        public static ImageList m_ChannelTreeImageList;
        static BaseEngine.AboutEngineInfo m__AboutEngine;
        /// <summary>
        /// Fetched from the engine on first access and cached for the process lifetime.
        /// </summary>
        public static BaseEngine.AboutEngineInfo m_AboutEngine
        {
            get
            {
                if (m__AboutEngine == null)
                {
                    m__AboutEngine = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.GetAboutEngineInfo2();
                }
                return m__AboutEngine;
            }
        }
        public static int SafeToInt(string s)
        {
            return Tools.MyStrings.SafeToInt(s);
        }
        public static uint SafeToUInt32(string s)
        {
            uint v;
            return s != null && uint.TryParse(s.Trim(), out v) ? v : 0;
        }
        public static string GetAssemblyVersion(string fname)
        {
            try
            {
                // Returns "none" when the file is missing or is not a .NET assembly.
                return System.Reflection.AssemblyName.GetAssemblyName(fname).Version.ToString();
            }
            catch { }
            return "none";
        }
        public static string GetRegistrationStatus(bool isProgTV)
        {
            // An empty string means there is nothing to show, both for Standard licences and for
            // registration states not listed in the switch.
            if (m_AboutEngine.m_LicenceType == BaseEngine.ELicenceType.Standard) return "";
            string txt = "";
            switch (m_AboutEngine.m_RegistrationState)
            {
                case BaseEngine.ERegistrationState.Registred:
                    // A registered key still counts as invalid unless the product being shown is
                    // activated.
                    if (isProgTV ? m_AboutEngine.m_bProgTvActived : m_AboutEngine.m_bProgDVBActived)
                    {
                        txt = Loc.GetString("Registration_Registered");
                    }
                    else txt = Loc.GetString("Registration_InvalidLicense");
                    break;
                case BaseEngine.ERegistrationState.Trial:
                    txt = string.Format(Loc.GetString("Registration_Trial"), m_AboutEngine.m_TrialDays);
                    break;
                case BaseEngine.ERegistrationState.InvalidKey:
                    txt = Loc.GetString("Registration_InvalidLicense");
                    break;
            }
            return txt;
        }

        public static RegionInfo m_OriginalRegion;

        public static bool bCommandLinePresent;
    }//class


#if DUPLICATE // built from src/ElmeVex/ChannelLogosManagerBC.cs
    public class ChannelLogosManagerBC : Tools.ChannelLogosManager
    {
        public ChannelLogosManagerBC() { }

        /// <summary>
        /// Returns null on any failure.
        /// </summary>
        public System.Drawing.Image GetImageByStrictName2(string name)
        {
            try
            {
                // A URL name is served only from the local download cache. When it is not cached,
                // the logo base lookup is tried with the URL as the name.
                if (name.IndexOf("://") > 0)
                {
                    NoPCL.PclFile fn = global::ExchangeHub.LogosDownloader.GetLocalFileNameForHttp(global::ExchangeHub.LogosDownloader.EType.ChLogo, name);
                    if (fn != null && fn.IsExists())
                    {
                        return System.Drawing.Image.FromFile(fn.GetLongFileName());
                    }
                }
                return CommonWin32.ChLogosBase._m.GetLogoFromStrictName(name);
            }
            catch { }
            return null;
        }
        static public ChannelLogosManagerBC _m = new ChannelLogosManagerBC();
        override protected string TryFindLogoInBaseByName(string caption) { return CommonWin32.ChLogosBase._m.GetLogoName(caption, false); }

        public System.Drawing.Image GetImage(BaseTypes.Channel ch)
        {
            System.Drawing.Image img = null;
            string fn_s = "";
            try
            {
                NoPCL.PclFile fn = TryGetLocalFileName(ch, "*");
                fn_s = fn == null ? "" : fn.GetLongFileName();
                if (!string.IsNullOrEmpty(fn_s))
                {
                    // A leading '*' marks a name in the logo base instead of a file path. The
                    // first two characters are stripped before the lookup.
                    if (fn_s[0] != '*')
                    {
                        try
                        {
                            img = System.Drawing.Image.FromFile(fn_s);
                        }
                        catch
                        {
                            // Clears the cached file name and resolves it again, so the next call
                            // can pick up a fresh file. This call still returns null.
                            ch.m_LogoFileNameCache = null; TryGetLocalFileName(ch, "*");
                        }
                    }
                    else
                    {
                        fn_s = fn_s.Remove(0, 2);
                        img = CommonWin32.ChLogosBase._m.GetLogoFromStrictName(fn_s);
                    }
                }
            }
            catch { }
            // Logging is kept separate so that a logging failure never loses the image.
            try
            {
                if (global::ExchangeHub.TaskManager._m.m_Log != null && global::ExchangeHub.TaskManager._m.m_Log.IsLogEnabled)
                {
                    global::ExchangeHub.TaskManager._m.m_Log.WriteLine(string.Format("ChLogo {0}({1}) -{2}", ch.m_Caption, fn_s == null ? "" : fn_s, img == null ? "null" : "OK"));
                }
            }
            catch { }
            return img;
        }

        override public void GetImageList2(BaseTypes.Channel ch, System.Collections.Generic.List<string> list, out string current)
        {
            CommonWin32.ChLogosBase._m.GetImageNames(list);
            base.GetImageList2(ch, list, out current);
        }
    }//class
#endif
}
