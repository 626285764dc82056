/*
 * Builds the scheduler options page: a mode element, login and password boxes only on iOS, Windows
 * and Oasis, an add-time number box and a new-app-version check box, with dividers added only when
 * the page already has children. Changing the mode enables login and password only at index 1.
 */
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;

namespace UIC.OptionsPages
{
    public class SchedulerOptions : LeftSideBasePage
    {
        private UIElementBaseModel _schMode;
        private UIElementBaseModel _schLogin;
        private UIElementBaseModel _schPassword;
        bool _bSimpleMode;

        public SchedulerOptions(object parentView, ContextParams cp) : base(cp)
        {
            UIElementModelsViewCreator creator = cp.Creator;

            _schMode = UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, UIC.UIElementModels.EMeldaTraElements.SchMode);

            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Loc.EAppPlatfrom.Ios ||
                CPC.Customization.GlobalCPC.CpcPlatform == CPC.Loc.EAppPlatfrom.Win ||
                CPC.Customization.GlobalCPC.CpcPlatform == CPC.Loc.EAppPlatfrom.Oasis)
            {
                _schLogin = new UIElementModels.TextBox.SchedulerLogin(this);
                _schPassword = new UIElementModels.TextBox.SchedulerPassword(this);

            }

            // The mode element is cast to the combo box model to reach its change event; no
            // initial call is made, so login and password keep their enabled state until the first
            // change.
            if (_schMode != null)
            {
                ((UIElementModels.ComboBox.BaseModel)(object)_schMode).OnChangeEvent += OnScheChange;
            }

            // A divider is added only after existing children, so it never leads the page.
            if (creator.RootGroup.GetChildCount() > 0)
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
            }

            new UIElementModels.NumberUpDownPanel.SchedulerAddTime(this);


            if (creator.RootGroup.GetChildCount() > 0)
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
            }

            new UIElementModels.CheckBox.NewAppVersion(this); 

        }



        private void OnScheChange(int index, string value)
        {
            // The null-conditional calls cover platforms where the boxes were not created.
            _schLogin?.SetEnabled(index == 1);
            _schPassword?.SetEnabled(index == 1);
        }


        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Scheduler");
        }

        public override void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {

        }
    }
}
