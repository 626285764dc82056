namespace BaseEngine
{
    /// <summary>
    /// Handle of a playback graph. Negative values are the special handles below; real graphs
    /// from the engine are 0 and up.
    /// </summary>
    public struct GraphID
    {
        const int INVALID = -1, CURRENT = -2, MEDIA_PLAYER = -3;

        int _ID;

        public GraphID(int id)
        {
            _ID = id;
        }

        /// <summary>
        /// The raw number, for logs and for handing to native code.
        /// </summary>
        public int UnsafeID { get { return _ID; } }

        public static GraphID Current() { return new GraphID(CURRENT); }
        public static GraphID Invalid() { return new GraphID(INVALID); }
        public static GraphID MediaPlayerGraphID() { return new GraphID(MEDIA_PLAYER); }

        public bool IsCurrent { get { return _ID == CURRENT; } }
        public bool IsInvalid { get { return _ID == INVALID; } }
        public bool IsGood { get { return _ID != INVALID; } }
        public bool IsMediaPlayer { get { return _ID == MEDIA_PLAYER; } }

        public bool Equals(GraphID g)
        {
            return _ID == g._ID;
        }

        public override bool Equals(object obj)
        {
            return obj is GraphID && ((GraphID)obj)._ID == _ID;
        }

        public override int GetHashCode()
        {
            return _ID;
        }

        public override string ToString()
        {
            return _ID.ToString();
        }
    }
}
