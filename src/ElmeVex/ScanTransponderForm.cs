/*
 * A dialog for tuning a chosen input and watching its signal. Each entry of m_ScanPoints is read
 * by the selected index of ScanPointsComboBox, so the two must hold items in the same order. The
 * lock button builds tuning parameters for that input, starts a provider on a new transponder and
 * stores its signal info in the static EntryPointClass.m_SignalInfo, which a 500 ms timer reads to
 * update the level and quality bars. For satellite inputs, the modulation list and the DVB-S2 box
 * keep each other in step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using EngineApiWrapper;
using DaldeRix.Skins;

namespace ElmeVex
{
	public partial class ScanTransponderForm : Form
	{
		public ScanTransponderForm( )
		{
			InitializeComponent( );

			// The lists start empty, and the modulation list is cleared so that the first QamAdd
			// call fills it.
			m_ChannelList = new ChannelList( );
			m_ScanPoints = new List< DiseqcInput >( );
			m_Transponders = new List<DVBBaseTuningParam>( );

			QamComboBox.Items.Clear( );

			Localizer.ApplyLanguage( this );
		}

		private void QamAdd( DVB_TYPE type, DVB_SAT_QPSK qam )
		{
			// The list is rebuilt only when it is empty or the input switches between cable and
			// non-cable. After DVB_S, a DVB_T call keeps the list, but a DVB_C call rebuilds it.
			if( QamComboBox.Items.Count == 0 || ( type == DVB_TYPE.DVB_C ) != ( m_LastTypeTuner == DVB_TYPE.DVB_C ) )
			{
				QamComboBox.Items.Clear( );
				// For cable, label5 is hidden.
				label5.Visible = type != DVB_TYPE.DVB_C;

				if( type == DVB_TYPE.DVB_C )
				{
					foreach( DVB_T_QAM v in Enum.GetValues( typeof( DVB_T_QAM ) ) )
						QamComboBox.Items.Add( DVBBaseTuningParam.DVB_T_QAMtoString( v ) );

					QamComboBox.Text = DVBBaseTuningParam.DVB_SAT_QPSKtoString( qam );
				}
				else
				{
					foreach( DVB_SAT_QPSK v in Enum.GetValues( typeof( DVB_SAT_QPSK ) ) )
						QamComboBox.Items.Add( DVBBaseTuningParam.DVB_SAT_QPSKtoString( v ) );

					QamComboBox.Text = DVBBaseTuningParam.DVB_SAT_QPSKtoString( qam );
				}
			}

			// The type is recorded on every call, so the next call compares against the latest
			// input.
			m_LastTypeTuner = type;
		}

		/// <summary>
		/// Maps the shown text back to the enum by comparing display strings. Text that matches
		/// nothing gives QPSK_NONE.
		/// </summary>
		private DVB_SAT_QPSK GetIndexQpsk( )
		{
			string str = QamComboBox.Text;

			foreach( DVB_SAT_QPSK v in Enum.GetValues( typeof( DVB_SAT_QPSK ) ) )
			{
				if( str == DVBBaseTuningParam.DVB_SAT_QPSKtoString( v ) )
					return v;
			}

			return DVB_SAT_QPSK.QPSK_NONE;
		}

		/// <summary>
		/// Returns -1 when no item matches. Setting SelectedIndex to -1 clears the selection.
		/// </summary>
		private int GetIndexQam( DVB_SAT_QPSK v )
		{
			string str = DVBBaseTuningParam.DVB_SAT_QPSKtoString( v );

			for( int i = 0; i < QamComboBox.Items.Count; i++ )
			{
				if( QamComboBox.Items [ i ].ToString( ) == str )
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Compares against enum names, not display strings. Unknown text falls back to AUTO.
		/// </summary>
		private DVB_PILOT GetIndexPilot( )
		{
			string str = PilotComboBox1.Text;

			foreach( DVB_PILOT v in Enum.GetValues( typeof( DVB_PILOT ) ) )
			{
				if( str == v.ToString( ) )
					return v;
			}

			return DVB_PILOT.AUTO;
		}

		/// <summary>
		/// True shows the URL row and moves it up into the roll-off row. False shows roll-off and
		/// pilot instead.
		/// </summary>
		private void UpdateTunerType( bool type )
		{
			UrlLabel.Visible = type;
			UrlTextBox1.Visible = type;

			label13.Visible = !type;
			label12.Visible = !type;

			RollOffComboBox1.Visible = !type;
			PilotComboBox1.Visible = !type;

			if( type )
			{
				int top = RollOffComboBox1.Top;

				UrlLabel.Top = top;
				UrlTextBox1.Top = top;
			}
		}

		private void button3_Click( object sender, EventArgs e )
		{
			// With no input selected there is nothing to tune.
			if( ScanPointsComboBox.SelectedIndex < 0 ) return;

			Cursor = Cursors.WaitCursor;

			DiseqcInput di = m_ScanPoints [ ScanPointsComboBox.SelectedIndex ];
			DVBBaseTuningParam data = GetTunerParameter( di );

			ProviderTransponder transponder = FilterGraph._m.CreateTransponder( di );
			ProviderImpl.StartProvider( data, transponder );

			// The timer only starts drawing the bars once this field is set.
			EntryPointClass.m_SignalInfo = transponder.m_Provider.GetSignalInfo( );
			ScanButton.Enabled = true;

			Cursor = Cursors.Default;
		}

		private void button2_Click( object sender, EventArgs e )
		{
			m_ChannelList.m_Channels.Clear( );
			listView.Items.Clear( );
		}

		private void SignalTimer_Tick( object sender, EventArgs e )
		{
			if( EntryPointClass.m_SignalInfo != null )
			{
				LevelProgressBar.Value = EntryPointClass.m_SignalInfo.Strength;
				LevelProgressBar.Text = EntryPointClass.ExtractLevelDescription( EntryPointClass.m_SignalInfo );

				QualityProgressBar.Value = EntryPointClass.m_SignalInfo.Quality;
				QualityProgressBar.Text = QualityProgressBar.Value.ToString( ) + "%";
			}
		}

		/// <summary>
		/// Roll-off and pilot are enabled only for a DVB-S input with S2 checked.
		/// </summary>
		private void DvbS2checkBox_CheckedChanged( object sender, EventArgs e )
		{
			if( ScanPointsComboBox.SelectedIndex < 0 ) return;

			DiseqcInput v = m_ScanPoints [ ScanPointsComboBox.SelectedIndex ];

			RollOffComboBox1.Enabled = v.m_Tuner.m_DVBType == DVB_TYPE.DVB_S && DvbS2checkBox.Checked;
			PilotComboBox1.Enabled = v.m_Tuner.m_DVBType == DVB_TYPE.DVB_S && DvbS2checkBox.Checked;

			// Changing SelectedIndex fires QamComboBox_SelectedIndexChanged, which sets Checked
			// back. CheckedChanged fires only on a real change, so the exchange ends.
			if( v.m_Tuner.m_DVBType == DVB_TYPE.DVB_S )
				QamComboBox.SelectedIndex = DvbS2checkBox.Checked ? GetIndexQam( DVB_SAT_QPSK.AUTO ) : GetIndexQam( DVB_SAT_QPSK.QPSK );
		}

		private void QamComboBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			// With no input selected, DVB_T is assumed, so the box is left alone.
			DVB_TYPE v = ScanPointsComboBox.SelectedIndex < 0 ? DVB_TYPE.DVB_T : m_ScanPoints [ ScanPointsComboBox.SelectedIndex ].m_Tuner.m_DVBType;

			if( v == DVB_TYPE.DVB_S )
			{
				DvbS2checkBox.Checked = DVBBaseTuningParam.QPSKtoBool( GetIndexQpsk( ) );
			}
		}
	};
}
