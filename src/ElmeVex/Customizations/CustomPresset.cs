/*
 * Answers per-flag customization queries through a virtual method: the base preset returns false
 * and leaves result untouched, while the derived preset forces three flags on.
 */
using BaseEngine;

namespace ElmeVex.Customizations
{
    class CustomPresset
    {
        public virtual bool GetFlag(Customization.EFlags name_id, bool def, ref bool result)
        {
            return false;
        }
    }
    class TimPresset : CustomPresset
    {
        public TimPresset()
        {
        }
        public override bool GetFlag(Customization.EFlags name_id, bool def, ref bool result)
        {
            switch (name_id)
            {
                case Customization.EFlags.DeleteDoDeleteChannelsFromBase:
                    // The assignment stores true in result and also yields true as the return
                    // value, marking the flag as overridden.
                    return result=true;
                case Customization.EFlags.NoGraphMode:
                    return result = true;
                case Customization.EFlags.ShowTransponderInGuide:
                    return result = true;

                // Other flags return false with result unchanged; def is never read.
                default:
                    break;
            }
            return false;
        }
    }
}
