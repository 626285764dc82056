using System;
using CPC.Engines.ProgEngine;

namespace BaseEngine
{
    public partial class Graph
    {
        static IEnginePlatformApi SpecterApi
        {
            get
            {
                EnginePlatformApiCPCImp a = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;
                return a == null ? null : a.OsWrapper;
            }
        }

        /// <summary>Turns the audio processor's spectrum on or off.</summary>
        public static void ApSpecterEnable(bool en)
        {
            if (SpecterApi != null)
                SpecterApi.EnAPI_AP_Specter_Enable(en);
        }

        /// <summary>count spectrum values in 0..max (the engine sends them as a number list), or null.</summary>
        public static int[] ApSpecterGetValues(int count, int max)
        {
            string s = SpecterApi == null ? null : SpecterApi.EnAPI_AP_Specter_GetValues(count, max);
            if (string.IsNullOrEmpty(s))
                return null;
            string[] parts = s.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int[] r = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                int.TryParse(parts[i], out r[i]);
            return r;
        }
    }
}
