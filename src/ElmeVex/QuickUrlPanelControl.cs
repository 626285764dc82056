/*
 * A one-line player input: trimmed text is opened as a channel by Enter or the open button, with
 * an error beep on failure. The open button is enabled only while the text is not blank. The
 * options button drops the main window's quick-URL menu below itself. Remote-control digits are
 * appended to the text.
 */
using System;
using System.Windows.Forms;
using CPC.Engines.Storage;
using DaldeRix.Skins;

namespace ElmeVex
{
    /// <summary>
    /// The quick line of the main window: a URL is typed or pasted and played.
    /// </summary>
    public class QuickUrlPanelControl : UserControl
    {
        internal TextBox QuickUrlTextBox = new TextBox();
        internal SkinButton QuickOpenUrlButton = new SkinButton();
        internal SkinButton QuickUrlOptionsButton = new SkinButton();

        public QuickUrlPanelControl()
        {
            QuickUrlTextBox.Dock = DockStyle.Fill;
            // The options button, added last, docks first and takes the far right; the open button
            // sits to its left and the text box fills the rest.
            QuickOpenUrlButton.Dock = QuickUrlOptionsButton.Dock = DockStyle.Right;
            QuickOpenUrlButton.Width = QuickUrlOptionsButton.Width = 28;
            Controls.Add(QuickUrlTextBox);
            Controls.Add(QuickOpenUrlButton);
            Controls.Add(QuickUrlOptionsButton);

            QuickUrlTextBox.TextChanged += (o, e) => QuickOpenUrlButton.Enabled = QuickUrlTextBox.Text.Trim().Length > 0;
            QuickUrlTextBox.KeyDown += (o, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                // Stops the Enter key from reaching the text box after it has been handled.
                e.Handled = e.SuppressKeyPress = true;
                OpenUrl();
            };
            QuickOpenUrlButton.Click += (o, e) => OpenUrl();
            QuickUrlOptionsButton.Click += (o, e) =>
            {
                // Nothing happens before the main window exists.
                if (MainForm._m != null)
                    MainForm._m.QuickUrlFunctionscontextMenuStrip1.Show(QuickUrlOptionsButton, 0, QuickUrlOptionsButton.Height);
            };
        }

        public void InitPanel(bool isSkinDesign)
        {
            QuickOpenUrlButton.Enabled = false;
            QuickUrlOptionsButton.Enabled = !isSkinDesign;
        }

        public int GetPanelInitHeight()
        {
            return QuickUrlTextBox.PreferredHeight + 2;
        }

        public bool IsUrlInFocus()
        {
            return QuickUrlTextBox.Focused;
        }

        /// <summary>Digits of the remote control are typed into the line.</summary>
        public void OnRcNumber(int n)
        {
            // Digits accumulate: 1 then 2 gives "12", and TextChanged enables the open button.
            QuickUrlTextBox.AppendText(n.ToString());
        }

        void OpenUrl()
        {
            string url = QuickUrlTextBox.Text.Trim();
            if (url.Length == 0) return;
            // On failure the text is left as typed so it can be corrected.
            if (!OpenUrlManager.OpenNewChannelFromUrlProgTV(url, OpenUrlManager.bAddChannelToList, null))
                GuiSounds.ErrorBeep();
        }
    }
}
