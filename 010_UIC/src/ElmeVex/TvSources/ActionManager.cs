/*
 * Defines the commands of a TV-sources device tree: enable, disable, remove, properties, add a
 * positioner, open the positioner and add an LNB. It also supplies a Windows Forms adapter for the
 * tree comparer's prompts. Each Action subclass reads the ActionManager's tree selection and
 * decides in IsPossible whether it applies to the selected node's Tag. Its Do then changes the
 * device or port model and calls back into the manager to apply the device list, rebuild the tree
 * or report a change. The satellite actions first find the satellite tuner node, then look for an
 * empty slot (a node with a null Tag) below it to place the new item.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ProvidersEngine;
using ProvidersEngine.TunerWithDiseqc;
using Providers.Devices;
using Providers;
using DataProviderEngine;
using BaseTypes;
using Providers.Satellite;
using IxroTor.Tools;
using Providers.Satellite.Objects;
using CPC;

namespace ElmeVex.TvSources
{
    /// <summary>
    /// Answers the comparer's prompts with Yes/No message boxes, all parented to the window given
    /// at construction.
    /// </summary>
    public class NetDiseqTreeComparerDialogs : UIC.DialogPanels.TVSourcesDlgPanel.IDiseqTreeComparerDialogs
    {
        System.Windows.Forms.IWin32Window Owner;
        public NetDiseqTreeComparerDialogs(System.Windows.Forms.IWin32Window owner)
        {
            Owner = owner;
        }
        /// <summary>
        /// Puts the localized "sources removed" text before msg and returns true only for Yes;
        /// Button2 (No) is the default, so pressing Enter declines.
        /// </summary>
        bool UIC.DialogPanels.TVSourcesDlgPanel.IDiseqTreeComparerDialogs.RemoveChannelsConfirmation(string msg)
        {
            msg = PLoc.P.GetString("TvSourcesSomeSourcesRemoved") + "\n" + msg;
            return System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(Owner
                , msg, CPC.Loc.g.GetString("Caption_Confirmation")
                , System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2);
        }
        /// <summary>
        /// On Yes passes listForScanner to DoScanProviders; on No nothing is scanned and nothing is
        /// reported back.
        /// </summary>
        void UIC.DialogPanels.TVSourcesDlgPanel.IDiseqTreeComparerDialogs.TvSourcesSomeSourcesAddOrUpdate2(string msg, List<Provider> listForScanner)
        {
            msg = CPC.Loc.g.GetString("TvSourcesSomeSourcesAddOrUpdate") + "\n" + msg;
            if (System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(Owner
                , msg, CPC.Loc.g.GetString("Caption_Confirmation")
                , System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2))
            {
                CPC.CpcApi2.Owner.DoScanProviders(listForScanner);
            }
        }
        void UIC.DialogPanels.TVSourcesDlgPanel.IDiseqTreeComparerDialogs.ShowDownloadingProgressForm(List<ExchangeHub.Task> list)
        {
            DownloadingProgressForm.MyShowDialog(Owner, list, false);
        }
    }

    /// <summary>
    /// Base for one tree command. The defaults are an empty caption, never possible and a Do that
    /// returns false, so a subclass must override at least IsPossible and Do to take part. m_Form
    /// supplies the tree and the callbacks used after a change.
    /// </summary>
    internal class Action
    {
        protected ActionManager m_Form;
        public System.Windows.Forms.Button m_Button = null;
        public bool IsDiv = false;
        protected Action(ActionManager f)
        {
            m_Form = f;
        }
        public virtual string GetCaption() { return ""; }
        public virtual bool IsPossible(Providers.TvSourceItem tvsItemOrNull) { return false; }
        public virtual bool Do() { return false; }
        /// <summary>
        /// Creates the button only once; later calls return early, so the caption is read at
        /// creation and not refreshed. The button's Tag points back to this action.
        /// </summary>
        public virtual void InitButton(System.Windows.Forms.Control Control)
        {
            if (m_Button != null) return;
            m_Button = new System.Windows.Forms.Button();
            m_Button.Text = GetCaption();
            Control.Controls.Add(m_Button);
            m_Button.Tag = this;
        }
        public void SetSelection(System.Windows.Forms.TreeNode node)
        {
            m_Form.ActionManager_GetTree().SelectedNode = node;
        }
    }
    internal class EnableAction : Action
    {
        public EnableAction(ActionManager f) : base(f) { }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Enable");
        }
        /// <summary>
        /// The argument is ignored; only the tree selection counts. For a ProviderType node, only
        /// an IPTV type with a disabled device qualifies, and every other provider type returns
        /// false. A DeviceInfoWrapper node qualifies when it is disabled.
        /// </summary>
        public override bool IsPossible(TvSourceItem tvsItemOrNull)
        {
            var node = m_Form.ActionManager_GetTree().SelectedNode;
            if (node == null || node.Tag == null) return false;
            if (node.Tag is ProviderType)
            {
                ProviderType t = node.Tag as ProviderType;
                if (t is IptvProviderType)
                {
                    return !t.DeviceInfo.Enabled;
                }
                return false;
            }
            if (node.Tag is DeviceInfoWrapper)
            {
                DeviceInfoWrapper dev = node.Tag as DeviceInfoWrapper;
                return !dev.Enabled;
            }
            return false;
        }
        /// <summary>
        /// Uses one of two paths. A network-provider device opens the add-provider dialog, and
        /// success means the callback produced a provider; the device list is then applied with
        /// false. Any other device is switched on inside wait mode and the list is applied with
        /// true. ActionManager_Changed runs only when one of these paths made a change.
        /// </summary>
        public override bool Do()
        {
            var dev = GetSelectedDevice(m_Form);
            if (dev == null) return false;
            bool res = false;
            if (dev.IsNetProvider)
            {
                var act = new ProvidersManager.MyProviderResultAction(null, null);
                ProvidersManager.ShowDialogForAddNewProvider(new PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), dev, "", act);
                if (act._Provider != null)
                {
                    m_Form.ActionManager_AplyDeviceList(false);
                    res = true;
                }
            }
            else
            {
                m_Form.ActionManager_WaitMode(true);
                // Rechecks the state, so a device that is already enabled leaves res false and
                // nothing is applied.
                if (!dev.Enabled)
                {
                    dev.Enabled = true;
                    m_Form.ActionManager_AplyDeviceList(true);
                    res = true;
                }
                m_Form.ActionManager_WaitMode(false);
            }
            if (res)
            {
                m_Form.ActionManager_Changed();
            }
            return res;
        }
        /// <summary>
        /// Maps the selection to a device. A ProviderType is resolved through its device ID by the
        /// manager, and a DeviceInfoWrapper is returned as is. A missing tree, selection or tag, or
        /// any other tag type, gives null. DisableAction reuses this lookup.
        /// </summary>
        internal static DeviceInfoWrapper GetSelectedDevice(ActionManager m_Form)
        {
            System.Windows.Forms.TreeView tree = m_Form.ActionManager_GetTree();
            if (tree == null) return null;
            System.Windows.Forms.TreeNode node = tree.SelectedNode;
            if (node == null) return null;
            if (node.Tag == null) return null;
            if (node.Tag is ProviderType)
            {
                ProviderType t = (ProviderType)node.Tag;
                return m_Form.ActionManager_FindDevice(t.GetDeviceID());
            }
            if (node.Tag is DeviceInfoWrapper)
            {
                return (DeviceInfoWrapper)node.Tag;
            }
            return null;
        }
    }
    internal class DisableAction : Action
    {

        public DisableAction(ActionManager f) : base(f) { }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Disable");
        }
        /// <summary>
        /// Any ProviderType node counts as possible whatever its device state, while a wrapper must
        /// be enabled. Do still checks dev.Enabled, so for a tuner whose device is already off it
        /// returns false without changes.
        /// </summary>
        public override bool IsPossible(TvSourceItem tvsItemOrNull)
        {
            var node = m_Form.ActionManager_GetTree().SelectedNode;
            if (node == null || node.Tag == null) return false;
            if (node.Tag is ProviderType)
            {
                ProviderType t = node.Tag as ProviderType;
                return true;
            }
            if (node.Tag is DeviceInfoWrapper)
            {
                DeviceInfoWrapper dev = node.Tag as DeviceInfoWrapper;
                return dev.Enabled;
            }
            return false;
        }
        public override bool Do()
        {
            var dev = EnableAction.GetSelectedDevice(m_Form);
            if (dev == null) return false;
            bool res = false;
            m_Form.ActionManager_WaitMode(true);
            if (dev.Enabled)
            {
                // The provider manager is told about the device ID before its state becomes
                // Disabled and the device list is reapplied.
                ProvidersManager._m.BeforeRemoveProviderType(dev.m_ID.m_ID);
                dev.m_State = BaseEngine.DeviceInfo.EState.Disabled;
                m_Form.ActionManager_AplyDeviceList(true);
                res = true;
            }
            m_Form.ActionManager_WaitMode(false);
            if (res)
            {
                m_Form.ActionManager_Changed();
            }
            return res;
        }
    }
    internal class RemoveAction : Action
    {
        public RemoveAction(ActionManager f) : base(f) { }

        public override string GetCaption()
        {
            return PLoc.P.GetString("NewDeviceTree_Actions_Remove");
        }
        /// <summary>
        /// Accepts only TvSourceItem tags that are not ProviderType, so tuners themselves can't be
        /// removed, only the items below them.
        /// </summary>
        bool CheckNode(System.Windows.Forms.TreeNode node)
        {
            if (node == null || node.Tag == null) return false;
            if (!(node.Tag is TvSourceItem)) return false;
            TvSourceItem tvs = (TvSourceItem)node.Tag;
            if (tvs is ProviderType)
            {
                return false;
            }
            return true;
        }
        public override bool IsPossible(TvSourceItem tvsItemOrNull)
        {
            var node = m_Form.ActionManager_GetTree().SelectedNode;
            return CheckNode(node);
        }
        /// <summary>
        /// Detaches the selected item from its parent's port slot and then always rebuilds the tree
        /// and returns true. When FindObject gives -1, the model is left unchanged but the tree is
        /// still rebuilt.
        /// </summary>
        public override bool Do()
        {
            var node = m_Form.ActionManager_GetTree().SelectedNode;
            if (!CheckNode(node)) return false;
            TvSourceItem tvs = (TvSourceItem)node.Tag;
            bool isSats = tvs is TVSourceSatelliteItem;

            TvSourceItem tvsp = tvs.GetParent();
            int ind = tvsp.FindObject(tvs);
            if (ind > -1)
            {
                if (node.Parent != null)
                {
                    // A satellite is simply dropped: its slot becomes empty and its node is
                    // removed.
                    if (isSats)
                    {
                        tvsp.SetPort(ind, null);
                        node.Parent.Nodes.Remove(node);
                    }
                    else
                    {
                        // For any other item, its port 0 child moves up into the freed slot, so
                        // removing an item in front of an LNB keeps that LNB. A satellite in port
                        // 0 is not moved up; the slot is emptied instead.
                        TvSourceItem next = tvs.GetPort(0);
                        if (tvs != null && next is TVSourceSatelliteItem) next = null;
                        tvsp.SetPort(ind, next);
                        // The moved child is re-parented so that its GetParent matches the slot it
                        // now occupies.
                        if (next != null) next.SetParent(tvsp);
                    }
                }
                else
                {
                    // A node with no tree parent is at the top level, so its slot is cleared and
                    // the node comes out of the tree's root collection.
                    tvsp.SetPort(ind, null);
                    m_Form.ActionManager_GetTree().Nodes.Remove(node);
                }
            }
            m_Form.ActionManager_RecreateTree();
            return true;
        }
    }
    internal class PropertiesAction : Action
    {
        public PropertiesAction(ActionManager f) : base(f) { }
        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Properties");
        }
        /// <summary>
        /// True for nodes directly under an Lnb; for these the properties of the LNB itself are
        /// shown.
        /// </summary>
        bool IsSubPosition(System.Windows.Forms.TreeNode node)
        {
            if (node == null) return false;
            return node.Parent != null && node.Parent.Tag != null && node.Parent.Tag is Lnb;
        }
        public override bool IsPossible(TvSourceItem tvsItemOrNull)
        {
            var node = m_Form.ActionManager_GetTree().SelectedNode;
            if (node == null) return false;
            if (IsSubPosition(node))
                return true;
            return node.Tag != null && node.Tag is TvSourceItem;
        }
        /// <summary>
        /// First moves a sub-position selection up to its LNB and selects it. Then the tag types
        /// are tested in order and the first match wins. A device wrapper opens the provider
        /// properties dialog by device ID. A ProviderType opens its basic dialog. Any other
        /// TvSourceItem opens its own dialog. The last two rebuild the tree only when the dialog
        /// reports a true result.
        /// </summary>
        public override bool Do()
        {
            var node = m_Form.ActionManager_GetTree().SelectedNode;
            if (IsSubPosition(node))
            {
                node = node.Parent;
                SetSelection(node);
            }
            if (node == null || node.Tag == null)
            {
                return false;
            }
            var obj = node.Tag;
            if (obj is DeviceInfoWrapper)
            {
                DeviceInfoWrapper dev = (DeviceInfoWrapper)obj;
                var act = new MyActResult();
                PEMain.st.Dialogs.ProviderPropertiesDlg(new ProviderPropertiesDlgParams(new ProviderType.ShowBasicDialogParams(new PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), act), null, dev.m_ID.m_ID));
                // Is true whenever the dialog invoked the callback, whatever result it passed.
                return act.Result;
            }
            if (obj is ProviderType)
            {
                ProviderType pt = (ProviderType)obj;
                var aname = new DialogResultActionWithResult();
                pt.ShowBasicDialog(new ProviderType.ShowBasicDialogParams(new PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), aname));
                if (aname.Result)
                {
                    m_Form.ActionManager_RecreateTree();
                }
                return true;
            }
            if (obj is TvSourceItem)
            {
                bool mayReplace = true;

                var aname = new DialogResultActionWithResult();
                ((TvSourceItem)obj).ShowDialog(new ProviderType.ShowBasicDialogParams(new PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), aname));

                if (aname.Result)
                {
                    if (mayReplace)
                    {
                        m_Form.ActionManager_RecreateTree();
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ignores the result argument, so Result only records that the callback ran.
        /// </summary>
        private class MyActResult : DialogResultAction
        {
            public bool Result = false;
            public MyActResult() : base(null) { }
            public override void Action(bool result)
            {
                Result = true;
            }
        }
    }

    /// <summary>
    /// Shared logic for the satellite branch of the tree. Subclasses adjust it through the virtual
    /// depth check, the parent check and the free-slot check.
    /// </summary>
    internal class SatelliteAction : Action
    {
        public SatelliteAction(ActionManager f) : base(f) { }
        public override string GetCaption()
        {
            return "";
        }
        /// <summary>
        /// Node.Level counts from 0 at the root, so new items are allowed only at depths 0 to 2;
        /// AddLnbAction raises this by one.
        /// </summary>
        protected virtual bool CheckLevelBeforeNewItem(System.Windows.Forms.TreeNode node) { return node.Level < 3; }
        /// <summary>
        /// Nodes under an Lnb are never slots, and a null parent (a root node) doesn't count as a
        /// place either.
        /// </summary>
        protected virtual bool IsItGoodParent(System.Windows.Forms.TreeNode parent)
        {
            if (parent == null) return false;
            if (parent.Tag != null && parent.Tag is Providers.Satellite.Objects.Lnb) return false;
            return true;
        }
        /// <summary>
        /// Counts, depth-first and including the start node, the nodes that are replaceable and
        /// whose parent is acceptable. first_good is filled with the first match in pre-order only
        /// if it was null, so callers pass null. For example, a tuner with two empty slots gives 2,
        /// and first_good is the first slot.
        /// </summary>
        protected int FindGoodNode2(System.Windows.Forms.TreeNode tuner, ref System.Windows.Forms.TreeNode first_good)
        {
            int res = 0;
            if (tuner == null) return 0;
            if (IsGoodNodeReplace(tuner) && IsItGoodParent(tuner.Parent))
            {
                if (first_good == null)
                {
                    first_good = tuner;
                }
                res++;
            }
            foreach (System.Windows.Forms.TreeNode child in tuner.Nodes)
            {
                res += FindGoodNode2(child, ref first_good);
            }
            return res;
        }
        protected virtual bool IsGoodNodeReplace(System.Windows.Forms.TreeNode node)
        {
            return node.Tag == null;
        }
        /// <summary>
        /// First walks up from the selection to the nearest satellite tuner. Failing that, it scans
        /// only the top-level nodes and uses a satellite tuner only when there is exactly one. With
        /// zero or two or more it returns null, so the choice is never ambiguous.
        /// </summary>
        protected System.Windows.Forms.TreeNode FindSatelliteTunerNode()
        {
            var node = m_Form.ActionManager_GetTree().SelectedNode;
            while (node != null)
            {
                if (node.Tag != null && node.Tag is ProviderType)
                {
                    if (((ProviderType)node.Tag).GetTunerType() == BaseTypes.ETunerType.TT_SATELLITE)
                    {
                        return node;
                    }
                }
                node = node.Parent;
            }

            int qty = 0;
            System.Windows.Forms.TreeNode first = null;
            foreach (System.Windows.Forms.TreeNode node2 in m_Form.ActionManager_GetTree().Nodes)
            {
                if (node2.Tag != null && node2.Tag is ProviderType)
                {
                    if (((ProviderType)node2.Tag).GetTunerType() == BaseTypes.ETunerType.TT_SATELLITE)
                    {
                        qty++;
                        first = node2;
                    }
                }
            }
            // With qty == 1, first is the single match, even though the loop keeps the last one it
            // saw.
            if (qty == 1) return first;
            return null;
        }
        /// <summary>
        /// Needs a satellite tuner. The action is possible if the selected node is itself an empty
        /// slot at an allowed depth under an acceptable parent. Otherwise the tuner's subtree must
        /// hold exactly one replaceable node at an allowed depth. With two empty slots and none
        /// selected, c is 2 and the action is refused as ambiguous.
        /// </summary>
        public override bool IsPossible(TvSourceItem tvsItemOrNull)
        {
            var tunerNode = FindSatelliteTunerNode();
            if (tunerNode == null) return false;

            var node = m_Form.ActionManager_GetTree().SelectedNode;
            if (node != null && IsItGoodParent(node.Parent) &&
                node.Tag == null && CheckLevelBeforeNewItem(node))
            {
                return true;
            }
            node = null;
            int c = FindGoodNode2(tunerNode, ref node);

            return c == 1 && IsGoodNodeReplace(node) && CheckLevelBeforeNewItem(node);
        }
    }

    internal class AddPositionerAction : SatelliteAction
    {
        public AddPositionerAction(ActionManager f) : base(f) { }

        public override string GetCaption()
        {
            return PLoc.P.GetString("NewDeviceTree_Actions_AddPositioner");
        }
        /// <summary>
        /// An existing Lnb also counts as replaceable, so a positioner can be inserted in front of
        /// it.
        /// </summary>
        protected override bool IsGoodNodeReplace(System.Windows.Forms.TreeNode node)
        {
            if (base.IsGoodNodeReplace(node)) return true;
            if (node.Tag is Lnb) return true;
            return false;
        }
        /// <summary>
        /// Searches for a candidate below the selection first and falls back to the whole tuner
        /// only when exactly one candidate exists there. The result is refused if any ancestor of
        /// the candidate is a Positioner, so positioners never nest.
        /// </summary>
        public override bool IsPossible(TvSourceItem tvsItemOrNull)
        {
            if (!base.IsPossible(tvsItemOrNull)) return false;
            var node = m_Form.ActionManager_GetTree().SelectedNode;
            var tunerNode = FindSatelliteTunerNode();
            if (tunerNode == null) return false;
            System.Windows.Forms.TreeNode node2 = null;
            int count = FindGoodNode2(node, ref node2);
            if (node2 == null)
            {
                count = FindGoodNode2(tunerNode, ref node2);
                if (count != 1) return false;
            }
            if (!CheckLevelBeforeNewItem(node2)) return false;
            for (; node2.Parent != null; node2 = node2.Parent)
            {
                if (node2.Parent.Tag != null && node2.Parent.Tag is Positioner)
                {
                    return false;
                }
            }
            return count > 0;
        }
        /// <summary>
        /// Repeats IsPossible and the billing limit check, then finds the same candidate. A
        /// Positioner is built for the candidate's parent item, and the candidate's item (empty or
        /// an LNB) goes into its port 0. The positioner then takes the candidate's slot, and the
        /// tree is rebuilt.
        /// </summary>
        public override bool Do()
        {
            if (!IsPossible(null)) return false;
            if (!CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage()) return false;
            var tunerNode = FindSatelliteTunerNode();
            if (tunerNode == null) return false;
            var node = m_Form.ActionManager_GetTree().SelectedNode;
            System.Windows.Forms.TreeNode node2 = null;
            int count = FindGoodNode2(node, ref node2);
            if (node2 == null)
            {
                count = FindGoodNode2(tunerNode, ref node2);
                if (node2 == null) return false;
            }

            TvSourceItem child = (TvSourceItem)node2.Tag;
            TvSourceItem newitem = new Positioner((TvSourceItem)node2.Parent.Tag);
            newitem.SetPort(0, child);

            // The node's index among its siblings is used as the port number in the parent item.
            int ind = node2.Index;
            newitem.GetParent().SetPort(ind, newitem);
            m_Form.ActionManager_RecreateTree();
            return false;
        }
    }
    internal class PositionerAction : SatelliteAction
    {
        public PositionerAction(ActionManager f) : base(f) { }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Positioner");
        }
        /// <summary>
        /// Counts tagged nodes whose own parent node holds a Positioner and keeps the last one in
        /// last_good. It descends only into nodes that fail this test.
        /// </summary>
        protected int FindGoodNodePositioner(System.Windows.Forms.TreeNode tuner, ref System.Windows.Forms.TreeNode last_good)
        {
            int res = 0;
            foreach (System.Windows.Forms.TreeNode child in tuner.Nodes)
            {
                if (child.Tag != null && tuner.Tag is Positioner)
                {
                    last_good = child;
                    res++;
                }
                else
                {
                    res += FindGoodNodePositioner(child, ref last_good);
                }
            }
            return res;
        }
        /// <summary>
        /// Possible only when exactly one tagged item sits directly under a positioner in the
        /// tuner's subtree. One positioner holding one LNB gives 1, while two LNBs give 2 and the
        /// action is refused.
        /// </summary>
        public override bool IsPossible(TvSourceItem tvsItemOrNull)
        {
            var node = FindSatelliteTunerNode();
            if (node == null) return false;
            System.Windows.Forms.TreeNode node2 = null;
            int count = FindGoodNodePositioner(node, ref node2);
            return count == 1;
        }
        /// <summary>
        /// Finds the positioner through the tuner's model (FindObjectByID), not through the tree.
        /// It shows the positioner's dialog and rebuilds the tree whatever the dialog returns. The
        /// result is false only when the tuner has no positioner.
        /// </summary>
        public override bool Do()
        {
            var node = m_Form.ActionManager_GetTree().SelectedNode;
            var tunerNode = FindSatelliteTunerNode();
            if (tunerNode == null) return false;
            if (!CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage()) return false;

            ProviderType tuner = (ProviderType)tunerNode.Tag;

            TvSourceItem Pos = tuner.FindObjectByID(TvSourceItem.EObjID.oiPositioner);
            if (Pos != null)
            {
                DialogResultActionWithResult res = new DialogResultActionWithResult();
                Pos.ShowDialog(new ProviderType.ShowBasicDialogParams(new PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), res));
                m_Form.ActionManager_RecreateTree();
                return true;
            }
            return false;
        }
    }

    internal class AddLnbAction : SatelliteAction
    {
        public AddLnbAction(ActionManager f) : base(f) { }

        public override string GetCaption()
        {
            return PLoc.P.GetString("NewDeviceTree_Actions_AddLNB");
        }
        /// <summary>
        /// Allows one level deeper than the other satellite actions, so an LNB can fill a slot one
        /// level below a positioner.
        /// </summary>
        protected override bool CheckLevelBeforeNewItem(System.Windows.Forms.TreeNode node) { return node.Level < 4; }


        /// <summary>
        /// Pre-order search for the first empty child. Nodes under an Lnb are never searched, and
        /// the start node itself is never returned.
        /// </summary>
        System.Windows.Forms.TreeNode FindFirstNode(System.Windows.Forms.TreeNode tuner)
        {
            if (IsItGoodParent(tuner))
            {
                foreach (System.Windows.Forms.TreeNode child in tuner.Nodes)
                {
                    if (child.Tag == null)
                    {
                        return child;
                    }
                    var res = FindFirstNode(child);
                    if (res != null) return res;
                }
            }
            return null;
        }
        /// <summary>
        /// Tries, in this order: the selected node, if it is an empty non-root slot at an allowed
        /// depth with an acceptable parent; then the first empty slot under the selection; then the
        /// first one under the satellite tuner. The depth limit is applied only to the selected
        /// node.
        /// </summary>
        System.Windows.Forms.TreeNode GetGoodPlaceForLnb()
        {
            var node = FindSatelliteTunerNode();
            if (node == null) return null;

            var node2 = m_Form.ActionManager_GetTree().SelectedNode;
            if (node2 != null)
            {
                if (CheckLevelBeforeNewItem(node2) && node2.Parent != null)
                {
                    if (node2.Tag == null && IsItGoodParent(node2.Parent))
                    {
                        return node2;
                    }
                }
                node2 = FindFirstNode(node2);
                if (node2 != null) return node2;
            }
            node2 = FindFirstNode(node);
            return node2;
        }
        public override bool IsPossible(TvSourceItem tvsItemOrNull)
        {
            return GetGoodPlaceForLnb() != null;
        }
        /// <summary>
        /// Builds the LNB for the slot's parent item and inserts it only when its dialog confirms,
        /// using the slot's sibling index as the port. It still returns true if the dialog is
        /// cancelled.
        /// </summary>
        public override bool Do()
        {
            var node = GetGoodPlaceForLnb();
            if (node.Tag == null)
            {
                Lnb lnb = new Lnb((TvSourceItem)node.Parent.Tag);
                DialogResultActionWithResult res = new DialogResultActionWithResult();
                ((TvSourceItem)lnb).ShowDialog(new ProviderType.ShowBasicDialogParams(new PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), res));
                if (res.Result)
                {
                    int ind = node.Index;
                    ((TvSourceItem)lnb).GetParent().SetPort(ind, (TvSourceItem)lnb);
                    m_Form.ActionManager_RecreateTree();
                }
                return true;
            }
            return false;
        }
    }
}
