/*
 * Four option models for a dialog panel, each bound to one field of
 * CPC.Engines.Settings.EnginesSettings.DVBEngine. GetValue loads the stored value into the
 * control. OnOK later compares the control's value with that field, writes it only when they
 * differ, and returns NoChanged, Changed or ChangedNeedRefreshChannel to the caller. Three of the
 * models are check boxes, and DisableCAM shows the inverse of m_bEnableCI, so it negates on both
 * read and write. MinSymbolRate is a number spinner that shows the stored value divided by 1000.
 */
using System.Text;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    /// <summary>
    /// Check box over m_bLockTunerEveryChannelChange; a change returns plain Changed, with no
    /// channel refresh requested.
    /// </summary>
    class LockTunerEveryCh : UIC.UIElementModels.CheckBox.BaseModel
    {
        public LockTunerEveryCh(UIC.DialogPanels.BaseDlgPanel context)
            : base(context,null)
        {
         
        }


        /// <summary>
        /// Returns NoChanged without writing when the box still matches the setting, so an
        /// untouched box leaves the field as it was.
        /// </summary>
        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bLockTunerEveryChannelChange == GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bLockTunerEveryChannelChange = GetValueFromUI();
            return UIC.DialogPanels.EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            return CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bLockTunerEveryChannelChange;
        }

        protected override string GetValueName()
        {
            return "Debug_TunerEvery";
        }

        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("Tuner in every channel");
        }

    }


    /// <summary>
    /// Same pattern as LockTunerEveryCh, bound to m_bSendDiseqCommandEveryLock, and also returning
    /// plain Changed.
    /// </summary>
    class SendDiseqEveryCh : UIC.UIElementModels.CheckBox.BaseModel
    {
        public SendDiseqEveryCh(UIC.DialogPanels.BaseDlgPanel context)
            : base(context,  null)
        {

        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bSendDiseqCommandEveryLock == GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bSendDiseqCommandEveryLock = GetValueFromUI();
            return UIC.DialogPanels.EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            return CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bSendDiseqCommandEveryLock;
        }

        protected override string GetValueName()
        {
            return "Debug_DiseqEvery";
        }

        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("Send DiSEq in every lock");
        }

    }


    /// <summary>
    /// The box is checked when m_bEnableCI is false, and a change asks the caller for a channel
    /// refresh.
    /// </summary>
    class DisableCAM : UIC.UIElementModels.CheckBox.BaseModel
    {
        public DisableCAM(UIC.DialogPanels.BaseDlgPanel context)
            : base(context,  null)
        {

        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            // The box is unchanged when it equals the negated flag, which is the same as
            // m_bEnableCI differing from it. Example: m_bEnableCI is true, so the box starts
            // false. If the user ticks it, true != true is false, the check passes, the field
            // becomes !true = false, and the refresh result is returned.
            if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bEnableCI != GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bEnableCI = !GetValueFromUI();
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        protected override bool GetValue()
        {
            return !CPC.Engines.Settings.EnginesSettings.DVBEngine.m_bEnableCI;
        }

        protected override string GetValueName()
        {
            return "Debug_CI";
        }

        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("Disable CAM");
        }

    }


    /// <summary>
    /// Spinner for m_MinSymbolRate in units of 1000. It runs from 0 to 80000 in steps of 100, and
    /// the stored value is the UI figure times 1000.
    /// </summary>
    class MinSymbolRate : UIC.UIElementModels.NumberUpDownPanel.BaseModel
    {
        public MinSymbolRate(UIC.DialogPanels.BaseDlgPanel context)
            : base(context,  context.Creator.RootGroup)
        {            
            SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.TextBoxWidthMinus2MenuCaptionButtonWidth);
        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            // Integer division drops any remainder below 1000. Example: a stored 27500500 shows as
            // 27500 and equals an untouched spinner's value, so NoChanged is returned and the
            // remainder is kept.
            if (CPC.Engines.Settings.EnginesSettings.DVBEngine.m_MinSymbolRate / 1000 == GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            CPC.Engines.Settings.EnginesSettings.DVBEngine.m_MinSymbolRate = GetValueFromUI() * 1000;
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        protected override int GetValue()
        {
            return CPC.Engines.Settings.EnginesSettings.DVBEngine.m_MinSymbolRate / 1000;
        }

        protected override int GetMaxValue()
        {
            return 80000;
        }

        protected override int GetMinValue()
        {
            return 0;
        }

        protected override int GetStepValue()
        {
            return 100;
        }

        protected override string GetValueName()
        {
            return "Debug_MSR";
        }

        protected override string GetCaption(int p)
        {
            return ElmeVex.PLoc.P.GetString("Min sybolrate");
        }
    }
}
