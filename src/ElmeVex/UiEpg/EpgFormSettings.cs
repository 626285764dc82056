/*
 * Holds the EPG dialogs' user settings and keeps them in one section of the shared ini file. Load
 * reads every value, with a default for each, and Save writes them all back. The search history
 * and recent-file lists are each stored as a single string joined by a divider character, so
 * entries containing that character are refused when they are added. Zoom is kept separately for
 * the grid view and for all other views. Renderer-specific settings are handed to the renderer
 * itself through the two static helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IxroTor;
using IxroTor.Tools;
using Tools;
using ElmeVex.UiEpg.EpgRenderers;


namespace ElmeVex.UiEpg
{
	public class EpgFormSettings
	{

		/// <summary>
		/// Separator used to join list entries into one ini value; an entry containing it could not
		/// be split back correctly.
		/// </summary>
		private const char FIND_DIV_CHAR = '°';

		private static string m_Key = "EPGDialogsSettings";
		
		public bool m_FindMatchCase = false;

		public List<string> m_FindHistory = new List<string>();
		
		public List<string> m_RecentFiles = new List<string>();

		public ERender m_RenderType = ERender.None;

		private int m_ZoomGrid = 300;
		private int m_ZoomList = 100;

        public bool m_bShowToolbar ;
        public bool m_bShowMainMenu;
        public bool m_bShowStatusBar;

        public string m_ListStyle = "l0";
        public string m_MagazineStyle = "m0";
        public string m_GridStyle = "g0";

		public static ERender m_DefaultRenderType = ERender.EpgMagazineList;


		/// <summary>
		/// Joins the entries with the divider, e.g. [a, b] becomes a°b; an empty list gives an
		/// empty string.
		/// </summary>
		string MakeStringFromList(List<string> list)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string sitem in list)
			{
				if (0 < sb.Length) sb.Append(FIND_DIV_CHAR);
				sb.Append(sitem);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Clears the list first; a missing or blank value leaves it empty rather than holding one
		/// empty entry.
		/// </summary>
		void LoadListFromString(string value_name, List<string> list)
		{
			list.Clear();
			string s = ElmeVex.CMyOptions.ProgDVB_Ini.ReadString(m_Key, value_name, "").Trim();
			if (!string.IsNullOrEmpty(s))
			{
				string[] words = s.Split(FIND_DIV_CHAR);
				list.AddRange(words);
			}
		}

		public void Save()
		{
			NetIniFile ini = ElmeVex.CMyOptions.ProgDVB_Ini;
			ini.WriteBool(m_Key, "FindMatchCase", m_FindMatchCase);
			ini.WriteString(m_Key, "FindHistory", MakeStringFromList(m_FindHistory));
			ini.WriteString(m_Key, "RecentFiles", MakeStringFromList(m_RecentFiles));
			ini.WriteInt(m_Key, "EpgRender", (int)m_RenderType);
			ini.WriteInt(m_Key, "ZoomGrid", m_ZoomGrid);
			ini.WriteInt(m_Key, "ZoomList", m_ZoomList);

            ini.WriteBool(m_Key, "ShowToolbar", m_bShowToolbar);
            ini.WriteBool(m_Key, "ShowMainMenu", m_bShowMainMenu);
            ini.WriteBool(m_Key, "ShowStatusBar", m_bShowStatusBar);

            ini.WriteString(m_Key, "ListStyleID", m_ListStyle);
            ini.WriteString(m_Key, "MagazineStyleID", m_MagazineStyle);
            ini.WriteString(m_Key, "GridStyleID", m_GridStyle);
		}

		public static ERender GetDefaultRenderType()
		{
			// Reads the stored render type without loading the whole settings object, falling back
			// to the static default.
			return (ERender)ElmeVex.CMyOptions.ProgDVB_Ini.ReadInt(m_Key, "EpgRender", (int)m_DefaultRenderType);
		}

		public void Load()
		{
			NetIniFile ini = ElmeVex.CMyOptions.ProgDVB_Ini;

			m_FindMatchCase = ini.ReadBool(m_Key, "FindMatchCase", false);
			LoadListFromString("FindHistory", m_FindHistory);
			LoadListFromString("RecentFiles", m_RecentFiles);
			m_RenderType = (ERender)ini.ReadInt(m_Key, "EpgRender", (int)m_DefaultRenderType);

			m_ZoomGrid = ini.ReadInt(m_Key, "ZoomGrid", 100);
			m_ZoomList = ini.ReadInt(m_Key, "ZoomList", 100);
            // Menu and status bar default to hidden only when the static default view is the grid;
            // the stored render type does not affect this.
            Boolean bDefaultViewGrid = m_DefaultRenderType == ERender.Grid;
            m_bShowToolbar      = ini.ReadBool(m_Key, "ShowToolbar", true);
            m_bShowMainMenu     = ini.ReadBool(m_Key, "ShowMainMenu",   !bDefaultViewGrid);
            m_bShowStatusBar    = ini.ReadBool(m_Key, "ShowStatusBar" , !bDefaultViewGrid);

            m_ListStyle     = ini.ReadString(m_Key, "ListStyleID", "l0");
            m_MagazineStyle = ini.ReadString(m_Key, "MagazineStyleID", "m0");
            m_GridStyle     = ini.ReadString(m_Key, "GridStyleID", "g0");
		}

		public void AddFindHistory(string s)
		{
			// Keeps the newest entry first: a duplicate moves to the front, and the oldest entry
			// is dropped once the list passes 50.
			if (0 <= s.IndexOf(FIND_DIV_CHAR)) return;
			int ui = m_FindHistory.IndexOf(s);
			if (0 <= ui)
			{
				m_FindHistory.RemoveAt(ui);
			}
			m_FindHistory.Insert(0, s);
			if (50 < m_FindHistory.Count)
			{
				m_FindHistory.RemoveAt(m_FindHistory.Count - 1);
			}
		}

		public void AddRecentFile(string s)
		{
			// Works like the find history, but the list is capped at 20 entries.
			if (0 <= s.IndexOf(FIND_DIV_CHAR)) return;
			int ui = m_RecentFiles.IndexOf(s);
			if (0 <= ui)
			{
				m_RecentFiles.RemoveAt(ui);
			}
			m_RecentFiles.Insert(0, s);
			if (20 < m_RecentFiles.Count)
			{
				m_RecentFiles.RemoveAt(m_RecentFiles.Count - 1);
			}
		}

		public void SetZoom(ERender render, int zoom)
		{
			// Every render type other than Grid shares the list zoom value.
			if (render == ERender.Grid)
			{
				m_ZoomGrid = zoom;
			}
			else
			{
				m_ZoomList = zoom;
			}
		}

		public int GetZoom(ERender render)
		{
			if (render == ERender.Grid)
			{
				return m_ZoomGrid;
			}
			else
			{
				return m_ZoomList;
			}
		}


		public static void SaveRenderSettings(BaseEpgRender EpgRender)
		{
			if (null != EpgRender)
			{
				EpgRender.GetSettingsForSave(ElmeVex.CMyOptions.ProgDVB_Ini);
				// The ini file is saved here; Save itself only calls the write methods.
				ElmeVex.CMyOptions.ProgDVB_Ini.Save();
			}
		}

		public static void LoadRenderSettings(BaseEpgRender EpgRender)
		{
			if (null != EpgRender)
			{
				// A null renderer is ignored, and nothing is written to disk here.
				EpgRender.SetSettingForLoad(ElmeVex.CMyOptions.ProgDVB_Ini);
			}
		}

	}
}
