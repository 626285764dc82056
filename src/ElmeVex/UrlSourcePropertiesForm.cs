/*
 * Dialog that edits an IPTV provider's M3U URL, display name and codepage. When shown, it fills
 * the URL combo with input history and IP satellite names, and fills the codepage combo through a
 * shared helper that also fills m_CodePages. OK writes the codepage, URL and name back to the
 * provider. The editor button opens transponder editing for the typed text.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ElmeVex.Providers;
using ElmeVex.bc;
using ElmeVex.MuxTables;

namespace ElmeVex
{
	/// <summary>
	/// This form asks user for url for iptv provider
	/// </summary>
	public partial class UrlSourcePropertiesForm : Form
	{
		/// <summary>
		/// Holds the codepage for each codepage combo index, so it must stay in step with the combo
		/// items.
		/// </summary>
		List<int> m_CodePages = new List<int>();
		IptvProvider m_Provider;

		public UrlSourcePropertiesForm( IptvProvider prov )
		{
			InitializeComponent();
			m_Provider = prov;
			DialogPositionStore.Registration( this );
		}

		private void UrlSourcePropertiesForm_Shown( object sender, EventArgs e )
		{
			NameTextBox1.Text = m_Provider.GetCaption() == m_Provider.M3uUrl ? "" : m_Provider.GetCaption();

			// add old input history
			string[] hist = InputHistory._m.GetHistory( InputHistory.Aliases.M3uUrl ).ToArray();
			UrlcomboBox1.Items.AddRange( hist );

			// add sat names
			List<int> device_ids;
			var snames = MuxTablesManager._m.GetSatNames( BaseTypes.ETunerTypes.Ip, out device_ids );
			UrlcomboBox1.Items.AddRange( snames );

			UrlcomboBox1.Text = m_Provider.M3uUrl;
			IptvProviderForm.FullCombobox( CodepageComboBox1, m_Provider.M3uCodepage, m_CodePages );
		}

		private int GetComboBoxCodePage()
		{
			// No selection (-1) or the first entry (0) both give -1.
			if( CodepageComboBox1.SelectedIndex <= 0 )
				return -1;
			return m_CodePages[CodepageComboBox1.SelectedIndex];
		}

		private void Okbutton1_Click( object sender, EventArgs e )
		{
			string url = UrlcomboBox1.Text.Trim();
			// Text already in the list, whether history or a satellite name, is not added to
			// history again.
			if( UrlcomboBox1.Items.IndexOf(url) < 0 )
				InputHistory._m.AddHistory( InputHistory.Aliases.M3uUrl, url );
			m_Provider.M3uCodepage = GetComboBoxCodePage();
			m_Provider.SetUrl( url, NameTextBox1.Text );
			DialogResult = DialogResult.OK;
		}

		private void EditorButton1_Click( object sender, EventArgs e )
		{
			// we consider host name being alias to sat name
			CTransponderListID tlid = new CTransponderListID( BaseTypes.ETunerTypes.Ip, UrlcomboBox1.Text );
			IptvProviderForm.EditM3uTransponders( this, tlid, m_Provider.GetDeviceID() );
		}
	}
}
