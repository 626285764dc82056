/*
 * Modal dialog that waits for one input of the kind the wait mode selects and stores it in the
 * given MediaAction, then closes with OK. Keyboard keys arrive through DirectReceiveKey, remote
 * keys through the RemoteControlKeyFilter event, and mouse buttons and wheel through this form's
 * own handlers. Each source checks the mode and ignores input of other kinds. Closing unsubscribes
 * from the filter and disposes the click timer, so these hooks last only as long as the form.
 */
using System;
using System.Windows.Forms;

namespace ElmeVex
{
    public partial class ControlWaitKeyForm : Form , IPreFilterMessage
    {
        /// <summary>
        /// Created on the first single click and reused afterwards. It holds a single click back so
        /// that a second click can still turn it into a double click.
        /// </summary>
        private Timer m_ClickTimer;
        /// <summary>
        /// Button and modifiers of the held-back single click, copied to the action only when the
        /// timer fires.
        /// </summary>
        private MediaAction.MouseKeys m_PendingKey;
        private Keys m_PendingModifiers;

        /// <summary>
        /// Runs once the double-click time passes with no second click. It commits the held-back
        /// click and closes.
        /// </summary>
        private void ControlWaitKeyForm_ClickTimerTick(object sender, EventArgs e)
        {
            m_ClickTimer.Stop();
            m_Action.m_MouseKey.m_Key = m_PendingKey;
            m_Action.m_MouseKey.m_Modifiers = m_PendingModifiers;
            DialogResult = DialogResult.OK;
            Close();
        }

        public ControlWaitKeyForm( object act,EWaitMode mode)
        {
            InitializeComponent();
            m_Action = (MediaAction)act;
            m_Mode = mode;
            // Subscribed in every mode, because the handler itself ignores keys unless the form
            // waits for a remote key. FormClosed undoes the subscription.
            RemoteControlKeyFilter._m.OnSendRemoteControlKey += new RemoteControlKeyFilter.RemoteControlKeyHandler(ControlWaitKeyForm_OnSendRemoteControlKey);
            this.MouseWheel += new MouseEventHandler(ControlWaitKeyForm_MouseWheel);
            

            // Only keyboard mode adds this form to the filter's prefilter list.
            if (m_Mode == EWaitMode.WaitKeyboardKey)
                RemoteControlKeyFilter._m.AddPreFilterMessage(this);

            CApplication.m_This.BringWindowTofront(this);
        }


        /// <summary>
        /// Clears the stored binding for the current mode (Keys.None, an empty remote key or
        /// MouseKeys.None) and still closes with OK, so the caller gets a successful result with
        /// nothing bound.
        /// </summary>
        private void Okbutton1_Click(object sender, EventArgs e)
        {
            switch (m_Mode)
            {

                case EWaitMode.WaitKeyboardKey:
                    m_Action.m_Key = Keys.None;
                    break;

                case EWaitMode.WaitRemoteKey:
                    m_Action.m_RcKey = "";
                    break;
                case EWaitMode.WaitMouseKey:
                    m_Action.m_MouseKey.m_Key = MediaAction.MouseKeys.None;
                    break;
            }


            DialogResult = DialogResult.OK;
            Close();

        }

        void ControlWaitKeyForm_OnSendRemoteControlKey(string rc_key)
        {
            if (m_Mode == EWaitMode.WaitRemoteKey)
            {
                m_Action.m_RcKey = rc_key;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Wired to both MouseClick and MouseDoubleClick, and e.Clicks tells the two apart. A left
        /// single click, or any button not listed, leaves key as None and is ignored.
        /// </summary>
        private void ControlWaitKeyForm_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_Mode == EWaitMode.WaitMouseKey)
            {
                MediaAction.MouseKeys key=MediaAction.MouseKeys.None;
                switch(e.Button)
                {
                    case MouseButtons.Left:
                        if (e.Clicks==2)
                            key=MediaAction.MouseKeys.LeftDblClick;
                        break;
                   case MouseButtons.Middle:
                        if (e.Clicks==1)
                            key=MediaAction.MouseKeys.MiddleClick;
                        if (e.Clicks==2)
                            key=MediaAction.MouseKeys.MiddleDblClick;
                        break;

                    case MouseButtons.XButton1:
                        if (e.Clicks==1)
                            key=MediaAction.MouseKeys.XB1Click;
                        if (e.Clicks==2)
                            key=MediaAction.MouseKeys.XB1DblClick;
                        break;
                    case MouseButtons.XButton2:
                        if (e.Clicks==1)
                            key=MediaAction.MouseKeys.XB2Click;
                        if (e.Clicks==2)
                            key=MediaAction.MouseKeys.XB2DblClick;
                        break;
                }

                if (key!=MediaAction.MouseKeys.None)
                {
                    if (e.Clicks==1)
                    {
                        // A single click is kept until the double-click time passes without a second click.
                        m_PendingKey=key;
                        m_PendingModifiers=ModifierKeys;
                        if (m_ClickTimer==null)
                        {
                            m_ClickTimer=new Timer();
                            m_ClickTimer.Interval=SystemInformation.DoubleClickTime;
                            m_ClickTimer.Tick+=new EventHandler(ControlWaitKeyForm_ClickTimerTick);
                        }
                        // Stop followed by Start restarts the countdown, so a newer single click
                        // replaces the pending one and gets the full double-click time again.
                        m_ClickTimer.Stop();
                        m_ClickTimer.Start();
                        return;
                    }
                    // A double click cancels the pending single click before it can fire, so only
                    // the double-click value is stored.
                    if (m_ClickTimer!=null)
                        m_ClickTimer.Stop();
                    m_Action.m_MouseKey.m_Key=key;
                    m_Action.m_MouseKey.m_Modifiers =ModifierKeys;
                    DialogResult = DialogResult.OK;
                    Close();
                }
                
            }
        }


        /// <summary>
        /// Splits a combined Keys value with the KeyCode and Modifiers masks. For example, Keys.S |
        /// Keys.Control stores m_Key = Keys.S and m_KbModifer = Keys.Control.
        /// </summary>
        public void DirectReceiveKey(Keys key) 
        {
            if (m_Mode == EWaitMode.WaitKeyboardKey)
            {
                Keys k = key & Keys.KeyCode;
                Keys m = key & Keys.Modifiers;
                m_Action.m_Key = k;
                m_Action.m_KbModifer = m;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void ControlWaitKeyForm_MouseWheel(object sender, MouseEventArgs e)
        {
            if (m_Mode == EWaitMode.WaitMouseKey)
            {
                // A negative delta stores WheelDown and a positive one WheelUp. A zero delta
                // returns without storing anything or closing.
                if (e.Delta < 0)
                    m_Action.m_MouseKey.m_Key = MediaAction.MouseKeys.WheelDown;
                else
                    if (e.Delta > 0)
                        m_Action.m_MouseKey.m_Key = MediaAction.MouseKeys.WheelUp;
                    else
                        return;
                m_Action.m_MouseKey.m_Modifiers = ModifierKeys;


                DialogResult = DialogResult.OK;
                Close();
            }

        }

        private void ControlWaitKeyForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing with a new delegate instance works because delegates compare equal by
            // target and method. Without this, the filter's event would keep calling into the
            // closed form.
            RemoteControlKeyFilter._m.OnSendRemoteControlKey -= new RemoteControlKeyFilter.RemoteControlKeyHandler(ControlWaitKeyForm_OnSendRemoteControlKey);
            RemoteControlKeyFilter._m.RemoveFilter(this);
            if (m_ClickTimer != null)
                m_ClickTimer.Dispose();

        }
    }
}
