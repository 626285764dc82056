/*
 * Maps channel IDs to user-chosen logo image names, stored as a Unicode text file in the channel
 * folder. When a channel has no entry, lookups fall back to the logo base's caption-based lookup.
 * Load reads the file, checks its version header, parses "id=name" lines and sorts them. Lookups
 * binary-search the list by channel ID, and they re-sort it first whenever Set has appended an
 * item. A single static Item is shared by every lookup, both as the search key and as the
 * comparer.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using ElmeVex.ChList;
using BaseTypes = ProgDvbEngine.BaseTypes;
using System.Drawing;

namespace ElmeVex.bc
{
public class ChannelLogosManager
{
	public ChannelLogosManager()
	{
	}

	private void Sort()
	{
		// Item implements IComparer, so g_FindItem also orders items by ChannelID.CompareID, and
		// BinarySearch depends on that order.
		m_Items.Sort(g_FindItem);
		m_bSorted = true;
	}

	public bool Load()
	{
		try
		{
			m_Items.Clear();
			string fname = ChannelList.GetChannelsPath() + FILE_NAME;
			if (System.IO.File.Exists(fname) == false)
				return false;
			var strings = System.IO.File.ReadAllLines(fname, Encoding.Unicode);
			if (strings == null || strings.Length < 1)
				return false;
			// On a header mismatch, false is returned and the list stays empty because it was
			// cleared above.
			if (strings[0].Trim() != VERSION_STRING)
				return false;
			foreach (string s in strings)
			{
				// The header is skipped by exact match, and lines with no '=' or an unparsable ID
				// are dropped silently.
				if (s == VERSION_STRING)
					continue;
				var item = new ChannelLogosManager.Item();
				if (item.PutFromString(s) == false)
					continue;
				m_Items.Add(item);
			}
			Sort();
			return true;
		}
		catch
		{
			return false;
		}
	}

	public void Save()
	{
		try
		{
			string fname = ChannelList.GetChannelsPath() + FILE_NAME;
			List<string> list = new List<string>();
			list.Add(VERSION_STRING);
			foreach (ChannelLogosManager.Item item in m_Items)
			{
				if (item.m_ChannelID.m_DevID.m_DllID == 0UL)
					continue;
				list.Add(item.GetAsString());
			}
			System.IO.File.WriteAllLines(fname, list.ToArray(), Encoding.Unicode);
		}
		catch
		{
		}
	}

	public void Set(BaseTypes.Channel ch, string s)
	{
		int i = this.FindItemForChannel(ch);
		// Picking the channel's own caption removes the entry, and GetImage then falls back to the
		// caption lookup; this path does not call Save.
		if (s == ch.m_Caption)
		{
			if (i >= 0)
				this.m_Items.RemoveAt(i);
			return;
		}
		// An empty name removes and saves only if the logo base has no name for the caption.
		// Otherwise, for example with i=2 and a base name present, control reaches the last line
		// and stores "" in item 2.
		if (string.IsNullOrEmpty(s) && i >= 0 && 
			string.IsNullOrEmpty(Win.ChLogosBase._m.GetLogoName(ch.m_Caption)))
		{
			this.m_Items.RemoveAt(i);
			this.Save();
			return;
		}
		if (i < 0)
		{
			this.m_Items.Add(new ChannelLogosManager.Item(ch, s));
			// The append breaks the order, so the next lookup sorts again.
			this.m_bSorted = false;
			return;
		}
		this.m_Items[i].m_ImageName = s;
	}

	private int FindItemForChannel(BaseTypes.Channel ch)
	{
		if (ch == null)
			return -1;
		if (this.m_bSorted == false)
			this.Sort();
		g_FindItem.m_ChannelID = ch.m_ID;
		// A negative result means no entry, and callers treat it as no override.
		return this.m_Items.BinarySearch(g_FindItem, g_FindItem);
	}

	public System.Drawing.Image GetImageByStrictName(string name)
	{
		return Win.ChLogosBase._m.GetLogoFromStrictName(name);
	}

	public System.Drawing.Image GetImage(BaseTypes.Channel ch)
	{
		if (ch == null)
			return null;
		int i = FindItemForChannel(ch);
		if (i >= 0)
			return Win.ChLogosBase._m.GetLogoFromStrictName(this.m_Items[i].m_ImageName);
		//select by standart name
		return Win.ChLogosBase._m.GetLogo(ch.m_Caption);
	}

	public void GetImageList(BaseTypes.Channel ch, List<string> list, out string current)
	{
		Win.ChLogosBase._m.GetImageNames(list);
		int i = FindItemForChannel(ch);
		if (i >= 0)
			current = this.m_Items[i].m_ImageName;
		else
			current = Win.ChLogosBase._m.GetLogoName(ch.m_Caption);
	}


	public static ChannelLogosManager _m = new ChannelLogosManager();
	private bool m_bSorted;
	private List<ChannelLogosManager.Item> m_Items = new List<ChannelLogosManager.Item>();
	private static string FILE_NAME = "ChIconsRelations.dat";
	private static string VERSION_STRING = "version:1";
	private static ChannelLogosManager.Item g_FindItem = new ChannelLogosManager.Item();

	private class Item : IComparer<Item>
	{
		public virtual int Compare(ChannelLogosManager.Item x, ChannelLogosManager.Item y)
		{
			return x.m_ChannelID.CompareID(y.m_ChannelID);
		}


		public Item(BaseTypes.Channel ch, string s)
		{
			this.m_ChannelID = ch.m_ID;
			this.m_ImageName = s;
		}

		public Item()
		{
			this.m_ImageName = "";
		}

		public bool PutFromString(string s)
		{
			string[] tmp;
			// Only the first two parts are used, so for "id=a=b" the name becomes "a".
			tmp = s.Split('=');
			if (tmp.Length < 2)
				return false;
			if (this.m_ChannelID.PutFromString(tmp[0]) == false)
				return false;
			this.m_ImageName = tmp[1];
			return true;
		}

		public string GetAsString()
		{
			// Produces the "id=name" format that PutFromString parses.
			return this.m_ChannelID.GetAsString() + "=" + this.m_ImageName;
		}

		public BaseTypes.ChannelID m_ChannelID;
		public string m_ImageName;
	}
}
}
