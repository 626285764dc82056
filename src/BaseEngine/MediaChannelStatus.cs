namespace BaseEngine
{
    /// <summary>
    /// Whether data comes in for the played channel and whether it is scrambled.
    /// </summary>
    public class MediaChannelStatus
    {
        public bool m_bTrafficPresent;
        public bool m_bCrypted;
        /// <summary> scrambled and no key to descramble it </summary>
        public bool m_bNoKey;
    }
}
