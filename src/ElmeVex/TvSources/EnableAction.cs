/*
 * Enables the device behind the selected tree node. IsPossible decides whether the action is
 * offered, and Do uses GetSelectedDevice to turn the node's tag into a device wrapper. Network
 * providers go through the add-provider dialog, while other devices are flagged enabled and the
 * device list is reapplied. Do notifies the action manager only after a successful enable.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using ElmeVex.Providers;
using ElmeVex.Providers.Devices;

namespace ElmeVex.TvSources
{
    class EnableAction : Action
    {
        public EnableAction(ActionManager f)
            : base(f)
        {
        }

        public override string GetCaption()
        {
            return Loc.GetString("NewDeviceTree_Actions_Enable");
        }

        /// <summary>
        /// Offered only for a disabled IPTV provider type or a disabled device wrapper; no
        /// selection, no tag or any other tag gives false.
        /// </summary>
        public override bool IsPossible()
        {
            TreeNode tn = m_Form.ActionManager_GetTree().SelectedNode;
            if (tn == null || tn.Tag == null)
                return false;

            //add new provider
            if (tn.Tag is ProviderType)
            {
                ProviderType pt = tn.Tag as ProviderType;
                if (pt is IptvProviderType)
                    return !pt.DeviceInfo.Enabled;
                return false;
            }

            //enable/disable
            if (tn.Tag is Providers.Devices.DeviceInfoWrapper)
            {
                return !((tn.Tag as Providers.Devices.DeviceInfoWrapper).Enabled);
            }
            return false;
        }

        public override bool Do()
        {
            Providers.Devices.DeviceInfoWrapper di = GetSelectedDevice(m_Form);
            if (di == null)
                return false;

            bool b = false;
            // Success is judged by whether the result action received a provider, so a cancelled
            // dialog leaves b false.
            if (di.IsNetProvider)
            {
                Providers.ProvidersManager.MyProviderResultAction ra = new Providers.ProvidersManager.MyProviderResultAction(null, null);
                Providers.ProvidersManager.ShowDialogForAddNewProvider(new PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), di, "", ra, false);
                if (ra._Provider != null)
                {
                    this.m_Form.ActionManager_AplyDeviceList(false);
                    b = true;
                }
            }
            else
            {
                this.m_Form.ActionManager_WaitMode(true);
                // An already enabled device skips the apply step and returns false.
                if (!di.Enabled)
                {
                    di.Enabled = true;
                    m_Form.ActionManager_AplyDeviceList(true);
                    b = true;
                }

                this.m_Form.ActionManager_WaitMode(false);
            }

            if (b)
                m_Form.ActionManager_Changed();
            return b;
        }


        internal static DeviceInfoWrapper GetSelectedDevice(ActionManager m_Form)
        {
            TreeView tv = m_Form.ActionManager_GetTree();
            if (tv == null)
                return null;
            TreeNode tn = tv.SelectedNode;
            if (tn == null)
                return null;
            
            if (tn.Tag == null)
                return null;

            // A provider type node maps to its device by looking up its device ID, and a failed
            // lookup passes through as null.
            if (tn.Tag is ProviderType)
            {
                ProviderType pt = (ProviderType)tn.Tag;
                return m_Form.ActionManager_FindDevice(pt.GetDeviceID());
            }
            else
                if (tn.Tag is DeviceInfoWrapper)
                {
                    return (DeviceInfoWrapper)tn.Tag;
                }
            return null;
        }
    }
}
