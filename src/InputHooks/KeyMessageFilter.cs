using System;
using System.Collections;
using System.Runtime;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Windows.Forms;

namespace InputHooks
{
    public class KeyMessageFilter : __n83891d7fe85c33e52c8b4e58.__n8aabab9ba98811ca008e8883, IMessageFilter
    {
        private KeyMessageFilter()
        {
            this.m_SleepTimer = new IdleTimer();
            this.m_Actions = new ArrayList();
            this.pm();
        }

        /// <summary>
        /// The only instance is built here and kept in _m.
        /// </summary>
        static KeyMessageFilter()
        {
            _m = new KeyMessageFilter();
        }

        bool System.Windows.Forms.IMessageFilter.PreFilterMessage(
            ref Message m)
        {
            // 793 is WM_APPCOMMAND. Returning true swallows it whether or not the filter is
            // enabled, so no control ever sees it.
            if (m.Msg == 793)
                return true;
            if (m.Msg == 522 && this.m_bEnabled)
            {
                this.m_SleepTimer.mk();
                // 522 is WM_MOUSEWHEEL. The delta is the signed high word of WParam: 0xFF880000
                // gives 0xFF88, which is -120 after the short cast.
                if (!this.m_pInterfaceApi.ActionList_IsKeyUsedByGUI(m.HWnd, false, Keys.None, m))
                {
                    // Tv motor: Kezeljük a scroll (mousewheel) eseményt
                    uint i = (uint) ((int) m.WParam.ToInt64() & -65536) >> 16;
                    // -> Action végrehajtás (delta megadásával), ez így kapja meg a keretrendszer a mouse delta-t, ami fogja a shortcut az action-höz rendelést oldani
                    this.pn(false, MouseButtons.None, (int) (short) i);
                    // Teljesen lekezeljük illetve eltüntetjük -> többet le nem csatlakoznak a kontrollokra sem lesznek intézve
                    return true;
                }
            }
            if (m.Msg == 256 && this.m_bEnabled)
            {
                this.m_SleepTimer.mk();
                // The virtual-key code is the low word of WParam.
                Keys keys1 = (Keys) ((uint) m.WParam.ToInt64() & (uint) ushort.MaxValue);
                // Ha nem módosítóbillenytű va nincs valamilyen mouse funkció elérve
                if (keys1 != Keys.ShiftKey && keys1 != Keys.ControlKey && (keys1 != Keys.Menu && keys1 >= Keys.Back))
                {
                    // Formázások - a billentyű és a módosítók-kal együtt
                    Keys keys2 = keys1 | Control.ModifierKeys;

                    // Elválasztott keret-mag kezelés !
                    if (this.m_pDirectReceiver != null)
                    {
                        // A direct receiver takes every non-modifier key before menu mode, Enter
                        // clicks or GUI checks are consulted.
                        this.m_pDirectReceiver.DirectReceiveKey(keys2);
                        return true;
                    }

                    // Ha az animációs menü nem aktív
                    if (_m.m_pInterfaceApi.ActionList_GetMainWindowMode() == SklMenuMode.None)
                    {
                        // Enter clicks the focused control only when no dialog is present.
                        // Otherwise it falls through to the GUI check and the shortcuts.
                        if (keys2 == Keys.Return && !m_pOsdManager.Actions_IsDialogPressent()
                            && FocusClickHelper._m.DoClickIfFocused())
                        {
                            return true;
                        }

                        // Ha ez a kcombó valamilyen grid vagy tree view kontrollal egyezik csak le tudjuk tiltani az elhisszük és visszatérünk
                        if (m_pInterfaceApi
                            .ActionList_IsKeyUsedByGUI(m.HWnd, true, keys2, m))
                            return false;
                    }
                    // Végrehajtjuk a shortcutset showcutból jött jött parancsot gombhoz
                    return this.pn(keys2);
                }
            }

            return false;
        }
    }

}
