/*
 * Decides which channel trees count as having guide data. It takes the device IDs held by
 * EpgInstance.MainStorage and the favorites trees once, at construction, and tests each tree
 * against them.
 */
namespace CPC.UI.UIChList
{
    using System.Collections.Generic;
    using ChList;
    using Providers.DemoMode;
    using EPG;

    class DetectEpgListHelper
    {
        List<ChannelTree> m_Favorites;
        List<uint> m_DevIDList = new List<uint>();
        public DetectEpgListHelper()
        {
            m_DevIDList = EpgInstance.MainStorage.GetDeviceIDList();
            // BinarySearch in TestChannelTree only works on a sorted list.
            m_DevIDList.Sort();

            var fs = TreesManager.GetFavoritesTree();
            m_Favorites = new List<ChannelTree>();
            foreach (var item in fs)
                m_Favorites.Add((ChannelTree)item);
        }

        public bool TestChannelTree(ChannelTree tree)
        {
            // A favorites tree passes whenever any device ID exists, without checking its scan
            // points.
            if (m_Favorites.LastIndexOf(tree) >= 0)
                return m_DevIDList.Count > 0;

            foreach (var sp in tree.Parameters.GetScanPoints())
                if (m_DevIDList.BinarySearch(sp.m_DeviceID.All) >= 0)
                    return true;

            return false;
        }
    }
}
