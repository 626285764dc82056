/*
 * Backs the multi-channel options page. It copies three numeric limits, two checkboxes, a layout
 * choice and a small-window size between the form controls and the settings objects. SetSettings
 * fills the controls, and AnyChangesForApply compares them with the stored values. GetSettings
 * takes that change flag first and then writes the values back. The limits are edited in place as
 * list view item text and are clamped when read, and the layout combo box decides whether the
 * small-window size controls are enabled.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using PritaRio;
using ElmeVex.CD.Options.OptionsForm.Options;
using ElmeVex.CD.Options.OptionsForm.Options.Pages;
namespace ElmeVex.CD.Options.Pages
{
    class MultiChannel : BaseClass
    {
        /// <summary>
        /// Row indexes into MultiChannelLimitsListView1; each limit lives in the Text of the item
        /// at that index.
        /// </summary>
        int MultiChannelLimits_MaxTotalBuffers = 0;
        int MultiChannelLimits_MaxMosaic = 1;
        int MultiChannelLimits_MaxIPTV = 2;
        public MultiChannel(AudioVideoSettingsForm f):base(f)
        {
            // Creates the rows blank so the index fields address existing items; SetSettings later
            // fills their text and SetToolTips appends a label sub-item to each.
            m_Form.MultiChannelLimitsListView1.Items.AddRange(
                new ListViewItem[]{new ListViewItem(""),
                    new ListViewItem(""),
                    new ListViewItem(""),
                    new ListViewItem("")});

            m_Form.MultiChannelLayoutComboBox.Items.Clear();
            m_Form.MultiChannelLayoutComboBox.Items.Add(Loc.GetString("MF_MultiVideoWindowControl_PIP"));
            m_Form.MultiChannelLayoutComboBox.Items.Add(Loc.GetString("MF_MultiVideoWindowControl_Table"));
            m_Form.MultiChannelLayoutComboBox.Items.Add(Loc.GetString("MF_MultiVideoWindowControl_Icons"));   

            // The layout selector and its label stay hidden, but its SelectedIndex still feeds
            // GetLayerMode and the enable state of the size controls.
            m_Form.MultiChannelLayoutComboBox.Visible = false;
            m_Form.MultiChannelLayoutLabel.Visible = false;

            // The handler runs once with no selection (SelectedIndex is -1), so the size controls
            // start disabled until SetSettings selects a layout and raises the event again.
            m_Form.MultiChannelLayoutComboBox.SelectedIndexChanged += new EventHandler(PipLayout_SelectedIndexChanged);
            this.PipLayout_SelectedIndexChanged(null, null);
        }


        /// <summary>
        /// Rather than setting tool tips, this appends a localized description as a sub-item beside
        /// each limit value.
        /// </summary>
        public override void SetToolTips()
        {
  	        m_Form.MultiChannelLimitsListView1.Items[MultiChannelLimits_MaxTotalBuffers].SubItems.Add(Loc.GetString("Options_MCH_Limits_TotalBuffers"));
            m_Form.MultiChannelLimitsListView1.Items[MultiChannelLimits_MaxMosaic].SubItems.Add(Loc.GetString("Options_MCH_Limits_MaxMosaic"));
            m_Form.MultiChannelLimitsListView1.Items[MultiChannelLimits_MaxIPTV].SubItems.Add(Loc.GetString("Options_MCH_Limits_MaxIPTV"));
        }


        /// <summary>
        /// Parses with SafeToInt and clamps into [min, max]; for example "150" with max 100 gives
        /// 100, and "0" with min 1 gives 1.
        /// </summary>
        int MyToInt(string s, int min, int max)
        {
            int i = Tools.MyStrings.SafeToInt(s);
            if (i < min) i = min;
            if (i > max) i = max;
            return i;
        }

        /// <summary>
        /// Reads row i's text as a limit with a floor of 1 and the given ceiling.
        /// </summary>
        int GetMaxValue(int i, int max)
        {
            return MyToInt(m_Form.MultiChannelLimitsListView1.Items[i].Text, 1, max);
        }

        PritaRio.MultiChannel.EPipMode GetLayerMode()
        {
            // The default label shares case 0, so no selection (-1) or any unexpected index maps
            // to Pip.
            switch (m_Form.MultiChannelLayoutComboBox.SelectedIndex)
            {
                default:
                case 0: return PritaRio.MultiChannel.EPipMode.Pip;
                case 1: return PritaRio.MultiChannel.EPipMode.Table;
                case 2: return PritaRio.MultiChannel.EPipMode.Icons;
            }
        }


        public override EChanged GetSettings(CPC.Engines.AllSettings s)
        {
            // The change flag must be taken before the writes below, because it compares the
            // controls with the values those writes replace.
            EChanged e = AnyChangesForApply(s);

            // Caps are 100 buffers and 20 mosaic and IPTV channels; the clamped value is stored,
            // not the typed text.
            s.Other.m_MaxTimeShiftBuffersAtOnce = GetMaxValue(MultiChannelLimits_MaxTotalBuffers, 100);
            s.Other.m_MaxMosaicChannelsAtOnce = GetMaxValue(MultiChannelLimits_MaxMosaic, 20);
            s.Other.m_MaxIPTVChannelsAtOnce = GetMaxValue(MultiChannelLimits_MaxIPTV, 20);

            // The dual tuner flag goes to the global CMyOptions, not to s, and the file-playback
            // checkbox is stored inverted.
            CMyOptions._m.MultiChannel.m_bDualTunerEnabled = m_Form.MultiChannel_DualTunerCheckBox1.Checked;
            s.Other.m_bOpenFileAndChannelInSameTime = !m_Form.MultiChannel_CloseChannelForFilePlaybackCheckBox1.Checked;

            // The layout is only recorded on the form as m_NewPipMode; CMyOptions.PipMode is not
            // changed here.
            m_Form.m_NewPipMode = GetLayerMode();

            // small window auto resize changed 
            if (m_Form.MultiChannelPipWindowSizeTextBox.Text != CMyOptions._m.MultiChannel.SmallWindowPercentSize.ToString())
                CMyOptions._m.MultiChannel.SmallWindowPercentSize = Tools.MyStrings.SafeToInt(m_Form.MultiChannelPipWindowSizeTextBox.Text);

            return e;
        }

        /// <summary>
        /// Returns at the first difference. Limits are compared after clamping, so typing 150 when
        /// 100 is stored counts as no change. The window size is compared as text, so "050" against
        /// a stored 50 counts as a change.
        /// </summary>
        public override EChanged AnyChangesForApply(CPC.Engines.AllSettings s)
        {
            if (s.Other.m_MaxTimeShiftBuffersAtOnce != GetMaxValue(MultiChannelLimits_MaxTotalBuffers, 100)) return EChanged.Changed;
            if (s.Other.m_MaxMosaicChannelsAtOnce != GetMaxValue(MultiChannelLimits_MaxMosaic, 20)) return EChanged.Changed;
            if (s.Other.m_MaxIPTVChannelsAtOnce != GetMaxValue(MultiChannelLimits_MaxIPTV, 20)) return EChanged.Changed;
            if (CMyOptions._m.MultiChannel.m_bDualTunerEnabled != m_Form.MultiChannel_DualTunerCheckBox1.Checked) return EChanged.Changed;
            if (s.Other.m_bOpenFileAndChannelInSameTime != !m_Form.MultiChannel_CloseChannelForFilePlaybackCheckBox1.Checked) return EChanged.Changed;
            if (GetLayerMode() != CMyOptions._m.MultiChannel.PipMode) return EChanged.Changed;

            // small window auto resize changed 
            if (m_Form.MultiChannelPipWindowSizeTextBox.Text != CMyOptions._m.MultiChannel.SmallWindowPercentSize.ToString())
                return EChanged.Changed;

            return EChanged.NoChanges;
        }



        /// <summary>
        /// Values come from m_Form.m_Settings and CMyOptions. When the licence type is 0, the
        /// limits list and the playback checkbox are disabled and that checkbox is forced on.
        /// </summary>
        public override bool SetSettings(bool isDefault, CPC.Engines.AllSettings s)
        {
            bool b = (GlobalResources.m_AboutEngine.m_LicenceType != 0);

            m_Form.MultiChannelLimitsListView1.Items[MultiChannelLimits_MaxTotalBuffers].Text = m_Form.m_Settings.Other.m_MaxTimeShiftBuffersAtOnce.ToString();
            m_Form.MultiChannelLimitsListView1.Items[MultiChannelLimits_MaxMosaic].Text = m_Form.m_Settings.Other.m_MaxMosaicChannelsAtOnce.ToString();
            m_Form.MultiChannelLimitsListView1.Items[MultiChannelLimits_MaxIPTV].Text = m_Form.m_Settings.Other.m_MaxIPTVChannelsAtOnce.ToString();

            m_Form.MultiChannel_DualTunerCheckBox1.Checked = CMyOptions._m.MultiChannel.m_bDualTunerEnabled;
            m_Form.MultiChannel_CloseChannelForFilePlaybackCheckBox1.Checked = !m_Form.m_Settings.Other.m_bOpenFileAndChannelInSameTime;
            
            m_Form.MultiChannelLimitsListView1.Enabled = b;
            m_Form.MultiChannel_CloseChannelForFilePlaybackCheckBox1.Enabled = b;

            m_Form.MultiChannelPipWindowSizeTextBox.Text = CMyOptions._m.MultiChannel.SmallWindowPercentSize.ToString();

            if (!b) m_Form.MultiChannel_CloseChannelForFilePlaybackCheckBox1.Checked = true;

            // Setting SelectedIndex raises PipLayout_SelectedIndexChanged, which refreshes the
            // size controls. A PipMode outside these three cases leaves the combo box as it is.
            switch (CMyOptions._m.MultiChannel.PipMode)
            {
                case PritaRio.MultiChannel.EPipMode.Pip:
                    m_Form.MultiChannelLayoutComboBox.SelectedIndex = 0;
                    break;

                case PritaRio.MultiChannel.EPipMode.Table:
                    m_Form.MultiChannelLayoutComboBox.SelectedIndex = 1;
                    break;

                case PritaRio.MultiChannel.EPipMode.Icons:
                    m_Form.MultiChannelLayoutComboBox.SelectedIndex = 2;
                    break;
            }

            return true;
        }

        public override void SwitchToThisPage()
        {

        }


        protected void PipLayout_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the Pip layout (index 0) lets the user set the small-window size.
            bool b = (m_Form.MultiChannelLayoutComboBox.SelectedIndex == 0);
            m_Form.MultiChannelPipWindowSize.Enabled = b;
            m_Form.MultiChannelPipWindowSizePercent.Enabled = b;
            m_Form.MultiChannelPipWindowSizeTextBox.Enabled = b;
        }


        public void MultiChannelLimitsListView1_Click(object sender, EventArgs e)
        {
            // Control.MousePosition is in screen coordinates, so it is converted before
            // hit-testing; a click on empty space finds no item and starts no edit.
            System.Drawing.Point p = m_Form.MultiChannelLimitsListView1.PointToClient(Control.MousePosition);
            ListViewItem i = m_Form.MultiChannelLimitsListView1.GetItemAt(p.X, p.Y);
            if (i != null) i.BeginEdit();
        }



    }
}
