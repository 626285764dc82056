/*
 * Creates a placeholder video page and keeps its tab page in a static field so that a later call
 * can detach it from the manager's tab control. Only one tab page is tracked, so adding again
 * overwrites the earlier reference.
 */
using System.Collections.Generic;
using BaseEngine;
using BaseEngine.API;
using CPC.Engines.MultiChannel;
using DaldeRix.Skins;
using MultiChannelManager = ProgDvbNet.Manager;

namespace ElmeVex.VideoPanels
{
    class EmptyBlackStarupPage : BaseVideoPage
    {
        static private SkinTabPage g_TabPage;

        public EmptyBlackStarupPage(Manager m)
            : base(m, "EmptyBackStarupPage", "EmptyBackStarupPage", null)
        {
        }

        public override bool IBaseVideoWindow_RemoveGraphIfNeed(GraphID gr)
        {
            // Closes this page on any graph-removal request, whatever graph is passed.
            this.RemovePage(false);
            return true;
        }

        static public void AddEmptyBlackPanel(Manager m)
        {
            var p = new EmptyBlackStarupPage(m);
            g_TabPage = p.m_TabPage;
        }
        static public void RemoveEmptyBlackPanel(MultiChannelManagerBase m)
        {
            if (g_TabPage == null)
                return;
            ((MultiChannelManager)m).m_TabControl.TabPages.Remove(g_TabPage);
            // Clearing the field makes repeat removal calls return early.
            g_TabPage = null;

        }

    }
}
