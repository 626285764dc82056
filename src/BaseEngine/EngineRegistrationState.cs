namespace BaseEngine
{
    /// <summary>
    /// Registration (licence) state of the engine as it reports it.
    /// </summary>
    public class EngineRegistrationState
    {
        public enum ELongRegistrationState { Nope, ERegistered, ETrial, ETrialExpired, Expired, ETrialExpired2, EDeactivated, Registered = ERegistered, sIsRegistered = ERegistered }

        public ELongRegistrationState m_LongState;
        public ELicenseType m_LicenceType;
        public string m_HardwareID;
        public string m_Name;
        public int m_TrialDays;
    }
}
