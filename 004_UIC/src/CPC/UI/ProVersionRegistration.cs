namespace CPC.UI
{
    /// <summary>The pro version: the limit of the free version and the activation by key.</summary>
    public static class ProVersionRegistration
    {
        /// <summary>False (after telling the user) when the function needs the pro version.</summary>
        public static bool CheckAndShowLimitMessage(bool dvbfunction)
        {
            return CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage();
        }

        /// <summary>Sends the key to the activation server; false when it is not accepted.</summary>
        public static bool ManualActivation(string key, string email, string name, string hardwareID, string oldHardwareID)
        {
            string error;
            if (string.IsNullOrEmpty(key))
                return false;
            bool ok = ActivationServer.Activate(key, email, name, hardwareID, oldHardwareID, out error);
            if (!ok && CPC.CpcApi2.Owner != null)
                CPC.CpcApi2.Owner.Dlg_ErrorText(error);
            return ok;
        }
    }
}
