using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ChList;
using DaldeRix.Skins;
using ElmeVex;
using ElmeVex.PEWrapper;
using NoPCLImp;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// The main window's channel panel: the tree's keys, the lists' tabs, the history drop-downs and
	/// the favourites lists, on channel lists read from a data folder.
	/// </summary>
	public class ChannelPanelWalkTests : IDisposable
	{
		const string One = "00000009.0000000000000001.1B59", Two = "00000009.0000000000000001.1B5A", Three = "00000009.0000000000000001.1B5B";
		readonly ChannelList m_OldList = ChannelList._m;
		readonly CPC.Engines.Storage.ChannelsHistory m_OldHistory = CPC.Engines.Storage.ChannelsHistory._m;
		readonly IUIApi m_OldUi = UIApi._m;
		readonly MainForm m_OldForm = MainForm._m;
		readonly UIC.AppWindows.AppWindowsManager m_OldWindows = UIC.AppWindows.AppWindowsManager._m;
		readonly UIC.AppWindows.AppWindow m_OldMainWindow = UIC.AppWindows.AppWindowsManager.MainWindow;
		readonly string m_Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

		/// <summary>Three channels in the all-channels list and a second list "B" holding the second.</summary>
		public ChannelPanelWalkTests()
		{
			File.WriteAllLines(Path.Combine(m_Dir, "channelbase.txt"), new[] { "id=" + One + "\tname=One\turl=file:///one.ts\tnum=1", "id=" + Two + "\tname=Two\turl=file:///two.ts\tnum=2", "id=" + Three + "\tname=Three\turl=file:///three.ts\tnum=3" });
			File.WriteAllLines(Path.Combine(m_Dir, "lists.txt"), new[] { "all.txt", "b.txt" });
			File.WriteAllLines(Path.Combine(m_Dir, "all.txt"), new[] { "#caption=All", "#all=1", "|" + One, "|" + Two, "|" + Three });
			File.WriteAllLines(Path.Combine(m_Dir, "b.txt"), new[] { "#caption=B", "|" + Two });
			ElmeVex.Tests.CoreStart.Start(m_Dir, false);
		}

		public void Dispose()
		{
			ChannelList._m = m_OldList;
			CPC.Engines.Storage.ChannelsHistory._m = m_OldHistory;
			UIApi._m = m_OldUi;
			MainForm._m = m_OldForm;
			if (UIC.AppWindows.AppWindowsManager.MainWindow != m_OldMainWindow)
				UIC.AppWindows.AppWindowsManager.MainWindow = m_OldMainWindow;
			UIC.AppWindows.AppWindowsManager._m = m_OldWindows;
			Directory.Delete(m_Dir, true);
		}

		class KeyTree : ChTreeGuiControl
		{
			public void Key(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
			public bool Input(Keys k) { return IsInputKey(k); }
		}

		// The keys the main window leaves to the focused tree (Up, Down, Page Up/Down, End) move its selection.
		[Fact]
		public void Down_Up_and_End_move_the_selection_of_the_channel_tree()
		{
			new ChannelList(new PclFolderImp(m_Dir)).Load(null, false, null);
			using (var tree = new KeyTree())
			{
				tree.ApplyNewChannelTree(ChannelList._m.GetTreesList()[0]);
				Assert.True(tree.Input(Keys.Down));
				tree.Key(Keys.Down);
				Assert.Equal("One", tree.GetSelectedNode().Text);
				tree.Key(Keys.End);
				tree.Key(Keys.Up);
				Assert.Equal("Two", tree.GetSelectedNode().Text);
			}
		}

		// A switch of tab makes its list the lists' current one: List properties then renames the
		// tab of the list shown (it looks the tree control up through the current list).
		[Fact]
		public void After_a_tab_switch_the_shown_list_is_the_current_one_for_List_properties()
		{
			// the window and its UI API as Program.Main makes them, its lists from the data folder
			using (var f = new MainForm())
			{
				Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.UIApiImplementation", true),
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { f }, null);
				var tabs = (SkinTabControl)typeof(MainForm).GetField("ChannelsTabControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
				var lists = new ChannelListWF(tabs, new PclFolderImp(m_Dir));
				lists.Load(null, false, null);
				tabs.SelectedIndex = 1;
				lists.UpdateCurrentTreeValue();
				Assert.Same(lists.GetUITreeControl(), ChannelList._m.GetUiChannelTreeIfCurrent(lists.GetTreesList()[1]));
			}
		}

		// The Back drop-down lists the earlier channels, newest first: its second entry goes two steps back.
		[Fact]
		public void The_second_entry_of_the_Back_drop_down_goes_two_channels_back()
		{
			new ChannelList(new PclFolderImp(m_Dir)).Load(null, false, null);
			var h = CPC.Engines.Storage.ChannelsHistory._m = new CPC.Engines.Storage.ChannelsHistory();
			foreach (string id in new[] { One, Two, Three })
			{
				var cid = new BaseTypes.ChannelID();
				cid.PutFromString(id);
				h.OnChannelChange(cid);
			}
			var items = UIC.MenuModels.TopMenus.PlaybackTopMenu.GetHistoryList(new UIC.AppWindows.AppWindow(UIC.AppWindows.MultiAppWindow.EWCID.Main), true);
			Assert.StartsWith("One", items[1].Text);
			items[1].RaiseAction(0);
			Assert.Empty(h.GetBackList());
			Assert.Equal(2, h.GetForwardList().Count);
		}

		// Toggle favourite (the desktop action, on a bound key) marks and unmarks the selected channel
		// in the current favourites list, whichever list that is.
		[Fact]
		public void Toggle_favourite_marks_and_unmarks_the_selected_channel_in_the_current_favourites_list()
		{
			new ChannelList(new PclFolderImp(m_Dir)).Load(null, false, null);
			int old = ChListOptions._m.m_CurrentFavoriteBitIndex;
			ChListOptions._m.m_CurrentFavoriteBitIndex = 1;
			using (var tree = new KeyTree())
			{
				try
				{
					tree.ApplyNewChannelTree(ChannelList._m.GetTreesList()[0]);
					ChannelList._m.m_UiChannelTree = tree;
					tree.Key(Keys.Down);
					ElmeVex.Actions.CAction toggle = ElmeVex.Actions.CActionList._m.FindByAlias("ToggleFavorite");
					toggle.Execute("");
					Assert.True(FavoritesTree.IsFavorite(tree.GetSelectedNode().Channel, 1));
					toggle.Execute("");
					Assert.False(FavoritesTree.IsFavorite(tree.GetSelectedNode().Channel, 1));
				}
				finally
				{
					ChListOptions._m.m_CurrentFavoriteBitIndex = old;
				}
			}
		}

		class CountingLists : ChannelList
		{
			public int m_Added;
			public CountingLists(NoPCL.PclFolder path) : base(path) { }
			public override bool AddNewTree(ChannelTree tree, string name, bool select) { m_Added++; return base.AddNewTree(tree, name, select); }
		}

		// The first favourite of a favourites list makes that list through the channel list, whose
		// window adds the list's tab (ChannelListWF.AddNewTree).
		[Fact]
		public void A_first_favourite_adds_its_favourites_list_through_the_channel_list()
		{
			var lists = new CountingLists(new PclFolderImp(m_Dir));
			lists.Load(null, false, null);
			Node two = lists.GetTreesList()[0].Nodes[1];
			two.Channel.m_Favorites1_9 |= 1 << 1;
			FavoritesTree.stAfterChangeAttr(new System.Collections.Generic.List<Node> { two }, 2);
			Assert.Equal(1, lists.m_Added);
			Assert.Contains(lists.GetTreesList(), t => t is FavoritesTree && t.Nodes.Count == 1);
		}
	}
}
