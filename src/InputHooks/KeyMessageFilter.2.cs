/*
 * Intercepts window messages before the application dispatches them. App-command messages are
 * swallowed, while mouse-wheel and key-down messages first call de on the idle timer and are then
 * routed. A static constructor creates the single Instance through the private constructor.
 * Returning true consumes a message, and false lets it reach its control normally.
 */
using System.Collections;
using System.Windows.Forms;

namespace InputHooks
{
    public partial class KeyMessageFilter : HookBase, IMessageFilter
    {
        private const int WM_APPCOMMAND = 0x0319;
        private const int WM_MOUSEWHEEL = 0x020A;
        private const int WM_KEYDOWN = 0x0100;

        private KeyMessageFilter()
        {
            m_SleepTimer = new IdleTimer();
            m_Actions = new ArrayList();
            ev();
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            // App-command messages are always consumed, so no control receives them.
            if (m.Msg == WM_APPCOMMAND)
            {
                return true;
            }
            if (m.Msg == WM_MOUSEWHEEL)
            {
                m_SleepTimer.de();
                // The wheel is consumed only when the GUI does not claim it; otherwise it falls
                // through to return false.
                if (!OnIsKeyUsedByGUI(m.HWnd, false, Keys.None))
                {
                    // The high word of WParam holds the signed wheel delta, so 0xFF880000 yields
                    // (short)0xFF88 = -120.
                    ew(false, MouseButtons.None, (short)((long)m.WParam >> 16));
                    return true;
                }
            }
            if (m.Msg == WM_KEYDOWN)
            {
                m_SleepTimer.de();
                // The low word of WParam is the virtual-key code.
                Keys keyData = (Keys)((long)m.WParam & 0xFFFF);
                // Lone Shift, Control or Alt presses and codes below Back are passed on untouched.
                if (keyData != Keys.ShiftKey && keyData != Keys.ControlKey && keyData != Keys.Menu && keyData >= Keys.Back)
                {
                    Keys keysWithModifier = keyData;
                    // The current modifier state is merged in, so Ctrl+S arrives as S | Control.
                    keysWithModifier |= Control.ModifierKeys;
                    // A registered direct receiver takes every qualifying key ahead of all other
                    // routing.
                    if (m_pDirectReceiver != null)
                    {
                        m_pDirectReceiver.DirectReceiveKey(keysWithModifier);
                        return true;
                    }
                    // A plain Return acts on the focused tree view's selected node, but only when
                    // hk returns null.
                    if (keysWithModifier == Keys.Return && InputManager.manager.hk() == null)
                    {
                        var tv = (TreeViewHost)TreeChannelComparer.Instance.eo();
                        if (tv != null && tv.Focused)
                        {
                            var tn = tv.SelectedNode;
                            if (tn != null)
                            {
                                tv.dq(tn, 0);
                                return true;
                            }
                        }
                    }
                    // Keys the GUI claims are left for normal dispatch.
                    if (OnIsKeyUsedByGUI(m.HWnd, true, keysWithModifier))
                    {
                        return false;
                    }
                    return ew(keysWithModifier);
                }
            }
            return false;
        }

        static KeyMessageFilter()
        {
            Instance = new KeyMessageFilter();
        }
    }
}
