/*
 * Shows and edits the programme guide's view preferences as a fixed-size dialog with two tabs. On
 * Load it sets the localized captions, copies the three visibility flags from Settings into the
 * checkboxes, and fills the three style combo boxes from the presets that RParams.EnumPresets
 * enumerates. Each combo keeps its style IDs in its Tag so the IDs can be read back from the
 * selected index. The OK handler writes the flags and IDs back into the same Settings object, so
 * the caller reads the result from that object after the dialog closes.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using IxroTor;
using IxroTor.Tools;
using ElmeVex.UiEpg.EpgRenderers;
using System.Collections.Specialized;
using static CPC.Loc;

namespace ElmeVex.UiEpg
{
	/// <summary>
	/// Edits an EpgFormSettings instance that the caller must assign to Settings before the form
	/// loads.
	/// </summary>
	internal class EpgSettingsForm : NotMainBaseForm
	{
		private System.Windows.Forms.Button OKbutton1;
		private System.Windows.Forms.Button Cancelbutton2;
		private System.Windows.Forms.CheckBox ShowMainMenuCheckBox1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage MainTabPage1;
		private System.Windows.Forms.TabPage StylesTabPage2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox GridComboBox3;
		private System.Windows.Forms.Label GridLabel2;
		private System.Windows.Forms.ComboBox MagazineComboBox2;
		private System.Windows.Forms.Label MagazineLabel1;
		private System.Windows.Forms.ComboBox ListComboBox1;
		private System.Windows.Forms.Label Listlabel1;
		private System.Windows.Forms.CheckBox ShowToolBarCheckBox2;
		private System.Windows.Forms.CheckBox ShowStatusBarCheckBox1;
        private System.Windows.Forms.ComboBox GuiLanguageComboBox1;
        private System.Windows.Forms.Label LocalizaionLabel1;
        internal System.Windows.Forms.NumericUpDown UiScaleNumericUpDown1;
        internal System.Windows.Forms.Label UiScaleLabel1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The dialog writes into this object directly rather than into a copy, so after OK the
		/// caller's instance already holds the new values.
		/// </summary>
		internal EpgFormSettings Settings = null;

		Dictionary<string, string> m_LocalizationMap = new Dictionary<string, string>();

		/// <summary>
		/// StringDictionary stores keys in lowercase, so the IDs read back from Keys are lowercase
		/// and only lowercase stored IDs such as "l0" can match in LoadStyleListBox.
		/// </summary>
		StringDictionary m_ListStyles = new StringDictionary();
		StringDictionary m_GridStyles = new StringDictionary();

		public EpgSettingsForm()
		{
			InitializeComponent();
			AfterInitializeComponent();
		}

		#region Windows Form Designer generated code

		private void EpgSettingsForm_Load(object sender, System.EventArgs e)
		{
			this.Text = CPC.Loc.g.GetString("UI Options");

			OKbutton1.Text = CPC.Loc.g.GetString("Button_OK");
			Cancelbutton2.Text = CPC.Loc.g.GetString("Button_Cancel");

			MainTabPage1.Text = PLoc.P.GetString("EpgSettings_MainPage_Caption");
			ShowMainMenuCheckBox1.Text = PLoc.P.GetString("EpgForm_Show_MainMenu");
			ShowStatusBarCheckBox1.Text = PLoc.P.GetString("MF_MM_View_Status bar");
			ShowToolBarCheckBox2.Text = PLoc.P.GetString("MF_MM_View_Toolbar");

			StylesTabPage2.Text = CPC.Loc.g.GetString("StyleOfChannelsWithLogoShort");
			Listlabel1.Text = CPC.Loc.g.GetString("Epg_List");
			MagazineLabel1.Text = PLoc.P.GetString("EpgForm_Magazine");
			GridLabel2.Text = CPC.Loc.g.GetString("Epg_Grid");

			// Setting Checked raises CheckedChanged only when the value changes, which is what
			// first applies the menu/toolbar enable rule. For example, menu false and toolbar true
			// makes the toolbar event fire, enabling the menu box and disabling the toolbar box.
			ShowMainMenuCheckBox1.Checked = Settings.m_bShowMainMenu;
			ShowStatusBarCheckBox1.Checked = Settings.m_bShowStatusBar;
			ShowToolBarCheckBox2.Checked = Settings.m_bShowToolbar;

            LocalizaionLabel1.Text = CPC.Loc.g.GetString("Language");

			// Reads Settings' style IDs, so this runs after the checkbox copy, once Settings is
			// assigned.
			LoadStylesList();
			InitLocalizationList();
     	}

		/// <summary>
		/// Copies choices into Settings only on OK; Cancel leaves Settings untouched, and saving is
		/// up to the caller.
		/// </summary>
		private void OKbutton1_Click(object sender, System.EventArgs e)
		{
			Settings.m_bShowMainMenu = ShowMainMenuCheckBox1.Checked;
			Settings.m_bShowStatusBar = ShowStatusBarCheckBox1.Checked;
			Settings.m_bShowToolbar = ShowToolBarCheckBox2.Checked;

			Settings.m_ListStyle = GetCurrentStyleID(ListComboBox1);
			Settings.m_MagazineStyle = GetCurrentStyleID(MagazineComboBox2);
			Settings.m_GridStyle = GetCurrentStyleID(GridComboBox3);
		}

		/// <summary>
		/// Language and scale controls are always hidden here, so their values are never read.
		/// </summary>
		void InitLocalizationList()
		{
            this.UiScaleLabel1.Visible = false;
            this.UiScaleNumericUpDown1.Visible = false;
            LocalizaionLabel1.Visible = false;
			GuiLanguageComboBox1.Visible = false;
		}

		/// <summary>
		/// The combo's Tag holds the style IDs in item order; with nothing selected the ID is an
		/// empty string.
		/// </summary>
		string GetCurrentStyleID(ComboBox cb)
		{
			List<string> data = (List<string>)cb.Tag;
			// SelectedIndex is -1 when the list is empty or nothing is picked, which leads to the
			// empty ID.
			if (0 <= cb.SelectedIndex)
			{
				return data[cb.SelectedIndex];
			}
			else return "";
		}

		/// <summary>
		/// Selects the entry whose ID matches currentID, or the first entry when none matches; an
		/// empty dictionary leaves nothing selected.
		/// </summary>
		void LoadStyleListBox(StringDictionary ListStyles, ComboBox cb, string currentID)
		{
			cb.Items.Clear();

			int currentIndex = 0;
			List<string> data = new List<string>();
			// IDs go into Tag because the combo shows display names only.
			cb.Tag = data;
			foreach (string name in ListStyles.Keys)
			{
				data.Add(name);
				cb.Items.Add(ListStyles[name]);
				// With keys "l0" and "l1" and currentID "l1", the match happens on the second pass
				// and the index becomes 1.
				if (name == currentID)
				{
					currentIndex = cb.Items.Count - 1;
				}
			}
			if (0 < cb.Items.Count)
			{
				cb.SelectedIndex = currentIndex;
			}
		}
		void LoadStylesList()
		{
			// The first dictionary receives the grid presets and the second the list presets, each
			// mapping a style ID to its display name.
			EpgRenderers.RParams.EnumPresets(m_GridStyles, m_ListStyles);

			// Magazine and List both choose from the list presets; only Grid uses the grid
			// presets.
			LoadStyleListBox(m_ListStyles, MagazineComboBox2, Settings.m_MagazineStyle);
			LoadStyleListBox(m_ListStyles, ListComboBox1, Settings.m_ListStyle);
			LoadStyleListBox(m_GridStyles, GridComboBox3, Settings.m_GridStyle);
		}

		/// <summary>
		/// Shared by both checkboxes: each one is enabled only while the other is checked, so menu
		/// and toolbar cannot both be turned off.
		/// </summary>
		private void ShowMainMenuCheckBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			ShowMainMenuCheckBox1.Enabled = ShowToolBarCheckBox2.Checked;
			ShowToolBarCheckBox2.Enabled = ShowMainMenuCheckBox1.Checked;
		}

		protected override void Dispose(bool disposing) 
		{
			if(disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// OK and Cancel carry DialogResult values, so a click closes a modal dialog with that
		/// result, and OK's Click handler runs before the dialog closes.
		/// </summary>
		private void InitializeComponent()
		{
            this.OKbutton1 = new System.Windows.Forms.Button();
            this.Cancelbutton2 = new System.Windows.Forms.Button();
            this.ShowMainMenuCheckBox1 = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.MainTabPage1 = new System.Windows.Forms.TabPage();
            this.LocalizaionLabel1 = new System.Windows.Forms.Label();
            this.GuiLanguageComboBox1 = new System.Windows.Forms.ComboBox();
            this.ShowToolBarCheckBox2 = new System.Windows.Forms.CheckBox();
            this.ShowStatusBarCheckBox1 = new System.Windows.Forms.CheckBox();
            this.StylesTabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.GridComboBox3 = new System.Windows.Forms.ComboBox();
            this.GridLabel2 = new System.Windows.Forms.Label();
            this.MagazineComboBox2 = new System.Windows.Forms.ComboBox();
            this.MagazineLabel1 = new System.Windows.Forms.Label();
            this.ListComboBox1 = new System.Windows.Forms.ComboBox();
            this.Listlabel1 = new System.Windows.Forms.Label();
            this.UiScaleNumericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.UiScaleLabel1 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.MainTabPage1.SuspendLayout();
            this.StylesTabPage2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UiScaleNumericUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // OKbutton1
            // 
            this.OKbutton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKbutton1.Location = new System.Drawing.Point(296, 311);
            this.OKbutton1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.OKbutton1.Name = "OKbutton1";
            this.OKbutton1.Size = new System.Drawing.Size(84, 23);
            this.OKbutton1.TabIndex = 0;
            this.OKbutton1.Text = "OK";
            this.OKbutton1.UseVisualStyleBackColor = true;
            this.OKbutton1.Click += new System.EventHandler(this.OKbutton1_Click);
            // 
            // Cancelbutton2
            // 
            this.Cancelbutton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancelbutton2.Location = new System.Drawing.Point(389, 311);
            this.Cancelbutton2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Cancelbutton2.Name = "Cancelbutton2";
            this.Cancelbutton2.Size = new System.Drawing.Size(84, 23);
            this.Cancelbutton2.TabIndex = 1;
            this.Cancelbutton2.Text = "Cancel";
            this.Cancelbutton2.UseVisualStyleBackColor = true;
            // 
            // ShowMainMenuCheckBox1
            // 
            this.ShowMainMenuCheckBox1.AutoSize = true;
            this.ShowMainMenuCheckBox1.Location = new System.Drawing.Point(20, 21);
            this.ShowMainMenuCheckBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ShowMainMenuCheckBox1.Name = "ShowMainMenuCheckBox1";
            this.ShowMainMenuCheckBox1.Size = new System.Drawing.Size(157, 24);
            this.ShowMainMenuCheckBox1.TabIndex = 0;
            this.ShowMainMenuCheckBox1.Text = "Show Main Menu";
            this.ShowMainMenuCheckBox1.UseVisualStyleBackColor = true;
            this.ShowMainMenuCheckBox1.CheckedChanged += new System.EventHandler(this.ShowMainMenuCheckBox1_CheckedChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.MainTabPage1);
            this.tabControl1.Controls.Add(this.StylesTabPage2);
            this.tabControl1.Location = new System.Drawing.Point(14, 15);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(460, 289);
            this.tabControl1.TabIndex = 3;
            // 
            // MainTabPage1
            // 
            this.MainTabPage1.Controls.Add(this.UiScaleNumericUpDown1);
            this.MainTabPage1.Controls.Add(this.UiScaleLabel1);
            this.MainTabPage1.Controls.Add(this.LocalizaionLabel1);
            this.MainTabPage1.Controls.Add(this.GuiLanguageComboBox1);
            this.MainTabPage1.Controls.Add(this.ShowToolBarCheckBox2);
            this.MainTabPage1.Controls.Add(this.ShowStatusBarCheckBox1);
            this.MainTabPage1.Controls.Add(this.ShowMainMenuCheckBox1);
            this.MainTabPage1.Location = new System.Drawing.Point(4, 29);
            this.MainTabPage1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MainTabPage1.Name = "MainTabPage1";
            this.MainTabPage1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MainTabPage1.Size = new System.Drawing.Size(452, 256);
            this.MainTabPage1.TabIndex = 0;
            this.MainTabPage1.Text = "Main";
            this.MainTabPage1.UseVisualStyleBackColor = true;
            // 
            // LocalizaionLabel1
            // 
            this.LocalizaionLabel1.AutoSize = true;
            this.LocalizaionLabel1.Location = new System.Drawing.Point(17, 176);
            this.LocalizaionLabel1.Name = "LocalizaionLabel1";
            this.LocalizaionLabel1.Size = new System.Drawing.Size(220, 20);
            this.LocalizaionLabel1.TabIndex = 4;
            this.LocalizaionLabel1.Text = "UI Language (request restart)";
            // 
            // GuiLanguageComboBox1
            // 
            this.GuiLanguageComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.GuiLanguageComboBox1.FormattingEnabled = true;
            this.GuiLanguageComboBox1.Location = new System.Drawing.Point(20, 201);
            this.GuiLanguageComboBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.GuiLanguageComboBox1.Name = "GuiLanguageComboBox1";
            this.GuiLanguageComboBox1.Size = new System.Drawing.Size(262, 28);
            this.GuiLanguageComboBox1.TabIndex = 3;
            // 
            // ShowToolBarCheckBox2
            // 
            this.ShowToolBarCheckBox2.AutoSize = true;
            this.ShowToolBarCheckBox2.Location = new System.Drawing.Point(20, 90);
            this.ShowToolBarCheckBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ShowToolBarCheckBox2.Name = "ShowToolBarCheckBox2";
            this.ShowToolBarCheckBox2.Size = new System.Drawing.Size(138, 24);
            this.ShowToolBarCheckBox2.TabIndex = 2;
            this.ShowToolBarCheckBox2.Text = "Show Tool Bar";
            this.ShowToolBarCheckBox2.UseVisualStyleBackColor = true;
            this.ShowToolBarCheckBox2.CheckedChanged += new System.EventHandler(this.ShowMainMenuCheckBox1_CheckedChanged);
            // 
            // ShowStatusBarCheckBox1
            // 
            this.ShowStatusBarCheckBox1.AutoSize = true;
            this.ShowStatusBarCheckBox1.Location = new System.Drawing.Point(20, 55);
            this.ShowStatusBarCheckBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ShowStatusBarCheckBox1.Name = "ShowStatusBarCheckBox1";
            this.ShowStatusBarCheckBox1.Size = new System.Drawing.Size(155, 24);
            this.ShowStatusBarCheckBox1.TabIndex = 1;
            this.ShowStatusBarCheckBox1.Text = "Show Status Bar";
            this.ShowStatusBarCheckBox1.UseVisualStyleBackColor = true;
            // 
            // StylesTabPage2
            // 
            this.StylesTabPage2.Controls.Add(this.groupBox1);
            this.StylesTabPage2.Location = new System.Drawing.Point(4, 29);
            this.StylesTabPage2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.StylesTabPage2.Name = "StylesTabPage2";
            this.StylesTabPage2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.StylesTabPage2.Size = new System.Drawing.Size(452, 256);
            this.StylesTabPage2.TabIndex = 1;
            this.StylesTabPage2.Text = "Styles";
            this.StylesTabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.GridComboBox3);
            this.groupBox1.Controls.Add(this.GridLabel2);
            this.groupBox1.Controls.Add(this.MagazineComboBox2);
            this.groupBox1.Controls.Add(this.MagazineLabel1);
            this.groupBox1.Controls.Add(this.ListComboBox1);
            this.groupBox1.Controls.Add(this.Listlabel1);
            this.groupBox1.Location = new System.Drawing.Point(7, 8);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(438, 238);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // GridComboBox3
            // 
            this.GridComboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.GridComboBox3.FormattingEnabled = true;
            this.GridComboBox3.Location = new System.Drawing.Point(22, 179);
            this.GridComboBox3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.GridComboBox3.Name = "GridComboBox3";
            this.GridComboBox3.Size = new System.Drawing.Size(391, 28);
            this.GridComboBox3.TabIndex = 5;
            // 
            // GridLabel2
            // 
            this.GridLabel2.AutoSize = true;
            this.GridLabel2.Location = new System.Drawing.Point(19, 154);
            this.GridLabel2.Name = "GridLabel2";
            this.GridLabel2.Size = new System.Drawing.Size(43, 20);
            this.GridLabel2.TabIndex = 4;
            this.GridLabel2.Text = "Grid:";
            // 
            // MagazineComboBox2
            // 
            this.MagazineComboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.MagazineComboBox2.FormattingEnabled = true;
            this.MagazineComboBox2.Location = new System.Drawing.Point(22, 116);
            this.MagazineComboBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MagazineComboBox2.Name = "MagazineComboBox2";
            this.MagazineComboBox2.Size = new System.Drawing.Size(391, 28);
            this.MagazineComboBox2.TabIndex = 3;
            // 
            // MagazineLabel1
            // 
            this.MagazineLabel1.AutoSize = true;
            this.MagazineLabel1.Location = new System.Drawing.Point(19, 91);
            this.MagazineLabel1.Name = "MagazineLabel1";
            this.MagazineLabel1.Size = new System.Drawing.Size(82, 20);
            this.MagazineLabel1.TabIndex = 2;
            this.MagazineLabel1.Text = "Magazine:";
            // 
            // ListComboBox1
            // 
            this.ListComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ListComboBox1.FormattingEnabled = true;
            this.ListComboBox1.Location = new System.Drawing.Point(22, 51);
            this.ListComboBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ListComboBox1.Name = "ListComboBox1";
            this.ListComboBox1.Size = new System.Drawing.Size(391, 28);
            this.ListComboBox1.TabIndex = 1;
            // 
            // Listlabel1
            // 
            this.Listlabel1.AutoSize = true;
            this.Listlabel1.Location = new System.Drawing.Point(19, 26);
            this.Listlabel1.Name = "Listlabel1";
            this.Listlabel1.Size = new System.Drawing.Size(38, 20);
            this.Listlabel1.TabIndex = 0;
            this.Listlabel1.Text = "List:";
            // 
            // UiScaleNumericUpDown1
            // 
            this.UiScaleNumericUpDown1.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.UiScaleNumericUpDown1.Location = new System.Drawing.Point(195, 145);
            this.UiScaleNumericUpDown1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UiScaleNumericUpDown1.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.UiScaleNumericUpDown1.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.UiScaleNumericUpDown1.Name = "UiScaleNumericUpDown1";
            this.UiScaleNumericUpDown1.Size = new System.Drawing.Size(87, 26);
            this.UiScaleNumericUpDown1.TabIndex = 28;
            this.UiScaleNumericUpDown1.Value = new decimal(new int[] {
            100, 
            0,
            0,
            0});
            // 
            // UiScaleLabel1
            // 
            this.UiScaleLabel1.AutoSize = true;
            this.UiScaleLabel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.UiScaleLabel1.Location = new System.Drawing.Point(127, 148);
            this.UiScaleLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.UiScaleLabel1.Name = "UiScaleLabel1";
            this.UiScaleLabel1.Size = new System.Drawing.Size(57, 20);
            this.UiScaleLabel1.TabIndex = 29;
            this.UiScaleLabel1.Text = "Scale :";
            // 
            // EpgSettingsForm
            // 
            this.ClientSize = new System.Drawing.Size(490, 350);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.Cancelbutton2);
            this.Controls.Add(this.OKbutton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EpgSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Epg Settings";
            this.Load += new System.EventHandler(this.EpgSettingsForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.MainTabPage1.ResumeLayout(false);
            this.MainTabPage1.PerformLayout();
            this.StylesTabPage2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UiScaleNumericUpDown1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}

}
