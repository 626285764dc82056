/*
 * Shows a dialog that waits for one input and stores it in the TvChannelAction it is given. The
 * mode chosen at construction decides whether a keyboard key, a remote-control key or a mouse
 * button or wheel is captured. The constructor subscribes to remote-control keys and the mouse
 * wheel for every mode, but installs the keyboard hook only in keyboard mode. Each input handler
 * returns early unless its mode is active, writes the captured value, sets DialogResult to OK and
 * closes. Closing undoes the remote-control subscription and the hook.
 */
using System;
using System.Windows.Forms;

namespace ElmeVex
{
    public partial class ControlWaitKeyForm : Form,IDirectReceiveKey
    {
        public ControlWaitKeyForm(Object act,ControlWaitKeyForm.EWaitMode mode)
        {
            components = null;
            InitializeComponent();
            
            // The cast throws if act is not a TvChannelAction, so callers must pass one.
            m_Action = (TvChannelAction)act;
            m_Mode = mode;

            RemoteControl._m.OnSendRemoteControlKey += new RemoteControl.SendRemoteControlKeyHandler(SendRemoteControlKey);
            MouseWheel += new MouseEventHandler(this.Wheel);

            if(m_Mode  == EWaitMode.WaitKeyboardKey)
            {   
            // The form receives hooked keys through IDirectReceiveKey.DirectReceiveKey, and
            // FormClosed clears the hook again with null.
            RemoteControl._m.RegisterKeyboardHook(this);
            }
            SkinManager._m.ControlText(this);
        }

        private void Okbutton1_Click(object sender, EventArgs e)
        {
            switch( m_Mode)
            {
                // Only the binding for the active mode is cleared, and the others are left as they
                // were.
                case EWaitMode.WaitKeyboardKey: m_Action.m_Key = Keys.None; break;
                case EWaitMode.WaitRemoteKey: m_Action.m_RcKey = ""; break;
                case EWaitMode.WaitMouseKey: m_Action.m_MouseKey.m_Key = 0;break; 
            }
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void SendRemoteControlKey(string k)
        {
            if (m_Mode != EWaitMode.WaitRemoteKey)
                return;
            m_Action.m_RcKey = k;
            this.DialogResult = DialogResult.OK;
            Close();
        }
        private void Mouse(object sender, MouseEventArgs e)
        { 
            if (m_Mode != EWaitMode.WaitMouseKey)
                return;

            // Zero means nothing was captured. A single left click stays at zero, so clicking on
            // the form itself does not close it.
            TvChannelAction.EKeys key = 0;

            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (e.Clicks==2) key = TvChannelAction.EKeys.DLINE;
                    break;

                case MouseButtons.Middle:
                    if (e.Clicks == 1) key = TvChannelAction.EKeys.MIDDLE;
                    if (e.Clicks == 2) key = TvChannelAction.EKeys.DMIDDLE;
                    break;

                case MouseButtons.XButton1:
                    if (e.Clicks == 1) key = TvChannelAction.EKeys.X1;
                    if (e.Clicks == 2) key = TvChannelAction.EKeys.DX1;
                    break;

                case MouseButtons.XButton2:
                    if (e.Clicks == 1) key = TvChannelAction.EKeys.X2;
                    if (e.Clicks == 2) key = TvChannelAction.EKeys.DX2;
                    break;
            }
          
            if (key != 0)
            {
                m_Action.m_MouseKey.m_Key = key;
                // Modifiers are read from the keyboard state at the moment of the click, not from
                // the event.
                m_Action.m_MouseKey.m_Modifiers = Control.ModifierKeys;
                this.DialogResult = DialogResult.OK;
                Close();
            }
        }

        public void DirectReceiveKey(Keys key)
        {
            if (m_Mode != EWaitMode.WaitKeyboardKey)
                return;

            // Splits a combined value, so Keys.A | Keys.Control is stored as the key A with the
            // modifier Control.
            m_Action.m_Key = key & Keys.KeyCode;
            m_Action.m_KbModifer = key & Keys.Modifiers;
            this.DialogResult = DialogResult.OK;
            Close();
        }
        private void Wheel(object sender, MouseEventArgs e)
        {
            if (m_Mode != EWaitMode.WaitMouseKey)
                return;

            // A zero delta records nothing and leaves the dialog open.
            if (e.Delta < 0) m_Action.m_MouseKey.m_Key = TvChannelAction.EKeys.WHD;
            else if (e.Delta > 0) m_Action.m_MouseKey.m_Key = TvChannelAction.EKeys.WHU;
            else return;

            m_Action.m_MouseKey.m_Modifiers = Control.ModifierKeys;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void ControlWaitKeyForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing a newly built delegate works because delegates with the same target and
            // method compare equal. Without this, the closed form would keep receiving remote
            // keys.
            RemoteControl._m.OnSendRemoteControlKey -= new RemoteControl.SendRemoteControlKeyHandler(SendRemoteControlKey);
            RemoteControl._m.RegisterKeyboardHook(null);
        }
    }
}
