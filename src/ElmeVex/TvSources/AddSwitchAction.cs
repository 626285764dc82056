/*
 * Inserts a switch into the satellite source tree between the selected item and its parent. The
 * new switch takes the item's port on the parent, and the item moves to the switch's port 0, after
 * which the tree is rebuilt. AddSwitchAction asks the user through the switch dialog and applies
 * the change only if the dialog succeeds. AddDiseqMultiSwitchAction sets a full DiSEqC switch type
 * and applies it without a dialog. Both share Do, which needs a satellite tuner node and a passing
 * billing check, may redirect the selection, and then calls the overridable CreateNewSwitch.
 */
using System;
using System.Text;
using System.Windows.Forms;
using BaseTypes;
using BaseEngine;
using Providers;
using Providers.Satellite;
using Providers.Satellite.Objects;
using ProvidersEngine;

namespace ElmeVex.TvSources
{
    class AddSwitchAction : SatelliteAction
    {
        public AddSwitchAction(ActionManager f)
            : base(f)
        {
        }
        public override string GetCaption()
        {
            return IxroTor.Tools.PLoc.P.GetString("NewDeviceTree_Actions_AddSwitch");
        }

        protected override bool IsGoodNodeReplace(TreeNode node)
        {
            if (base.IsGoodNodeReplace(node)) return true;
            // LNB nodes are accepted in addition to whatever the base class accepts.
            if (node.Tag is Lnb) return true;
            return false;
        }

        protected virtual bool CreateNewSwitch(TreeNode selected_node)
        {
            Providers.TvSourceItem tvsItem = ((Providers.TvSourceItem)selected_node.Tag);
            Switch sw = new Switch((Providers.TvSourceItem)selected_node.Parent.Tag);
            DialogResultActionWithResult res = new DialogResultActionWithResult();
            sw.ShowDialog(new Providers.ProviderType.ShowBasicDialogParams(new ElmeVex.PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), res));
            if (res.Result)
            {
                // The node's position among its siblings is used as the parent's port number. A
                // third child gives port 2, which now receives the switch.
                int index = selected_node.Index;
                sw.GetParent().SetPort(index, sw);
                // The replaced item hangs off the new switch's first port, so it stays in the tree
                // one level deeper.
                sw.SetPort(0, tvsItem);
                m_Form.ActionManager_RecreateTree();
                return true;
            }
            else
            {
                return false;
            }
        }
        public override bool Do()
        {
            TreeNode selected_node = m_Form.ActionManager_GetTree().SelectedNode;
            TreeNode nodeSAT = FindSatelliteTunerNode();
            if (nodeSAT == null) return false;
            // Stops without changes when the billing check returns false.
            if (!CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage())
                return false;

            // When a non-switch item is selected, FindGoodNode2 may choose another node under the
            // satellite node. A positive count means it did, and that node replaces the selection.
            if ((selected_node.Tag != null) && !(selected_node.Tag is Switch))
            {
                TreeNode node = null;

                int n = FindGoodNode2(nodeSAT, ref node);
                if (n > 0)
                {
                    selected_node = node;
                }
            }

            if (IsGoodNodeReplace(selected_node))
            {
                // The result of CreateNewSwitch is not passed on, so Do returns true here even
                // when the dialog was cancelled.
                CreateNewSwitch(selected_node);

                return true;
            }
            else return false;
        }
    }

    class AddDiseqMultiSwitchAction : AddSwitchAction
    {
        public AddDiseqMultiSwitchAction(ActionManager f)
            : base(f)
        {
        }
        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Switch_Multiswitch");
        }

        protected override bool CreateNewSwitch(TreeNode selected_node)
        {
            Providers.TvSourceItem tvsItem = ((Providers.TvSourceItem)selected_node.Tag);
            Switch sw = new Switch((Providers.TvSourceItem)selected_node.Parent.Tag);
            // The switch type is fixed here, so no dialog is shown.
            sw.SetSwitchType(BaseTypes.EDiseqTypes.cFull_DiseqC);
            int index = selected_node.Index;
            sw.GetParent().SetPort(index, sw);
            sw.SetPort(0, tvsItem);
            m_Form.ActionManager_RecreateTree();
            return true;
        }

        public override bool Do()
        {
            return base.Do();
        }
    }
}
