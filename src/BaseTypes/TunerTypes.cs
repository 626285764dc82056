namespace BaseTypes
{
    /// <summary>
    /// Groups of tuner types.
    /// </summary>
    public static class TunerTypes
    {
        // A tuner card or box (broadcast reception).
        public static bool IsHwTuner(ETunerTypes t)
        {
            switch (t)
            {
                case ETunerTypes.DVB_S:
                case ETunerTypes.DVB_C:
                case ETunerTypes.DVB_T:
                case ETunerTypes.ATSC:
                case ETunerTypes.ISDB_T:
                case ETunerTypes.AnalogTV:
                    return true;
            }
            return false;
        }

        // A network source.
        public static bool IsNet(ETunerTypes t)
        {
            return t == ETunerTypes.IPTV || t == ETunerTypes.OnlineTV;
        }
    }
}
