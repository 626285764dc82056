namespace BaseEngine
{
    /// <summary>
    /// Name, version and licence state of the engine, shown in the About box.
    /// </summary>
    public class AboutEngineInfo
    {
        public string Name;
        public string LongName;
        public string PackageName;
        public string Version;
        public string m_ExtName;
        public ELicenseType m_LicenseType;
        public ELicenceType m_LicenceType;
        public ERegistrationState m_RegistrationState;
        public int m_TrialDays;
        public bool m_bProgTvActived;
        public bool m_bProgDVBActived;
        public bool m_bMeldaTraActived;
    }
}
