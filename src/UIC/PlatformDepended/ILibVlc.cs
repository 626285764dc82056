using System.Collections.Generic;

namespace UIC.PlatformDepended
{
    // LibVLC services of the platform (API.LibVlc).
    public interface ILibVlc
    {
        // Audio output devices: id -> caption.
        Dictionary<string, string> LibVlc_GetAudioDevices();
    }
}
