/*
 * Equalizer contract: list and select presets, read band frequencies and band values with their
 * range, set a band, and query enabled, AGC and spectrum support.
 */
using System.Collections.Generic;

namespace BaseEngine
{
    public interface IEqualizerImplementation
    {
        List<CommonEqPreset> GetPressets(out short currentID);
        void SetPreset(short id);
        string GetCurrentPreset(out short id, string userCaption);


        List<int> GetBandsFreq();

        List<short> GetBandsValues(out short minValue, out short Maxvalue);
        void SetBand(short index, short value);

        bool IsEnabled();
        bool IsEqualizerNone();
        bool IsAgcPossible();
        bool AgcIsEnabled();
        void AgcEnable(bool en);

        bool IsSpectrumPossible();
    }
}
