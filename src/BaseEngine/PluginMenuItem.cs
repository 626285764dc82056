using System.Collections.Generic;

namespace BaseEngine
{
    /// <summary>
    /// One item of the menu that engine plugins add; m_ID is sent back by Plugins_SendMenuCmd.
    /// </summary>
    public class PluginMenuItem
    {
        public int m_ID;
        public string m_Caption;
        public bool m_bChecked;
        public bool m_bDisabled;
        public bool m_bSeparator;
        public List<PluginMenuItem> m_SubItems;
        /// <summary> changes each time a plugin shows a window, so the menu knows to rebuild </summary>
        public static int m_ShowWindowCounter;
    }
}
