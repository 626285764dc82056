// Stand-in for the vendor's online activation server (pro version keys). No server is reachable
// here, so every activation request is refused.
namespace CPC.UI
{
    internal static class ActivationServer
    {
        /// <summary>Always false: the key is not activated.</summary>
        public static bool Activate(string key, string email, string name, string hardwareID, string oldHardwareID, out string error)
        {
            error = "Activation server is not available";
            return false;
        }
    }
}
