using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex.VideoPanels
{
    /// <summary>
    /// The black panel under a video: tells the full-screen owner about mouse moves and clicks.
    /// </summary>
    public class BlackPanel : SkinPanel
    {
        public interface IBlackPanelClickOwner
        {
            bool IBlackPanelClickOwner_IsAnyPanelVisible();
            void IBlackPanelClickOwner_HideChannelList();
            void IBlackPanelClickOwner_OnMouseMove();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var o = BlackPanelHelper.g_BlackPanelClickOwner;
            if (o != null)
                o.IBlackPanelClickOwner_OnMouseMove();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var o = BlackPanelHelper.g_BlackPanelClickOwner;
            if (o != null && e.Button == MouseButtons.Left && o.IBlackPanelClickOwner_IsAnyPanelVisible())
                o.IBlackPanelClickOwner_HideChannelList();
        }
    }

    public static class BlackPanelHelper
    {
        /// <summary>The full-screen panels manager of the main form.</summary>
        public static BlackPanel.IBlackPanelClickOwner g_BlackPanelClickOwner;
    }
}
