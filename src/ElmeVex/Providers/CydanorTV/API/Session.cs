/*
 * Holds a session identifier and its name, both empty strings until set.
 */
namespace ElmeVex.Providers.CydanorTV.API
{
    internal class Session
    {
        internal string m_SID = "";
        internal string m_SidName = "";
    }
}
