/*
 * Supplies do-nothing defaults for switching and codec hooks: the checks return false, the actions
 * are empty and the codec lookup returns null, for subclasses to override.
 */
using System.Collections.Generic;

using UIC.UIElementModels;
using UIC.UIElementModels.SearchPanel;

namespace UIC.PlatformDepended
{
	public class IMeldaTra
	{
		public virtual bool MeldaTra_IsPossibleSwitch ()
		{
			return false;
		}

		public virtual void MeldaTra_Switch ()
		{
		}

		public virtual void MeldaTra_UpdateControlsState ()
		{
		}

        /// <summary>
        /// Returns false without using caption or id.
        /// </summary>
        public virtual bool WinCodecs_ShowNativeCondecDialog(string caption, string id)
        {
            return false;
        }

        /// <summary>
        /// Null means codec information is not available on this platform.
        /// </summary>
        public virtual Dictionary<string, string> WinCodecs_GetGraphCodecs()
        {
            return null;
        }
    }
}
