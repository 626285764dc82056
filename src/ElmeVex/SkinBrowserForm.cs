/*
 * Lists skin files of one kind from the Skins folder, with an index-0 "None" entry. m_Files holds
 * the full paths in the same order as the list items. On load, the entry matching
 * m_CurrentSkinFileName is preselected. Each selection reloads that skin to show its screenshot.
 * Closing with OK copies the selected path back out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex
{
	/// <summary>
	/// Picks a skin file from the Skins folder (GUI skins or OSD skins) and shows its screenshot.
	/// m_CurrentSkinFileName is the full file name in and out; "" means no skin.
	/// </summary>
	public class SkinBrowserForm : Form
	{
		public string m_CurrentSkinFileName = "";
		readonly bool m_bGui;
		readonly ListBox m_List = new ListBox();
		readonly PictureBox m_Preview = new PictureBox();
		readonly List<string> m_Files = new List<string>();

		public SkinBrowserForm(bool gui)
		{
			m_bGui = gui;
			Text = CPC.Loc.GetString("Skin");
			ClientSize = new System.Drawing.Size(560, 320);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			m_List.SetBounds(8, 8, 220, 270);
			m_Preview.SetBounds(236, 8, 316, 270);
			m_Preview.SizeMode = PictureBoxSizeMode.Zoom;
			Button ok = new Button();
			ok.Text = CPC.Loc.GetString("Button_OK");
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(396, 288, 75, 24);
			Button cancel = new Button();
			cancel.Text = CPC.Loc.GetString("Button_Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(477, 288, 75, 24);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.AddRange(new Control[] { m_List, m_Preview, ok, cancel });
			m_List.SelectedIndexChanged += new EventHandler(List_SelectedIndexChanged);
			Load += new EventHandler(SkinBrowserForm_Load);
			FormClosing += new FormClosingEventHandler(SkinBrowserForm_FormClosing);
		}

		void SkinBrowserForm_Load(object sender, EventArgs e)
		{
			// The empty path for None keeps m_Files aligned with the list items.
			m_Files.Add("");
			m_List.Items.Add(CPC.Loc.GetString("None"));
			string folder = CMyOptions.GetMyRootPath() + @"Skins\";
			if (Directory.Exists(folder))
			{
				// GUI mode lists *.xskin files, otherwise *.xsosd files.
				foreach (string file in Directory.GetFiles(folder, m_bGui ? "*.xskin" : "*.xsosd"))
				{
					string caption = Path.GetFileName(file);
					try
					{
						SkinInfo x = SkinInfo.Create(file);
						if (x != null && !string.IsNullOrEmpty(x.Name))
							caption = x.Name;
					}
					catch
					{
						// Unreadable skins are listed by file name.
					}
					m_Files.Add(file);
					m_List.Items.Add(caption);
				}
			}
			// A case-insensitive path match is used; with no match, for example a skin outside
			// this folder, None is selected.
			int i = m_Files.FindIndex(f => string.Equals(f, m_CurrentSkinFileName, StringComparison.OrdinalIgnoreCase));
			m_List.SelectedIndex = i < 0 ? 0 : i;
		}

		void List_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Cleared first so that None or a skin that fails to load shows no picture.
			m_Preview.Image = null;
			string file = m_List.SelectedIndex < 0 ? "" : m_Files[m_List.SelectedIndex];
			if (file == "")
				return;
			try
			{
				// The skin file is parsed again on every selection change, and errors are ignored.
				SkinInfo x = SkinInfo.Create(file);
				if (x != null)
					m_Preview.Image = x.ScreenShot;
			}
			catch
			{
			}
		}

		void SkinBrowserForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Any other way of closing leaves the value that was passed in unchanged.
			if (DialogResult == DialogResult.OK && m_List.SelectedIndex >= 0)
				m_CurrentSkinFileName = m_Files[m_List.SelectedIndex];
		}
	}
}
