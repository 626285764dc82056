using System;
using System.IO;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex
{
    /// <summary>
    /// The classic OSD windows: one helper per window, the OSD skin (ini section "OSD") and the HD mode.
    /// </summary>
    public partial class COSDManager
    {
        static public COSDManager manager = new COSDManager();

        public OSDWindowHelper osdCaption = new OSDWindowHelper_ChannelCaption();
        public OSDWindowHelper osdPassword = new OSDWindowHelper_OSDPasswordForm();
        public OSDWindowHelper osdMainDialog = new OSDWindowHelper_OSDNewMainDialogForm();
        public OSDWindowHelper osdEPGGrid = new OSDWindowHelper_OSDEpgGridForm();
        public OSDWindowHelper osdEPGList = new OSDWindowHelper_OSDEpgListForm();
        /// <summary>
        /// Scanned front to back: the first open dialog in this order is the dialog form.
        /// </summary>
        readonly OSDWindowHelper[] m_Windows;

        public SkinObjectCollection m_CurrentSkin2;
        /// <summary>Set by the main form while it changes its style; OSD drawing waits.</summary>
        public bool bMainWindowStyleChanging = false;
        public bool m_bCreateChannelListInGlobalMode = false;
        /// <summary>Handlers open the OSD guide (grid or list).</summary>
        public event Action ShowEpgDialog;

        string m_SkinFileName;
        EUseHDSkinMode m_HdMode;

        COSDManager()
        {
            m_Windows = new OSDWindowHelper[] { osdExitConfirmation, osdPassword, osdSmallMainDialog, osdMainDialog, osdChannelList, osdEPGGrid, osdEPGList,
                osdTeletext, osdZoom, osdTimeshift, osdVolume, osdMute, osdRecordStatistic, osdCaption, osdRecordInd };
            var ini = CMyOptions.ProgDVB_Ini;
            m_SkinFileName = ini.ReadString("OSD", "SkinFileName", "");
            m_HdMode = (EUseHDSkinMode)ini.ReadInt("OSD", "HDSkinMode", (int)EUseHDSkinMode.HdIfGoodSize);
            LoadSkin();
            // the volume and mute the user sets through the UIC actions and the volume bar (as the UIC OSD shows them)
            CPC.Engines.Audio._m.VolumeManualChanging += s => { if (s == CPC.Engines.Audio.EVolumeChangingSource.User) osdVolume.Show(); };
        }

        /// <summary>
        /// In HD mode "name.hd.xsosd" is used when it exists beside "name.xsosd".
        /// No file leaves m_CurrentSkin2 null.
        /// </summary>
        void LoadSkin()
        {
            m_CurrentSkin2 = null;
            string file = m_SkinFileName;
            if (file.Length == 0) return;
            if (IsHdMode && file.EndsWith(".xsosd", StringComparison.OrdinalIgnoreCase))
            {
                string hd = file.Substring(0, file.Length - 6) + ".hd.xsosd";
                if (File.Exists(hd)) file = hd;
            }
            if (File.Exists(file))
            {
                SkinInfo info;
                m_CurrentSkin2 = SkinObjectCollection.LoadFrom(file, out info);
            }
        }

        public string GetOsdSkinName() { return m_SkinFileName; }

        public EUseHDSkinMode GetHdOsdMode() { return m_HdMode; }

        /// <summary>
        /// HdIfGoodSize: HD when the screen holds a full HD OSD (1920x1080, see BaseOsdForm.GetMaxWindowSize).
        /// </summary>
        public bool IsHdMode
        {
            get
            {
                if (m_HdMode == EUseHDSkinMode.HdIfGoodSize)
                {
                    var r = Screen.PrimaryScreen.Bounds;
                    return r.Width >= 1920 && r.Height >= 1080;
                }
                return m_HdMode == EUseHDSkinMode.OnlyHD;
            }
        }

        /// <summary>The graph OSD windows are drawn on; null when nothing plays.</summary>
        public BaseEngine.Graph GetVideoWindow()
        {
            var g = CPC.Engines.Main.GetCurrentGraph();
            return g == null || g.IsInvalid() ? null : g;
        }

        /// <summary>The engine hid native OSD window ID after its visible time.</summary>
        public void OnHideWindowProc(long ID)
        {
            foreach (var w in m_Windows)
            {
                var f = w.Form as BaseOsdForm;
                if (f != null && f.GetOsdWindowID() == ID)
                    w.Hide();
            }
        }

        /// <summary>Hides the windows shown longer than the OSD display time (the native overlay hid them).</summary>
        public void HideExpiredWindows()
        {
            foreach (var w in m_Windows)
            {
                var f = w.Form as BaseOsdForm;
                if (f != null && f.Visible && f.IsRequestClose(DateTime.UtcNow, CMyOptions._m.UI.m_AutoHidePanelsTime))
                    w.Hide();
            }
        }

        public OSDWindowHelper GetDialogForm()
        {
            foreach (var w in m_Windows)
            {
                var f = w.Form as BaseOsdForm;
                if (f != null && f.Visible && f.IsDialogWnd())
                    return w;
            }
            return null;
        }

        /// <summary>Radio windows do not stack: the others are hidden when one opens.</summary>
        public void HideAllRadioWindowsExcludeThis(int osdWindowID)
        {
            foreach (var w in m_Windows)
            {
                var f = w.Form as BaseOsdForm;
                if (f != null && f.GetOsdWindowID() != osdWindowID && f.IsRadioMode())
                    w.Hide();
            }
        }

        // same values as CPC.Actions.BaseAction.EOsdKeys (the OSD windows' keys) where both have the key
        public enum EKeys
        {
            None = -1,
            Zero = 0, One, Two, Three, Four, Five, Six, Seven, Eight, Nine,
            OK = 101, Left, Right, Up, Down,
            CLEAR = 106, ZoomIn = 111, ZoomOut = 112,
            Key_NOW = 120, Key_TAB_UP, Key_TAB_DOWN,
            VK_LEFT, VK_RIGHT, VK_UP, VK_DOWN, VK_BLUE,
        }

        public enum EDialogType { Any, NotVolume }

        public enum EUseHDSkinMode { OnlySD, OnlyHD, HdIfGoodSize }
    }
}
