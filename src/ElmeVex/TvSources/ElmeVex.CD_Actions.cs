/*
 * Defines the context actions of a device tree. Each action gives a caption, uses IsPossible to
 * check the selected TreeNode and the type of its Tag, and uses Do to open a dialog or edit items.
 * After a change it asks the owning form, through m_Form, to recreate the tree or refresh its
 * data. The satellite actions share SatelliteAction's helpers, which locate the DVB-S tuner node
 * and find empty slots (nodes whose Tag is null). Subclasses override small hooks: the depth
 * limit, which nodes may be replaced, and which parents are acceptable. Satellite edits place a
 * new item on its parent's port at the slot node's Index.
 */
using System;
using System.Windows.Forms;

using ElmeVex.Providers;
using ElmeVex.Providers.Satellite.Objects;
using System.Text;

namespace ElmeVex.TvSources
{
    /// <summary>
    /// Opens the property dialog for the selected tree item. A child of an Lnb node is treated as
    /// its Lnb parent.
    /// </summary>
    class PropertiesAction : Action
    {
        public PropertiesAction(ActionManager f)
            : base(f)
        {
        }
        public override string GetCaption()
        {
            return Loc.GetString("NewDeviceTree_Actions_Properties");
        }
        /// <summary>
        /// A "sub position" is any node whose parent node carries an Lnb. Such nodes have no dialog
        /// of their own, so they are redirected to the Lnb.
        /// </summary>
        private bool IsSubPosition(TreeNode node)
        {
            if (node == null)
                return false;
            return (node.Parent != null) && (node.Parent.Tag != null) && (node.Parent.Tag is Lnb);
        }
        /// <summary>
        /// Enabled for any node tagged with a TvSourceItem, and for children of an Lnb node
        /// whatever their own Tag is.
        /// </summary>
        public override bool IsPossible()
        {
            TreeNode node = m_Form.ActionManager_GetTree().SelectedNode;
            if (node == null)
                return false;
            if (IsSubPosition(node))
                return true;
            return ((node.Tag != null) && (node.Tag is TvSourceItem));
        }
        public override bool Do()
        {
            TreeNode node = m_Form.ActionManager_GetTree().SelectedNode;
            // Moving to the parent, and selecting it, makes the dialog and the visible selection
            // refer to the same Lnb.
            if (IsSubPosition(node))
            {
                node = node.Parent;
                SetSelection(node);
            }
            if ((node == null) || (node.Tag == null))
                return false;
            Object ret = node.Tag;
            // Dispatch by Tag type, checked in this order. Device wrappers go to the device
            // settings dialog, and its result is returned directly.
            if (ret is Providers.Devices.DeviceInfoWrapper)
            {
                bool ra;
                Providers.Devices.DeviceInfoWrapper devInfo = (Providers.Devices.DeviceInfoWrapper)ret;
                return BDASettingsForm.ShowDeviceDialog(m_Form.ActionManager_GetParent(), devInfo.m_ID.m_ID, false, out ra);
            }
            // A provider's basic dialog reports acceptance through poz. The tree is recreated only
            // when the dialog was accepted, but the action still returns true either way.
            if (ret is ProviderType)
            {
                ProviderType pv = (ProviderType)ret;
                DialogResultActionWithResult poz = new DialogResultActionWithResult();
                pv.ShowBasicDialog(new ElmeVex.PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), poz);
                if (poz.Result)
                    m_Form.ActionManager_RecreateTree();
                return true;
            }
            if (ret is TvSourceItem)
            {
                bool record = true;
                DialogResultActionWithResult poz = new DialogResultActionWithResult();
                (((TvSourceItem)ret)).ShowDialog(new ElmeVex.PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), poz);
                if (poz.Result)
                {
                    if (record)
                        m_Form.ActionManager_RecreateTree();
                }
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Opens the transponder or multiplex list editor for a selected non-satellite tuner.
    /// </summary>
    class TransponderListSelectionAction : Action
    {
        public TransponderListSelectionAction(ActionManager f)
            : base(f)
        {
        }
        public override string GetCaption()
        {
            return Loc.GetString("NewDeviceTree_Actions_Multiplexs");
        }
        /// <summary>
        /// Only cable, terrestrial, ATSC and ISDB-T tuners qualify. DVB-S is excluded, so satellite
        /// tuners never enable this action.
        /// </summary>
        private bool IsGoodType(BaseTypes.ETunerTypes type)
        {
            if ((type == BaseTypes.ETunerTypes.DVB_C) || (type == BaseTypes.ETunerTypes.DVB_T) || (type == BaseTypes.ETunerTypes.ATSC) || (type == BaseTypes.ETunerTypes.ISDB_T))
                return true;
            return false;
        }
        /// <summary>
        /// Returns the selected node only when it is tagged with a ProviderType of a qualifying
        /// tuner type, otherwise null. IsPossible and Do both rely on this one check.
        /// </summary>
        private TreeNode GetNotStuner()
        {
            TreeNode node = m_Form.ActionManager_GetTree().SelectedNode;
            if ((node != null) && (node.Tag != null) && (node.Tag is ProviderType))
            {
                if (IsGoodType(((ProviderType)node.Tag).GetTunerType()))
                    return node;
            }
            return null;
        }
        public override bool IsPossible()
        {
            return (GetNotStuner() != null);
        }
        public override bool Do()
        {
            TreeNode node = GetNotStuner();
            if (node == null)
                return false;
            ProviderType t = (ProviderType)node.Tag;
            // Only DvbTunerProviderType providers have a list form here. Any other qualifying
            // provider falls through and still returns true.
            if (t is DvbTunerProviderType)
            {
                using (CableTrListForm frm = new CableTrListForm(((DvbTunerProviderType)t).GetSingleTunerProvider()))
                {
                    // The form is disposed by the using block. Only an OK result marks the data as
                    // changed.
                    if (frm.ShowDialog(m_Form.ActionManager_GetParent()) == DialogResult.OK)
                    {
                        m_Form.ActionManager_Changed();
                        return true;
                    }
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Base for actions that edit the satellite tree below a single DVB-S tuner node. Its caption
    /// is empty, so the subclasses supply the text.
    /// </summary>
    class SatelliteAction : Action
    {
        public SatelliteAction(ActionManager f)
            : base(f)
        {
        }
        public override string GetCaption()
        {
            return "";
        }
        /// <summary>
        /// Limits how deep a new item may go. Levels 0 to 2 are allowed here, and AddLnbAction
        /// raises this to 3.
        /// </summary>
        protected virtual bool CheckLevelBeforeNewItem(TreeNode node)
        {
            return (node.Level < 3);
        }
        /// <summary>
        /// A parent is acceptable when it exists and is not an Lnb. Nodes below an Lnb are sub
        /// positions, not slots for new items.
        /// </summary>
        protected virtual bool IsItGoodParent(TreeNode parent)
        {
            if (parent == null)
                return false;
            if ((parent.Tag != null) && (parent.Tag is Lnb))
                return false;
            return true;
        }
        /// <summary>
        /// Depth-first count of the replaceable nodes in the subtree rooted at tuner, the root
        /// included, whose parent is acceptable. first_good receives the first match in pre-order,
        /// and only while it is still null, so callers pass null to get a fresh result. For
        /// example, a tuner with two empty slots returns 2, and first_good is the upper one.
        /// </summary>
        protected int FindGoodNode2(TreeNode tuner, ref TreeNode first_good)
        {
            int ret = 0;
            if (tuner == null)
                return 0;
            if (IsGoodNodeReplace(tuner) && IsItGoodParent(tuner.Parent))
            {
                if (first_good == null)
                    first_good = tuner;
                ret += 1;
            }
            foreach (TreeNode node in tuner.Nodes)
            {
                ret += FindGoodNode2(node, ref first_good);
            }
            return ret;

        }
        /// <summary>
        /// By default only empty slots (Tag == null) can be replaced. Subclasses widen this.
        /// </summary>
        protected virtual bool IsGoodNodeReplace(TreeNode node)
        {
            return node.Tag == null;
        }
        /// <summary>
        /// First walks up from the selection, itself included, to the nearest DVB-S ProviderType
        /// node. If none is found, it falls back to the top-level nodes and returns one only when
        /// exactly one DVB-S provider exists. With zero or several it returns null, because the
        /// choice would be ambiguous.
        /// </summary>
        protected TreeNode FindSatelliteTunerNode()
        {
            TreeNode ret;
            for (ret = m_Form.ActionManager_GetTree().SelectedNode;
                ret != null;
                ret = ret.Parent)
            {
                if ((ret.Tag != null) && (ret.Tag is ProviderType))
                {
                    ProviderType prop = (ProviderType)ret.Tag;
                    if (prop.GetTunerType() == BaseTypes.ETunerTypes.DVB_S)
                        return ret;
                }
            }
            int count = 0;
            TreeNode tuner_node = null;
            foreach (TreeNode node in m_Form.ActionManager_GetTree().Nodes)
            {
                if ((node.Tag != null) && (node.Tag is ProviderType))
                {
                    ProviderType prop = (ProviderType)node.Tag;
                    if (prop.GetTunerType() == BaseTypes.ETunerTypes.DVB_S)
                    {
                        count++;
                        tuner_node = node;
                    }
                }
            }
            if (count != 1)
                return null;
            return tuner_node;
        }
        public override bool IsPossible()
        {
            TreeNode tuner_node = FindSatelliteTunerNode();
            if (tuner_node == null)
                return false;
            TreeNode node = m_Form.ActionManager_GetTree().SelectedNode;
            // The selection is a direct hit when it is an empty slot under an acceptable parent
            // and within the depth limit.
            if (node != null)
            {
                if (IsItGoodParent(node.Parent))
                {
                    if ((node.Tag == null) && CheckLevelBeforeNewItem(node))
                        return true;
                }
            }
            // Otherwise the action is allowed only when the tuner subtree has exactly one
            // candidate. cnt == 1 guarantees node is non-null before the hooks are called on it.
            node = null;
            int cnt = FindGoodNode2(tuner_node, ref node);
            return ((cnt == 1) && IsGoodNodeReplace(node) && CheckLevelBeforeNewItem(node));
        }
    }
    /// <summary>
    /// Inserts a Positioner between a parent item and one of its slots. The slot may be empty or
    /// may hold an Lnb.
    /// </summary>
    class AddPositionerAction : SatelliteAction
    {
        public AddPositionerAction(ActionManager f)
            : base(f)
        {
        }
        public override string GetCaption()
        {
            return Loc.GetString("NewDeviceTree_Actions_AddPositioner");
        }
        /// <summary>
        /// Lnb nodes also qualify, because an existing Lnb can be moved onto the new positioner's
        /// port 0. This override also changes the base IsPossible and FindGoodNode2 results.
        /// </summary>
        protected override bool IsGoodNodeReplace(TreeNode node)
        {
            if (base.IsGoodNodeReplace(node))
                return true;
            if (node.Tag is Lnb)
                return true;
            return false;
        }
        public override bool IsPossible()
        {
            if (!base.IsPossible())
                return false;
            TreeNode node = m_Form.ActionManager_GetTree().SelectedNode;
            TreeNode tuner = FindSatelliteTunerNode();
            if (tuner == null)
                return false;
            TreeNode savenode = null;
            // Searches below the selection first. With no selection, FindGoodNode2 returns 0 and
            // leaves savenode null. Only then is the whole tuner searched, and that search must
            // yield exactly one candidate.
            int res = FindGoodNode2(node, ref savenode);
            if (savenode == null)
            {
                res = FindGoodNode2(tuner, ref savenode);
                if (res != 1)
                    return false;
            }
            if (!CheckLevelBeforeNewItem(savenode))
                return false;
            // Walks every ancestor of the candidate and refuses when any of them is a Positioner,
            // so positioners never nest.
            while (savenode.Parent != null)
            {
                if ((savenode.Parent.Tag != null) && (savenode.Parent.Tag is Positioner))
                {
                    return false;
                }
                savenode = savenode.Parent;

            }
            return res > 0;
        }
        public override bool Do()
        {
            // Repeats the full IsPossible check, because the tree may have changed since the
            // button state was computed.
            if (!IsPossible())
                return false;
            if (!UIApi._m.ActionList_CheckAndShowLimitMessage())
                return false;
            TreeNode tuner = FindSatelliteTunerNode();
            if (tuner == null)
                return false;
            TreeNode node = m_Form.ActionManager_GetTree().SelectedNode;
            TreeNode savenode = null;
            int res = FindGoodNode2(node, ref savenode);
            if (savenode == null)
            {
                res = FindGoodNode2(tuner, ref savenode);
                if (savenode == null)
                    return false;
            }
            // For an empty slot the Tag is null, so item is null and port 0 of the positioner is
            // left empty.
            TvSourceItem item = (TvSourceItem)savenode.Tag;
            Positioner pos = new Positioner((TvSourceItem)savenode.Parent.Tag);
            // The positioner takes over the slot. The old content goes to port 0, and the
            // positioner is put in the parent's port at the same index the slot node had.
            pos.SetPort(0, item);
            int index = savenode.Index;
            pos.GetParent().SetPort(index, pos);

            m_Form.ActionManager_RecreateTree();
            return false;
        }
    }
    /// <summary>
    /// Opens the dialog of the tuner's positioner.
    /// </summary>
    class PositionerAction : SatelliteAction
    {
        public PositionerAction(ActionManager f)
            : base(f)
        {
        }
        public override string GetCaption()
        {
            return Loc.GetString("NewDeviceTree_Actions_Positioner");
        }
        /// <summary>
        /// Counts the tagged children of Positioner nodes, and does not descend into them. Other
        /// nodes are searched recursively. last_good is overwritten on each match, so it ends as
        /// the last match found.
        /// </summary>
        protected int FindGoodNodePositioner(TreeNode tuner, ref TreeNode last_good)
        {
            int ret = 0;
            foreach (TreeNode node in tuner.Nodes)
            {
                if ((node.Tag != null) && (tuner.Tag is Positioner))
                {
                    last_good = node;
                    ret++;
                }
                else
                    ret += FindGoodNodePositioner(node, ref last_good);
            }
            return ret;

        }
        /// <summary>
        /// Enabled only when exactly one occupied positioner port exists below the tuner. For
        /// example, a positioner with two tagged children gives 2 and disables the action.
        /// </summary>
        public override bool IsPossible()
        {
            TreeNode tuner_node = FindSatelliteTunerNode();
            if (tuner_node == null)
                return false;
            TreeNode node = null;
            int cnt = FindGoodNodePositioner(tuner_node, ref node);
            return (cnt == 1);
        }
        public override bool Do()
        {
            TreeNode node = m_Form.ActionManager_GetTree().SelectedNode;
            TreeNode tuner_node = FindSatelliteTunerNode();
            if (tuner_node == null)
                return false;
            if (!UIApi._m.ActionList_CheckAndShowLimitMessage())
                return false;
            // The dialog target is looked up on the tuner's provider by object ID, not taken from
            // the tree. The tree is recreated whatever the dialog result.
            TvSourceItem poz = ((ProviderType)tuner_node.Tag).FindObjectByID(TvSourceItem.EObjID.Positioner);
            if (poz != null)
            {
                DialogResultActionWithResult wnd = new DialogResultActionWithResult();
                poz.ShowDialog(new ElmeVex.PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), wnd);
                m_Form.ActionManager_RecreateTree();
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Adds an Lnb into an empty slot of the satellite tree.
    /// </summary>
    class AddLnbAction : SatelliteAction
    {
        public AddLnbAction(ActionManager f)
            : base(f)
        {
        }
        public override string GetCaption()
        {
            return Loc.GetString("NewDeviceTree_Actions_AddLNB");
        }
        /// <summary>
        /// One level deeper than the base limit, since an Lnb can sit below a positioner.
        /// </summary>
        protected override bool CheckLevelBeforeNewItem(TreeNode node)
        {
            return (node.Level < 4);
        }

        /// <summary>
        /// Depth-first search for the first empty child. It descends only through acceptable
        /// parents, so it never returns a node below an Lnb. The depth limit is not applied here.
        /// </summary>
        private TreeNode FindFirstNode(TreeNode tuner)
        {
            if (IsItGoodParent(tuner))
            {
                foreach (TreeNode node in tuner.Nodes)
                {
                    if (node.Tag == null)
                        return node;
                    TreeNode s = FindFirstNode(node);
                    if (s != null)
                        return s;
                }
            }
            return null;
        }
        /// <summary>
        /// Prefers the selected node when it is itself a fitting empty slot. Otherwise it takes the
        /// first empty slot below the selection, and then the first below the tuner. Each result it
        /// returns has a null Tag.
        /// </summary>
        private TreeNode GetGoodPlaceForLnb()
        {
            TreeNode tuner = FindSatelliteTunerNode();
            if (tuner == null)
                return null;
            TreeNode node = m_Form.ActionManager_GetTree().SelectedNode;
            if (node != null)
            {
                if (CheckLevelBeforeNewItem(node))
                {
                    if ((node.Parent != null) && (node.Tag == null) && IsItGoodParent(node.Parent))
                        return node;
                }
                node = FindFirstNode(node);
                if (node != null)
                    return node;
            }
            node = FindFirstNode(tuner);

            return node;
        }
        public override bool IsPossible()
        {
            return (GetGoodPlaceForLnb() != null);
        }
        public override bool Do()
        {
            // Expects IsPossible to have returned true, because node is used without a null check.
            TreeNode node = GetGoodPlaceForLnb();
            if (node.Tag == null)
            {
                // The Lnb is built against the slot's parent but placed into the port only when
                // the dialog is accepted. A cancelled dialog leaves the model unchanged.
                Lnb l = new Lnb((TvSourceItem)node.Parent.Tag);
                DialogResultActionWithResult a = new DialogResultActionWithResult();
                l.ShowDialog(new ElmeVex.PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), a);
                if (a.Result)
                {
                    int index = node.Index;
                    l.GetParent().SetPort(index, l);
                    m_Form.ActionManager_RecreateTree();
                }
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// A per-device button that starts adding a new provider for that device.
    /// </summary>
    class AddNetProviderAction : Action
    {
        Providers.Devices.DeviceInfoWrapper m_Device;
        public AddNetProviderAction(ActionManager f, Providers.Devices.DeviceInfoWrapper dev, bool div)
            : base(f)
        {
            m_Device = dev;
            IsDiv = div;
        }
        public override string GetCaption()
        {
            return "+" + m_Device.Name;
        }
        public override bool IsPossible()
        {
            return true;
        }
        public override bool Do()
        {
            // save collects the dialog's outcome. A non-null _Provider means a provider was
            // created, and only then is the device list re-applied.
            ProvidersManager.MyProviderResultAction save = new ProvidersManager.MyProviderResultAction(null, null);
            ProvidersManager.ShowDialogForAddNewProvider(new ElmeVex.PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), m_Device, "", save,false);
            if (save._Provider != null)
            {
                m_Form.ActionManager_AplyDeviceList(false);
                return true;
            }

            return false;
        }
        /// <summary>
        /// The button is set up only once. Later calls keep the existing button unchanged.
        /// </summary>
        public override void InitButton(Control control)
        {
            if (m_Button != null)
                return;
            base.InitButton(control);
            m_Button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        }
    }

}
