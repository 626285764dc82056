using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ChList;
using DaldeRix.Skins;
using ElmeVex;
using ElmeVex.Actions;
using ElmeVex.PEWrapper;
using NoPCLImp;
using Tools;
using Xunit;

namespace ElmeVexTests
{
	/// <summary>
	/// Where the OSD windows open: the native overlay is a stand-in, so the OSD form itself is shown,
	/// at its overlay place counted from the video panel of the main window (as Program.Main joins them).
	/// </summary>
	public class OsdPositionTests : IDisposable
	{
		static readonly FieldInfo DataPath = typeof(MyFolders).GetField("_DataPath", BindingFlags.NonPublic | BindingFlags.Static);
		readonly object m_OldDataPath = DataPath.GetValue(null);
		readonly ChannelList m_OldList = ChannelList._m;
		readonly IUIApi m_OldUi = UIApi._m;
		readonly IOSDManager m_OldOsd = UIApi.m_pOsdManager;
		readonly ElmeVex.VideoPanels.Manager m_OldVideos = ElmeVex.VideoPanels.Manager._m;
		readonly UIC.MultiChannel.MultiChannelManagerBase m_OldVideosBase = UIC.MultiChannel.MultiChannelManagerBase._mBase;
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		readonly MainForm m_Form;
		readonly ElmeVex.VideoPanels.Manager m_Videos;
		readonly ChannelListWF m_List;

		public OsdPositionTests()
		{
			NoPLCImpementation.Init(null);
			string ch = Path.Combine(m_Dir, "Channels");
			Directory.CreateDirectory(ch);
			string src = Path.Combine(m_Dir, "Alpha.ts");
			File.WriteAllBytes(src, new byte[188 * 10]);
			ChannelID id = new ChannelID();
			id.m_DevID = new DeviceID(0, 9);
			id.m_SID = 1001;
			File.WriteAllLines(Path.Combine(ch, "channelbase.txt"), new[] { "id=" + id.GetAsString() + "\tname=Alpha\turl=" + new Uri(src).AbsoluteUri + "\tnum=1" });
			File.WriteAllLines(Path.Combine(ch, "lists.txt"), new[] { "all.txt" });
			File.WriteAllLines(Path.Combine(ch, "all.txt"), new[] { "#caption=All", "#all=1", "|" + id.GetAsString() });
			DataPath.SetValue(null, new PclFolderImp(m_Dir));
			ElmeVex.Tests.CoreStart.Start(m_Dir, false);

			// as Program.Main: the main window, its API, the OSD, the video panels, the list on the tabs
			m_Form = new MainForm(true);
			CActionList._m.Enable();
			Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ElmeVex.UIApiImplementation"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { m_Form }, null);
			UIApi.m_pOsdManager = COSDManager.manager;
			m_Videos = new ElmeVex.VideoPanels.Manager(m_Form);
			m_Videos.InitEvents();
			m_List = new ChannelListWF((SkinTabControl)m_Form.Controls.Find("ChannelsTabControl", true)[0], new PclFolderImp(ch));
			m_List.Load(null, false, null);
			m_Form.Show();
		}

		public void Dispose()
		{
			COSDManager.manager.osdSmallMainDialog.Hide();
			COSDManager.manager.osdCaption.Hide();
			m_Videos.DoneEvents();
			m_List.GetUITreeControl().Dispose();
			m_Form.Dispose();
			DataPath.SetValue(null, m_OldDataPath);
			ChannelList._m = m_OldList;
			UIApi._m = m_OldUi;
			UIApi.m_pOsdManager = m_OldOsd;
			ElmeVex.VideoPanels.Manager._m = m_OldVideos;
			UIC.MultiChannel.MultiChannelManagerBase._mBase = m_OldVideosBase;
			Directory.Delete(m_Dir, true);
		}

		[Fact]
		public void The_OSD_main_menu_opens_over_the_video_panel_of_the_played_channel()
		{
			ChTreeGuiControl tree = m_List.GetUITreeControl();
			Assert.True(tree.ClickOnChannel2(tree.GetControlNode(tree.m_SourceTree.FindChannel(ChannelList._m.GetAll()[0])), ESetChildChannelMode.Normal));
			Application.DoEvents();
			Rectangle video = m_Videos.GetMainDisplayRectangle();
			Assert.False(video.IsEmpty);

			CActionList._m.FindByAlias("ShowOSDMainMenu").Execute("");
			Form menu = COSDManager.manager.osdSmallMainDialog.Form;
			Assert.True(menu.Visible);
			Assert.True(video.Contains(menu.Location), video + " does not hold " + menu.Location);
		}
	}
}
