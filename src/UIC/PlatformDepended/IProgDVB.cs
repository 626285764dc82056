using System.Collections.Generic;

namespace UIC.PlatformDepended
{
    public class IProgDVB
    {
        /// <summary>
        /// Switching is unavailable by default, so ProgDVB_Switch does nothing.
        /// </summary>
        public virtual bool ProgDVB_IsPossibleSwitch()
        {
            return false;
        }

        public virtual void ProgDVB_Switch()
        {
        }

        /// <summary>
        /// раньше было в AppMainWindow и действовало для всех окон
        /// </summary>
        public virtual void ProgDVB_UpdateControlsState()
        {
        }
        /// <summary>
        /// Windows specific -  CodecPages win api. Used only with windows 
        /// id - 'video_codec', 'audio_codec', 'mux', 'test'
        /// </summary>
        /// <returns></returns>
        public virtual bool WinCodecs_ShowNativeCondecDialog(string caption, string id)
        {
            return false;
        }
        /// <summary>
        /// Null means no codec information is available, which differs from an empty dictionary.
        /// </summary>
        public virtual Dictionary<string, string>? WinCodecs_GetGraphCodecs()
        {
            return null;
        }
    }
}
