/*
 * Manages ten on-screen display windows for the MinoBex OSD layer. Init puts one helper per window
 * kind into a fixed slot array, reads the enabled flag, the visibility interval and the skin path
 * from the INI config, and passes them to MinoBex.OSD. Callers must run Init before using the
 * other methods, because the slots stay null until then. Remote-control keys go to the first
 * window whose open form is a dialog. When OSD reports that a window timed out, the window with
 * that OSD ID is hidden. Callers reach the single shared instance through the static manager
 * field.
 */
using MinoBex;
using DaldeRix.Skins;
using System.Windows.Forms;
using System.IO;

namespace ElmeVex
{
    public class OSDManager
    {
        /// <summary>
        /// Digit keys use their own value from 0 to 9, while the navigation keys start at 101 so
        /// the two ranges never overlap.
        /// </summary>
        public enum EKeys
        {
            OK = 101,
            Left = 102,
            Right = 103,
            Up = 104,
            Down = 105,
            Num0 = 0,
            Num1 = 1,
            Num2 = 2,
            Num3 = 3,
            Num4 = 4,
            Num5 = 5,
            Num6 = 6,
            Num7 = 7,
            Num8 = 8,
            Num9 = 9,
        }

        public OSDWindowHelper osdCaption = new OSDWindowHelper_ChannelCaption();
        public OSDWindowHelper osdSubtitle = new OSDWindowHelper_OSDSubtitleForm();
        public OSDWindowHelper osdRecordInd = new OSDWindowHelper_RecordIndForm();
        public OSDWindowHelper osdChannelList = new OSDWindowHelper_OSDChannelListForm();
        public OSDWindowHelper osdMute = new OSDWindowHelper_MuteForm();
        public OSDWindowHelper osdVolume = new OSDWindowHelper_VolumeForm();
        public OSDWindowHelper osdEnterChannelNumber = new OSDWindowHelper_OSDChannelNumberForm();
        public OSDWindowHelper osdMainDialog = new OSDWindowHelper_OSDMainDialogForm();
        public OSDWindowHelper osdTeletext = new OSDWindowHelper_OSDTeletextForm();
        public OSDWindowHelper osdEPG = new OSDWindowHelper_OSDEpgForm();
        /// <summary>
        /// Init fixes the slot order, and GetOsdForms returns its forms in that same order.
        /// </summary>
        public OSDWindowHelper[] m_Windows = new OSDWindowHelper[10];
        private bool m_bEnabled;
        /// <summary>
        /// Holds seconds and is multiplied by 1000 before it is passed to SetSettings.
        /// </summary>
        private int m_VisibleInterval;
        private string m_SkinFileName;
        public SkinObjectCollection m_CurrentSkin;

        private void LoadSkin()
        {
            // Clearing the skin first means an empty or missing path leaves no skin from an
            // earlier load.
            m_CurrentSkin = null;
            SkinInfo sinfo;
            if (m_SkinFileName.Length > 0 && File.Exists(m_SkinFileName))
            {
                m_CurrentSkin = SkinObjectCollection.LoadFrom(m_SkinFileName, out sinfo);
            }
        }
        public void Init(bool foreditor)
        {
            m_Windows[0] = osdCaption;
            m_Windows[1] = osdSubtitle;
            m_Windows[2] = osdRecordInd;
            m_Windows[3] = osdChannelList;
            m_Windows[4] = osdMute;
            m_Windows[5] = osdVolume;
            m_Windows[6] = osdEnterChannelNumber;
            m_Windows[7] = osdMainDialog;
            m_Windows[8] = osdTeletext;
            m_Windows[9] = osdEPG;
                // In editor mode only the slots are filled: the config is not read, no skin is
                // loaded and the hide callback is not subscribed.
                if (foreditor)
                return;

            IniFiles.CIniFile iniFile = new IniFiles.CIniFile(COptionsClass.GetConfigName());

            m_bEnabled = iniFile.ReadBool("OSD", "Enabled", true);
            m_VisibleInterval = iniFile.ReadInt("OSD", "VisibleInterval", 5);
            m_SkinFileName = iniFile.ReadString("OSD", "SkinFileName", "");
            // A value outside 0 to 100, such as 150 or -3, becomes 0, so SetSettings gets 0 ms.
            // The default of 5 gives 5000 ms.
            if (m_VisibleInterval < 0 || m_VisibleInterval > 100)
                m_VisibleInterval = 0;
            MinoBex.OSD.SetSettings(m_bEnabled, m_VisibleInterval * 1000);
            for (int i = 0; i < m_Windows.GetLength(0); i++)
                m_Windows[i].m_bEnabled = iniFile.ReadBool("OSD", "OsdWin_" + m_Windows[i].GetType().ToString(), true);
            LoadSkin();
    	    // Timeouts raised by OSD come back through OnHideWindowProc, which matches them
    	    // against the forms in the slots.
    	    OSD.OnHideWindow += new OSD.COnHideWindow(OnHideWindowProc);
        }

        public OSDForm[] GetOsdForms()
        {

            OSDForm[] osdForms = new OSDForm[m_Windows.GetLength(0)];
            for (int i = 0; i < m_Windows.GetLength(0); i++)
            {
                // Each form is handed to the caller and then detached from its helper. With m_Form
                // null, the key routing and hide lookup skip that helper.
                m_Windows[i].CreateForm();

                osdForms[i] = m_Windows[i].m_Form;
                m_Windows[i].m_Form = null;
            }
            return osdForms;
        }

        public void SetOptions(bool enabled, int interval, string skinName)
        {
            m_bEnabled = enabled;
            m_VisibleInterval = interval;
            m_SkinFileName = skinName;

            // The interval is used as given, converted to milliseconds.
            MinoBex.OSD.SetSettings(m_bEnabled, m_VisibleInterval * 1000);

            IniFiles.CIniFile iniFile = new IniFiles.CIniFile(COptionsClass.GetConfigName());
            iniFile.WriteBool("OSD", "Enabled", m_bEnabled);
            iniFile.WriteInt("OSD", "VisibleInterval", m_VisibleInterval);
            iniFile.WriteString("OSD", "SkinFileName", m_SkinFileName);

            // The per-window flags are written under the same key scheme that Init reads.
            for (int i = 0; i < m_Windows.GetLength(0); i++)
                iniFile.WriteBool("OSD", "OsdWin_" + m_Windows[i].GetType().ToString(), m_Windows[i].m_bEnabled);
        }
        public bool IsEnabled()
        {
            return m_bEnabled;
        }
        public int GetVisibleInterval()
        {
            return m_VisibleInterval;
        }
        public string GetOsdSkinName()
        {
            return m_SkinFileName;
        }

        /// <summary>
        /// The instance exists as soon as the type is used, but its slots stay empty until Init
        /// runs.
        /// </summary>
        static public OSDManager manager = new OSDManager();

        /// Вызывается как синхронный обработчик из Osd.cpp при выходе за пределы таймаута активности
        private void OnHideWindowProc(long ID)
        {
			// Every helper whose form has the matching ID is hidden.
			for (int i = 0; i < m_Windows.GetLength(0); i++)
            {
                if (m_Windows[i].m_Form != null && 
                    m_Windows[i].m_Form.GetOsdWindowID() == ID )
                {
                    m_Windows[i].Hide();
                }
            }
        }
        public bool SendRcKey(EKeys key)
        {
            // When the OSD is disabled, the method returns false and leaves every window
            // untouched.
            if (m_bEnabled)
            {
                for (int i = 0; i < m_Windows.GetLength(0); i++)
                {
                    if (m_Windows[i].m_Form != null && m_Windows[i].m_Form.IsDialogWnd())
                    {
                        // Only the first dialog window gets the key. True from the form hides it,
                        // false shows it. Either way the key counts as handled.
                        if (m_Windows[i].m_Form.SendRcKey(key))
                            m_Windows[i].Hide();
                        else
                            m_Windows[i].Show();
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Uses the same search as SendRcKey and returns null when the OSD is disabled or no dialog
        /// form is open.
        /// </summary>
        public OSDWindowHelper GetDialogForm()
        {
            if (m_bEnabled)
            {
                for (int i = 0; i < m_Windows.GetLength(0); i++)
                {
                    if (m_Windows[i].m_Form != null && m_Windows[i].m_Form.IsDialogWnd())
                    {
                        return m_Windows[i];
                    }
                }
            }
            return null;
        }
        public void HideAllRadioWindowsExcludeThis(BaseOsdForm excl)
        {
            for (int i = 0; i < m_Windows.GetLength(0); i++)
            {
                // Radio-mode windows other than excl are hidden. Passing null hides every radio
                // window that has a form.
                if (m_Windows[i].m_Form != null && m_Windows[i].m_Form != excl && m_Windows[i].m_Form.IsRadioMode())
                    m_Windows[i].Hide();
            }
        }
    }
}
