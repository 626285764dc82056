/*
 * Shows a grid of the list channels, all of them or only one device's, where each row's guide
 * channel and time shift can be edited. The constructor fills m_Channels and the grid rows in the
 * same order, so OkClick pairs row i with channel i. Short aliases that channels use but the
 * guides' alias list lacks are still offered in the dropdown and remembered in m_OwnAliases. OK
 * writes back only the links and shifts that differ and saves the channel list if anything
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseTypes;
using EPG;

namespace ElmeVex.UiEpg
{
	/// <summary>
	/// Links the list channels (of one device, or all for an empty DeviceID) to the channels of
	/// the imported guides and sets each channel's guide time shift in minutes.
	/// </summary>
	public class XmlTvChannelsRelationsForm : Form
	{
		readonly EpgChannelsRelations m_Relations;
		/// <summary>
		/// Index i here matches grid row i. Rows can't be added or removed by the user, so the
		/// pairing holds.
		/// </summary>
		readonly List<Channel> m_Channels = new List<Channel>();
		readonly DataGridView m_Grid = new DataGridView();
		/// <summary>
		/// Maps each short alias added from a channel to that channel's alias, so OK can still
		/// resolve a choice the relations lookup doesn't know.
		/// </summary>
		readonly Dictionary<string, EpgAlias> m_OwnAliases = new Dictionary<string, EpgAlias>();

		/// <summary>True once OK stored a changed link or shift.</summary>
		public bool IsUpdated { get; private set; }

		public XmlTvChannelsRelationsForm(EpgChannelsRelations relations, DeviceID devID)
		{
			m_Relations = relations;
			Text = "Guide channels";
			ClientSize = new Size(560, 420);
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			ShowInTaskbar = false;

			relations.RefreshShortNames(devID);
			var aliasColumn = new DataGridViewComboBoxColumn { HeaderText = "Guide channel", FlatStyle = FlatStyle.Flat, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill };
			// The empty item lets a link be cleared, and it lets unlinked channels show an empty
			// cell.
			aliasColumn.Items.Add("");
			List<string> aliases = relations.GetEpgAliases();
			m_Grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Channel", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
			m_Grid.Columns.Add(aliasColumn);
			m_Grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Shift (min)", Width = 80, ValueType = typeof(int) });
			m_Grid.Dock = DockStyle.Fill;
			m_Grid.AllowUserToAddRows = false;
			m_Grid.AllowUserToDeleteRows = false;
			m_Grid.RowHeadersVisible = false;
			// Errors from bad cell values, such as text in the integer shift column, are swallowed
			// instead of thrown.
			m_Grid.DataError += (s, e) => e.ThrowException = false;

			if (ChList.ChannelList._m != null)
				foreach (Channel ch in ChList.ChannelList._m.m_Storage.GetAll())
				{
					// An empty DeviceID lists every channel.
					if (!devID.IsEmpty() && ch.m_ID.m_DevID.Compare(devID) != 0)
						continue;
					string al = relations.GetShortAlias(ch.m_EpgAlias);
					if (al != "" && !aliases.Contains(al))
					{
						aliases.Add(al);
						m_OwnAliases[al] = ch.m_EpgAlias;
					}
					m_Channels.Add(ch);
					// The shift is shown in whole minutes. The cast truncates, so 90.5 minutes
					// shows as 90.
					m_Grid.Rows.Add(ch.m_Caption, al, (int)ch.m_EpgShift.TotalMinutes);
				}
			foreach (string a in aliases)
				aliasColumn.Items.Add(a);

			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			ok.Click += OkClick;
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(m_Grid);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		void OkClick(object sender, EventArgs e)
		{
			// Commits the cell still being edited, so its value is read below.
			m_Grid.EndEdit();
			for (int i = 0; i < m_Channels.Count; i++)
			{
				Channel ch = m_Channels[i];
				DataGridViewRow row = m_Grid.Rows[i];
				string al = row.Cells[1].Value as string ?? "";
				// Rows whose alias is unchanged skip Set3.
				if (al != m_Relations.GetShortAlias(ch.m_EpgAlias))
				{
					EpgAlias a = m_Relations.GetIdForShortAlias(al);
					if (a == null && al != "")
						m_OwnAliases.TryGetValue(al, out a);
					m_Relations.Set3(ch, a, EChangesSourceType.Manual, true);
					IsUpdated = true;
				}
				int minutes;
				// The comparison uses the same truncated minutes as the grid, so an unedited
				// 90.5-minute shift isn't rewritten as 90.
				if (row.Cells[2].Value != null && int.TryParse(row.Cells[2].Value.ToString(), out minutes) && minutes != (int)ch.m_EpgShift.TotalMinutes)
				{
					EpgChannelsRelations.SetShift(ch, TimeSpan.FromMinutes(minutes), true);
					IsUpdated = true;
				}
			}
			// links and shifts are channel fields: kept in the channel base for the next start
			if (IsUpdated)
				ChList.ChannelList._m.Save();
		}
	}
}
