using System;
using System.Collections;
using System.Windows.Forms;

namespace App.RemoteKeys
{
	public class RemoteControlFilter: RemoteControlBase, IMessageFilter
	{
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_MOUSEWHEEL = 0x020A;

		static RemoteControlFilter()
		{
			_m = new RemoteControlFilter();
		}

		/// <summary>
		/// Constructeur
		/// </summary>
		private RemoteControlFilter()
		{
			m_Actions = new ArrayList();
			dn();
		}
		/// <summary>
		/// Envoit le signal de télécommande à l'app
		/// </summary>
		/// <param name="m"></param>
		/// <returns>1 si succès, 0 sinon</returns>
		public int SendRemoteKey(string m)
		{
			if (this.OnSendRemoteControlKey != null)
				OnSendRemoteControlKey(m);

			// Case-insensitive match, and the first matching action wins.
			foreach(KeyAction r in m_Actions)
				if (r.m_RcKey.ToLower() == m.ToLower())
					return r.Execute() ? 1 : 0;
			if (m.Length == 1 && m[0] >= '0' && m[0] <= '9')
			{
			    // Digit fallback: "7" maps to Keys.D0 + 7, i.e. Keys.D7.
			    if (dp((Keys)(((int)Keys.D0) + (m[0] - '0'))))
			      return 1;
      }
			return 0;
		}
    public virtual int ExecuteCommand(string m)
    {
      m = m.Trim();
      string name = m;
      string args = "";
      // Splits at the first '@' only: "vol@5@x" gives name "vol" and args "5@x". Unknown names
      // return -1.
      int index = m.IndexOf('@');
      if (index >= 0)
      {
        name = m.Substring(0, index);
        args = m.Substring(index+1);
      }
      KeyAction action = dp(name);
      if (action == null)
        return -1;
      return action.Execute(args) ? 1 : 0;
    }
		/// <summary>
		/// Renvoit la taille de la liste de télécommande
		/// </summary>
		/// <returns>Renvoit la taille de la liste de rc</returns>
		public virtual int GetActionCount()
		{
			return m_Actions.Count;
		}
		/// <summary>
		/// Surdéfinition de IMessageFilter
		/// </summary>
		/// <param name="m">message</param>
		/// <returns>Renvoit false si la touche doit être transmise aux autres contrôles, true sinon</returns>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			if (m.Msg == WM_MOUSEWHEEL && !OnIsKeyUsedByGUI(m.HWnd, false, Keys.None))
			{
				// The wheel delta is the high word of WParam, and the short cast keeps its sign,
				// so 0xFF880000 gives -120.
				dp(false, MouseButtons.None, ((short)(((ulong)(long)m.WParam) >> 16)));
				return true;
			}

			if (m.Msg == WM_KEYDOWN)
			{
				// The low word is the virtual key code, combined with the modifiers held at this
				// moment, e.g. Ctrl+A.
				Keys keyData = (Keys)((int)m.WParam & 0xFFFF) | Control.ModifierKeys;
				if (OnIsKeyUsedByGUI(m.HWnd, true, keyData))
					return false;

				return dp(keyData);
			}

			return false;
		}
	}
}
