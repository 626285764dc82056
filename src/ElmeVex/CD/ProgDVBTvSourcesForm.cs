/*
 * Shows the TV sources page in a form, with a filter tree on the left and one hosted options page
 * on the right. The constructor builds that page once and docks it into the right panel. Picking a
 * tree node only changes the page's filter and themes it again, so the page itself is never
 * replaced. The splitter position is read from the dialog position store when the form is shown
 * and written back when it closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace ElmeVex.CD
{
	public partial class ProgDVBTvSourcesForm : IxroTor.NotMainBaseForm
	{
		private SplitContainer splitContainer1;
		private TreeView PagesTreeView1;
		private Panel CurrentOptionsPanel;
		private CD.Options.UICWrapperOptionsPage _RightPanel = null;
		private Button CancelButton2;
		private Button OkButton2;

		public ProgDVBTvSourcesForm()
		{
			this.InitializeComponent();
			this.AfterInitializeComponent();
			// The split container and its two panels are taken out of the tab order, so Tab moves
			// between the controls inside them.
			this.splitContainer1.TabStop = false;
			this.splitContainer1.Panel1.TabStop = false;
			this.splitContainer1.Panel2.TabStop = false;

			if (NotModalForm.IsManualScale)
			{
				// With manual scaling, a minimum size of 400 by 300 DIPs is converted to pixels
				// for the current display.
				this.MinimumSize = new Size(UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState.DipToPixels(400.0), UIC.AppWindows.AppWindowsManager.ProgDVBWindow.DisplayState.DipToPixels(300.0));
			}

			this.Shown += ProgDVBOptionsForm_Shown;
			this.Text = CPC.Loc.g.GetString("TV Sources");
			OkButton2.Text = CPC.Loc.g.GetString("Button_OK");
			CancelButton2.Text = CPC.Loc.g.GetString("Button_Cancel");
			this.CancelButton = CancelButton2;

			// The page starts captioned "All" before any tree node is picked.
			_RightPanel = new CD.Options.UICWrapperOptionsPage(UIC.LeftSide.ELeftSideMode.TvSources2, CPC.Loc.g.GetString("All"), 0);

			this.InitFilterMenu();
			this.SetPage(_RightPanel);
			// The cast relies on InitFilterMenu storing each node's filter value in its Tag. The
			// page layout is themed again after every filter change.
			PagesTreeView1.AfterSelect += (sender, e) => { _RightPanel.SetFilter((UIC.DialogPanels.TVSourcesDlgPanel.TvSourcesDevicesSorter.EFilter)e.Node.Tag); this.ApplyThemeToControl(_RightPanel._MainLayout); };
		}

		void InitFilterMenu()
		{
			// Nodes are added in the order GetFilters returns them, and each carries its filter
			// value in Tag.
			List<UIC.DialogPanels.TVSourcesDlgPanel.TvSourcesDevicesSorter.EFilter> filters = UIC.DialogPanels.TVSourcesDlgPanel.TvSourcesRootMenu.GetFilters();
			foreach (UIC.DialogPanels.TVSourcesDlgPanel.TvSourcesDevicesSorter.EFilter f in filters)
			{
				PagesTreeView1.Nodes.Add(new TreeNode(UIC.DialogPanels.TVSourcesDlgPanel.TvSourcesRootMenu.GetCaption(f)) { Tag = f });
			}
		}

		void SetPage(CD.Options.UICWrapperOptionsPage new_page)
		{
			// The layout first takes the panel's size and then fills it by docking. RefreshSize
			// runs only after the layout has been added to the panel.
			new_page._MainLayout.Size = CurrentOptionsPanel.Size;
			new_page._MainLayout.Dock = DockStyle.Fill;

			CurrentOptionsPanel.Controls.Add(new_page._MainLayout);
			new_page.RefreshSize();
			this.ApplyThemeToControl(new_page._MainLayout);

		}

		private void ProgDVBOptionsForm_Shown(object sender, EventArgs e)
		{
			// The current splitter distance is the default when nothing is stored. It is read on
			// Shown, after the form has its final size.
			this.splitContainer1.SplitterDistance = ElmeVex.bc.DialogPositionStore._m.ReadDipParam(this, "Split", this.splitContainer1.SplitterDistance);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			this.ApplyThemeNow();
		}

		private void ProgDVBOptionsForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing clears the static renderer ID source and saves the splitter distance under
			// the same "Split" key that Shown reads.
			UIC.DialogPanels.OptionsDlgPanels.Helpers.VideoRendererIDSource.g_IGetVideoRendererID = null;
			ElmeVex.bc.DialogPositionStore._m.WriteDipParam(this, "Split", this.splitContainer1.SplitterDistance);
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
		}

		private void ApplyButton2_Click(object sender, EventArgs e)
		{
			this.OkButton_Click(null, null);
		}
	}
}
