using BaseEngine;

namespace CPC.Engines.ProgEngine
{
    /// <summary>
    /// The platform engine as the desktop program uses it (plugins menu included).
    /// </summary>
    public class ProgDvbEngine2 : MeldaTraEngineCPC
    {
        public ProgDvbEngine2(GraphID graphid, out bool ok, ref string err, EnginePlatformApiCPCImp api)
            : base(graphid, out ok, ref err, false, api)
        {
        }
    }
}
