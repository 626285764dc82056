/*
 * Caches the engine's about information on first use and turns its licence and registration fields
 * into a localized status line.
 */
using BaseEngine;

using EngineWrapper.ProgEngine;
using CPC.Engines.ProgEngine;

using CPC.Customization;
using static CPC.Loc;

namespace UIC.Engines.ProgEngine
{
    public class EngineParamsCache
    {
        private static BaseEngine.AboutEngineInfo g_AboutEngineInfo;
        /// <summary>
        /// The info is fetched once from the default platform API and then kept for the life of the
        /// process, so later changes in the engine are not seen here.
        /// </summary>
        public static BaseEngine.AboutEngineInfo AboutEngineInfo
        {
            get
            {
                if(g_AboutEngineInfo == null)
                    g_AboutEngineInfo = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.GetAboutEngineInfo2();
                return g_AboutEngineInfo;
            }
        }

        public static bool IsAppRegistred()
        {
            // The platform decides which activation flag counts as registered.
            return GlobalCPC.CpcPlatform == ECpcPlatform.Windows_MeldaTra ? AboutEngineInfo.m_bMeldaTraActived : AboutEngineInfo.m_bProgTvActived;
        }

        public static string GetRegistrationStatus()
        {
            // Gen registered and days to trial end status msg
            if (AboutEngineInfo.m_LicenceType == ELicenceType.Free) return "";
            string s = "";
            // Free licences give an empty string. Registred yields the registered text only if the
            // platform's activation flag is set, otherwise the invalid licence text. Trial fills
            // in the trial days. Any other state leaves the string empty.
            switch (AboutEngineInfo.m_RegistrationState)
            {
                case ERegistrationState.Registred:
                    if (IsAppRegistred())
                        s = g.GetString("Registration_Registered");
                    else
                        s = g.GetString("Registration_InvalidLicense");
                    break;
                case ERegistrationState.Trial:
                    s = string.Format(g.GetString("Registration_Trial"), AboutEngineInfo.m_TrialDays);
                    break;
                case ERegistrationState.InvalidKey:
                    s = g.GetString("Registration_InvalidLicense");
                    break;
            }
            return s;
        }
    }
}
