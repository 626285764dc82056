/*
 * Carries a user agent string and a header map as plain public fields.
 */
using System.Collections.Generic;

namespace NoPCL {
    public class MyWebClientExtParams {
        /// <summary>
        /// Both fields stay null unless a caller assigns them.
        /// </summary>
        public string UserAgentOrEmpty;
        public Dictionary<string, string> CustomHeadersOrEmpty;
    }
}
