namespace UIC
{
    /// <summary>
    /// Neutral captions shown instead of the real ones in screenshot mode
    /// (GlobalCPC.bScreenShortModeHideCaptions); no sample guide (MyEpgChannel stays null).
    /// </summary>
    public static class ScreenShotSamples
    {
        public static EPG.Data.EpgChannel MyEpgChannel = null;

        // index < 0: no number.
        public static string GetChannelName(int index, BaseTypes.Channel ch)
        {
            string s = CPC.Loc.g.GetString("Channel");
            return index < 0 ? s : s + " " + (index + 1);
        }

        public static string GetFolderName()
        {
            return CPC.Loc.g.GetString("Favorites");
        }
    }
}
