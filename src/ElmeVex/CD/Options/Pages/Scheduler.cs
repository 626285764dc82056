/*
 * Moves scheduler and sleep-timer options between the options form and the shared singletons
 * `CMyOptions._m` and `CActionList._m.m_SleepTimer`. The constructor fills the scheduler mode
 * combo, and `SetSettings` copies the stored values into the controls and rebuilds the
 * sleep-action combo. `AnyChangesForApply` compares controls with stored values. `GetSettings`
 * takes that comparison before writing anything back, then stores the form values and, when mode,
 * login or password changed, restarts the scheduler with `Done` followed by `Init(true)`.
 * `m_bIsSchedulerOptionsChanged` is kept across calls and is also set by the password dialog
 * handler.
 */
using System;
using System.Windows.Forms;

namespace ElmeVex.CD.Options.Pages
{
    /// <summary>
    /// Логика описывающая страницу с опциями
    /// </summary>
    class Scheduler : BaseClass
    {
        /// <summary>
        /// true - если опции планировщика менялись - нужно будет сделать ресет планировщика
        /// </summary>
        bool m_bIsSchedulerOptionsChanged;

        /// <summary>
        /// Действия, доступные для слежения
        /// </summary>
        ElmeVex.Actions.CAction[] m_SleepTimerActions = new ElmeVex.Actions.CAction[]
        {
            ElmeVex.Actions.CActionList._m.FindByAlias("Exit"),
            ElmeVex.Actions.CActionList._m.FindByAlias("StandBy"),
            ElmeVex.Actions.CActionList._m.FindByAlias("Hibernate"),
            ElmeVex.Actions.CActionList._m.FindByAlias("PowerOff")
        };

        /// <summary>
        /// Заполняет список режимов планировщика
        /// </summary>
        public Scheduler(AudioVideoSettingsForm f)
            : base(f)
        {
            // The items are added in `ESchedulerMode` order, because `SelectedIndex` is cast
            // straight to and from `ESchedulerMode` in `GetSettings`, `AnyChangesForApply` and
            // `SetSettings`.
            m_Form.IfProgDVBNotStartedComboBox1.Items.Clear();
            m_Form.IfProgDVBNotStartedComboBox1.Items.Add(Loc.GetString("Scheduler_Mode_nothing"));
            m_Form.IfProgDVBNotStartedComboBox1.Items.Add(Loc.GetString("Scheduler_Mode_Microsoft"));
            m_Form.IfProgDVBNotStartedComboBox1.Items.Add(Loc.GetString("Scheduler_Mode_ProgService"));
        }

        /// <summary>
        /// Установки значений для контролов с новыми переменными
        /// </summary>
        public override void SetToolTips()
        {
            m_Form.ToolTip1.SetToolTip(m_Form.SchedulerAdditionTimeDTP, Loc.GetToolTips("Options_SchedulerAdditionTimeDTP"));
            m_Form.ToolTip1.SetToolTip(m_Form.SleepTimerGroupBox, Loc.GetToolTips("Options_SleepTimerGroupBox"));
        }

        /// <summary>
        /// Возвращает из слежения минимально возможное время для засыпания.
        /// </summary>
        TimeSpan GetSleepTime()
        {
            // The text box holds whole minutes, so "15" gives a 15-minute `TimeSpan`.
            return TimeSpan.FromMinutes(Tools.MyStrings.SafeToInt(m_Form.SleepTimerMinDelayTextBox1.Text));
        }

        /// <summary>
        /// Возвращает режим работы слежения.
        /// Если установлено время для слежения то слежение включено.
        /// </summary>
        SleepTimerManager.EMode GetSleepMode()
        {
            // Because the input is whole minutes, only 0 or a negative value falls under 30
            // seconds, and that forces `Disabled` whatever radio button is checked.
            if (GetSleepTime().TotalSeconds < 30)
                return SleepTimerManager.EMode.Disabled;

            if (m_Form.SleepTimerDisabledRadioButton1.Checked)
                return SleepTimerManager.EMode.Disabled;
            if (m_Form.SleepTimerEnabledRadioButton2.Checked)
                return SleepTimerManager.EMode.Enabled;
            if (m_Form.SleepTimerInIntervalRadioButton3.Checked)
                return SleepTimerManager.EMode.InInterval;
            // Reached when no radio button is checked.
            return SleepTimerManager.EMode.Disabled;
        }

        /// <summary>
        /// Создает CSettings на основе заполненных полей
        /// </summary>
        public override EChanged GetSettings(TALSALIA.Engines.AllSettings s)
        {
            // The change flags must be taken before the stores below are overwritten; called
            // afterwards, the comparison would see form and stored values as equal.
            var eFlags = AnyChangesForApply(s);
            // Only the time-of-day part of the picker is kept; its date is dropped.
            CMyOptions._m.m_SchedulerAdditionTime = m_Form.SchedulerAdditionTimeDTP.Value.TimeOfDay;

            // The flags are OR-ed so that once set they stay set, and they are compared against
            // the old stored values before those are replaced.
            m_bIsSchedulerOptionsChanged = m_bIsSchedulerOptionsChanged || ((int)CMyOptions._m.m_SchedulerMode != m_Form.IfProgDVBNotStartedComboBox1.SelectedIndex);
            m_bIsSchedulerOptionsChanged = m_bIsSchedulerOptionsChanged || (CMyOptions._m.m_SchedulerLogin != m_Form.SchedulerLoginTextBox1.Text);

            // The index maps to the enum only because of the item order set in the constructor.
            CMyOptions._m.m_SchedulerMode = (ProvidersEngine.Scheduler.ESchedulerMode)m_Form.IfProgDVBNotStartedComboBox1.SelectedIndex;
            CMyOptions._m.m_SchedulerLogin = m_Form.SchedulerLoginTextBox1.Text;

            // Слежение
            ElmeVex.Actions.CActionList._m.m_SleepTimer.m_Mode = GetSleepMode();
            ElmeVex.Actions.CActionList._m.m_SleepTimer.m_BeginInterval = m_Form.SleepTimerFromTime.Value.TimeOfDay;
            ElmeVex.Actions.CActionList._m.m_SleepTimer.m_EndInterval = m_Form.SleepTimerToTime.Value.TimeOfDay;
            ElmeVex.Actions.CActionList._m.m_SleepTimer.m_MinDelay = GetSleepTime();
            // The combo index selects from `m_SleepTimerActions` because `SetSettings` adds
            // captions in the same order as the array, and the save name, not the caption, is
            // stored.
            ElmeVex.Actions.CActionList._m.m_SleepTimer.m_Command = m_SleepTimerActions[m_Form.SleepTimerCommandsComboBox1.SelectedIndex].GetSaveName();

            // Covers changes to mode, login or password, including a password changed earlier
            // through the dialog.
            if (m_bIsSchedulerOptionsChanged)
            {
                // Если изменились опции планировщика - переинициализировать его
                CSchedulerClass._m.Done();
                // `Done` runs before `Init(true)` so that the scheduler is torn down before it is
                // set up again with the new mode and login.
                CSchedulerClass._m.Init(true);
            }
            return eFlags;
        }

        /// <summary>
        /// Сравнивают параметры настроек в системе и на форме. Если есть различия
        /// то Apply button становится Enabled
        /// </summary>
        public override EChanged AnyChangesForApply(TALSALIA.Engines.AllSettings s)
        {
            //Settings
            if (m_bIsSchedulerOptionsChanged || ((int)CMyOptions._m.m_SchedulerMode != m_Form.IfProgDVBNotStartedComboBox1.SelectedIndex) || (CMyOptions._m.m_SchedulerLogin != m_Form.SchedulerLoginTextBox1.Text))
                return EChanged.Changed;

            // Слежение 
            if (ElmeVex.Actions.CActionList._m.m_SleepTimer.m_Mode != GetSleepMode())
                return EChanged.Changed;
            // Only the times of day are compared, matching what `GetSettings` stores.
            if (ElmeVex.Actions.CActionList._m.m_SleepTimer.m_BeginInterval != m_Form.SleepTimerFromTime.Value.TimeOfDay)
                return EChanged.Changed;
            if (ElmeVex.Actions.CActionList._m.m_SleepTimer.m_EndInterval != m_Form.SleepTimerToTime.Value.TimeOfDay)
                return EChanged.Changed;
            if (ElmeVex.Actions.CActionList._m.m_SleepTimer.m_MinDelay != GetSleepTime())
                return EChanged.Changed;
            // Actions are compared by save name, the same key `GetSettings` stores and
            // `SetSettings` matches on.
            if (ElmeVex.Actions.CActionList._m.m_SleepTimer.m_Command != m_SleepTimerActions[m_Form.SleepTimerCommandsComboBox1.SelectedIndex].GetSaveName())
                return EChanged.Changed;

            return EChanged.NoChanges;
        }

        /// <summary>
        /// Заполнение полей в соответствии со значением объекта CSettings
        /// </summary>
        public override bool SetSettings(bool isDefault, TALSALIA.Engines.AllSettings s)
        {
            // The stored time is added to today's date to give the picker a full `DateTime`; only
            // the `TimeOfDay` is read back.
            m_Form.SchedulerAdditionTimeDTP.Value = DateTime.Today + CMyOptions._m.m_SchedulerAdditionTime;
            m_Form.IfProgDVBNotStartedComboBox1.SelectedIndex = (int)CMyOptions._m.m_SchedulerMode;
            m_Form.SchedulerLoginTextBox1.Text = CMyOptions._m.m_SchedulerLogin;


            // Слежение
            switch (ElmeVex.Actions.CActionList._m.m_SleepTimer.m_Mode)
            {
                // A mode not listed here leaves the radio buttons as they were.
                case SleepTimerManager.EMode.Disabled: m_Form.SleepTimerDisabledRadioButton1.Checked = true; break;
                case SleepTimerManager.EMode.Enabled: m_Form.SleepTimerEnabledRadioButton2.Checked = true; break;
                case SleepTimerManager.EMode.InInterval: m_Form.SleepTimerInIntervalRadioButton3.Checked = true; break;
            }

            m_Form.SleepTimerFromTime.Value = DateTime.Today + ElmeVex.Actions.CActionList._m.m_SleepTimer.m_BeginInterval;
            m_Form.SleepTimerToTime.Value = DateTime.Today + ElmeVex.Actions.CActionList._m.m_SleepTimer.m_EndInterval;
            // The delay is shown as whole minutes truncated by the int cast; for example, 90
            // seconds shows as "1".
            m_Form.SleepTimerMinDelayTextBox1.Text = ((int)ElmeVex.Actions.CActionList._m.m_SleepTimer.m_MinDelay.TotalMinutes).ToString();

            m_Form.SleepTimerCommandsComboBox1.Items.Clear();
            // Falls back to the first action when no save name matches the stored command.
            var iIndexSelect = 0;
            for (var i = 0; i < m_SleepTimerActions.Length; i++)
            {
                // `Items.Add` returns the new item's index, so the matching entry's position is
                // recorded as the list is built.
                var iIndex = m_Form.SleepTimerCommandsComboBox1.Items.Add(m_SleepTimerActions[i].GetCaption());
                if (m_SleepTimerActions[i].GetSaveName() == ElmeVex.Actions.CActionList._m.m_SleepTimer.m_Command)
                    iIndexSelect = iIndex;
            }
            m_Form.SleepTimerCommandsComboBox1.SelectedIndex = iIndexSelect;

            return true;
        }

        /// <summary>
        /// Действие при смене страницы с опциями
        /// </summary>
        public override void SwitchToThisPage()
        {
        }

        //---------------------- Event Control ----------------------------
        #region Object Event

        /// <summary>
        /// Смена пароля для планировщика
        /// </summary>
        public void SchedulerChangePasswordButton_Click(object sender, EventArgs e)
        {
            // The dialog is disposed on leaving the block whatever the result.
            using (var f = new ChangePasswordForm(false, false))
            {
                if (f.ShowDialog(m_Form) == DialogResult.OK)
                {
                    // Sets the change flag only if the new password differs; the password is
                    // written to `CMyOptions` at once on OK rather than in `GetSettings`.
                    m_bIsSchedulerOptionsChanged = m_bIsSchedulerOptionsChanged || (CMyOptions._m.m_SchedulerPassword != f.NewPswTextBox2.Text);
                    CMyOptions._m.m_SchedulerPassword = f.NewPswTextBox2.Text;
                }
            }
        }

        /// <summary>
        /// Изменился режим работы планировщика - включить/выключить кнопку для смены логина/пароля
        /// </summary>
        public void IfProgDVBNotStartedComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The login and password controls are enabled only for the `Microsoft` scheduler mode.
            m_Form.SchedulerChangePasswordButton.Enabled = m_Form.IfProgDVBNotStartedComboBox1.SelectedIndex == (int)ProvidersEngine.Scheduler.ESchedulerMode.Microsoft;
            m_Form.SchedulerLoginlabel1.Enabled = m_Form.IfProgDVBNotStartedComboBox1.SelectedIndex == (int)ProvidersEngine.Scheduler.ESchedulerMode.Microsoft;
            m_Form.SchedulerLoginTextBox1.Enabled = m_Form.SchedulerLoginlabel1.Enabled;
        }

        /// <summary>
        /// Изменилась опция Слежение - если включена - включить выбор действия
        /// </summary>
        public void SleepTimerEnabledRadioButton2_CheckedChanged(object sender, EventArgs e)
        {
            // The action and delay controls are enabled in `Enabled` or `InInterval` mode; the
            // time range is enabled only in `InInterval`.
            m_Form.SleepTimerCommandsComboBox1.Enabled = m_Form.SleepTimerEnabledRadioButton2.Checked || m_Form.SleepTimerInIntervalRadioButton3.Checked;
            m_Form.SleepTimerMinDelayTextBox1.Enabled = m_Form.SleepTimerCommandsComboBox1.Enabled;
            m_Form.SleepTimerFromTime.Enabled = m_Form.SleepTimerToTime.Enabled = m_Form.SleepTimerInIntervalRadioButton3.Checked;
            m_Form.SleepTimerToTime.Enabled = m_Form.SleepTimerFromTime.Enabled;
        }

        #endregion
    }//end class Scheduler

}//end namespace 
