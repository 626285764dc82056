/*
 * Sets up an isolated program for testing Edit > Undelete and checks that a deleted channel can be
 * brought back. The constructor points the data folder and options ini at a fresh temp folder and
 * installs new action, source and channel-list managers. Dispose puts each saved static back and
 * deletes the folder. The test loads a two-channel m3u list, deletes one channel and raises
 * Undelete from the Edit menu built for the remaining channel. An Application.Idle handler drives
 * the page that opens: it confirms any prompt, records and clicks the first row, then closes the
 * page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ChList;
using ElmeVex;
using ElmeVex.Actions;
using ElmeVex.CD.UICWrapper;
using NoPCLImp;
using Providers;
using Tools;
using UIC.Actions;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.MenuModels.TopMenus;
using UIC.UIElementModels;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// Edit > Undelete on the main window as MainForm makes it: the UIC page of deleted channels opens
	/// as a dialog, and a click on a channel (confirmed) puts it back into the list.
	/// </summary>
	public class UndeleteTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(Tools.MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		static readonly FieldInfo OptionsIni = typeof(CMyOptions).GetField("m_ini", BindingFlags.NonPublic | BindingFlags.Static);
		/// <summary>
		/// Field initializers run before the constructor body, so these capture the statics before
		/// the constructor replaces them.
		/// </summary>
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly object m_OldIni = OptionsIni.GetValue(null);
		readonly ProvidersManager m_OldSources = ProvidersManager._m;
		readonly ChannelList m_OldList = ChannelList._m;
		readonly ActionsManager m_OldActions = ActionsManager._m;
		readonly AppWindowsManager m_OldWindows = AppWindowsManager._m;
		readonly AppWindow m_OldMainWindow = AppWindowsManager.MainWindow;
		readonly MainForm m_OldForm = MainForm._m;
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own folder, which
		/// Dispose deletes recursively.
		/// </summary>
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public UndeleteTests()
		{
			// Forces the static constructor of ActionListTests to run first; if it has already
			// run, nothing happens.
			RuntimeHelpers.RunClassConstructor(typeof(ElmeVex.Tests.ActionListTests).TypeHandle);
			Directory.CreateDirectory(Path.Combine(m_Dir, "Channels"));
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			OptionsIni.SetValue(null, new NetIniFile(new PclFileImp(Path.Combine(m_Dir, "MeldaTra.ini"))));
			ActionsManager._m = new DesktopActionsManager();
			ActionsManager._m.Init();
			ProvidersManager._m = new ProvidersManager(new PclFolderImp(m_Dir), null);
			ProvidersManager._m.Load();
			// The instance is not kept; the test reaches the list only through ChannelList._m,
			// which Dispose puts back.
			new ChannelList(ChannelList.GetDefaultChannelsPath()).Load(null, false, null);
			// the WinForms views of the UIC pages, as Program.Main sets them
			if (UIElementModelsViewCreator.Factory == null)
				UIElementModelsViewCreator.Factory = (IUIElementsFactory)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.CD.UICWrapper.UIElements.WinFormsUIElementsFactory", true), true);
		}

		public void Dispose()
		{
			DataPath.SetValue(null, m_OldDataPath);
			OptionsIni.SetValue(null, m_OldIni);
			ProvidersManager._m = m_OldSources;
			ChannelList._m = m_OldList;
			ActionsManager._m = m_OldActions;
			// MainWindow is restored before the manager that holds it.
			AppWindowsManager.MainWindow = m_OldMainWindow;
			AppWindowsManager._m = m_OldWindows;
			MainForm._m = m_OldForm;
			Directory.Delete(m_Dir, true);
		}

		[Fact]
		public void Edit_Undelete_lists_the_deleted_channel_and_a_confirmed_click_brings_it_back()
		{
			string file = Path.Combine(m_Dir, "mylist.m3u");
			// Two entries, so deleting one leaves exactly one channel, which the later Single
			// calls rely on.
			File.WriteAllText(file, "#EXTM3U\n#EXTINF:-1,World News\nhttp://example.invalid/one.m3u8\n#EXTINF:-1,Sport Live\nhttp://example.invalid/two.m3u8\n");
			Assert.True(ProvidersManager._m.SetIptvUrlOrNewIptvProvider(null, file));
			// The new tree is found by the file name without its extension.
			ChannelTree tree = ChannelList._m.GetTreesList().Single(t => t.GetTreeCaption() == "mylist");
			ChannelList._m.SelectList(tree, false);
			tree.DeleteSelectedOrList(new List<Node> { tree.Enums_GetAllChannelsNodes().Single(n => n.Text == "Sport Live") }, ChannelTree.EDeleteChannelsMode.NoSync);

			using (MainForm f = new MainForm())
			{
				Node node = tree.Enums_GetAllChannelsNodes().Single();
				ChList.Tree.EGroupType[] groups;
				UicMenuItemList menu = new UicEditTopMenu().Create(AppWindowsManager.MainWindow, tree.Info_GetCaps(node, false, out groups), groups, tree, false, node);
				// Matched by localized text, so the lookup follows the current interface language.
				UicMenuItem undelete = menu.Single(i => i.Text == CPC.Loc.g.GetString("Undelete"));

				// the page shows the deleted channel; a click on it asks, OK undeletes; then the page is closed
				List<string> listed = null;
				// Idle fires from the message loop while the page is shown, so the page is driven
				// one step per idle pass.
				EventHandler idle = delegate
				{
					Form page = Application.OpenForms.OfType<UicDialogWrapperForm>().FirstOrDefault(x => x.GetLeftSizeMode() == ELeftSideMode.ChannelList_Undelete);
					if (page == null || !page.Visible) return;
					// Any other visible form besides the page and the main form is taken as the
					// confirmation box.
					Form ask = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x != page && x != f && x.Visible);
					if (ask != null)
					{
						Controls(ask).OfType<Button>().First(b => b.Text == CPC.Loc.g.GetString("Button_OK")).PerformClick();
						return;
					}
					// A non-null list means the row was already clicked and confirmed, so this
					// pass closes the page.
					if (listed != null) { page.Close(); return; }
					ListBox list = Controls(page).OfType<ListBox>().First();
					listed = list.Items.Cast<string>().ToList();
					// OnMouseClick is protected and ListBox has no PerformClick, so it is invoked
					// by reflection. For a row at (0,0), the click lands at (2,2), inside the
					// first row.
					System.Drawing.Rectangle row = list.GetItemRectangle(0);
					typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
						.Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, row.X + 2, row.Y + 2, 0) });
				};
				Application.Idle += idle;
				// The handler is removed even if the action throws, so it cannot act on later
				// tests.
				try { undelete.RaiseAction(0); }
				finally { Application.Idle -= idle; }

				Assert.Equal(new[] { "Sport Live" }, listed);
				Assert.Contains(tree.Enums_GetAllChannelsNodes(), n => n.Text == "Sport Live");
				Assert.Empty(tree.GetDeletedChannels());
			}
		}

		/// <summary>
		/// Depth-first and pre-order: each control comes before its children, so First finds the
		/// outermost match.
		/// </summary>
		static IEnumerable<Control> Controls(Control c)
		{
			foreach (Control x in c.Controls)
			{
				yield return x;
				foreach (Control y in Controls(x)) yield return y;
			}
		}
	}
}
