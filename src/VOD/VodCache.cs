namespace VOD
{
    /// <summary>What is still known of the last catalogue after its browser was closed.</summary>
    public class VodCache
    {
        public static VodCache _m = new VodCache();

        /// <summary>The next (or previous) item of the node's folder; id is the device of its source.</summary>
        public VodNode RequestNextOrPrevItem(VodNode node, bool next, out BaseTypes.DeviceID id)
        {
            id = VodProcessor.CurrentSourceDeviceID;
            var list = node == null || node.Parent == null ? null : node.Parent.Childs;
            if (list == null)
                return null;
            int i = list.IndexOf(node);
            if (i < 0)
                return null;
            i += next ? 1 : -1;
            return i >= 0 && i < list.Count ? list[i] : null;
        }
    }
}
