using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseEngine;
using DaldeRix.Skins;
using UIC.MultiChannel;

namespace ElmeVex.VideoPanels
{
    /// <summary>
    /// The video area of the main window: one tab per video page. Played graphs go to the
    /// all-channels page (a multi video control), background records to their own page.
    /// </summary>
    public class Manager : MultiChannelManagerBase
    {
        public static Manager _m;

        internal MainForm m_MainForm;
        internal SkinTabControl m_TabControl;
        /// <summary>Tab of the all-channels page; holds the multi video control.</summary>
        internal SkinTabPage m_AllTabPage;
        internal StatusBarManager m_GlobalStatusBar;
        internal VodStatic m_VodStatic = new VodStatic();
        /// <summary>Mouse position while the main window is dragged by a video panel.</summary>
        public Point m_FrameMove_LastMousePosition;
        Point m_LastMousePosition;
        readonly List<BaseVideoPage> m_Pages = new List<BaseVideoPage>();

        public Manager(MainForm f)
        {
            _m = this;
            m_MainForm = f;
            m_TabControl = f.m_VideoTabControl;
            m_GlobalStatusBar = f.m_StatusBarManager;
            m_AllTabPage = new SkinTabPage();
            var mvc = new MultiVideoControl { Dock = DockStyle.Fill };
            // the form's video panel handlers: left double-click toggles full screen, a press goes to the mouse bindings
            mvc.MouseDown += f.m_VideoPanel_MouseDown;
            mvc.MouseDoubleClick += f.m_VideoPanel_MouseDoubleClick;
            m_AllTabPage.Controls.Add(mvc);
            m_TabControl.SelectedIndexChanged += (s, e) =>
            {
                var p = GetCurrentPage();
                if (p != null) p.OnPageSelected();
            };
        }

        internal void OnAddPage(BaseVideoPage p) { m_Pages.Add(p); }
        internal void OnRemovePage(BaseVideoPage p)
        {
            m_Pages.Remove(p);
            m_VodStatic.OnRemovePage(p);
        }

        /// <summary>Closes the service pages (not the multi video page); their graphs stay open.</summary>
        public void CloseAllServicePanels()
        {
            foreach (var p in m_Pages.ToArray())
                if (p is ServicePage && !p.IsMultiWindowControl()) p.RemovePage(false);
        }

        BaseVideoPage GetCurrentPage()
        {
            var t = m_TabControl.SelectedTab;
            return t == null ? null : t.Tag as BaseVideoPage;
        }

        /// <summary>No start-up placeholder page is made, so there is none to remove.</summary>
        public override void RemoveEmptyBlackPanel() { }

        public override IMultiVideoWindowPage IMultiChannelCreator_CreateBackgroundRecordPage(MultiChannelManagerBase m, MultiVideoWindowPageOwner owner)
        {
            var p = new BackgroundRecordPage(this, new BackgroundRecordGraghCollection());
            p.Owner = owner;
            return p;
        }

        public override IMultiVideoWindowPage IMultiChannelCreator_CreatePipPanelsPage(MultiChannelManagerBase m, MultiVideoWindowPageOwner owner)
        {
            var p = new DaldeRixMultiChannelPage(this);
            p.Owner = owner;
            return p;
        }

        public void Timer_PerSecond()
        {
            foreach (var p in m_Pages.ToArray()) p.Timer_PerSecond();
        }

        /// <summary>True when the mouse is where it was at the last call.</summary>
        public bool IsSamePosition(Point mp)
        {
            bool same = mp == m_LastMousePosition;
            m_LastMousePosition = mp;
            return same;
        }

        /// <summary>
        /// Video panel of the selected page (on the all-channels page the selected video, else the
        /// whole control); null without one.
        /// </summary>
        public SkinPanel GetCurrentVideoPanel()
        {
            var p = GetCurrentPage();
            var mp = p as DaldeRixMultiChannelPage;
            if (mp != null) return (mp.GetMultiVideoControl().SelectedPanel as SkinPanel) ?? mp.GetMultiVideoControl();
            return p == null ? null : p.m_BlackPanel;
        }

        /// <summary>Screen rectangle of the current video panel; empty without one.</summary>
        public Rectangle GetMainDisplayRectangle()
        {
            var panel = GetCurrentVideoPanel();
            if (panel == null || !panel.IsHandleCreated || !panel.Visible) return Rectangle.Empty;
            return panel.RectangleToScreen(panel.ClientRectangle);
        }

        public EKMPreviewResult KMPreview_KeyboardKey(IntPtr wnd, Keys key)
        {
            var p = GetCurrentPage();
            return p == null ? EKMPreviewResult.NotRequired : p.KMPreview_KeyboardKey(wnd, key);
        }

        /// <summary>A click on a service page (e.g. the background records) belongs to its controls.</summary>
        public EKMPreviewResult KMPreview_MouseEvent(IntPtr wnd, Point mouse_position, MouseButtons mb, int wheelDelta)
        {
            var p = GetCurrentPage();
            if (p is ServicePage && !p.IsMultiWindowControl() && p.m_TabPage.RectangleToScreen(p.m_TabPage.ClientRectangle).Contains(mouse_position))
                return EKMPreviewResult.RequiredByGui;
            return EKMPreviewResult.NotRequired;
        }
    }
}
