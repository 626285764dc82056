/*
 * Edits the parental-control admin password and, unless customization hides it, the maximum age
 * setting. ApplyOptions applies the age combo first, then passes the old and new passwords to
 * SetAdminPassword through TryApplyPassword. The _applyed flag makes later calls skip the password
 * step.
 */
using System.Text;
using NoPCL;


namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class ParentControlOptions : BaseDlgPanel
    {
        UIC.UIElementModels.PasswordModel _OldPassword;
        UIC.UIElementModels.PasswordModel _NewPassword;

        UIC.UIElementModels.ComboBox.MaxAgeControlWithoutParentControl _MaxAgeControl;

        bool _bSimpleMode = false;
        private bool _applyed = false;

        public ParentControlOptions(ContextParams cp)
            : base(cp)
        {
            // The old password is asked for only while protection is active; otherwise
            // TryApplyPassword uses an empty old password.
            if (!ChList.ChListOptions.g_ParentControl.IsDisabledProtection())
            {
                this._OldPassword = new UIC.UIElementModels.PasswordModel(this, this.Creator.RootGroup, UIC.UIElementModels.PasswordModel.EType.Old, "", "");
            }
            this._NewPassword = new UIC.UIElementModels.PasswordModel(this, this.Creator.RootGroup, UIC.UIElementModels.PasswordModel.EType.New, "", "");

            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Options_AdvParentControl))
            {
                this._MaxAgeControl = new UIC.UIElementModels.ComboBox.MaxAgeControlWithoutParentControl(this);

                UIC.UIElementModels.StatusLineModel dd = new UIC.UIElementModels.StatusLineModel(this, this.Creator.RootGroup);
                dd.SetNormalText(CPC.Loc.g.GetString("Parent control tooltip"));
            }

            // Because _bSimpleMode starts false, advanced mode returns early here and leaves the
            // combo as created, while simple mode hides it.
            SwitchSimpleMode(!Options.AdvancedMode);
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Parent control");
        }

        public override void SwitchSimpleMode(bool simple)
        {
            if (this._bSimpleMode == simple) return;
            this._bSimpleMode = simple;

            if (this._MaxAgeControl != null)
                this._MaxAgeControl.SetVisible(!simple);

            this.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        private bool TryApplyPassword(out bool changed)
        {
            string oldPass = this._OldPassword == null ? "" : this._OldPassword.GetValueFromUI();
            string newPass = this._NewPassword.GetValueFromUI();
            // changed is true whenever the two entries differ; for example, an empty old password
            // and a non-empty new one give true.
            changed = oldPass != newPass;

            // A false result shows an error and returns false, which ApplyOptions turns into
            // Error.
            if (!ChList.ChListOptions.g_ParentControl.SetAdminPassword(oldPass, newPass, true))
            {
                PopupDialogs.MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("Password is incorrect. Access denied"), this.OwnerAppWindow);

                return false;
            }

            this._applyed = changed;
            return true;
        }

        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult chb = EApplyDialogResult.NoChanged;
            // The age setting is applied before the password check, so it takes effect even when
            // the password step fails.
            if (this._MaxAgeControl != null)
                chb = this._MaxAgeControl.OnOK();

            // Once the flag is set, later calls return Changed right after the age step and never
            // call SetAdminPassword again.
            if (this._applyed) return EApplyDialogResult.Changed;

            bool passwordChanged;
            if (!TryApplyPassword(out passwordChanged)) return EApplyDialogResult.Error;
            if (passwordChanged) chb |= EApplyDialogResult.Changed;

            // The flag is set after any successful pass, whether or not the password changed.
            this._applyed = true;
            return chb;
        }

        public override bool IsCancelBackButton()
        {
            return true;
        }
    }
}
