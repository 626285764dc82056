/*
 * Builds the ProgDVB parental-control page from a set-password element made by the view factory
 * and a maximum-age combo. Simple mode hides the age combo and asks the owner to lay the page out
 * again.
 */
using UIC.LeftSide;
using UIC.UIElementModels;

namespace UIC.OptionsPages
{
    public class ProgDvbParentControlOptions : LeftSideBasePage
    {
        #region UIElements

        UIElementModels.ComboBox.MaxAgeControlWithoutParentControl _MaxAgeControl;
        #endregion //UIElements

        /// <summary>
        /// Starts false, so a first SwitchSimpleMode(false) returns early and the age combo stays
        /// visible.
        /// </summary>
        bool _bSimpleMode;
        public ProgDvbParentControlOptions(object parentView, ContextParams cp) : base(cp)
        {
            UIElementModels.UIElementModelsViewCreator.Factory.CreateProgDVBElement(this, UIElementModels.EProgDVBElements.SetParentPassword);
            _MaxAgeControl = new UIElementModels.ComboBox.MaxAgeControlWithoutParentControl(this);
        }
        void ProgTVClick()
        {
        }

        public override void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple)
                return;
            _bSimpleMode = simple;
            if (_MaxAgeControl != null)
                _MaxAgeControl.SetVisible(!simple);
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        #region API
        public override string GetCaption()
        {
            // A fixed caption that is not looked up through Loc.
            return "#PC";
        }

        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
        }
        #endregion //API
    }
}
