namespace CPC.Engines
{
    /// <summary>
    /// Which engine plays: the platform (DVB) engine or a media player.
    /// </summary>
    public enum EPlaybackEngineType { None, MeldaTraEngine, ProgDvbEngine, MediaPlayer, ExternalPlayer, Vod, eElmeVex, eMeldaTraCsNet, ProgDVB = ProgDvbEngine, Main = MeldaTraEngine, CP, Examination }
}
