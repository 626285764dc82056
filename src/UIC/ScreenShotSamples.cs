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

        // No sample guide: the events shown in album mode are empty.
        public static void GetCurrentEvents(out EPG.Data.UICurrentEventEx cur, out EPG.Data.UICurrentEventEx next, out EPG.Data.UICurrentEventEx afternext)
        {
            cur = null;
            next = null;
            afternext = null;
        }
    }
}
