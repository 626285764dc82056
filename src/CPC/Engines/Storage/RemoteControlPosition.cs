namespace CPC.Engines.Storage
{
    /// <summary>
    /// Where in the channel list the remote control's next/previous channel steps from: the
    /// list position of the last channel set from the list.
    /// </summary>
    public static class RemoteControlPosition
    {
        static SetChannelParams.ChListPos _Pos;

        public static void Load()
        {
            _Pos = null;
        }

        public static ChList.Node GetNode(out bool allChannels)
        {
            allChannels = true;
            return _Pos == null ? null : _Pos.GetNode(out allChannels);
        }

        public static void OnSetChListPosition(SetChannelParams p)
        {
            if (p != null && p.ChListPosition != null)
                _Pos = p.ChListPosition;
        }

        /// <summary> the list was rebuilt: old nodes are not valid any more </summary>
        public static void ResetAfterUpdateOfChannelList()
        {
            _Pos = null;
        }

        /// <summary> next step starts from the first channel of the list </summary>
        public static void SetFirstChannelInList()
        {
            _Pos = null;
        }
    }
}
