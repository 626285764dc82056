/*
 * Two OSD panels reuse GuiOsd2BottomPanel and differ only in which window of OSD2WindowsManager._m
 * their GetWindow returns.
 */
using System.Windows.Forms;
using UIC.Main;

namespace ElmeVex.OSD2
{
    class GuiOsd2TopPanel : GuiOsd2BottomPanel
    {
        public GuiOsd2TopPanel(IProgDVBOsdPanelOwner f) : base(f) { }

        protected override OSD2BaseWindow GetWindow()
        {
            // Both overrides return null while OSD2WindowsManager._m is null.
            return OSD2WindowsManager._m != null ? OSD2WindowsManager._m.TopWindow : null;
        }
    }
	class GuiOsd2SubtitlesPanel : GuiOsd2BottomPanel
	{
        public GuiOsd2SubtitlesPanel(IProgDVBOsdPanelOwner f) : base(f) { }

        protected override OSD2BaseWindow GetWindow()
        {
            return OSD2WindowsManager._m != null ? OSD2WindowsManager._m.SubtitlesWindow : null;
        }
	}
}
