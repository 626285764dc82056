/*
 * Sends common interface menu commands for the slot in the first field to the engine's platform
 * API. The menu and close buttons open and close the menu. OK answers with the item number and >
 * answers with the typed text. Closing the window also sends a close, and a refused command beeps
 * unless it is a close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CPC.Engines.ProgEngine;
using ECIMenuCmd = CPC.Engines.ProgEngine.IEnginePlatformApi.ECIMenuCmd;

namespace ElmeVex
{
    /// <summary>
    /// CAM (common interface) menu of a slot. The engine shows the menu; this window opens and
    /// closes it and sends the answer: an item number or a text.
    /// </summary>
    internal class CIForm : Form
    {
        readonly NumericUpDown m_Slot = new NumericUpDown();
        readonly NumericUpDown m_Item = new NumericUpDown();
        readonly TextBox m_Answer = new TextBox();

        public CIForm()
        {
            Text = PLoc.P.GetString("Device_Caps_CI");
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 96);
            // Slots run from 0 to 15 and items from 0 to 99, since a NumericUpDown starts at a
            // minimum of 0.
            m_Slot.Maximum = 15;
            m_Item.Maximum = 99;
            var open = new Button { Text = PLoc.P.GetString("Action_Menu") };
            var close = new Button { Text = PLoc.P.GetString("Close") };
            var ok = new Button { Text = "OK" };
            var send = new Button { Text = ">" };
            open.Click += (s, e) => Command(ECIMenuCmd.OpenMenu, 0, null);
            close.Click += (s, e) => Command(ECIMenuCmd.CloseMenu, 0, null);
            // OK sends only the number, so item 3 gives Answer, 3, null; > sends item 0 with the
            // text.
            ok.Click += (s, e) => Command(ECIMenuCmd.Answer, (int)m_Item.Value, null);
            send.Click += (s, e) => Command(ECIMenuCmd.Answer, 0, m_Answer.Text);
            var t = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 3, Padding = new Padding(4) };
            t.Controls.Add(m_Slot, 0, 0); t.Controls.Add(open, 1, 0); t.Controls.Add(close, 2, 0);
            t.Controls.Add(m_Item, 0, 1); t.Controls.Add(ok, 1, 1);
            t.Controls.Add(m_Answer, 0, 2); t.SetColumnSpan(m_Answer, 2); t.Controls.Add(send, 2, 2);
            foreach (Control c in t.Controls) c.Dock = DockStyle.Fill;
            Controls.Add(t);
            // Closing the window always sends CloseMenu.
            FormClosed += (s, e) => Command(ECIMenuCmd.CloseMenu, 0, null);
        }

        void Command(ECIMenuCmd cmd, int item, string text)
        {
            // The slot is read on each click. A missing API counts as a refusal.
            var api = IEnginePlatformApi.g_EnginePlatformApi;
            // a device with no CAM slot refuses the menu
            if ((api == null || !api.EnAPI_CIMenuCommand(cmd, (int)m_Slot.Value, item, text)) && cmd != ECIMenuCmd.CloseMenu)
                GuiSounds.ErrorBeep();
        }
    }
}
