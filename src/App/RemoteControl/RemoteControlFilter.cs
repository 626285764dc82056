/*
 * Maps remote-control input to RemoteAction entries held in m_Actions. ProcessRemoteKey matches a
 * key name, and ExecuteCommand parses a "name@argument" command. As an IMessageFilter it also sees
 * mouse-wheel and key-down window messages before controls get them. A single private instance is
 * created statically.
 */
namespace App.RemoteControl {
    using System;
    using System.Collections;

    using System.Windows.Forms;

    public class RemoteControlFilter : KeyReceiverBase, IMessageFilter {

        #region static

        private static RemoteControlFilter instance = new RemoteControlFilter();

        #endregion

        private const int WM_MOUSEWHEEL = 0x020A;

        private const int WM_KEYDOWN = 0x0100;

        private ArrayList m_Actions;

        #region constructors

        private RemoteControlFilter() {
            m_Actions = new ArrayList();
            // The list must exist before dr runs.
            dr();
        }

        #endregion

        #region public

        public int ProcessRemoteKey(string key) {
            OnSendRemoteControlKey?.Invoke(key);
            foreach (RemoteAction s in m_Actions) {
                // Matching ignores case, and the first matching entry wins.
                if (s.m_RcKey.ToLower() == key.ToLower()) {
                    return s.Execute() ? 1 : 0;
                }
            }
            // Unmatched single digits fall back to a key press: '7' is 55, which is Keys.D7.
            if (key.Length == 1 && key[0] >= '0' && key[0] <= '9') {
                if (!dn((Keys)(48 + ((int)key[0] - 48)))) {
                    return 0;
                }
                return 1;
            }
            return 0;
        }

        public virtual int ExecuteCommand(string command) {
            var trm = command.Trim();
            string name = trm;
            string text = "";
            // For "play@track 3", name is "play" and text is "track 3"; without '@' the text stays
            // empty.
            int num = trm.IndexOf('@');
            if (num >= 0) {
                name = trm.Substring(0, num);
                text = trm.Substring(num + 1);
            }
            // Returns -1 when no action is found, 0 when Execute fails and 1 on success.
            RemoteAction action = dn(name);
            if (action == null) {
                return -1;
            }
            if (!action.Execute(text)) {
                return 0;
            }
            return 1;
        }

        public virtual int ActionCount() {
            return m_Actions.Count;
        }

        #endregion

        #region IMessageFilter

        #region public

        bool IMessageFilter.PreFilterMessage(ref Message m) {
            if (m.Msg == WM_MOUSEWHEEL && !OnIsKeyUsedByGUI((IntPtr)m.HWnd, false, Keys.None)) {
                // The high word of WParam is the signed wheel delta, for example 120 or -120.
                dn(false, MouseButtons.None, (short)(m.WParam.ToInt64() >> 16));
                // Returning true consumes the message, so no control receives it.
                return true;
            }
            if (m.Msg == WM_KEYDOWN) {
                // Masking strips the modifier bits, and they are re-added from
                // Control.ModifierKeys below.
                Keys keys = (Keys)((int)m.WParam & (int)Keys.KeyCode);
                // Lone Shift, Ctrl and Alt presses are skipped, as are codes below Keys.Back (8).
                if (keys != Keys.ShiftKey && keys != Keys.ControlKey && keys != Keys.Menu && keys >= Keys.Back) {

                    Keys keyData = keys | Control.ModifierKeys;

                    // 2014.11.29 codice per gestire il remote direttamente per la finestra fullscreen
                    if (m_pDirectReceiver != null) {
                        m_pDirectReceiver.DirectReceiveKey(keyData);
                        return true;
                    }

                    if (OnIsKeyUsedByGUI((IntPtr)m.HWnd, true, keyData)) {
                        return false;  // il tasto viene usato dalla finestra (non so perchè non viene usata subito la mancata gestione del tasto)
                    }

                    return dn(keyData);
                }
            }
            return false;
        }

        #endregion

        #endregion

    }
}
