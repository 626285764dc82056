/*
 * Builds the parent-control options page from two elements: the factory's parent-password element
 * and the combo model kept in _MaxAgeControl. Switching to simple mode hides that combo and then
 * asks the left-menu owner to refresh its layout.
 */
using UIC;
using UIC.UIElementModels;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class MeldaTraParentControlOptions : BaseDlgPanel
    {
        private UIElementModels.ComboBox.MaxAgeControlWithoutParentControl _MaxAgeControl;


#region constructor------------------------------------------------------------

        public MeldaTraParentControlOptions(ContextParams cp) : base(cp)
        {
            IUIElementsFactory f = UIElementModelsViewCreator.Factory;
            f.CreateProgDVBElement(this, EProgDVBElements.SetParentPassword);
            _MaxAgeControl = new UIElementModels.ComboBox.MaxAgeControlWithoutParentControl(this);
        }

        private void ProgTVClick()
        {

        }


        bool _bSimpleMode = false;
        public override void SwitchSimpleMode(bool simple)
        {
            // Repeated calls with the same mode return here, so the page owner is asked to
            // relayout only when the mode actually changes.
            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;

            if (_MaxAgeControl != null) _MaxAgeControl.SetVisible(!simple);
            
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();

        }

        #endregion


        public override string GetCaption()
        {
            return "#PC";
        }

        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {

        }
    }
}
