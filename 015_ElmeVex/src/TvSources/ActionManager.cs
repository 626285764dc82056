/*
 * Defines commands for the TV source device tree. Each action reads the tree's selected node
 * through the owning ActionManager, reports whether it applies, and carries out its change.
 * InitButton creates one button per action, and the button's Tag points back to the action.
 * DisableAction resets an enabled device's state to None and reapplies the device list.
 * RemoveAction detaches a source item from its parent's ports and rebuilds the tree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PritaRio;
using System.Windows.Forms;
using DaldeRix.Skins.Common;
using DaldeRix.Skins;

namespace ElmeVex.TvSources
{
    /// <summary>
    /// Base class whose defaults give an empty caption and make the action never possible, so
    /// subclasses must override IsPossible and Do for it to have any effect.
    /// </summary>
    class Action
    {
        protected ActionManager m_Form;
        public Button m_Button = null;
        public bool IsDiv = false;
        
        protected Action(ActionManager f) 
        {
            m_Form = f;
        }

        public virtual string GetCaption() { return ""; }
        public virtual bool IsPossible() { return false; }
        public virtual bool Do() { return false; }

        public virtual void InitButton(Control Control)
        {
            // Makes InitButton idempotent: repeat calls keep the first button and never add a
            // second control.
            if (m_Button != null) return;
            m_Button = new Button();
            m_Button.Text = GetCaption();
            Control.Controls.Add(m_Button);
            // Tag holds the action itself, so code that receives the button can get back to the
            // action that owns it.
            m_Button.Tag = this;
        }
        public void SetSelection(TreeNode node)
        {
            m_Form.ActionManager_GetTree().SelectedNode = node;
        }
    }

    class DisableAction : Action
    {
        public DisableAction(ActionManager f)
            : base(f)
        {

        }
        public override string GetCaption() { return Loc.GetString("NewDeviceTree_Actions_Disable"); }
        /// <summary>
        /// Possible for any provider-type node, and for a device node only while that device is
        /// enabled; untagged or other nodes give false.
        /// </summary>
        public override bool IsPossible()
        {
            TreeNode n = m_Form.ActionManager_GetTree().SelectedNode;
            if (n == null || n.Tag == null) return false;
            if (n.Tag is Providers.ProviderType)
            {
                object pt = n.Tag;
                return true;
            }
            if (n.Tag is Providers.Devices.DeviceInfoWrapper)
                return (n.Tag as Providers.Devices.DeviceInfoWrapper).Enabled;
            return false;
        }

        public override bool Do()
        {
            Providers.Devices.DeviceInfoWrapper device = EnableAction.GetSelectedDevice(m_Form);
            if (device == null) return false;
            bool Changed = false;
            // Wait mode wraps the state change and list refresh; the change notification is sent
            // only after wait mode ends, and only if something changed.
            m_Form.ActionManager_WaitMode(true);
            if (device.Enabled)
            {
                // The provider type is told about the removal before the state is reset to None
                // and the device list is reapplied.
                Providers.ProvidersManager._m.BeforeRemoveProviderType(device.m_ID.m_ID);
                device.m_State = BaseEngine.DeviceInfo.EState.None;
                m_Form.ActionManager_AplyDeviceList(true);
                Changed = true;
            }
            m_Form.ActionManager_WaitMode(false);
            if (Changed) m_Form.ActionManager_Changed();
            return Changed;
        }

    }

    class RemoveAction : Action
    {
        public RemoveAction(ActionManager f)
            : base(f)
        {
        }
        public override string GetCaption() { return Loc.GetString("NewDeviceTree_Actions_Remove"); }
        /// <summary>
        /// Accepts any TvSourceItem node except provider-type nodes, so top-level provider entries
        /// can't be removed.
        /// </summary>
        bool CheckNode(TreeNode node)
        {
            if (node == null || node.Tag == null) return false;
            if (!(node.Tag is Providers.TvSourceItem)) return false;
            if (node.Tag as Providers.TvSourceItem is Providers.ProviderType) return false;
            return true;
        }
        public override bool IsPossible()
        {
            TreeNode n = m_Form.ActionManager_GetTree().SelectedNode;
            return CheckNode(n);
        }

        public override bool Do()
        {
            TreeNode node = m_Form.ActionManager_GetTree().SelectedNode;
            if (!CheckNode(node)) return false;
            Providers.TvSourceItem item = (Providers.TvSourceItem)node.Tag;
            bool bSatelliteItem = item is Providers.Satellite.Objects.TVSourceSatelliteItem;
            Providers.TvSourceItem parent = item.GetParent();
            // A negative index means the parent doesn't list the item; then nothing is detached,
            // but the tree is still rebuilt and true is returned.
            int index = parent.FindObject(item);
            if (index > -1)
            {
                if (node.Parent != null)
                {
                    if (bSatelliteItem)
                    {
                        // For a satellite item, its port slot is cleared and its node is removed
                        // at once.
                        parent.SetPort(index, null);
                        node.Parent.Nodes.Remove(node);
                    }
                    else
                    {
                        // only one port per source
                        Providers.TvSourceItem child = item.GetPort(0);
                        // The item is spliced out by putting its first port child into the
                        // parent's slot, unless that child is a satellite item, in which case the
                        // slot is emptied; the tree node itself is left to the rebuild below.
                        if (item != null &&
                            child is Providers.Satellite.Objects.TVSourceSatelliteItem) child = null;
                        parent.SetPort(index, child);
                        if (child != null) child.SetParent(parent);
                    }
                }
                else
                { // only one level - remove all
                    parent.SetPort(index, null);
                    m_Form.ActionManager_GetTree().Nodes.Remove(node);
                }
            }

            // Runs on every path that passes CheckNode, so the view matches the edited ports.
            m_Form.ActionManager_RecreateTree();

            return true;
        }
    }
}
