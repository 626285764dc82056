using System;
using System.Windows.Forms;
using ProvidersEngine;
using ChList;
using DaldeRix.Skins;
using NoPCL;

namespace ElmeVex.PEWrapper
{
    /// <summary>
    /// ChannelList - instancia RUN-TIME - Parte sustituída "desktop-driven" del ChannelList de Providers Engine
    /// </summary>
    public class ChannelListWF : ChannelList
    {
        /// <summary>
        /// Signatures used to marshal work onto the UI thread through the sync controller.
        /// </summary>
        private delegate void AddNewTree_UIThreadHandler(ChannelTree tree, string caption, bool select);
        private delegate void SelectList_UiThreadHandler(int index);

        private SkinTabControl m_TabControl; //control de pestañas (la instancia que hay que crear)

        public EventHandler AfterChangeChannelList;

        public ChannelListWF(SkinTabControl tabc, PclFolder path)
            :
            base(path)
        {
            m_TabControl = tabc;
            m_TabControl.SelectedIndexChanged += new EventHandler(m_TabControl_SelectedIndexChanged);

            AddNewTree_UIThreadEvent = new AddNewTree_UIThreadHandler(AddNewTree_UIThread);
            SelectList_UiThreadEvent = new SelectList_UiThreadHandler(SelectList_UiThread);
        }

        void m_TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            int idx = m_TabControl.SelectedIndex;
            if (idx >= 0)
            {
                // One shared tree control moves between pages; a page with no controls gets it
                // added here, and Controls.Add takes it off the page it was on before.
                if (m_TabControl.TabPages[idx].Controls.Count == 0)
                {
                    ChTreeGuiControl tg = GetUITreeControl();
                    m_TabControl.TabPages[idx].Controls.Add(tg);
                    tg.Dock = DockStyle.Fill;
                }

                //Por precaución guardamos el estado actual en cuanto hay un cambio de tab seleccionado
                ChListOptions._m.WriteCurrentChannelTree();
            }
        }

        public TabControl GetTabControl()
        {
            return m_TabControl;
        }
        /// <summary>
        /// The tree control is created lazily and then shared by every tab, and it remains the only
        /// instance.
        /// </summary>
        public ChTreeGuiControl GetUITreeControl()
        {
            if (m_UiChannelTree == null)
            {
                m_UiChannelTree = new ChTreeGuiControl();
            }
            return (ChTreeGuiControl)m_UiChannelTree;
        }

        public override void RefreshChannelLists(ImportChannelsParams _params)
        {
            if (m_TabControl.InvokeRequired) { CPC.PlatformDepended.Sync.UIRun(() => RefreshChannelLists(_params)); return; } // a playlist re-read on a worker: the pages are the window's
            // This is read before the pages are cleared, because the tree control still holds the
            // old source tree at this point.
            ChannelTree curTree = GetCurrentTree();
            SkinTabPage oldCurrentPage = null;
            // Clearing the pages drops the selection, so the tab that was current is looked up
            // again below by its tree reference rather than by index.
            m_TabControl.TabPages.Clear();//primero eliminamos todas las tabpages, al recargar la lista de canales
            for (int i = 0; i < m_Trees.m_TreeList.Count; i++)
            {
                SkinTabPage tabpage = new SkinTabPage();
                InitTabPage(tabpage, m_Trees.m_TreeList[i]);
                m_TabControl.TabPages.Add(tabpage);
                m_TabControl.SizeMode = TabSizeMode.Normal;
                if (curTree == m_Trees.m_TreeList[i])
                {
                    oldCurrentPage = tabpage;
                }
            }
            //Recordamos el valor de current, tengamos en cuenta que si hemos llegado hasta aquí, la tab page anterior
            //ha sido eliminada y con toda probabilidad estaríamos sobre cero. Por consiguiente debemos especificar manualmente
            //el control pseleccionado, o situarnos en el valor 0 manualmente
            if (oldCurrentPage == null)
            {
                if (m_TabControl.TabPages.Count > 0)
                {
                    m_TabControl.SelectedIndex = 0; //in Samsung WP the event about change selected tab goes on even when SelectedIndex is zero
                }
            }
            else
            {
                m_TabControl.SelectedTab = oldCurrentPage;
            }
        }

        private void InitTabPage(SkinTabPage page,
            ChannelTree tree)
        {
            // The placeholder text is overwritten below by the tree caption.
            page.Text = "name";
            page.Name = ChTreeGuiControl.m_TabPageDefaultName;
            page.Tag = tree;
            page.Text = tree.GetTreeCaption();
            page.ControlRemoved += new ControlEventHandler(page_ControlRemoved);
        }

        void page_ControlRemoved(object sender, ControlEventArgs e)
        {
            SkinTabPage page = (SkinTabPage)sender;
        }

        public override bool Load(string fname, bool bRemoveEmptyChannelTreesAfterLoad, IInitProgress ip)
        {
            //debemos dejarful vacio porque de lo contrario el evento m_TabControl_SelectedIndexChanged se reproduciría durante la carga lo cual no es deseable
            m_TabControl.TabPages.Clear();

            //cargamos todos los datos en las listas de canales
            bool ret = base.Load(fname, bRemoveEmptyChannelTreesAfterLoad, ip);

            int i = 0;
            for (i = 0; i < m_Trees.m_TreeList.Count; i++)
            {
                SkinTabPage tabpage = new DaldeRix.Skins.SkinTabPage();
                InitTabPage(tabpage, m_Trees.m_TreeList[i]);
                m_TabControl.TabPages.Add(tabpage);
                m_TabControl.SizeMode = TabSizeMode.Normal;
            }
            // Clearing the selection first means the call below always sees a change of index, so
            // the selection handler runs even when the first tab ends up selected.
            m_TabControl.SelectedIndex = -1; //on Samsung WP8 SelectedIndex=0 doesnt worked - i do this before SelectByFileNameOrFirst to initializate event controlling variables

            SelectByFileNameOrFirst(fname);

            return ret;
        }

        /// <summary>
        /// This assumes every page was set up by InitTabPage, so that Tag holds a ChannelTree. A
        /// page with a different Tag makes this cast throw.
        /// </summary>
        public static ChannelTree GetTabPageChannelTree(TabPage page)
        {
            return (ChannelTree)page.Tag;
        }

        /// <summary>
        /// Obtiene el canal actual que se encuentra instanciado, el seleccionado en un arbol dado,
        /// por lo que el callee conseguirá un canal sin depender externamente (el callee) del seleccionado en la listbox de PE
        /// </summary>
        /// <returns></returns>
        public override ChannelTree GetCurrentTree()
        {
            // The current tree is the one shown in the shared control, not the one behind the
            // selected tab, so the two can differ until UpdateCurrentTreeValue runs.
            if (m_UiChannelTree != null)
            {
                return m_UiChannelTree.GetSourceTree();
            }
            return null;
        }


        public void UpdateCurrentTreeValue()
        {
            ChannelTree ctree = null;
            if (m_TabControl != null && m_TabControl.TabPages.Count > 0 && m_TabControl.SelectedIndex != -1)
            {
                ctree = GetTabPageChannelTree(m_TabControl.SelectedTab);
            }

            //cuando el programa se inicializa y carga un programa no hay control de canales todavía, esto es un construct donde recuerda que no puede haber anteriores cuando no hay control seleccionado
            if (ctree != null && m_UiChannelTree == null)
            {
                m_UiChannelTree = new ChTreeGuiControl();
            }

            if (m_UiChannelTree != null)
            {
                GetUITreeControl().ApplyNewChannelTree(ctree);
            }
            // the list's own current tree (read by GetUiChannelTreeIfCurrent...) follows the tab
            if (ctree != null) SelectList(ctree, false);

            // Listeners are told of the change even when no tree is selected.
            if (AfterChangeChannelList != null)
            {
                AfterChangeChannelList(this, null);
            }
        }

        /// <summary>
        /// Actualiza la interface gráfica relacionada con los cambios que ocurren en una tree que va a ser borrada definitivamente
        /// </summary>
        /// <param name="tree"></param>
        public override void UpdateUiBeforeDelete(ChannelTree tree)
        {
            int rIndex = -1;
            for (int i = 0; i < m_TabControl.TabPages.Count; i++)
            {
                if (GetTabPageChannelTree(m_TabControl.TabPages[i]) == tree)
                {
                    rIndex = i;
                    break;
                }
            }
            if (rIndex >= 0)
            {
                TabPage tab = m_TabControl.TabPages[rIndex];
                m_TabControl.TabPages.Remove(tab);
                //ahora pasamos a seleccionar la siguiente pestaña
                //if unregistering last tree - select previous tree
                if (rIndex >= 0)
                {
                    // After the removal, the tab that followed now sits at rIndex. If the removed
                    // tab was the last one, the previous tab is chosen. If no tabs are left, the
                    // selection is not changed.
                    m_TabControl.SelectedIndex = -1; // as in Load: the index below then changes, so the tree moves off the removed page
                    if (rIndex < m_TabControl.TabPages.Count)
                    {
                        m_TabControl.SelectedIndex = rIndex;
                    }
                    else if (rIndex > 0)
                    {
                        m_TabControl.SelectedIndex = rIndex - 1;
                    }
                }
            }
        }

        private event AddNewTree_UIThreadHandler AddNewTree_UIThreadEvent;
        private void AddNewTree_UIThread(ChannelTree tree, string caption, bool select)
        {
            SkinTabPage stp = new SkinTabPage();
            InitTabPage(stp, tree);
            this.GetTabControl().TabPages.Add(stp);
            this.GetTabControl().SizeMode = TabSizeMode.Normal;
            if (select)
            {
                this.GetTabControl().SelectedTab = stp;
                // The handler is called directly so the shared tree control is put onto the new
                // page even when setting SelectedTab raises no event, for example when it was
                // already selected.
                m_TabControl_SelectedIndexChanged(null, null);
            }
        }
        public override bool AddNewTree(ChannelTree tree, string caption, bool select)
        {
            if (!base.AddNewTree(tree, caption, select))
            {
                return false;
            }
            // The base list is updated on the calling thread, but the tab page must be created on
            // the UI thread, so it goes through the sync controller.
            UIApi._m.ActionList_GetSyncController().SyncController_Invoke(AddNewTree_UIThreadEvent, new object[] { tree, caption, select });
            return true;
        }

        public override bool DoClickIfFocused()
        {
            ChTreeGuiControl uiControl = GetUITreeControl();
            if (uiControl != null)
            {
                if (uiControl.Focused)
                {
                    DaldeRix.Skins.Channels.ChannelNode node = uiControl.SelectedNode;
                    if (node != null)
                    {
                        uiControl.ClickOnChannel2(node, BaseEngine.ESetChildChannelMode.Normal);
                        return true;
                    }
                }
            }
            return false;
        }

        private event SelectList_UiThreadHandler SelectList_UiThreadEvent;
        private void SelectList_UiThread(int index)
        {
            m_TabControl.SelectedIndex = index;
            UpdateCurrentTreeValue();
        }

        public override bool SelectList(string name, bool bycaption)
        {
            int index = m_Trees.FindByCaption(name, bycaption);
            if (index > -1)
            {
                // The index comes from m_Trees and is used as a tab index, so tab order must stay
                // the same as m_TreeList order.
                UIApi._m.ActionList_GetSyncController().SyncController_Invoke(SelectList_UiThreadEvent, new object[] { index });
            }
            return index > -1;
        }

        public override void OnLogoUpdate(BaseTypes.ChannelID id, object tag,
            string fnameOrNull)
        {
            bool bAnyUpdated = false;
            ChTreeGuiControl tree = this.GetUITreeControl();
            if (tree == null)
            {
                return;
            }
            // Every channel node with a matching ID is refreshed, so a channel that appears
            // several times in the tree is redrawn each time.
            foreach (Node nd in tree.m_SourceTree)
            {
                if (nd.Type == Node.EType.Channel)
                {
                    if (nd.Channel.m_ID.CompareIDes(id) == 0)
                    {
                        tree.GetControlNode(nd);
                        tree.RefreshDataInNodes(nd);
                        bAnyUpdated = true;
                    }
                }
            }
            // The timer is started once after the loop instead of once for each matching node.
            if (bAnyUpdated)
            {
                tree.StartCompitedUpdateTimer();
            }
        }

    }

}
