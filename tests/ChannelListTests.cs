using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ChList;
using ChList.Import;
using NoPCLImp;
using Providers;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// Channel lists and TV sources: an M3U file opened as a new source and list, edits of the
	/// list, search, and what the importer skips. Everything lives in a temp data folder.
	/// </summary>
	public class ChannelListTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		const string M3U = "#EXTM3U\n#EXTINF:-1 tvg-id=\"one\" group-title=\"News\",World News\nhttp://example.invalid/one.m3u8\n" +
			"#EXTINF:-1 tvg-id=\"two\",Sport Live\nhttp://example.invalid/two.m3u8\n#EXTINF:-1,news 24\nhttp://example.invalid/three.m3u8\n";

		// The program's start: its data folder, the sources and the channel lists read from it.
		public ChannelListTests()
		{
			NoPLCImpementation.Init(null);
			Directory.CreateDirectory(Path.Combine(m_Dir, "Channels"));
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			ProvidersManager._m.Load();
			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
		}

		public void Dispose()
		{
			DataPath.SetValue(null, m_OldDataPath);
			ProvidersManager._m = m_OldSources;
			ChannelList._m = m_OldList;
			Directory.Delete(m_Dir, true);
		}

		// As the desktop opens a playlist file (OpenFilesManager): a new IPTV source that imports it.
		ChannelTree Open(string text)
		{
			string file = Path.Combine(m_Dir, "mylist.m3u");
			File.WriteAllText(file, text);
			bool udp;
			Assert.True(M3uFormat.win32_IsM3uFileName(file, out udp));
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, file));
			return ChannelList._m.GetTreesList().Single(t => t.GetTreeCaption() == "mylist");
		}

		static ChannelList LoadAgain()
		{
			ChannelList l = new ChannelList(ChannelList.GetDefaultChannelsPath());
			l.Load(null, false, null);
			return l;
		}

		static string[] Names(ChannelTree t)
		{
			return t.Enums_GetAllChannelsNodes().Select(n => n.Text).ToArray();
		}

		[Fact]
		public void An_opened_m3u_file_becomes_a_source_and_a_new_list_that_are_saved_and_loaded_again()
		{
			ChannelTree tree = Open(M3U);
			Assert.Equal(new[] { "Sport Live", "World News", "news 24" }, Names(tree).OrderBy(s => s, StringComparer.Ordinal));

			ChannelTree again = LoadAgain().GetTreesList().Single(t => t.GetTreeCaption() == "mylist");
			Assert.Equal(Names(tree), Names(again));
			Assert.Contains(again.Enums_GetAllChannelsNodes(), n => n.Channel.m_Url == "http://example.invalid/two.m3u8");

			ProvidersManager sources = new ProvidersManager(new PclFolderImp(m_Dir), null);
			sources.Load();
			Assert.NotNull(sources.FindTvSourceNodeForUrlOrEmpty(Path.Combine(m_Dir, "mylist.m3u")));
		}

		// The edits as the desktop menus make them: New > Folder and its rename, rename of a
		// channel, Move To a folder of the list, the favourite mark, then Undo.
		[Fact]
		public void A_folder_a_renamed_channel_moved_into_it_and_a_favourite_are_saved_and_the_move_can_be_undone()
		{
			ChannelTree tree = Open(M3U);
			ChannelList._m.SelectList(tree, false);
			Node folder = tree.Creator_InsertNewFolder(null);
			tree.OnRename(folder, "Sport");
			Node ch = tree.Enums_GetAllChannelsNodes().Single(n => n.Text == "Sport Live");
			tree.OnRename(ch, "Sport HD");

			Selection view = new Selection { Selected = { ch } };
			ChannelList._m.m_UiChannelTree = view;
			string moved = tree.CopyToText();
			tree.DeleteSelectedOrList(null, ChannelTree.EDeleteChannelsMode.NoConfirmNoSyncNoDeleteReservations);
			Assert.True(tree.InsertFromText(moved, folder, true));
			Assert.Equal(new[] { "Sport HD" }, folder.Nodes.Select(n => n.Text));
			Assert.Equal(2, tree.Nodes.Count(n => n.Channel != null));

			ch.Channel.SetFavorites(0, true);
			FavoritesTree.stAfterChangeAttr(new List<Node> { ch }, 0);

			ChannelList loaded = LoadAgain();
			ChannelTree again = loaded.GetTreesList().Single(t => t.GetTreeCaption() == "mylist");
			Node f = again.Nodes.Single(n => n.Type == Node.EType.Folder);
			Assert.Equal("Sport", f.Text);
			Assert.Equal(new[] { "Sport HD" }, f.Nodes.Select(n => n.Text));
			Assert.Equal(new[] { "Sport HD" }, Names(loaded.GetTreesList().OfType<FavoritesTree>().Single()));

			// Move To is a removal and an insert: two steps of Undo put the channel back.
			tree.m_History.Undo();
			Assert.Empty(tree.Nodes.Single(n => n.Type == Node.EType.Folder).Nodes);
			tree.m_History.Undo();
			Assert.Equal(3, tree.Nodes.Count(n => n.Channel != null));
		}

		// The search box of the desktop list: a part of the name in any case, the exact name marked.
		[Fact]
		public void Search_by_a_part_of_the_name_finds_the_channels_and_marks_the_exact_match()
		{
			ChannelTree tree = Open(M3U);
			ChannelTree found = new ChannelTree();
			Node strict = null;
			found.CopyFrom(tree, 0, "NEWS", ref strict);
			Assert.Equal(new[] { "World News", "news 24" }, Names(found).OrderBy(s => s, StringComparer.Ordinal));
			Assert.Null(strict);

			found.CopyFrom(tree, 0, "sport live", ref strict);
			Assert.Equal("Sport Live", strict.Text);
		}

		// Blank lines and a stray short line between the entries are skipped; a playlist with no
		// channel is not taken as a channel list.
		[Fact]
		public void Blank_and_stray_lines_are_skipped_and_a_playlist_without_channels_is_not_a_channel_list()
		{
			ChannelTree tree = Open(M3U.Replace("\nhttp://example.invalid/two.m3u8\n", "\n\nhttp://example.invalid/two.m3u8\n\nabc\n"));
			Assert.Equal(3, tree.Enums_GetAllChannelsNodes().Count);

			string empty = Path.Combine(m_Dir, "empty.m3u");
			File.WriteAllText(empty, "#EXTM3U\n\n#EXTINF:-1,No link\n");
			bool udp;
			Assert.False(M3uFormat.win32_IsM3uFileName(empty, out udp));
		}

		// A W3U playlist with a user agent at its root and two groups: each station keeps its group.
		[Fact]
		public void A_w3u_playlist_gives_each_station_the_group_it_stands_in()
		{
			string file = Path.Combine(m_Dir, "groups.w3u");
			File.WriteAllText(file, "{\"name\":\"Mine\",\"useragent\":\"Agent\",\"groups\":[" +
				"{\"name\":\"News\",\"stations\":[{\"name\":\"One\",\"url\":\"http://example.invalid/one\"}]}," +
				"{\"name\":\"Sport\",\"stations\":[{\"name\":\"Two\",\"url\":\"http://example.invalid/two\"}]}]}");
			var chs = W3U.ReadChannels(new ImportParams { File = new PclFileImp(file) }, new W3U.W3UInfo(), null);
			Assert.Equal(new[] { "One News", "Two Sport" }, chs.Select(c => c.m_Caption + " " + c.m_Genre));
		}

		// A channel list page fed by a source that has no list (null) refreshes as an empty list.
		[Fact]
		public void A_channel_list_whose_source_gives_no_list_refreshes_as_empty()
		{
			Type data = typeof(MainForm).Assembly.GetType("UIC.ChannelList.ChannelListModelData", true);
			object d = Activator.CreateInstance(data, new object[] { null, null, new NoNodes() });
			try { Assert.True((bool)data.GetMethod("RefreshList", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(d, new object[] { false })); }
			finally { data.GetMethod("BeforeDestroy").Invoke(d, null); }
		}

		class NoNodes : UIC.LeftSide.ChListModel.IChNodesSource
		{
			public List<Node> GetCurrentItems(out Node current, out ChannelTree currentTree) { current = null; currentTree = null; return null; }
		}

		/// <summary>The view's selection, as the list control gives it to the edit commands.</summary>
		class Selection : IUIChannelTree
		{
			public List<Node> Selected = new List<Node>();
			public List<Node> GetSelectedNodes(Node currentNode = null) { return Selected; }
			public Node GetSelectedNode() { return Selected.FirstOrDefault(); }
			public void BeginUpdate() { }
			public void EndUpdate() { }
			public void TotalRecreate() { }
			public void RefreshDataInNodes(Node node) { }
			public void SelectNode(Node node) { }
			public void UpdateStyle() { }
			public void OnChangeCaption(string caption, ChannelTree tree) { }
			public ChannelTree GetSourceTree() { return null; }
		}
	}
}
