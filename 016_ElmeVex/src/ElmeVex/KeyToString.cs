/*
 * Turns a key code and modifier flags into a readable caption such as "Ctrl Shift A". The first
 * call to GetKeyboardKeyCaption fills a static Hashtable of captions. Each call then looks up the
 * bare key, falls back to the enum name, and puts modifier words in front.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace ElmeVex
{
	public class KeyToString
	{
		private static void InitKeysCaption()
		{
			m_KeysCaption.Add(Keys.None," ");
			// Codes 48 to 57 are Keys.D0 to Keys.D9, the top-row digits, which are shown as plain
			// digits.
			for(int i=0;i<10;i++)
			{
				m_KeysCaption.Add((Keys)(48+i),i.ToString());
			}
			// Codes 96 to 105 are Keys.NumPad0 to NumPad9, so keypad digits read like "Num 3".
			for(int i=0;i<10;i++)
			{
				m_KeysCaption.Add((Keys)(96+i),"Num "+i.ToString());
			}
			m_KeysCaption.Add(Keys.Back,"Backspace");
			m_KeysCaption.Add(Keys.Escape,"ESC");
			m_KeysCaption.Add(Keys.Space,"Spacebar");
			m_KeysCaption.Add(Keys.Prior,"Page Up");
			m_KeysCaption.Add(Keys.Next,"Page Down");
			m_KeysCaption.Add(Keys.Snapshot,"Print Screen");
			m_KeysCaption.Add(Keys.Multiply,"*");
			m_KeysCaption.Add(Keys.Add,"+");
			m_KeysCaption.Add(Keys.Separator,"-");
			m_KeysCaption.Add(Keys.Subtract,"-");
			m_KeysCaption.Add(Keys.Decimal,".");
			m_KeysCaption.Add(Keys.Divide,"/");
			m_KeysCaption.Add(Keys.VolumeMute,"Mute");
			m_KeysCaption.Add(Keys.VolumeDown,"Volume Down");
			m_KeysCaption.Add(Keys.VolumeUp,"Volume Up");
			m_KeysCaption.Add(Keys.MediaNextTrack,"Next Track");
			m_KeysCaption.Add(Keys.MediaPreviousTrack,"Previous Track");
			m_KeysCaption.Add(Keys.MediaStop,"Stop");
			m_KeysCaption.Add(Keys.MediaPlayPause,"Pause");
			m_KeysCaption.Add(Keys.LaunchMail,"Launch Mail");
			m_KeysCaption.Add(Keys.SelectMedia,"Select Media");
			m_KeysCaption.Add(Keys.LaunchApplication1,"Application1");
			m_KeysCaption.Add(Keys.LaunchApplication2,"Application2");
			m_KeysCaption.Add(Keys.BrowserBack,"Browser Back");
			m_KeysCaption.Add(Keys.BrowserForward,"Browser Forward");
			m_KeysCaption.Add(Keys.BrowserRefresh,"Browser Refresh");
			m_KeysCaption.Add(Keys.BrowserStop,"Browser Stop");
			m_KeysCaption.Add(Keys.BrowserSearch,"Browser Search");
			m_KeysCaption.Add(Keys.BrowserFavorites,"Browser Favorites");
			m_KeysCaption.Add(Keys.BrowserHome,"Browser Home");
			m_KeysCaption.Add(Keys.OemBackslash,"\\");
			m_KeysCaption.Add(Keys.OemCloseBrackets,"]");
			m_KeysCaption.Add(Keys.OemMinus,"-");
			m_KeysCaption.Add(Keys.OemOpenBrackets,"[");
			m_KeysCaption.Add(Keys.OemPeriod,".");
			m_KeysCaption.Add(Keys.OemPipe,"|");
			m_KeysCaption.Add(Keys.OemQuestion,"/");
			m_KeysCaption.Add(Keys.OemQuotes,"\"");
			m_KeysCaption.Add(Keys.OemSemicolon,";");
			m_KeysCaption.Add(Keys.Oemcomma,",");
			m_KeysCaption.Add(Keys.Oemplus,"+");
			m_KeysCaption.Add(Keys.Oemtilde,"`");
		}
		public static String GetKeyboardKeyCaption(Keys keyV,Keys KbModifer)
		{
			// The table is filled lazily, and an empty table means no call has built it yet.
			if (m_KeysCaption.Count==0)
			{
				InitKeysCaption();
			}
			// Masks off the modifier bits so the lookup uses the bare key. Modifiers are read only
			// from KbModifer.
			Keys k=keyV&Keys.KeyCode;
			String s=(String)m_KeysCaption[k];
			// Hashtable returns null for a missing key, so an unmapped key such as F5 shows its
			// enum name, "F5". Keys.None maps to a space, which is not empty and is kept.
			if (String.IsNullOrEmpty(s))
			{
				s=k.ToString();
			}
			// Each prefix goes in front of the previous one, so Control|Shift with A gives "Ctrl
			// Shift A", and Alt always comes first.
			if ((KbModifer&Keys.Shift)!=0)
			{
				s="Shift "+s;
			}
			if ((KbModifer&Keys.Control)!=0)
			{
				s="Ctrl "+s;
			}
			if ((KbModifer&Keys.Alt)!=0)
			{
				s="Alt "+s;
			}
			return s;
		}
		static Hashtable m_KeysCaption=new Hashtable();
	}
}
