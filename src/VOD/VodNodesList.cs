using System.Collections.Generic;

namespace VOD
{
    public static class VodNodesList
    {
        /// <summary>
        /// Index of the node with the same id (or the same object); -1 when absent. With
        /// bAddIfAbsent the node is appended and its index returned.
        /// </summary>
        public static int FindNodeByID(ref List<VodNode> list, VodNode node, bool bAddIfAbsent)
        {
            if (list == null || node == null)
                return -1;
            for (int i = 0; i < list.Count; i++)
                if (list[i] == node || (list[i].ID != null && list[i].ID == node.ID))
                    return i;
            if (!bAddIfAbsent)
                return -1;
            list.Add(node);
            return list.Count - 1;
        }
    }
}
