/*
 * Builds the parental-control page: an optional old-password field, a new-password field and,
 * unless customization hides it, a maximum-age combo with a tooltip line. ApplyOptions commits the
 * age combo first, then passes the old and new passwords to the channel list's parental-control
 * object and shows an error box if that object rejects them. A successful password apply is
 * remembered, so later ApplyOptions calls skip the password step entirely.
 */
using CPC;
using System.Text;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.PopupDialogs;

namespace UIC.OptionsPages
{
    public class ParentControlOptions : LeftSideBasePage
    {
        #region UIElements

        PasswordModel                                          _OldPassword;
        PasswordModel                                          _NewPassword;

        UIElementModels.ComboBox.MaxAgeControlWithoutParentControl   _MaxAgeControl;
        #endregion //UIElements

        bool                                        _bSimpleMode;

        public ParentControlOptions(object parentView, ContextParams cp) : base(cp)
        {
            // The old password is requested only while protection is enabled; when the field is
            // absent, TryApplyPassword uses an empty string in its place.
            if(!ChList.ChListOptions.g_ParentControl.IsDisabledProtection())
                _OldPassword = new UIElementModels.PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Old, "", "");
            _NewPassword = new UIElementModels.PasswordModel(this, Creator.RootGroup, PasswordModel.EType.New, "", "");

            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Options_AdvParentControl))
            {
                _MaxAgeControl = new ComboBox.MaxAgeControlWithoutParentControl(this);
                var statusLine = new StatusLineModel(this, Creator.RootGroup);
                statusLine.SetNormalText(Loc.g.GetString("Parent control tooltip"));
            }

            // Passes the inverse of AdvancedMode as the simple flag; with _bSimpleMode starting false, a false
            // value returns early and leaves the age control visible.
            SwitchSimpleMode(!Options.AdvancedMode);
        }
        #region API

        public override string GetCaption()
        {
            return Loc.g.GetString("Parent control");
        }

        /// <summary>
        /// Returns early when the mode is unchanged, so the owner lays the page out again only on a
        /// real switch.
        /// </summary>
        public override void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple)
                return;
            _bSimpleMode = simple;
            if (_MaxAgeControl != null)
                _MaxAgeControl.SetVisible(!simple);
            Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        /// <summary>
        /// Set after a successful apply; from then on ApplyOptions returns Changed without looking
        /// at the passwords again.
        /// </summary>
        bool                            _applyed;
        /// <summary>
        /// changed compares the old and new text, so an empty old field with an empty new field
        /// gives false. Returns false, after showing an error box, when SetAdminPassword rejects
        /// the pair.
        /// </summary>
        bool TryApplyPassword(out bool changed)
        {
            var old = _OldPassword == null ? "" : _OldPassword.GetValueFromUI();
            var newP = _NewPassword.GetValueFromUI();
            changed = old != newP;

            if (!ChList.ChListOptions.g_ParentControl.SetAdminPassword(old, newP, true))
            {
                MessageBox.ShowErrorMessageBox(
                    Loc.g.GetString("Password is incorrect. Access denied"), OwnerAppWindow);
                return false;
            }
            _applyed = old != newP;
            return true;
        }

        public override EApplyDialogResult ApplyOptions()
        {
            var rv = EApplyDialogResult.NoChanged;
            if(_MaxAgeControl != null)
                rv = _MaxAgeControl.OnOK();
            // By this point the age combo has already committed, but its result is replaced by
            // Changed.
            if (_applyed)
                return EApplyDialogResult.Changed;

            bool changed;
            // A rejected password aborts with Error and leaves _applyed unchanged, so the next
            // apply tries again.
            if (!TryApplyPassword(out changed))
                return EApplyDialogResult.Error;

            if (changed) 
                rv |= EApplyDialogResult.Changed;
            _applyed = true;
            return  rv;
        }

        public override bool IsCancelBackButton()
        {
            return true;
        }
        #endregion //API
    }
}
