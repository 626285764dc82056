/*
 * Holds the main window's layout settings, reads and writes them in one ini section, and applies
 * them to the form. Load restores the panel flags and the normal-mode bounds, then may restore the
 * saved mode through SetMode, and Save writes the same keys back. SetMode and ApplyPanels set the
 * border, window state and panel visibility for a mode. AfterResizeOrMove records bounds the user
 * changes in normal mode, and InProcess is the shared flag that keeps the class's own bound
 * changes out of that record. Panels shown over the video are kept in a list and hidden whenever
 * the mode really changes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Tools;
using UIC.PlatformDepended;

namespace ElmeVex
{
    /// <summary>
    /// Layout of the main window: which panels are shown, the window mode, and the panels shown over the video in full screen.
    /// </summary>
    public class MainFormConfig
    {
        /// <summary>
        /// Every key that Load reads and Save writes is under this section.
        /// </summary>
        const string SECTION = "MainTVWindow";
        readonly MainForm m_Form;
        /// <summary>
        /// Holds the panels passed to ShowTopPanel that have not been hidden since.
        /// </summary>
        readonly List<Control> m_TopPanels = new List<Control>();
        /// <summary>
        /// Recorded when Fullscreen starts and compared in IsSamePositionListOnStartOfFullscreen.
        /// </summary>
        Point m_MousePosOnStartOfFullscreen;
        /// <summary>
        /// Bounds used in Normal mode; they default to 100,100 with a size of 960x600.
        /// </summary>
        Rectangle m_NormalBounds;

        public bool bShowToolBar = true, bShowStatusBar = true, bShowNavigatorBar = true, bShowEqualizerPanel, bShowQuickLinePanel,
            bShowChannelListPanel = true, bShowPanelsInFullScreen = true;
        public EAppMainWindowFullScreenMode Mode = EAppMainWindowFullScreenMode.Normal;
        // set while the form changes its own bounds, so those changes are not stored as the user's
        public bool InProcess;

        public MainFormConfig(MainForm f)
        {
            m_Form = f;
        }

        public void Load(NetIniFile ini)
        {
            bShowToolBar = ini.ReadBool(SECTION, "ShowToolBar", bShowToolBar);
            bShowStatusBar = ini.ReadBool(SECTION, "ShowStatusBar", bShowStatusBar);
            bShowNavigatorBar = ini.ReadBool(SECTION, "ShowNavigatorBar", bShowNavigatorBar);
            bShowEqualizerPanel = ini.ReadBool(SECTION, "ShowEqualizerPanel", bShowEqualizerPanel);
            bShowQuickLinePanel = ini.ReadBool(SECTION, "ShowQuickLinePanel", bShowQuickLinePanel);
            bShowChannelListPanel = ini.ReadBool(SECTION, "ShowChannelListPanel", bShowChannelListPanel);
            bShowPanelsInFullScreen = ini.ReadBool(SECTION, "ShowPanelsInFullScreen", bShowPanelsInFullScreen);
            m_NormalBounds = new Rectangle(ini.ReadInt(SECTION, "Left", 100), ini.ReadInt(SECTION, "Top", 100),
                ini.ReadInt(SECTION, "Width", 960), ini.ReadInt(SECTION, "Height", 600));
            // If no part of the saved rectangle overlaps the virtual desktop, only its location is
            // reset to 100,100 and the saved size is kept.
            if (!SystemInformation.VirtualScreen.IntersectsWith(m_NormalBounds))
                m_NormalBounds.Location = new Point(100, 100);
            // The flag keeps AfterResizeOrMove from recording this bounds change.
            InProcess = true;
            m_Form.Bounds = m_NormalBounds;
            InProcess = false;
            // The mode is stored as an int and cast back. SetMode returns at once if it equals the
            // current Mode, which starts as Normal.
            if (CMyOptions._m.m_bStartup_RestoreWindowMode)
                SetMode((EAppMainWindowFullScreenMode)ini.ReadInt(SECTION, "Mode", (int)Mode));
        }

        public void Save(NetIniFile ini)
        {
            ini.WriteBool(SECTION, "ShowToolBar", bShowToolBar);
            ini.WriteBool(SECTION, "ShowStatusBar", bShowStatusBar);
            ini.WriteBool(SECTION, "ShowNavigatorBar", bShowNavigatorBar);
            ini.WriteBool(SECTION, "ShowEqualizerPanel", bShowEqualizerPanel);
            ini.WriteBool(SECTION, "ShowQuickLinePanel", bShowQuickLinePanel);
            ini.WriteBool(SECTION, "ShowChannelListPanel", bShowChannelListPanel);
            ini.WriteBool(SECTION, "ShowPanelsInFullScreen", bShowPanelsInFullScreen);
            ini.WriteInt(SECTION, "Left", m_NormalBounds.Left);
            ini.WriteInt(SECTION, "Top", m_NormalBounds.Top);
            ini.WriteInt(SECTION, "Width", m_NormalBounds.Width);
            ini.WriteInt(SECTION, "Height", m_NormalBounds.Height);
            ini.WriteInt(SECTION, "Mode", (int)Mode);
        }

        /// <summary>Remembers the user's window bounds in normal mode.</summary>
        public void AfterResizeOrMove(bool resize)
        {
            // Only a user change in Normal mode, with the window neither minimized nor maximized,
            // updates the stored bounds.
            if (InProcess || Mode != EAppMainWindowFullScreenMode.Normal || m_Form.WindowState != FormWindowState.Normal) return;
            m_NormalBounds = m_Form.Bounds;
        }

        public void SetMode(EAppMainWindowFullScreenMode mode)
        {
            if (Mode == mode) return;
            // InProcess stays set through every bounds and state change up to the end of the
            // method.
            InProcess = true;
            // Panels shown over the video are hidden before the layout changes.
            HideTopPanels();
            Mode = mode;
            // Maximization counts as normal, keeping the sizable border and panels; every other
            // mode is borderless.
            bool normal = mode == EAppMainWindowFullScreenMode.Normal || mode == EAppMainWindowFullScreenMode.Maximization;
            // The window is restored first so the bounds set below act on a restored window;
            // Maximization maximizes it again at the end.
            m_Form.WindowState = FormWindowState.Normal;
            m_Form.FormBorderStyle = normal ? FormBorderStyle.Sizable : FormBorderStyle.None;
            ApplyPanels();
            if (mode == EAppMainWindowFullScreenMode.Fullscreen)
            {
                m_MousePosOnStartOfFullscreen = Control.MousePosition;
                // Full screen takes the bounds of the screen the form is currently on.
                m_Form.Bounds = Screen.FromControl(m_Form).Bounds;
            }
            else if (mode == EAppMainWindowFullScreenMode.Maximization)
                m_Form.WindowState = FormWindowState.Maximized;
            else
                m_Form.Bounds = m_NormalBounds;
            InProcess = false;
        }

        /// <summary>Shows the panels the config asks for; in full screen and TV window mode only the video.</summary>
        public void ApplyPanels()
        {
            bool normal = Mode == EAppMainWindowFullScreenMode.Normal || Mode == EAppMainWindowFullScreenMode.Maximization;
            // hidden panels write their state back here (FormHidden): the mode hides them, not the user
            bool tb = bShowToolBar, sb = bShowStatusBar, nb = bShowNavigatorBar;
            m_Form.MainMenu.Visible = normal;
            m_Form.ToolBar.Visible = normal && bShowToolBar;
            m_Form.StatusBarPanel.Visible = normal && bShowStatusBar;
            m_Form.NavigationPanel.Visible = normal && bShowNavigatorBar;
            m_Form.EqualizarPanel.Visible = normal && bShowEqualizerPanel;
            m_Form.QuickUrlPanel.Visible = normal && bShowQuickLinePanel;
            // The splitter is shown and hidden together with the left panel.
            m_Form.m_LeftPanel.Visible = m_Form.skinSpliter1.Visible = normal && bShowChannelListPanel;
            if (normal) m_Form.m_LeftPanel.Dock = DockStyle.Left;
            bShowToolBar = tb; bShowStatusBar = sb; bShowNavigatorBar = nb;
        }

        /// <summary>True while the mouse stays where it was when full screen started.</summary>
        public bool IsSamePositionListOnStartOfFullscreen(Point mp)
        {
            return mp == m_MousePosOnStartOfFullscreen;
        }

        public bool IsTopPanelVisible(Control panel)
        {
            // A panel counts only while it is in the list and still visible.
            return m_TopPanels.Contains(panel) && panel.Visible;
        }

        public void ShowTopPanel(Control panel, DockStyle dock)
        {
            panel.Dock = dock;
            panel.Visible = true;
            panel.BringToFront();
            // The Contains check keeps a panel shown several times in the list just once.
            if (!m_TopPanels.Contains(panel)) m_TopPanels.Add(panel);
        }

        public void HideTopPanel(Control panel)
        {
            // A panel that is not in the list is left unchanged.
            if (!m_TopPanels.Remove(panel)) return;
            panel.Visible = false;
        }

        void HideTopPanels()
        {
            // The list is copied first because HideTopPanel removes items from it during the loop.
            foreach (var p in m_TopPanels.ToArray()) HideTopPanel(p);
        }
    }
}
