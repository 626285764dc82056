namespace BaseEngine
{
    /// <summary>
    /// What the user enters to register the engine.
    /// </summary>
    public class EngineRegistrationParams
    {
        public string m_Name;
        public string m_Key;
    }
}
