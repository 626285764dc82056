/*
 * Keeps a YouTube channel list as a tree of nodes, rebuilt from an in-memory list of items that is
 * loaded from, and saved to, a plain text file under the channels path. Items arrive in parts
 * through the static OnListReceive, whose signature matches Manager.ReceiveListEventHandler. Each
 * part updates the list, rebuilds the nodes and rewrites the file. The static helpers create the
 * tree, or delete it, according to the m_bShowYouTubeList option.
 */
using System.Collections.Generic;
using System;
using System.IO;

using ElmeVex.YouTube;

namespace ElmeVex.ChList
{
	public class ChListYoutube : ChannelTree
	{
		/// <summary>
		/// The items from which TotalRecreate rebuilds every node; Load, Save and OnListReceiveProc
		/// all work on this list.
		/// </summary>
		List<Item> m_ItemList = new List<Item>();

		public ChListYoutube() 
		{
			m_Parameters = new ChFormat.CTree();
			m_Parameters.m_Caption = Loc.GetString("ChannelListCaption_YouTube");
			m_Parameters.m_TreeType2 = ChFormat.ETreeType.TvRadioMix;
			m_Parameters.m_ChannelNumberMode = ChFormat.EChannelNumberMode.LocalCount;
			m_Parameters.m_bLocalNumber = true;

			m_Parameters.m_FileName = FILE_NAME;
			// With FILE_NAME this saves to the channels path plus "YouTube.list".
			m_NameForSave = ChannelList.GetChannelsPath() + m_Parameters.m_FileName;
			m_Parameters.m_SortType = ChFormat.ESortType.NumberAsc;
			m_Parameters.m_bCompactStyle = false;
		}

		/// <summary>
		///  Полностью в списке переделывает записи
		/// </summary>
		public void TotalRecreate()
		{
			// Nodes are cleared first so that each item appears once, in list order; the parent is
			// then asked to rebuild too.
			this.Nodes.Clear();
			foreach(Item i in m_ItemList)
			{
				this.Nodes.Add( new Node(i, null) );
			}

			if (Parent != null)
			{
				Parent.TotalRecreate();
			}
		}

		/// <summary>
		/// The file holds one block per item, made of "key:value" lines and ended by an empty line.
		/// Files without the ".list" extension, and missing files, add nothing. Items are appended
		/// without clearing m_ItemList, and the result is always true.
		/// </summary>
		public override bool Load(string name, out bool old_format)
		{
			old_format = false;

			if (Path.GetExtension(name).ToLower() == ".list")
			{
				string []arr = File.Exists(name) ? File.ReadAllLines(name) : null;
				if (arr != null)
				{
					Item new_item = new Item();

					for (int i = 0; i < arr.Length; i++ )
					{
						string s = arr[i];
						if (string.IsNullOrEmpty(s)) //конец записи
						{
							// A block with no url is dropped, and its fields carry over into the
							// next block.
							if (!string.IsNullOrEmpty(new_item.m_Url))
							{
								m_ItemList.Add(new_item);
								new_item = new Item();
							}
							continue;
						}

						// Lines of five characters or fewer are skipped, which keeps the
						// Substring(0,5) below within range.
						if (s.Length <= 5)
							continue; //слишком мало символов
						if (s.Substring(0,3) == "url")
						{
							// Substring(4) skips the key and its colon, so "url:abc" gives "abc".
							new_item.m_Url = s.Substring(4);
						}
						if (s.Substring(0,4) == "name")
						{
							new_item.m_Name = s.Substring(5);
						}
						if (s.Substring(0,5) == "descr")
						{
							new_item.m_Description = MyStrings.ReturnSpecialCharsToText(s.Substring(6));
						}
						if (s.Substring(0,3) == "img")
						{
							new_item.m_ImgID = s.Substring(4);
						}

					}

					// The last block may lack a trailing empty line, so it is added here.
					if (!string.IsNullOrEmpty(new_item.m_Url)) //save remained last part
						m_ItemList.Add(new_item);

				} //arr[]
			}

			TotalRecreate();
			return true;
		}


		/// <summary>
		/// Writes the layout that Load reads: url is always written, other keys only when
		/// non-empty, and an empty line ends each item.
		/// </summary>
		public override void Save()
		{
			List<string> arr = new List<string>();

			foreach(Item item in m_ItemList)
			{
				arr.Add(string.Format("url:{0}", item.m_Url));
				if (!string.IsNullOrEmpty(item.m_Name))
					arr.Add(string.Format("name:{0}", item.m_Name));

				if (!string.IsNullOrEmpty(item.m_Description))
					arr.Add(string.Format("descr:{0}", MyStrings.HideSpecialCharsToText(item.m_Description)));

				if (!string.IsNullOrEmpty(item.m_ImgID))
					arr.Add(string.Format("img:{0}", item.m_ImgID));

				arr.Add(""); //end of item
			}

			System.IO.File.WriteAllLines(m_NameForSave, arr.ToArray());
		}

		private void OnListReceiveProc(object sender, bool is_first_part, List<ElmeVex.YouTube.Item> list)
		{
			// The first part of a new result replaces the old items; later parts are appended.
			if (is_first_part)
			{
				m_ItemList.Clear();
			}

			m_ItemList.AddRange(list);

			TotalRecreate();
			// Saving after each part keeps the file in step with what the tree shows.
			Save();
		}

		public static void OnListReceive(object sender, bool is_first_part, List<ElmeVex.YouTube.Item> list)
		{
			// If no YouTube list exists, the option is switched on so that CreateYouTubeListIfNeed
			// will create one. It can still be null afterwards, for example when customization
			// disables YouTube.
			ChListYoutube lst = ChannelList._m.GetYouTubeList();
			if (lst == null)
			{
				CMyOptions._m.m_bShowYouTubeList = true;
				CreateYouTubeListIfNeed();
			}

			lst = ChannelList._m.GetYouTubeList();
			if (lst == null)
				return;

			lst.OnListReceiveProc(sender, is_first_part, list);

			if (is_first_part)
			{
				// The list is selected only on the first part, so later parts do not change the
				// selection again.
				ChannelList._m.SelectList(lst.m_Parameters.m_FileName, false);
			}
		}

		/// <summary>
		/// Returns true only when a new tree was created and saved. It returns false when the
		/// option is off, the list already exists or YouTube is disabled.
		/// </summary>
		public static bool CreateYouTubeListIfNeed()
		{
			if (!CMyOptions._m.m_bShowYouTubeList)
				return false;

			if (ChannelList._m.GetYouTubeList() != null)
				return false;

			if (Customization._m.GetFlag(Customization.EFlags.DisableYoutube, false))
				return false;

			ChListYoutube lst = new ChListYoutube();
			ChannelList._m.AddNewTree(lst, Loc.GetString("ChannelListCaption_YouTube"), true);

			lst.TotalRecreate();
			ChannelList._m.Save();
			return true;
		}

		public static void RefreshList()
		{
			if (CMyOptions._m.m_bShowYouTubeList)
			{
				CreateYouTubeListIfNeed();
			}
			else
			{
				// Deletes the YouTube tree when the option is off.
				ChannelList._m.DeleteTree(ChannelList._m.GetYouTubeList());
			}

		}

		public static string FILE_NAME = "YouTube.list";
	}
}
