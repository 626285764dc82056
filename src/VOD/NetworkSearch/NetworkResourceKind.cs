namespace VOD.NetworkSearch
{
    /// <summary>Kind of a media resource found in the local network.</summary>
    public enum NetworkResourceKind { Dlna, Smb, SatIp }
}
