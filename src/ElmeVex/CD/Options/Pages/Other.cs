/*
 * An options page that moves screen-saver, startup, mute, tuner-timing, CPU and priority settings
 * between form controls and two stores: the form's m_EnOptions object and the shared CMyOptions._m
 * instance. The constructor fills the two combo boxes with the item order that the index-based
 * mappings below depend on. SetSettings copies the stored values into the controls.
 * AnyChangesForApply compares the controls with the stores. GetSettings first takes that
 * comparison result and then writes the controls back, so the reported change reflects the values
 * from before the write.
 */
using System;
using System.Text;
using ProgDvbEngine.AV;

namespace ElmeVex.CD.Options.Pages
{
    class Other : BaseClass
    {
        public Other(AudioVideoSettingsForm f)
            : base(f)
        {
            // init ss mode
            m_Form.DisableScreenSaverModeComboBox1.Items.Clear();
            // The order of these three items must match the indexes used by GetSsMode and
            // SetSettings: 0 NoDisable, 1 OnlyTV, 2 DisableSS.
            m_Form.DisableScreenSaverModeComboBox1.Items.Add(Loc.GetString("Options_ScreenSaver_Mode_NoDisable"));
            m_Form.DisableScreenSaverModeComboBox1.Items.Add(Loc.GetString("Options_ScreenSaver_Mode_OnlyTV"));
            m_Form.DisableScreenSaverModeComboBox1.Items.Add(Loc.GetString("Options_ScreenSaver_Mode_DisableSS"));

            m_Form.PrioritycomboBox.Items.Clear();
            // These six items line up one to one with m_prArray, so the selected index can be used
            // directly as an array index.
            m_Form.PrioritycomboBox.Items.Add(Loc.GetString("Options_Priority_Low"));
            m_Form.PrioritycomboBox.Items.Add(Loc.GetString("Options_Priority_Below_normal"));
            m_Form.PrioritycomboBox.Items.Add(Loc.GetString("Options_Priority_Normal"));
            m_Form.PrioritycomboBox.Items.Add(Loc.GetString("Options_Priority_Above_normal"));
            m_Form.PrioritycomboBox.Items.Add(Loc.GetString("Options_Priority_High"));
            m_Form.PrioritycomboBox.Items.Add(Loc.GetString("Options_Priority_Realtime"));

        }

        public override void SetToolTips()
        {
            m_Form.ToolTip1.SetToolTip(m_Form.DisableScreenSaverModeComboBox1, Loc.GetToolTips("Options_DisableScreenSaverCheckBox"));
            m_Form.ToolTip1.SetToolTip(m_Form.RefreshChHannelIfLoastSignalcheckBox1, Loc.GetToolTips("Options_RefreshChHannelIfLoastSignalcheckBox1"));
            m_Form.ToolTip1.SetToolTip(m_Form.EnableCIcheckBox1, Loc.GetToolTips("Options_EnableCIcheckBox1"));
            m_Form.ToolTip1.SetToolTip(m_Form.MuteOnMinimizecheckBox1, Loc.GetToolTips("Options_MuteOnMinimizecheckBox1"));
            m_Form.ToolTip1.SetToolTip(m_Form.UseOneCPUcheckBox1, Loc.GetToolTips("Options_UseOneCPUcheckBox1"));
            m_Form.ToolTip1.SetToolTip(m_Form.PrioritycomboBox, Loc.GetToolTips("Options_PrioritycomboBox"));
            m_Form.ToolTip1.SetToolTip(m_Form.SetLastChannelCheckBox1, Loc.GetToolTips("Options_SetLastChannelCheckBox1"));
            m_Form.ToolTip1.SetToolTip(m_Form.ShowSplashWindowcheckBox1, Loc.GetToolTips("Options_ShowSplashWindowcheckBox1"));
            m_Form.ToolTip1.SetToolTip(m_Form.RestoreWindowModecheckBox1, Loc.GetToolTips("Options_RestoreWindowModecheckBox1"));

            m_Form.ToolTip1.SetToolTip(m_Form.DelayAfterSetTransponderTextBox1k, Loc.GetToolTips("Options_DelayAfterSetTransponderTextBox1n"));
        }

        private CMyOptions.EDisableScreenSaverMode GetSsMode()
        {

            // The selected index maps straight to the enum. With no selection (-1), or any other
            // index, the default case returns DisableSS.
            switch (m_Form.DisableScreenSaverModeComboBox1.SelectedIndex)
            {
                case 0:
                    return CMyOptions.EDisableScreenSaverMode.NoDisable;
                case 1:
                    return CMyOptions.EDisableScreenSaverMode.OnlyTV;
                case 2:
                    return CMyOptions.EDisableScreenSaverMode.DisableSS;
                default:
                    return CMyOptions.EDisableScreenSaverMode.DisableSS;
            }
        }


        private System.TimeSpan GetTimeSpan(System.Windows.Forms.TextBox tb)
        {
            // Reads the box's text as a whole number of milliseconds. A negative value such as -50
            // is clamped to a zero TimeSpan, so a delay is never negative.
            TimeSpan ret = TimeSpan.FromMilliseconds(GlobalResources.SafeToInt(tb.Text));
            if (ret.TotalMilliseconds < 0) ret = TimeSpan.FromMilliseconds(0);
            return ret;
        }







        /// <summary>
        /// Holds the process priority for each item of PrioritycomboBox, in the same order. The
        /// "Low" item maps to Idle, and index 5 maps to RealTime.
        /// </summary>
        private System.Diagnostics.ProcessPriorityClass[] m_prArray = new System.Diagnostics.ProcessPriorityClass[]{
                System.Diagnostics.ProcessPriorityClass.Idle,
                System.Diagnostics.ProcessPriorityClass.BelowNormal,
                System.Diagnostics.ProcessPriorityClass.Normal,
                System.Diagnostics.ProcessPriorityClass.AboveNormal,
                System.Diagnostics.ProcessPriorityClass.High,
                System.Diagnostics.ProcessPriorityClass.RealTime,

            };


        private bool IsEnOptionsChanged()
        {
            // Compares each engine option with its control and returns on the first difference.
            // Delays are compared after the same parsing and clamping that GetSettings uses to
            // store them, so text such as "-5" counts as equal to a stored zero.
            if (m_Form.m_EnOptions.m_bResfeshLevel != m_Form.RefreshChHannelIfLoastSignalcheckBox1.Checked) return true;

            if (m_Form.m_EnOptions.m_bSendDiseqCommandEveryLock != m_Form.SendDiseqCommendForEveryLockCheckBox2.Checked) return true;
            if (m_Form.m_EnOptions.m_bLockTunerEveryChannelChange != m_Form.LockTunerEveryChannelChangeCheckBox1.Checked) return true;

            if (m_Form.m_EnOptions.m_PositionerDelayPerDegree != this.GetTimeSpan(m_Form.PositionerDelayTextBox1)) return true;
            if (m_Form.m_EnOptions.m_AdditionDelayAfterSetTransponder != this.GetTimeSpan(m_Form.DelayAfterSetTransponderTextBox1k)) return true;

            if (m_Form.m_EnOptions.m_bUseOnlyOneCPU != m_Form.UseOneCPUcheckBox1.Checked) return true;
            // The priority is compared through m_prArray, so the combo's selected index must point
            // at a valid entry.
            if (m_Form.m_EnOptions.m_ProcessPriority != m_prArray[m_Form.PrioritycomboBox.SelectedIndex]) return true;
            if (m_Form.m_EnOptions.m_bEnableCI != m_Form.EnableCIcheckBox1.Checked) return true;

            return false;


        }




        #region BaseClass Members

        public override  ElmeVex.CD.Options.Pages.BaseClass.EChanged  GetSettings(MinoBex.AV.CSettings s)
        {

            // Must run before the writes below. Once the fields are overwritten they equal the
            // controls, and the comparison would always report NoChanges.
            EChanged ret = AnyChangesForApply(s);
            CMyOptions._m.m_DisableScreenSaverMode = this.GetSsMode();

            // The OR keeps a flag that is already set, so a pending engine-options change stays
            // pending even when this page shows no difference now.
            m_Form.m_bEnOptionsChanged = m_Form.m_bEnOptionsChanged || this.IsEnOptionsChanged();


            // Copies every engine option from its control, even when nothing changed, in the same
            // field set that IsEnOptionsChanged checks.
            m_Form.m_EnOptions.m_bResfeshLevel  = m_Form.RefreshChHannelIfLoastSignalcheckBox1.Checked; 

            m_Form.m_EnOptions.m_bSendDiseqCommandEveryLock = m_Form.SendDiseqCommendForEveryLockCheckBox2.Checked;
            m_Form.m_EnOptions.m_bLockTunerEveryChannelChange = m_Form.LockTunerEveryChannelChangeCheckBox1.Checked;
         
            m_Form.m_EnOptions.m_PositionerDelayPerDegree = this.GetTimeSpan(m_Form.PositionerDelayTextBox1);
            m_Form.m_EnOptions.m_AdditionDelayAfterSetTransponder = this.GetTimeSpan( m_Form.DelayAfterSetTransponderTextBox1k );

            m_Form.m_EnOptions.m_bUseOnlyOneCPU = m_Form.UseOneCPUcheckBox1.Checked;
            m_Form.m_EnOptions.m_ProcessPriority = m_prArray[ m_Form.PrioritycomboBox.SelectedIndex ];
            m_Form.m_EnOptions.m_bEnableCI = m_Form.EnableCIcheckBox1.Checked;
           


            // These startup and mute flags live on the shared CMyOptions instance, not on the
            // form's engine options.
            CMyOptions._m.m_bStartup_SetLastChannel = m_Form.SetLastChannelCheckBox1.Checked;
            CMyOptions._m.m_bStartup_ShowSplashScreen = m_Form.ShowSplashWindowcheckBox1.Checked;
            CMyOptions._m.m_bStartup_RestoreWindowMode = m_Form.RestoreWindowModecheckBox1.Checked;
            CMyOptions._m.m_bMuteOnMinimize  = m_Form.MuteOnMinimizecheckBox1.Checked;
            
            





            return ret;
        }

        public override  ElmeVex.CD.Options.Pages.BaseClass.EChanged  AnyChangesForApply(MinoBex.AV.CSettings s)
        {
            // The CI check comes first because IsEnOptionsChanged would also catch it and report
            // only Changed. A CI toggle must return the stronger RequestResetChannel.
            if (m_Form.m_EnOptions.m_bEnableCI != m_Form.EnableCIcheckBox1.Checked) return EChanged.RequestResetChannel;

            if (this.IsEnOptionsChanged()) return EChanged.Changed;

            // test on changed
            if (CMyOptions._m.m_DisableScreenSaverMode != this.GetSsMode()) return EChanged.Changed;
            if (CMyOptions._m.m_bStartup_SetLastChannel != m_Form.SetLastChannelCheckBox1.Checked) return EChanged.Changed;
            if (CMyOptions._m.m_bStartup_ShowSplashScreen != m_Form.ShowSplashWindowcheckBox1.Checked) return EChanged.Changed;
            if (CMyOptions._m.m_bStartup_RestoreWindowMode != m_Form.RestoreWindowModecheckBox1.Checked) return EChanged.Changed;
            if (CMyOptions._m.m_bMuteOnMinimize != m_Form.MuteOnMinimizecheckBox1.Checked) return EChanged.Changed;

            return EChanged.NoChanges;
        }

        public override bool SetSettings(bool isDefault)
        {
            // Turns the stored enum into the combo index, the reverse of GetSsMode. An unlisted
            // value leaves the current selection as it is.
            switch (CMyOptions._m.m_DisableScreenSaverMode)
            {
                case CMyOptions.EDisableScreenSaverMode.NoDisable:
                    m_Form.DisableScreenSaverModeComboBox1.SelectedIndex = 0;
                    break;
                case CMyOptions.EDisableScreenSaverMode.OnlyTV:
                    m_Form.DisableScreenSaverModeComboBox1.SelectedIndex = 1;
                    break;
                case CMyOptions.EDisableScreenSaverMode.DisableSS:
                    m_Form.DisableScreenSaverModeComboBox1.SelectedIndex = 2;
                    break;
                default:
                    break;
            }

            m_Form.SendDiseqCommendForEveryLockCheckBox2.Checked = m_Form.m_EnOptions.m_bSendDiseqCommandEveryLock;
            m_Form.LockTunerEveryChannelChangeCheckBox1.Checked = m_Form.m_EnOptions.m_bLockTunerEveryChannelChange;
            m_Form.RefreshChHannelIfLoastSignalcheckBox1.Checked = m_Form.m_EnOptions.m_bResfeshLevel;

            m_Form.UseOneCPUcheckBox1.Checked = m_Form.m_EnOptions.m_bUseOnlyOneCPU;
            // Finds where the stored priority sits in m_prArray. For example, Normal gives index
            // 2, which selects the "Normal" item.
            m_Form.PrioritycomboBox.SelectedIndex = Array.IndexOf(m_prArray, m_Form.m_EnOptions.m_ProcessPriority);

            m_Form.SetLastChannelCheckBox1.Checked = CMyOptions._m.m_bStartup_SetLastChannel;
            m_Form.ShowSplashWindowcheckBox1.Checked = CMyOptions._m.m_bStartup_ShowSplashScreen;
            m_Form.RestoreWindowModecheckBox1.Checked = CMyOptions._m.m_bStartup_RestoreWindowMode;

            

            // Delays are shown as total milliseconds. GetTimeSpan parses this text back when
            // settings are read, so the display and the parse must stay in milliseconds.
            m_Form.DelayAfterSetTransponderTextBox1k.Text = m_Form.m_EnOptions.m_AdditionDelayAfterSetTransponder.TotalMilliseconds.ToString();
            m_Form.PositionerDelayTextBox1.Text = m_Form.m_EnOptions.m_PositionerDelayPerDegree.TotalMilliseconds.ToString();
            m_Form.EnableCIcheckBox1.Checked = m_Form.m_EnOptions.m_bEnableCI;
            m_Form.MuteOnMinimizecheckBox1.Checked = CMyOptions._m.m_bMuteOnMinimize;


            return true;
        }

        public override void SwitchToThisPage()
        {
        }

        public override void SimpleMode(bool simple, bool itv_only)
        {
            // Tuner, CPU and priority controls appear only when neither flag is set. For example,
            // simple=true with itv_only=false hides the mute box and the tuner options but keeps
            // the positioner delay and CI controls visible.
            bool mktvMode = (!simple && !itv_only);
            m_Form.MuteOnMinimizecheckBox1.Visible = !simple;

            // The positioner delay and CI controls depend only on itv_only, not on simple.
            m_Form.PositionerDelayLabel.Visible = !itv_only;
            m_Form.PositionerDelayTextBox1.Visible = !itv_only;
            m_Form.RefreshChHannelIfLoastSignalcheckBox1.Visible = mktvMode;
            m_Form.SendDiseqCommendForEveryLockCheckBox2.Visible = mktvMode;
            m_Form.LockTunerEveryChannelChangeCheckBox1.Visible = mktvMode;
            m_Form.UseOneCPUcheckBox1.Visible = mktvMode;
            m_Form.PrioritycomboBox.Visible = mktvMode;
            // Hidden together with PrioritycomboBox, in the same mode.
            m_Form.label22.Visible = mktvMode;
            
            m_Form.EnableCIcheckBox1.Visible = !itv_only;
        }

        #endregion
    }
}
