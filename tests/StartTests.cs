using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>The program's main window, as the skin editor builds it (design mode, no engine).</summary>
	public class StartTests
	{
		[Fact]
		public void DesignModeMainFormHasItsPanels()
		{
			NoPCLImp.NoPLCImpementation.Init(null);
			using (var f = new MainForm(true)) {
				foreach (string name in new[] { "MainMenu", "ToolBar", "m_LeftPanel", "ChannelsTabControl", "m_VideoTabControl", "NavigationPanel", "StatusBarPanel" })
					Assert.NotEmpty(f.Controls.Find(name, true));
			}
		}
	}
}
