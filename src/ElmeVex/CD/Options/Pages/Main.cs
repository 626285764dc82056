/*
 * Handles general options: tooltip display, simple or advanced interface mode, a no-graph flag,
 * channel-change speed, time-shift mode and the demultiplexer codec. SetSettings loads
 * CMyOptions._m and the form's settings into the controls and fills the demultiplexer list once.
 * GetSettings writes the values back after asking AnyChangesForApply what the edits require. That
 * check treats a no-graph change as needing a program restart, and a time-shift, speed or
 * demultiplexer change as needing a channel reset. SimpleMode hides the advanced controls.
 */
namespace ElmeVex.CD.Options.Pages
{
    using CPC.Engines;
    using CPC.Engines.WinCodec;
    using Providers;
    using System;
    using System.Collections.Generic;

    internal class Main : BaseClass
    {
        /// <summary>
        /// Maps codec key to display name. It is filled by EnumCodecs on the first SetSettings, and
        /// the list is built again on each call while it stays empty.
        /// </summary>
        Dictionary<string, string> m_Demuxs = new Dictionary<string, string>();
        /// <summary>
        /// Maps combo box index to codec key, so the selected row can be turned back into the key
        /// stored in Demultiplexor.ID.
        /// </summary>
        Dictionary<int, string> m_DemuxsIndex = new Dictionary<int, string>();

        public Main(AudioVideoSettingsForm f)
            : base(f)
        {
            // Items are added in Slow, Normal, Fast order, so indexes 0, 1 and 2 line up with the
            // switch in SetSettings and the casts in GetSettings and AnyChangesForApply.
            m_Form.SpeedOfChannelChangingComboBox1.Items.Clear();
            m_Form.SpeedOfChannelChangingComboBox1.Items.Add(Loc.GetString("SpeedOfChannelChanging_Slow"));
            m_Form.SpeedOfChannelChangingComboBox1.Items.Add(Loc.GetString("SpeedOfChannelChanging_Normal"));
            m_Form.SpeedOfChannelChangingComboBox1.Items.Add(Loc.GetString("SpeedOfChannelChanging_Fast"));
        }

        public override void SetToolTips()
        {
            m_Form.ToolTip1.SetToolTip(m_Form.AdvancedInterfaceModeRadioButton1, Loc.GetToolTips("Options_InterfaceModeGroupBox9"));
            m_Form.ToolTip1.SetToolTip(m_Form.SimpleInterfaceModeRadioButton1, Loc.GetToolTips("Options_InterfaceModeGroupBox9"));
            m_Form.ToolTip1.SetToolTip(m_Form.DemuxComboBox1, Loc.GetToolTips("Options_DemuxComboBox1"));
            m_Form.ToolTip1.SetToolTip(m_Form.MainNoGraphCheckBox3, Loc.GetToolTips("Options_Main_NoGraph"));
        }


        public override bool SetSettings(bool isDefault, CPC.Engines.AllSettings s)
        {
            m_Form.ShowToolTipsCheckBox1.Checked = CMyOptions._m.UI.m_bShowHints;
            // Called directly so ToolTip1.Active follows the box even when setting Checked did not
            // change its value.
            ShowToolTipsCheckBox1_CheckedChanged(null, null);

            m_Form.AdvancedInterfaceModeRadioButton1.Checked = CMyOptions._m.UI.m_bAdvancedInterfaceMode;
            m_Form.SimpleInterfaceModeRadioButton1.Checked = !CMyOptions._m.UI.m_bAdvancedInterfaceMode;

            m_Form.MainNoGraphCheckBox3.Checked = CMyOptions._m.bConfigNoGraphMode;

            switch (m_Form.m_Settings.AV.m_ChannelChangeSpeed)
            {
                case BaseEngine.EChannelChangeSpeed.Slow: m_Form.SpeedOfChannelChangingComboBox1.SelectedIndex = 0; break;
                case BaseEngine.EChannelChangeSpeed.Normal: m_Form.SpeedOfChannelChangingComboBox1.SelectedIndex = 1; break;
                case BaseEngine.EChannelChangeSpeed.Fast: m_Form.SpeedOfChannelChangingComboBox1.SelectedIndex = 2; break;
            }

            // The codec list and its selection are built only once. Later calls keep the user's
            // current choice.
            if (m_Demuxs.Count == 0)
            {
                // Demultiplexor.ID takes the value that EnumCodecs returns, and the matching row
                // is selected. With no match, iDefaultID stays -1 and nothing is selected.
                Demultiplexor.ID = EngineWrapper.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.EnAPI_EnumCodecs(Demultiplexor.Type, m_Demuxs);
                m_Form.DemuxComboBox1.Items.Clear();
                int iDefaultID = -1;
                foreach (string sCodec in m_Demuxs.Keys)
                {
                    int iIndex = m_Form.DemuxComboBox1.Items.Add(m_Demuxs[sCodec]);
                    m_DemuxsIndex[iIndex] = sCodec;
                    if (Demultiplexor.ID == sCodec) iDefaultID = iIndex;
                }
                m_Form.DemuxComboBox1.SelectedIndex = iDefaultID;
            }

            return true;
        }

        public override void SwitchToThisPage()
        {
        }

        public override EChanged GetSettings(CPC.Engines.AllSettings s)
        {
            // These two options take effect here without being counted as a change.
            CMyOptions._m.UI.m_bAdvancedInterfaceMode = m_Form.AdvancedInterfaceModeRadioButton1.Checked;
            CMyOptions._m.UI.m_bShowHints = m_Form.ShowToolTipsCheckBox1.Checked;

            EChanged ec = AnyChangesForApply(s);

            // Written after AnyChangesForApply, which compares the box with this stored value.
            // Written earlier, the restart request would be lost.
            CMyOptions._m.bConfigNoGraphMode = m_Form.MainNoGraphCheckBox3.Checked;

            s.TimeShift.m_TsMode = GetTimeShiftMode();
            // Casts the index straight to the enum, so index 2 becomes the enum value numbered 2,
            // and no selection gives -1.
            s.AV.m_ChannelChangeSpeed = (BaseEngine.EChannelChangeSpeed)m_Form.SpeedOfChannelChangingComboBox1.SelectedIndex;
            // When nothing is selected, Demultiplexor.ID keeps its previous value.
            if (m_Form.DemuxComboBox1.SelectedIndex >= 0) // трансформация в строку 
                Demultiplexor.ID = m_DemuxsIndex[m_Form.DemuxComboBox1.SelectedIndex];
            return ec;
        }

        public override EChanged AnyChangesForApply(CPC.Engines.AllSettings s)
        {
            // Checks run from most to least disruptive and return on the first hit. A no-graph
            // change therefore reports RequestRestartProgDVB even if the speed changed too.
            if (m_Form.MainNoGraphCheckBox3.Checked != CMyOptions._m.bConfigNoGraphMode) return EChanged.RequestRestartProgDVB;

            if (s.TimeShift.m_TsMode != GetTimeShiftMode()) return EChanged.RequestResetChannel;
            if ((int)s.AV.m_ChannelChangeSpeed != m_Form.SpeedOfChannelChangingComboBox1.SelectedIndex) return EChanged.RequestResetChannel;
            if (m_Form.DemuxComboBox1.SelectedIndex >= 0 && Demultiplexor.ID != m_DemuxsIndex[m_Form.DemuxComboBox1.SelectedIndex])
                return EChanged.RequestResetChannel;
            return EChanged.NoChanges;
        }

        // true - simple, false - advanced
        public override void SimpleMode(bool simple, AvailableFunctions af)
        {
            // The demultiplexer and speed controls show only in advanced mode, and only when af
            // includes TsDemux. The no-graph box is also hidden in WPF mode.
            bool bAvailDemux = (af & AvailableFunctions.TsDemux) == AvailableFunctions.TsDemux;
            bool bVisible = !simple && bAvailDemux;
            m_Form.DemultiplexorLabel8.Visible = bVisible;
            m_Form.DemuxComboBox1.Visible = bVisible;
            m_Form.SpeedOfChannelChangingComboBox1.Visible = bVisible;
            m_Form.SpeedOfChannelChanginglabel1.Visible = bVisible;
            m_Form.MainNoGraphCheckBox3.Visible = bVisible && !m_Form.m_bWpfMode;
        }

        public void ShowToolTipsCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            m_Form.ToolTip1.Active = m_Form.ShowToolTipsCheckBox1.Checked;
        }

        /// <summary>
        /// Combo index 0 to 3 maps to NoBuffer, OneChannel, AllChannels and
        /// NotStopDeviceAndTimeShift. Any other index, including -1, gives NoBuffer.
        /// </summary>
        BaseEngine.ETimeShiftMode GetTimeShiftMode()
        {
            switch (m_Form.MultiChannelStrategyComboBox1.SelectedIndex)
            {
                case 0: return BaseEngine.ETimeShiftMode.NoBuffer;
                case 1: return BaseEngine.ETimeShiftMode.OneChannel;
                case 2: return BaseEngine.ETimeShiftMode.AllChannels;
                case 3: return BaseEngine.ETimeShiftMode.NotStopDeviceAndTimeShift;
            }
            return BaseEngine.ETimeShiftMode.NoBuffer;
        }
    }
}
