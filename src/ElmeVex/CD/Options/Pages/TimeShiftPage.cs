/*
 * Moves time-shift options (buffer storage kind, folder, size, max record speed, icon generation
 * and archive-over-timeshift) between the form and `AllSettings.TimeShift` plus `CMyOptions._m`.
 * Sizes are kept in bytes and shown as megabytes and kilobytes through bit shifts, and every
 * detected difference reports `RequestResetChannel`. `SetSettings` reads `m_Form.m_Settings`,
 * while `GetSettings` and `AnyChangesForApply` use the passed `AllSettings`. `SwitchToThisPage`
 * enables icon generation only when the current renderer reports `VRC_SupperZoom`, and
 * `SimpleMode` hides advanced controls.
 */
using System;
using ElmeVex.CD;

using TALSALIA.Engines;
using EngineWrapper.ProgEngine;
using BaseEngine;

namespace ElmeVex.CD.Options.Pages
{
    /// <summary>
    /// Логика описывающая TimeShit page (частично это делается еще через Custom Options Page)
    /// </summary>
    class TimeShift : BaseClass
    {
        /// <summary>
        /// Used only to get the current renderer for the capability check in `SwitchToThisPage`.
        /// </summary>
        private VideoCodecs m_VideoCodecs;

        public TimeShift(AudioVideoSettingsForm f, VideoCodecs VideoCodecs)
            : base(f)
        {
            m_VideoCodecs = VideoCodecs;

            // The item order matches the indices 0–3 that `SetSettings` assigns from
            // `ETimeShiftMode`, and index 0 is the one the event handler treats as no-buffer.
            m_Form.MultiChannelStrategyComboBox1.Items.Clear();
            m_Form.MultiChannelStrategyComboBox1.Items.Add(Loc.GetString("Options_TS_Mode_Disabled"));
            m_Form.MultiChannelStrategyComboBox1.Items.Add(Loc.GetString("Options_TS_Mode_OnlyCurrentChannel"));
            m_Form.MultiChannelStrategyComboBox1.Items.Add(Loc.GetString("Options_TS_Mode_AllChannelsFromTransponder"));
            m_Form.MultiChannelStrategyComboBox1.Items.Add(Loc.GetString("Options_TS_Mode_NotCloseDevice"));

            // The second combo gets the same list because `SetSettings` copies the first combo's
            // index into it.
            m_Form.TsMultiChannelStrategyComboBox1.Items.Clear();
            m_Form.TsMultiChannelStrategyComboBox1.Items.Add(Loc.GetString("Options_TS_Mode_Disabled"));
            m_Form.TsMultiChannelStrategyComboBox1.Items.Add(Loc.GetString("Options_TS_Mode_OnlyCurrentChannel"));
            m_Form.TsMultiChannelStrategyComboBox1.Items.Add(Loc.GetString("Options_TS_Mode_AllChannelsFromTransponder"));
            m_Form.TsMultiChannelStrategyComboBox1.Items.Add(Loc.GetString("Options_TS_Mode_NotCloseDevice"));
        }

        /// <summary>
        /// Установки значений для контролов с новыми переменными
        /// </summary>
        public override void SetToolTips()
        {
            m_Form.ToolTip1.SetToolTip(m_Form.MultiChannelStrategyComboBox1, Loc.GetToolTips("Options_TimeShift"));
            m_Form.ToolTip1.SetToolTip(m_Form.TsMultiChannelStrategyComboBox1, Loc.GetToolTips("Options_TimeShift"));

            m_Form.ToolTip1.SetToolTip(m_Form.BufferPanel1, Loc.GetToolTips("Options_BufferPanel1"));
            m_Form.ToolTip1.SetToolTip(m_Form.TSBufferSize2, Loc.GetToolTips("Options_TSBufferSize"));
            m_Form.ToolTip1.SetToolTip(m_Form.TSBufferMaxRecordSpeed2, Loc.GetToolTips("Options_TSBufferMaxRecordSpeed"));
        }

        /// <summary>
        /// Считывает значение radioButton-ов решающих какой тип хранилища
        /// времени выбрал диллер.
        /// </summary>
        ETimeshiftStoreType GetStorageType()
        {
            // Returns `File` whenever the memory button is not checked, including when neither
            // button is checked.
            if (m_Form.TSBufferInMemoryRadioButton.Checked)
                return ETimeshiftStoreType.Memory;
            if (m_Form.TSBufferInFileRadioButton.Checked)
                return ETimeshiftStoreType.File;
            return ETimeshiftStoreType.File;
        }

        /// <summary>
        /// Создает CSettings на основе заполненных полей
        /// </summary>
        public override EChanged GetSettings(AllSettings s)
        {
            // Taken before the writes below, so the comparison sees the old stored values.
            var eFlags = AnyChangesForApply(s);

            s.TimeShift.m_TsStorageType = GetStorageType();
            s.TimeShift.m_TsFolder = m_Form.TSBufferFileName.Text;
            // Megabytes become bytes; the cast to `Int64` comes before the shift, so "64" gives 64
            // << 20 = 67108864 without 32-bit overflow.
            s.TimeShift.m_TsBufferSize = (Int64)Tools.MyStrings.SafeToInt(m_Form.TSBufferSize2.Text) << 20;
            // Kilobytes become bytes in int arithmetic: "500" gives 512000.
            s.TimeShift.m_MaxRecordSpeed = Tools.MyStrings.SafeToInt(m_Form.TSBufferMaxRecordSpeed2.Text) << 10;
            s.TimeShift.m_bEnableTimeShiftIconsGeneration = m_Form.TSBuffeIconGeneraationcheckBox1.Checked;
            // The stored flag is the inverse of the checkbox: checked means archive control is not
            // disabled.
            CMyOptions._m.m_DisableArchiveForTimeshiftScale = !m_Form.TSControlArchiveOverTimeShiftCheckBox3.Checked;
            return eFlags;
        }

        /// <summary>
        /// Сравнивают параметры настроек в системе и на форме. Если есть различия
        /// то Apply button становится Enabled
        /// </summary>
        public override EChanged AnyChangesForApply(AllSettings s)
        {
            // Returns at the first difference, and every kind of difference yields
            // `RequestResetChannel`.
            if (s.TimeShift.m_TsStorageType != GetStorageType())
                return EChanged.RequestResetChannel;
            if (s.TimeShift.m_TsFolder != m_Form.TSBufferFileName.Text)
                return EChanged.RequestResetChannel;
            // Uses the same conversion as `GetSettings`, so an unchanged field compares equal.
            if (s.TimeShift.m_TsBufferSize != (Int64)Tools.MyStrings.SafeToInt(m_Form.TSBufferSize2.Text) << 20)
                return EChanged.RequestResetChannel;
            if (s.TimeShift.m_MaxRecordSpeed != Tools.MyStrings.SafeToInt(m_Form.TSBufferMaxRecordSpeed2.Text) << 10)
                return EChanged.RequestResetChannel;
            if (s.TimeShift.m_bEnableTimeShiftIconsGeneration != m_Form.TSBuffeIconGeneraationcheckBox1.Checked)
                return EChanged.RequestResetChannel;

            // Equality here means a difference, because the stored flag is inverted.
            if (m_Form.TSControlArchiveOverTimeShiftCheckBox3.Checked == CMyOptions._m.m_DisableArchiveForTimeshiftScale)
                return EChanged.RequestResetChannel;

            return EChanged.NoChanges;
        }

        /// <summary>
        /// Заполнение полей в соответствии со значением объекта CSettings
        /// </summary>
        public override bool SetSettings(bool isDefault, AllSettings s)
        {
            m_Form.TSControlArchiveOverTimeShiftCheckBox3.Checked = !CMyOptions._m.m_DisableArchiveForTimeshiftScale;

            // A mode not listed leaves the current selection unchanged.
            switch (m_Form.m_Settings.TimeShift.m_TsMode)
            {
                case ETimeShiftMode.NoBuffer: m_Form.MultiChannelStrategyComboBox1.SelectedIndex = 0; break;
                case ETimeShiftMode.OneChannel: m_Form.MultiChannelStrategyComboBox1.SelectedIndex = 1; break;
                case ETimeShiftMode.AllChannels: m_Form.MultiChannelStrategyComboBox1.SelectedIndex = 2; break;
                case ETimeShiftMode.NotStopDeviceAndTimeShift: m_Form.MultiChannelStrategyComboBox1.SelectedIndex = 3; break;
            }
            m_Form.TsMultiChannelStrategyComboBox1.SelectedIndex = m_Form.MultiChannelStrategyComboBox1.SelectedIndex;

            // At most one button is checked, and with any other storage type neither is.
            m_Form.TSBufferInMemoryRadioButton.Checked = (m_Form.m_Settings.TimeShift.m_TsStorageType == ETimeshiftStoreType.Memory);
            m_Form.TSBufferInFileRadioButton.Checked = (m_Form.m_Settings.TimeShift.m_TsStorageType == ETimeshiftStoreType.File);
            // The handler is called directly with null arguments to refresh which controls are
            // enabled; it does not use its arguments.
            TSBufferInFileRadioButton_CheckedChanged(null, null);
            m_Form.TSBufferFileName.Text = m_Form.m_Settings.TimeShift.m_TsFolder;
            // Bytes become megabytes, truncated: 67108864 >> 20 = 64, and any remainder below 1 MB
            // is dropped.
            m_Form.TSBufferSize2.Text = (m_Form.m_Settings.TimeShift.m_TsBufferSize >> 20).ToString();
            m_Form.TSBufferMaxRecordSpeed2.Text = (m_Form.m_Settings.TimeShift.m_MaxRecordSpeed >> 10).ToString();
            m_Form.TSBuffeIconGeneraationcheckBox1.Checked = m_Form.m_Settings.TimeShift.m_bEnableTimeShiftIconsGeneration;
            return true;
        }


        /// <summary>
        /// Действие при смене страницы с опциями
        /// </summary>
        public override void SwitchToThisPage()
        {
            // A bitmask test; the box is enabled only if the renderer's caps include
            // `VRC_SupperZoom`.
            bool bIsSupported = 0 != (EnginePlatformApiTALSALIAImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(m_VideoCodecs.GetCurrentRenderer()) & EVideoRenderCaps.VRC_SupperZoom);
            m_Form.TSBuffeIconGeneraationcheckBox1.Enabled = bIsSupported;
        }

        /// <summary>
        /// В простом режиме отображается только часть элементов
        /// </summary>
        public override void SimpleMode(bool simple, Providers.AvailableFunctions af)
        {
            // Inverted, so these controls are visible only when `simple` is false.
            bool bSimple = !simple;
            m_Form.TSMaxRecordSpeedLabel.Visible = bSimple;
            m_Form.TSBufferMaxRecordSpeed2.Visible = bSimple;
            m_Form.TSMaxRecordSpeedKbytes.Visible = bSimple;
            m_Form.label17.Visible = bSimple;

            m_Form.label8_.Visible = bSimple;
            m_Form.label9_.Visible = bSimple;
            m_Form.MultiChannelStrategyComboBox1.Visible = bSimple;
            m_Form.MultiChannel_TS_Strategy_Label1.Visible = bSimple;
            m_Form.TsMultiChannelStrategyComboBox1.Visible = bSimple;
            m_Form.TsTimeShiftModelabel1.Visible = bSimple;

            // These two checkboxes are hidden in this mode whatever `simple` is, and nothing here
            // shows them again.
            if (m_Form.g_bLocalCustomORSMode)
            {
                m_Form.TSControlArchiveOverTimeShiftCheckBox3.Visible = false;
                m_Form.TSBuffeIconGeneraationcheckBox1.Visible = false;
            }
        }

        //----------------------Event Implementation ----------------------------
        #region  Event Implementation

        public void TSBufferInFileRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Index 0 is the disabled entry, and in that mode all buffer controls are turned off.
            bool bNotNoBufferMode = (m_Form.MultiChannelStrategyComboBox1.SelectedIndex != 0);
            m_Form.TSBufferInFileRadioButton.Enabled = bNotNoBufferMode;
            m_Form.TSBufferInMemoryRadioButton.Enabled = bNotNoBufferMode;
            // The folder box needs both file storage and a buffering mode.
            m_Form.TSBufferFileName.Enabled = m_Form.TSBufferInFileRadioButton.Checked & bNotNoBufferMode;

            m_Form.TSBufferSize2.Enabled = bNotNoBufferMode;
            m_Form.TSBufferMaxRecordSpeed2.Enabled = bNotNoBufferMode;
        }

        #endregion

    }//end class TimeShiftPage


}//end namespace 
