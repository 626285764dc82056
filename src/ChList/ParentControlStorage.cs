using System;
using System.Collections.Generic;
using System.Linq;
using BaseTypes;

namespace ChList
{
	/// <summary>Parental lock: a password, an age and which channels are for adults.</summary>
	public class ParentControlStorage
	{
		bool m_bEnabled;
		int m_Age;
		string m_PasswordHash = "";
		bool m_bUnlocked;
		/// <summary> an edition's password while the user has set none </summary>
		public static string g_DefParentPassword = "";
		/// <summary> a right password opens one access only </summary>
		public static bool g_AskPasswordEveryTime;

		string CurrentHash { get { return m_PasswordHash.Length == 0 && !string.IsNullOrEmpty(g_DefParentPassword) ? Hash(g_DefParentPassword) : m_PasswordHash; } }

		static string Hash(string s)
		{
			using (var sha = System.Security.Cryptography.SHA256.Create())
				return Convert.ToBase64String(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(s ?? "")));
		}

		internal void Load(Dictionary<string, string> d)
		{
			string v;
			m_bEnabled = d.TryGetValue("ParentControl", out v) && v == "1";
			if (d.TryGetValue("Age", out v)) int.TryParse(v, out m_Age);
			if (d.TryGetValue("Password", out v)) m_PasswordHash = v;
		}
		internal void Save(List<string> l)
		{
			l.Add("ParentControl=" + (m_bEnabled ? 1 : 0));
			l.Add("Age=" + m_Age);
			l.Add("Password=" + m_PasswordHash);
		}

		public bool IsPasswordEmpty() { return string.IsNullOrEmpty(CurrentHash); }
		/// <summary>True while the lock is on and the password was not given in this session.</summary>
		public bool IsParentControlRequested() { return m_bEnabled && !m_bUnlocked && !IsPasswordEmpty(); }
		public bool IsDisabledProtection() { return !m_bEnabled || m_bUnlocked || IsPasswordEmpty(); }
		public int GetAge() { return m_Age; }

		/// <summary>Unlocks for this session if the password is right.</summary>
		public bool SetPassword(string pw)
		{
			bool ok = IsPasswordEmpty() || Hash(pw) == CurrentHash;
			m_bUnlocked = ok && !g_AskPasswordEveryTime;
			return ok;
		}
		public void ResetCurrentPassword() { m_bUnlocked = false; }

		public bool SetAdminPassword(string oldPw, string newPw, bool save)
		{
			// the old password is asked only while the lock is on (the options page shows its field then)
			if (!IsDisabledProtection() && Hash(oldPw) != CurrentHash) return false;
			m_PasswordHash = string.IsNullOrEmpty(newPw) ? "" : Hash(newPw);
			// the options page has no switch of its own: a password set is the lock on
			m_bEnabled = m_PasswordHash.Length > 0;
			if (save) ChListOptions._m.Save();
			return true;
		}

		public void SetParams(bool enabled, int age)
		{
			m_bEnabled = enabled;
			SetParams2(age);
		}
		public void SetParams2(int age)
		{
			m_Age = age;
			ChListOptions._m.Save();
		}

		public bool IsAdultChannel(ChannelID id)
		{
			var ch = ChannelList._m == null ? null : ChannelList._m.FindChannel(id);
			return ch != null && (ch.m_Flags & EChFlags.AdultChannel) != 0;
		}

		public void SetChannelAdultChannelState(Channel ch, bool adult, bool save)
		{
			ch.m_Flags = adult ? ch.m_Flags | EChFlags.AdultChannel : ch.m_Flags & ~EChFlags.AdultChannel;
			if (save && ChannelList._m != null) ChannelList._m.TrySaveSingleChannelFromBase(ch, Storage.ChannelsStorage.EQickSaveFields.Settings, true);
		}
		public void SetChannelAdultChannelsState(List<Channel> chs, bool adult, bool save)
		{
			foreach (var ch in chs) SetChannelAdultChannelState(ch, adult, false);
			if (save && ChannelList._m != null) ChannelList._m.Save();
		}
	}
}
