using System.Windows.Forms;
using ElmeVex.PEWrapper;

namespace ElmeVex
{
    /// <summary>
    /// Passes channel and channel list changes to the open not-modal windows and closes them together.
    /// </summary>
    public class NotModalFormManager
    {
        public static readonly NotModalFormManager _m = new NotModalFormManager();

        public readonly ChannelProperties.NotModalForm SingleChannelProperties = new ChannelProperties.NotModalForm();
        public readonly NotModalFormBase CI = new NotModalForm<CIForm>();

        public bool OneOrMoreForms
        {
            get
            {
                foreach (var f in NotModalFormBase.g_All)
                    if (f.IsVisible()) return true;
                return false;
            }
        }

        public void CloseAllForms()
        {
            foreach (var f in NotModalFormBase.g_All.ToArray()) f.Hide();
        }

        /// <summary>Escape closes the active not-modal window, or else the last one opened.</summary>
        public void OnEscape()
        {
            NotModalFormBase last = null;
            foreach (var f in NotModalFormBase.g_All)
            {
                if (!f.IsVisible()) continue;
                if (f.Form == Form.ActiveForm) { f.Hide(); return; }
                last = f;
            }
            if (last != null) last.Hide();
        }

        public void OnChannelListChanged()
        {
            foreach (var f in NotModalFormBase.g_All)
                if (f.IsVisible()) f.OnChannelListChanged();
        }

        public void OnChangeSelectedChannel(global::ChList.Node selected)
        {
            foreach (var f in NotModalFormBase.g_All)
                if (f.IsVisible()) f.OnChangeSelectedChannel(selected);
        }

        /// <summary>Opens the properties of the node selected in the tree; false if it is not a channel.</summary>
        public static bool ShowPropertiesDialog(Form parent, ChTreeGuiControl tree)
        {
            var node = tree == null ? null : tree.GetSelectedNode();
            if (node == null || node.Type != global::ChList.Node.EType.CHANEL) return false;
            _m.SingleChannelProperties.ShowChannelProperties(parent, node);
            return true;
        }
    }
}
