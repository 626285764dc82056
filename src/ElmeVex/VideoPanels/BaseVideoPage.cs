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
    /// One tab of the video area. Without a given tab page the page makes its own, with a black
    /// panel filling it, and adds it to the manager's tab control.
    /// </summary>
    public abstract class BaseVideoPage : IMultiVideoWindowPage, MovingMainFormByMouseInPanelOwner
    {
        internal Manager m_Manager;
        internal SkinTabPage m_TabPage;
        internal SkinPanel m_BlackPanel;
        /// <summary>Told when the page goes, so the next graph makes a new page.</summary>
        internal MultiVideoWindowPageOwner Owner;

        internal BaseVideoPage(Manager m, string caption, string name, SkinTabPage tabpage)
        {
            m_Manager = m;
            bool own = tabpage == null;
            m_TabPage = own ? new SkinTabPage() : tabpage;
            m_TabPage.Text = caption;
            m_TabPage.Name = name;
            m_TabPage.Tag = this;
            m_BlackPanel = new BlackPanel();
            m_BlackPanel.BackColor = Color.Black;
            m_BlackPanel.Dock = DockStyle.Fill;
            if (own)
            {
                m_TabPage.Controls.Add(m_BlackPanel);
                m_Manager.m_TabControl.TabPages.Add(m_TabPage);
            }
            m_Manager.OnAddPage(this);
            if (IsNeedAutoSelectPage())
                m_Manager.m_TabControl.SelectedTab = m_TabPage;
        }

        protected virtual bool IsNeedAutoSelectPage() { return true; }
        public virtual bool IsGoodForOSD() { return true; }
        public virtual bool IsMultiWindowControl() { return false; }
        public virtual void OnPageSelected() { }
        public virtual void Timer_PerSecond() { }
        public virtual EKMPreviewResult KMPreview_KeyboardKey(IntPtr wnd, Keys key) { return EKMPreviewResult.NotRequired; }

        /// <summary>Takes the tab away; closeGraphsInEngine also closes the page's graphs.</summary>
        public virtual void RemovePage(bool closeGraphsInEngine)
        {
            if (closeGraphsInEngine)
            {
                foreach (var w in GetVideoWindows())
                {
                    Graph g = CPC.Engines.Main.GetGraph(w.IBaseMultiChannelVideoWindow_GetGraphID());
                    if (g != null) g.Close();
                }
            }
            m_Manager.m_TabControl.TabPages.Remove(m_TabPage);
            m_Manager.OnRemovePage(this);
            if (Owner != null) Owner.OnRemovePage(this);
        }

        #region IMultiVideoWindowPage
        public abstract void AddGraph(GraphDescription descr);
        public abstract List<IBaseMultiChannelVideoWindow> GetVideoWindows();
        public abstract bool IMultiVideoWindowPage_SelectGraphOnPage(GraphID current);
        public abstract bool IMultiVideoWindowPage_RemoveGraphIfNeed(GraphID gr);
        #endregion

        #region MovingMainFormByMouseInPanelOwner
        /// <summary>false: the shared video panel menu is shown.</summary>
        public virtual bool OnContextMenu2(Control sender) { return false; }
        public virtual void OnMouseClick(Control sender, MouseEventArgs e2) { }
        public abstract void OnDoubleClick(MouseEventArgs e);
        #endregion
    }
}
