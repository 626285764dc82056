/*
 * Check box over the m_StartupTreyTool flag of a RemoteControlOptions object that is fetched once,
 * when the model is created. OnOK writes the flag back and then calls Set on that same object.
 */
namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    class ProgLauncherEnable : UIC.UIElementModels.CheckBox.BaseModel
    {
        /// <summary>
        /// Fetched during field initialization, before the constructor body runs. It may be null:
        /// the box then reads false, and OnOK reports NoChanged without touching anything.
        /// </summary>
        CommonWin32.MeldaTraExtAPI.RemoteControlOptions _RCS = CommonWin32.MeldaTraExtAPI.RemoteControlOptions.Get(false);

        public ProgLauncherEnable(UIC.DialogPanels.BaseDlgPanel context)
            : base(context, null)
        {
        }


        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            if (_RCS == null)
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;

            if (_RCS.m_StartupTreyTool == GetValueFromUI()) 
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            _RCS.m_StartupTreyTool = GetValueFromUI();
            // Set is called only after a real change, once the field already holds the new value.
            _RCS.Set();
            return UIC.DialogPanels.EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            return (_RCS!=null)&&(_RCS.m_StartupTreyTool);
        }

        protected override string GetValueName()
        {
            return "ProgLauncherEnable";
        }

        protected override string GetCaption()
        {
            return "ProgLauncher";
        }

    }
}
