/*
 * Rebuilds the device-options entries of a parent menu each time it is shown: one item per
 * provider type, inserted where the original device-options item used to sit. The first call
 * captures the parent menu, the original item and its position, then removes that item; later
 * calls reuse these fields. Each show first removes earlier provider items, recognized by their
 * ProviderType tag, then inserts new ones and sets the CAM item and separator. FirstInitIfNeed
 * must run before RemoveOldOptionsMenu, which dereferences the captured parent.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BaseEngine = ProgDvbNet.BaseEngine;
using BaseTypes;
using ChList;
using DaldeRix.Skins;

namespace ElmeVex.Menu
{
    internal class ProvidersOptionsMenus
    {
        SkinToolStripMenuItem m_oldDeviceOptions = null;
        SkinToolStripMenuItem m_oldDeviceOptionsMenu = null;

        /// <summary>
        /// Position of the original item in its parent; provider items are inserted starting here.
        /// </summary>
        int m_MenuIndex = 0;
        internal void OnShowMenu(
            SkinToolStripMenuItem oldDeviceOptions,
            SkinToolStripMenuItem cam,
            SkinToolStripSeparator sep,
            MainForm mm
            )
        {
            FirstInitIfNeed(oldDeviceOptions);
            RemoveOldOptionsMenu();

            List<Providers.ProviderType> providerTypes = Providers.TvSourcesManager._m.GetProvidersForDeviceOptions();

            BaseTypes.Channel curChannel = BaseEngine.CurrentGraph.GetCurrentChannel();
            DeviceID curDevice = ChList.InfoFunctions.GetCurrentDeviceOrDeviceFromCurrentList(curChannel);
            Providers.Provider curUsedProvider = Providers.ProvidersManager._m.FindProviderForDeviceID(curDevice);
            for (int i = 0; i < providerTypes.Count; i++)
            {
                SkinToolStripMenuItem item = MenuBaseFunctions.CreateAndSetup();
                item.Text = providerTypes[i].GetCaption();
                item.Tag = providerTypes[i];
                item.Click += mm.MA.deviceOptionsToolStripMenuItem_Click;
                // The original shortcut goes to the only entry, or to entries matching the current
                // device: network devices match on the same network base, others on Compare
                // returning 0.
                if (providerTypes.Count == 1
                    || (curDevice.IsNetDevice
                    ? curDevice.IsSameNetBase(providerTypes[i].GetDeviceID())
                    : curDevice.Compare(providerTypes[i].GetDeviceID()) == 0)
                    )
                {
                    item.ShortcutKeys = m_oldDeviceOptions.ShortcutKeys;
                }
                // Offsetting by i keeps provider order; with index 3 and three providers they land
                // at 3, 4 and 5.
                m_oldDeviceOptionsMenu.DropDownItems.Insert(m_MenuIndex + i, item);
            }

            // Mask test: true if any provider offers CAM.
            bool haveCAM = (Providers.ProvidersManager._m.GetAllAvailableFunctions() & Providers.TunerFunctions.CAM) == Providers.TunerFunctions.CAM;

            // Enabled only when the current device's provider also offers CAM; a null provider
            // disables it.
            cam.Enabled = haveCAM && curUsedProvider != null && (curUsedProvider.GetAvailableFunctions() & Providers.TunerFunctions.CAM) == Providers.TunerFunctions.CAM;
            cam.Visible = haveCAM;

            // The separator is needed only when the CAM item is visible or there are several
            // provider entries.
            sep.Visible = haveCAM || providerTypes.Count > 1;
        }

        private void FirstInitIfNeed(SkinToolStripMenuItem oldDeviceOptions)
        {
            if (m_oldDeviceOptionsMenu == null)
            {
                m_oldDeviceOptionsMenu = (SkinToolStripMenuItem)oldDeviceOptions.OwnerItem;
                m_oldDeviceOptions = oldDeviceOptions;
                m_MenuIndex = m_oldDeviceOptionsMenu.DropDownItems.IndexOf(oldDeviceOptions);
                if (m_MenuIndex >= 0)
                {
                    // The original item leaves the menu for good, but its ShortcutKeys are still
                    // read on every show.
                    m_oldDeviceOptionsMenu.DropDownItems.Remove(oldDeviceOptions);
                }
            }
        }

        private void RemoveOldOptionsMenu()
        {
            for (int i = 0; i < m_oldDeviceOptionsMenu.DropDownItems.Count; i++)
            {
                if (m_oldDeviceOptionsMenu.DropDownItems[i].Tag is Providers.ProviderType)
                {
                    // Post-decrement keeps i on the element that slides into the removed slot, so
                    // adjacent provider items are not skipped.
                    m_oldDeviceOptionsMenu.DropDownItems.RemoveAt(i--);
                }
            }
        }
    }
}
