/*
 * Opens the application's modal WinForms dialogs for the engine through its dialog interface. Each
 * method builds a form, hands it the engine data, shows it modally and returns true only when the
 * user closes it with OK. Some methods copy edited values back to the caller on OK. Others pass
 * the object to the form's constructor and copy nothing back.
 */
namespace ElmeVex
{
    // implement interface to GraphEdit dialogs
    class CMyDialogsInterface : EngineApi.IDialogsInterface
    {
        #region GraphEdit dialogs

        public bool ScannerReportDlg(System.Collections.Generic.List<EngineTypes.ChannelInfo> new_channel_list, System.Collections.Generic.List<EngineTypes.ChannelInfo> old_channel_list)
        {
            ScannerReportForm frm = new ScannerReportForm();
            frm.m_NewChannels = new_channel_list;
            frm.m_OldChannels = old_channel_list;

            // The owner is the first open application form, so at least one form must already be
            // open when this is called.
            return (frm.ShowDialog(System.Windows.Forms.Application.OpenForms[0]) == System.Windows.Forms.DialogResult.OK);
        }

        public bool ChannelListPropertiesDlg(EngineApi.ChannelTree tree)
        {
            ElmeVex.ChannelListPropertiesForm frm = new ElmeVex.ChannelListPropertiesForm(tree);

            return (frm.ShowDialog(System.Windows.Forms.Application.OpenForms[0]) == System.Windows.Forms.DialogResult.OK);
        }

        public bool CableTranspondersListDlg(System.Windows.Forms.IWin32Window owner, EngineApi.CableTunerType tuner)
        {
            CableTrListForm frm = new CableTrListForm();

            frm.m_TunerType = tuner.m_DeviceID.FriendlyName;
            frm.m_TransponderList = tuner.m_CableTrList;

            if (frm.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
            {
                // The tuner's list is replaced only on OK, so cancelling leaves the tuner's
                // original list in place.
                tuner.m_CableTrList = frm.m_TransponderList;
                return true;
            }
            return false;
        }

        public bool LnbSettingDlg(System.Windows.Forms.IWin32Window owner, EngineApi.LnbSetting lnb)
        {
            // Nothing is copied back here, so any change to the setting depends on the form
            // itself.
            LnbSettingsForm frm = new LnbSettingsForm(lnb);
            return (frm.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK);
        }

        public bool DiseqPositionerDlg(System.Windows.Forms.IWin32Window owner, EngineApi.DiseqPositioner obj)
        {
            DiseqPositionerForm frm = new DiseqPositionerForm(obj);
            return (frm.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK);
        }

        public bool SwitchSettingsDlg(System.Windows.Forms.IWin32Window owner, ref EngineTypes.SwitchCmdList type)
        {
            SwitchSettingsForm frm = new SwitchSettingsForm();
            frm.m_Type = type;

            if (frm.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
            {
                // Because type is passed by ref, the caller sees the edited command list only on
                // OK.
                type = frm.m_Type;
                return true;
            }
            return false;
        }
        #endregion
    }
}
