/*
 * Holds remote-control settings and a teletext helper that asks the native engine whether teletext
 * is present. Teletext keeps one shared instance in _m, built when the class is first used,
 * alongside a per-instance counter that starts at zero.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace MinoBex
{
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:UseTabsCorrectly", Justification = "Reviewed.")]
    public class RemoteControl
    {
        /// <summary>
        /// Plain field holder; the two TimeSpan fields hold the first and second delay values.
        /// </summary>
        public class Settings
        {
            public string m_RcModuleID;
            public bool m_bOnlyFromThisModule;
            public bool m_StartupTreyTool;
            public string m_KeyForProgDvbStart;
            public string m_LaunchExeName;
            public bool m_bAnyKey;
            public System.TimeSpan m_MinFirstDelay;
            public System.TimeSpan m_MinSecondDelay;
        }
    }

    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:UseTabsCorrectly", Justification = "Reviewed.")]
    public class Teletext : BaseEngine.TeletextApi
    {
        /// <summary>
        /// Starts at zero in the constructor; each instance keeps its own count.
        /// </summary>
        private int m_EnableCounter;

        public Teletext()
        {
            m_EnableCounter = 0;
        }

        /// <summary>
        /// Marshals the bool return as a single byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsTeletextDetected()
        {
            // Passes a fixed 0L argument and returns the native result unchanged.
            return Module1.AV_IsTeletextDetected(0L);
        }

        /// <summary>
        /// The static initializer creates this instance once per application domain, before its
        /// first use.
        /// </summary>
        public static Teletext _m = new Teletext();
    }
}
