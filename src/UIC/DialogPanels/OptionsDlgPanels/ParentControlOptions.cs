/*
 * Lets the user change the parental-control admin password and, unless customization hides it, the
 * maximum age setting. The old-password field appears only while protection is enabled.
 * ApplyOptions applies the age control first, then passes the old and new passwords to
 * g_ParentControl.SetAdminPassword, reporting Error and showing a message if it refuses. The
 * _applyed flag makes a later apply skip the password step.
 */
using static CPC.Loc;
using static CPC.PlatformDepended;
using Providers;
using UIC.PopupDialogs;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class ParentControlOptions : BaseDlgPanel
    {
        PasswordModel _OldPassword = null;
        UIElementModels.PasswordModel _NewPassword;
        MaxAgeControlWithoutParentControl _MaxAgeControl;
        /// <summary>
        /// Starts false, so the constructor's call with advanced mode on returns at once and leaves
        /// the age control visible.
        /// </summary>
        bool _bSimpleMode = false;

        public ParentControlOptions(ContextParams cp)
            : base(cp)
        {
            if (!ChList.ChListOptions.g_ParentControl.IsDisabledProtection())
            {
                _OldPassword = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Old, "", "");
            }
            _NewPassword = new UIElementModels.PasswordModel(this, Creator.RootGroup, PasswordModel.EType.New, "", "");

            if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Options_AdvParentControl))
            {
                _MaxAgeControl = new MaxAgeControlWithoutParentControl(this);

                UIElementModels.StatusLineModel status = new UIElementModels.StatusLineModel(this, Creator.RootGroup);
                status.SetNormalText(g.GetString("Parent control tooltip"));
            }
            SwitchSimpleMode(!Options.AdvancedMode);
        }


        public override string GetCaption()
        {
            return g.GetString("Parent control");
        }

        public override void SwitchSimpleMode(bool simple)
        {
            if (_bSimpleMode == simple) return;
            _bSimpleMode = simple;
            // Only the age control depends on simple mode; the password fields stay visible in
            // both modes.
            if (_MaxAgeControl != null) _MaxAgeControl.SetVisible(!simple);
            if (Creator.LeftMenuPageOwnerApi != null)
                Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }

        //Устанавливает новый пароль, запоминает признак, что пароль менялся
        bool TryApplyPassword(out bool changed)
        {
            // Without an old-password field, the old password is taken as empty.
            string tOld = _OldPassword == null ? "" : _OldPassword.GetValueFromUI();
            string tNew = _NewPassword.GetValueFromUI();
            // changed means the two entered strings differ; equal strings count as no change even
            // when the call accepts them.
            changed = tOld != tNew;

            if (!ChList.ChListOptions.g_ParentControl.SetAdminPassword(tOld, tNew, true))
            {
                MessageBox.ShowErrorMessageBox(g.GetString("Password is incorrect. Access denied"), OwnerAppWindow);
                return false;
            }
            else
            {
                _applyed = tOld != tNew;
                return true;
            }
        }

        bool _applyed = false;
        //------------------------------ IOptions ---------------------------
        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult ret = EApplyDialogResult.NoChanged;
            // The age control is applied on every call, before the _applyed check. Once a password
            // apply has succeeded, later calls return Changed without calling SetAdminPassword
            // again.
            if (_MaxAgeControl != null) ret = _MaxAgeControl.OnOK();
            //В случае неудачной попытки измененить пароль, вернем false и сообщим об этом программе

            if (_applyed) return EApplyDialogResult.Changed;

            bool changed;

            if (!TryApplyPassword(out changed)) return EApplyDialogResult.Error;

            // Changed is OR-ed onto whatever the age control returned.
            if (changed) ret |= EApplyDialogResult.Changed;
            _applyed = true;
            return ret;
        }

        public override bool IsCancelBackButton()
        {
            return true;
        }
    }
}
