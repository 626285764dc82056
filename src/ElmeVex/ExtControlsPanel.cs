/*
 * Builds the strip above the channel tree: a label that fills the strip and a square button on its
 * right that opens the main form's tree-list menu.
 */
using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex
{
    /// <summary>
    /// Strip above the channel tree: the name of the current channel list and a button that opens the list of lists.
    /// </summary>
    public class ExtControlsPanel : SkinPanel
    {
        internal ChannelListsNavigator m_ChannelListsNavigator = new ChannelListsNavigator();

        public ExtControlsPanel()
        {
            m_ChannelListsNavigator.Dock = DockStyle.Fill;
            Controls.Add(m_ChannelListsNavigator);
            // The outer panel takes the navigator's height of 24.
            Height = m_ChannelListsNavigator.Height;
        }
    }

    public class ChannelListsNavigator : SkinPanel
    {
        internal static MainForm m_MainForm;
        internal SkinLabel CurrentListLabel = new SkinLabel();
        internal SkinButton OpenListButton = new SkinButton();

        public ChannelListsNavigator()
        {
            Height = 24;
            OpenListButton.Dock = DockStyle.Right;
            // Width equals Height, so the button is square at 24 by 24.
            OpenListButton.Width = Height;
            CurrentListLabel.Dock = DockStyle.Fill;
            CurrentListLabel.AutoEllipsis = true;
            Controls.Add(CurrentListLabel);
            Controls.Add(OpenListButton);
            // While the static m_MainForm is null, clicking the button does nothing.
            OpenListButton.Click += (o, e) => m_MainForm?.TreeListContextMenuStrip.Show(OpenListButton, 0, OpenListButton.Height);
        }
    }
}
