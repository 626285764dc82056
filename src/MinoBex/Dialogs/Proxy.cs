using System;

namespace MinoBex.Dialogs
{
    public class Proxy : Base
    {
        public bool m_bEnabled;
        public String m_Host;
        public Int32 m_Port;
        /// <summary>
        /// Login and password matter only when this flag is set.
        /// </summary>
        public bool m_bAuthenticationEnabled; // k proxy_hostu, pouziti login a hesla
        public String m_Login;
        public String m_Password;
    }
}
