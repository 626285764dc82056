/*
 * Holds plain data describing loadable modules and the key that identifies each one.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ChFormat;

namespace MinoBex
{
    /// <summary>
    /// A fresh ID has a null string and type None, which marks it as not set.
    /// </summary>
    public class CModuleID
    {
        public string m_ID;
        public EModuleClass m_Type;

        /// <summary>
        /// Setting the defaults explicitly keeps m_Type at None even if the enum's zero value is
        /// something else.
        /// </summary>
        public CModuleID()
        {
            m_ID = null;
            m_Type = EModuleClass.None;
        }
    }

    public class CModuleInfo
    {
        public EModuleClass m_Type;
        public string m_Name;
        public string m_FileName;
        public int m_Version;
        public int m_ApiVersion;
        public bool m_bEnabled;
        public bool m_bDialogExists;

        /// <summary>
        /// Builds a new key on each call from the type and file name, so changing m_FileName later
        /// changes the IDs produced afterwards.
        /// </summary>
        public CModuleID GetModuleID()
        {
            CModuleID c = new CModuleID();
            c.m_Type = m_Type;
            c.m_ID = m_FileName;
            return c;
        }
    }

    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:UseTabsCorrectly", Justification = "Reviewed.")]
    public class Modules
    {
    }
}
