/*
 * Moves 3D video options (viewing method, glasses and type pair, left/right swap and parallax)
 * between the form controls and `m_Form.m_Settings.AV`, not the passed `AllSettings`. `Get3DParam`
 * packs two combo indices into one `E3DParam`, and `SetSettings` unpacks them the same way. Any
 * difference reports `RequestResetChannel`. `SwitchToThisPage` enables the 3D controls only when
 * the current renderer reports `VRC_SupperZoom`.
 */
using System;
using ElmeVex.CD;

using TALSALIA.Engines;
using EngineWrapper.ProgEngine;
using BaseEngine;

namespace ElmeVex.CD.Options.Pages
{
    /// <summary>
    /// Логика описывающая страницу 3D видео
    /// </summary>
    class Video3D : BaseClass
    {
        /// <summary>
        /// Used only to get the current renderer for the capability check.
        /// </summary>
        private VideoCodecs m_VideoCodecs;

        public Video3D(AudioVideoSettingsForm f, VideoCodecs VideoCodecs)
            : base(f)
        {
            m_VideoCodecs = VideoCodecs;
        }

        /// <summary>
        /// Установки значений для контролов с новыми переменными
        /// </summary>
        public override void SetToolTips()
        {
        }

        /// <summary>
        /// Считывает параметры 3D (тип очков и тип) из comboBox-ов
        /// </summary>
        E3DParam Get3DParam()
        {
            // Glasses index plus one goes in the low nibble and the type index in the bits above
            // it; for example, glasses 2 and type 1 give 3 | 0x10 = 0x13. Glasses values above 0xF
            // would collide with the type bits.
            return (E3DParam)((m_Form.Video3DVMGlassesComboBox1.SelectedIndex + 1) | (m_Form.Video3DVMTypeComboBox1.SelectedIndex * 0x10));
        }

        /// <summary>
        /// Создает CSettings на основе заполненных полей
        /// </summary>
        public override EChanged GetSettings(AllSettings s)
        {
            var eFlags = AnyChangesForApply(s);

            // The combo index is cast straight to `E3DViewingMethod`, so the item order must
            // follow the enum values.
            m_Form.m_Settings.AV.m_3DViewingMethod = (BaseEngine.E3DViewingMethod)m_Form.Video3DVMComboBox1.SelectedIndex;
            m_Form.m_Settings.AV.m_3DParam = Get3DParam();
            m_Form.m_Settings.AV.m_b3DSwappedLR = m_Form.Video3DSwappLRCheckBox.Checked;
            m_Form.m_Settings.AV.m_3DParallax = (int)m_Form.Video3DParallaxNumericUpDown.Value;

            return eFlags;
        }

        /// <summary>
        /// Сравнивают параметры настроек в системе и на форме. Если есть различия
        /// то Apply button становится Enabled
        /// </summary>
        public override EChanged AnyChangesForApply(AllSettings s)
        {
            if (m_Form.m_Settings.AV.m_3DViewingMethod != (BaseEngine.E3DViewingMethod)m_Form.Video3DVMComboBox1.SelectedIndex)
                return EChanged.RequestResetChannel;
            if (m_Form.m_Settings.AV.m_3DParam != Get3DParam())
                return EChanged.RequestResetChannel;
            if (m_Form.m_Settings.AV.m_b3DSwappedLR != (bool)m_Form.Video3DSwappLRCheckBox.Checked)
                return EChanged.RequestResetChannel;
            // The stored int is cast to `decimal` to compare with `NumericUpDown.Value`.
            if ((decimal)m_Form.m_Settings.AV.m_3DParallax != m_Form.Video3DParallaxNumericUpDown.Value)
                return EChanged.RequestResetChannel;

            return EChanged.NoChanges;
        }

        /// <summary>
        /// Заполнение полей в соответствии со значением объекта CSettings
        /// </summary>
        public override bool SetSettings(bool isDefault, AllSettings s)
        {
            SafeSetComboBox(m_Form.Video3DVMComboBox1, (int)m_Form.m_Settings.AV.m_3DViewingMethod);
            // Unpacks the low nibble: 0x13 & 0xF = 3, minus 1 gives glasses index 2.
            SafeSetComboBox(m_Form.Video3DVMGlassesComboBox1, ((int)m_Form.m_Settings.AV.m_3DParam & 0xF) - 1);
            // Integer division recovers the type index: 0x13 / 0x10 = 1.
            SafeSetComboBox(m_Form.Video3DVMTypeComboBox1, (int)m_Form.m_Settings.AV.m_3DParam / 0x10);
            m_Form.Video3DSwappLRCheckBox.Checked = m_Form.m_Settings.AV.m_b3DSwappedLR;
            // `NumericUpDown.Value` throws `ArgumentOutOfRangeException` if the stored parallax is
            // outside the control's `Minimum`–`Maximum`.
            m_Form.Video3DParallaxNumericUpDown.Value = (decimal)m_Form.m_Settings.AV.m_3DParallax;
            return true;
        }


        /// <summary>
        /// Действие при смене страницы с опциями
        /// </summary>
        public override void SwitchToThisPage()
        {
            // The same `VRC_SupperZoom` bitmask test as the time-shift page; the parallax control
            // is not included in this enabling.
            bool bIsSupported = 0 != (EnginePlatformApiTALSALIAImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(m_VideoCodecs.GetCurrentRenderer()) & EVideoRenderCaps.VRC_SupperZoom);
            m_Form.Video3DVMlabel1.Enabled = bIsSupported; m_Form.Video3DVMComboBox1.Enabled = bIsSupported;
            m_Form.Video3DVMTypeComboBox1.Enabled = bIsSupported;
            m_Form.Video3DVTypeLabel.Enabled = bIsSupported;
            m_Form.Video3DVGlasses.Enabled = bIsSupported;
            m_Form.Video3DVMGlassesComboBox1.Enabled = bIsSupported;  m_Form.Video3DSwappLRCheckBox.Enabled = bIsSupported;                        
        }

        //----------------------Event Implementation ----------------------------
        #region  Event Implementation

        public void Video3DVMComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The type and glasses controls are shown only for the `E3DPM_UsuallyGlasses` viewing
            // method.
            bool bIsSupported = (m_Form.Video3DVMComboBox1.SelectedIndex == (int)E3DViewingMethod.E3DPM_UsuallyGlasses);
            m_Form.Video3DVMTypeComboBox1.Visible = bIsSupported;
            m_Form.Video3DVTypeLabel.Visible = bIsSupported;
            m_Form.Video3DVGlasses.Visible = bIsSupported;
            m_Form.Video3DVMGlassesComboBox1.Visible = bIsSupported;
        }

        #endregion
    }//end class Video3DPage
}//end namespace 
