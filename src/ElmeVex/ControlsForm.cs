/*
 * The constructor copies each action's key and modifiers into m_Keys and m_Mods, whose index i
 * matches both list row i and action i. Editing changes only these arrays and the Key column; the
 * actions themselves are written only when the form closes with OK. While waiting, the form is
 * registered as the action list's direct key receiver, so a key reaches SetKey either through
 * DirectReceiveKey or through ProcessCmdKey. StopWait undoes the registration and runs on every
 * SetKey and on close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElmeVex.Actions;

namespace ElmeVex
{
    /// <summary>
    /// Hotkey editor over CActionList._m. "Set key" waits for the next key and binds it to the
    /// selected action; the new bindings are applied and saved only on OK.
    /// </summary>
    internal class ControlsForm : Form, IMyKeyDirectReceiver
    {
        readonly ListView m_List = new ListView();
        readonly Label m_Hint = new Label();
        Keys[] m_Keys;
        Keys[] m_Mods;
        /// <summary>
        /// True only between WaitKey and StopWait; keys arriving outside that window are not bound.
        /// </summary>
        bool m_Waiting;

        public ControlsForm()
        {
            Text = PLoc.P.GetString("Controls");
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 420);
            m_List.View = View.Details;
            m_List.FullRowSelect = true;
            m_List.MultiSelect = false;
            m_List.HideSelection = false;
            m_List.Dock = DockStyle.Fill;
            m_List.Columns.Add(PLoc.P.GetString("Action"), 220);
            m_List.Columns.Add(PLoc.P.GetString("Key"), 120);
            m_List.Columns.Add(PLoc.P.GetString("Remote"), 90);
            m_List.Columns.Add(PLoc.P.GetString("Mouse"), 110);
            m_List.DoubleClick += (s, e) => WaitKey();

            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = PLoc.P.GetString("Cancel"), DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = PLoc.P.GetString("OK"), DialogResult = DialogResult.OK };
            var clear = new Button { Text = PLoc.P.GetString("Clear") };
            var set = new Button { Text = PLoc.P.GetString("Set key") };
            // Clearing binds Keys.None, which SetKey stores as no key and no modifiers.
            clear.Click += (s, e) => SetKey(Keys.None);
            set.Click += (s, e) => WaitKey();
            bar.Controls.AddRange(new Control[] { cancel, ok, clear, set, m_Hint });
            m_Hint.AutoSize = true;
            m_Hint.Margin = new Padding(3, 9, 3, 3);
            Controls.Add(m_List);
            Controls.Add(bar);
            AcceptButton = ok;
            CancelButton = cancel;

            CActionList al = CActionList._m;
            int n = al.GetCount();
            m_Keys = new Keys[n];
            m_Mods = new Keys[n];
            for (int i = 0; i < n; i++)
            {
                CAction a = al.GetActionItem(i);
                m_Keys[i] = a.m_Key;
                m_Mods[i] = a.m_KbModifier;
                // The Remote and Mouse columns are only shown; this form never changes them.
                var item = new ListViewItem(new string[] { a.GetCaption(), a.GetKeyboardKeyCaption(), a.m_RcKey, a.GetMouseKeyCaption() });
                m_List.Items.Add(item);
            }
        }

        void WaitKey()
        {
            if (m_List.SelectedIndices.Count == 0) return;
            m_Waiting = true;
            m_Hint.Text = PLoc.P.GetString("Press a key...");
            // The action list's message filter hands every key to the direct receiver instead
            // of running the bound action.
            CActionList._m.SetDirectKeyReceiver(this);
        }

        void SetKey(Keys key)
        {
            // Waiting ends first, so the receiver is released even if no row is selected.
            StopWait();
            if (m_List.SelectedIndices.Count == 0) return;
            int i = m_List.SelectedIndices[0];
            m_Keys[i] = key & Keys.KeyCode;
            // Example: Ctrl+F5 arrives as F5 | Control; the KeyCode mask keeps F5 and the
            // Modifiers mask keeps Control.
            m_Mods[i] = key & Keys.Modifiers;
            m_List.Items[i].SubItems[1].Text = KeyToString.GetKeyboardKeyCaption(m_Keys[i], m_Mods[i]);
        }

        void StopWait()
        {
            m_Waiting = false;
            m_Hint.Text = "";
            CActionList._m.SetDirectKeyReceiver(null);
        }

        public void DirectReceiveKey(Keys key)
        {
            if (m_Waiting) SetKey(key);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Reached when the message filter is not active; modifier keys alone keep waiting.
            Keys code = keyData & Keys.KeyCode;
            if (m_Waiting && code != Keys.ShiftKey && code != Keys.ControlKey && code != Keys.Menu)
            {
                SetKey(keyData);
                // Returning true marks the key handled, so Enter or Escape becomes the binding
                // instead of pressing OK or Cancel.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Ends any wait so the action list stops handing keys to a closed form.
            StopWait();
            if (DialogResult == DialogResult.OK)
            {
                CActionList al = CActionList._m;
                // Bounded by both counts in case the action list size differs from when the form
                // opened.
                for (int i = 0; i < m_Keys.Length && i < al.GetCount(); i++)
                {
                    CAction a = al.GetActionItem(i);
                    a.m_Key = m_Keys[i];
                    a.m_KbModifier = m_Mods[i];
                }
                // Cancel skips this block, discarding the edited arrays.
                al.Save();
            }
            base.OnFormClosed(e);
        }
    }
}
