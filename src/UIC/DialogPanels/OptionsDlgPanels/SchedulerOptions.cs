/*
 * Builds the scheduler options page: a scheduler-mode element, optional login and password boxes,
 * an add-time number box and a new-version checkbox. Changing the mode combo enables login and
 * password only for the second entry. Separators are added only when the root group already holds
 * elements.
 */
using UIC;
using UIC.UIElementModels;
using CPC.Customization;



namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class SchedulerOptions : BaseDlgPanel
    {
        UIElementBaseModel _schMode;
        UIElementBaseModel _schLogin;
        UIElementBaseModel _schPassword;

        public SchedulerOptions(ContextParams cp) : base(cp)
        {

            UIElementModelsViewCreator c = cp.Creator;
            _schMode = UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, EProgDVBElements.SchMode);

            // Login and password exist only for platform values 513, 517 and 516. Elsewhere they
            // stay null, which is why OnScheChange uses null-conditional calls.
            if ((int)CPC.Customization.GlobalCPC.CpcPlatform == 513
                || (int)CPC.Customization.GlobalCPC.CpcPlatform == 517
                || (int)CPC.Customization.GlobalCPC.CpcPlatform == 516
                )
            {
                _schLogin = new UIElementModels.TextBox.SchedulerLogin(this);
                _schPassword = new UIElementModels.TextBox.SchedulerPassword(this);
            }
            // The factory may return null for the mode element. When it does not, it is treated as
            // a combo model to attach the change handler.
            if (_schMode != null)
            {
                ((UIElementModels.ComboBox.BaseModel)_schMode).OnChangeEvent += OnScheChange;
            }

            // A separator is added only if something precedes it, so the page never starts with a
            // divider.
            if (c.RootGroup.GetChildCount() > 0)
                UIElementModelsViewCreator.Factory.CreateDivLiveView(c.RootGroup);

            new UIElementModels.NumberUpDownPanel.SchedulerAddTime(this);

            if (c.RootGroup.GetChildCount() > 0)
                UIElementModelsViewCreator.Factory.CreateDivLiveView(c.RootGroup);



            new UIElementModels.CheckBox.NewAppVersion(this);


        }
        /// <summary>
        /// Index 1 of the mode combo enables login and password. Any other index disables them.
        /// </summary>
        void OnScheChange(int index, string value)
        {
            _schLogin?.SetEnabled(index == 1);
            _schPassword?.SetEnabled(index == 1);
        }

        #region Public------------------------------------------------------------

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Scheduler");
        }

        bool _bSimpleMode = false;
        /// <summary>
        /// The mode is stored and the layout is refreshed. No element's visibility changes here.
        /// </summary>
        public override void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        #endregion


        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {

        }


    }
}
