using System;
using Core;
using System.Windows.Forms;

namespace Hotkeys
{
    /// <summary>
    /// Repräsentiert die einzige Fernbedienungssteueung
    /// </summary>
    public partial class RemoteKeyFilter : KeyHandlerBase, IMessageFilter
    {
        /// <summary>
        /// Konstruktor, der privat gehalten wird.
        /// </summary>
        private RemoteKeyFilter()
        {
            m_Actions = new System.Collections.ArrayList();
            ek();
        }

        /// <summary>
        /// The private constructor leaves this static constructor as the only source of the shared
        /// instance.
        /// </summary>
        static RemoteKeyFilter()
        {
            _m = new RemoteKeyFilter();
        }

        /// <summary>
        /// Verarbeiten eines Kommandos der Fernbedienung
        /// </summary>
        /// <param name="m">der Key (nicht Label!)</param>
        public int ProcessRemoteKey(string m)
        {
            int nReturn;
            // When a subscriber exists, it gets every key and the result is always 0.
            if (OnSendRemoteControlKey != null)
            {
                OnSendRemoteControlKey(m);
            }
            else
            {
                foreach (HotkeyAction action in m_Actions)
                {
                    // Matching ignores case, and the first matching action wins.
                    if (action.m_RcKey.ToLower() == m.ToLower())
                    {
                        nReturn = (action.Execute() ? 1 : 0);
                        return nReturn;
                    }
                }
                if (m.Length == 1 && m[0] >= '0' && m[0] <= '9')
                {
                    // Digit keys fall back to key handling because Keys.D0 to Keys.D9 equal '0' to
                    // '9'; "7" becomes Keys.D7.
                    if (!el((Keys)('0' + (m[0] - '0'))))
                        return 0;
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Ausführen eines Kommandos, ein Parameter kann mit '@' angehängt werden
        /// </summary>
        /// <param name="m">der Key (nicht Label!)</param>
        public virtual int ExecuteAction(string m)
        {
            m = m.Trim();
            string keyname = m;
            string parameter = "";
            int nReturn;

            // Splits at the first '@': "Mute@3" gives key "Mute" and parameter "3".
            int x = m.IndexOf('@');
            if (x >= 0)
            {
                keyname = m.Substring(0, x);
                parameter = m.Substring(x + 1);
            }

            // Returns -1 for an unknown key, 0 if the action fails, and 1 if it succeeds.
            HotkeyAction m2 = el(keyname);
            if (m2 == null)
            {
                nReturn = -1;
                return nReturn;
            }
            if (!m2.Execute(parameter))
            {
                nReturn = 0;
                return nReturn;
            }

            nReturn = 1;
            return nReturn;
        }

        /// <summary>
        /// Die Anzahl der verfügbaren Kommandos
        /// </summary>
        public virtual int rcapi_GetCommandCount()
        {
            return m_Actions.Count;
        }


        /// <summary>
        /// IMessageFilter-Schnittstelle von .NET. Somit ist es uns möglich,
        /// die Tastatur- und Mausevents abzufangen, und als RC-Key zu interpretieren.
        /// Auf diese Weise brauchen wir nur die Fernbedienung zu steuern, egal ob ein Button aktiv
        /// oder die Form im Focus ist.
        /// </summary>
        /// <returns>gibt true zurück, wenn das Kommando abgefangen wurden</returns>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            // Swallowing WM_APPCOMMAND keeps media keys away from every control.
            if (m.Msg == 0x0319)
            {
                return true;
            }
            if (m.Msg == 0x020A &&
                !OnIsKeyUsedByGUI((IntPtr)(long)m.HWnd, false, Keys.None))
            {
                // The signed high word of WParam is the wheel delta: 0xFF880000 gives -120.
                el(false, System.Windows.Forms.MouseButtons.None, (Int16)(((long)m.WParam) >> 16));
                return true;
            }
            if (m.Msg == 0x100)
            {
                // The low word holds the virtual-key code.
                Keys keys = (Keys)(((int)((System.IntPtr)(long)m.WParam)) & 0xFFFF);
                // Lone modifier keys and codes below Back are not treated as commands.
                if (keys != Keys.ShiftKey && keys != Keys.ControlKey && keys != Keys.Menu && keys >= Keys.Back)
                {
                    Keys keyNeu = keys;
                    // Adds the held modifiers, so Ctrl+Enter is not handled as Enter.
                    keyNeu |= Control.ModifierKeys;
                    // A direct receiver takes every key before Enter and GUI handling.
                    if (m_pDirectReceiver != null)
                    {
                        m_pDirectReceiver.DirectReceiveKey(keyNeu);
                        return true;
                    }
                    if (keyNeu == Keys.Return)
                    {
                        if (AppHost.manager.hh() == null)
                        {
                            ChannelTree m2 = (ChannelTree)TreeComparer._m.ec();
                            if ((object)m2 != null)
                            {
                                if (m2.Focused)
                                {
                                    System.Windows.Forms.TreeNode m3 = m2.SelectedNode;
                                    if (m3 != null)
                                    {
                                        m2.df(m3, false);
                                        return true;
                                    }
                                }

                            }
                        }
                    }
                    // Returning false lets the control that uses this key receive it.
                    if (OnIsKeyUsedByGUI((IntPtr)(long)m.HWnd, true, (Keys)keyNeu))
                        return false;
                    return el((Keys)keyNeu);
                }
            }
            return false;
        }
    }
}
