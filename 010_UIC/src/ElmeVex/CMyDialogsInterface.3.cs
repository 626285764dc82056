/*
 * Implements the DVBSetup.DialogsInterface callbacks by opening modal WinForms dialogs. Each
 * method creates a form, hands it the input objects, shows it modally and returns true only when
 * the dialog ends with DialogResult.OK. The cable transponder and switch methods copy the edited
 * value back only on OK, so a cancelled dialog leaves the tuner's list or the ref argument
 * untouched.
 */
using System.Collections.Generic;



using System.Windows.Forms;

namespace ElmeVex
{
    class CMyDialogsInterface : DVBSetup.DialogsInterface
    {
        public bool ScannerReportDlg(List<EngineApiWrapper.Channel> new_channel_list, List<EngineApiWrapper.Channel> old_channel_list)
        {
            ScannerReportForm dlg = new ScannerReportForm();
            dlg.m_NewChannels = new_channel_list;
            dlg.m_OldChannels = old_channel_list;

            // The owner is the first entry in Application.OpenForms, so at least one form must
            // already be open when this is called.
            return dlg.ShowDialog((IWin32Window)System.Windows.Forms.Application.OpenForms[0]) == System.Windows.Forms.DialogResult.OK;
        }

        public bool ChannelListPropertiesDlg(DVBSetup.ChannelTree tree)
        {
            return (new ChannelListPropertiesForm(tree)).ShowDialog((IWin32Window)System.Windows.Forms.Application.OpenForms[0]) == System.Windows.Forms.DialogResult.OK;
        }


        public bool CableTranspondersListDlg(System.Windows.Forms.IWin32Window owner, DVBSetup.Tuner tuner)
        {
            CableTrListForm dlg = new CableTrListForm();
            dlg.m_TunerType = tuner.m_DeviceID.m_Type;
            dlg.m_TransponderList = tuner.m_CableTrList;
            // Returning before the copy-back keeps tuner.m_CableTrList unchanged on Cancel.
            if (dlg.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK) return false;

            tuner.m_CableTrList = dlg.m_TransponderList;
            return true;
        }

        public bool LnbSettingDlg(System.Windows.Forms.IWin32Window owner, DVBSetup.Lnb lnb)
        {
            LnbSettingsForm dlg = new LnbSettingsForm(lnb);
            return dlg.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK;
        }

        public bool DiseqPositionerDlg(System.Windows.Forms.IWin32Window owner, DVBSetup.DiseqPositioner obj)
        {
            DiseqPositionerForm dlg = new DiseqPositionerForm(obj);
            return dlg.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK;
        }


        public bool SwitchSettingsDlg(System.Windows.Forms.IWin32Window owner, ref EngineApiWrapper.SwitchType type)
        {
            SwitchSettingsForm dlg = new SwitchSettingsForm();
            dlg.m_Type = type;
            // On Cancel the ref argument keeps the value the caller passed in.
            if (dlg.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK) return false;

            type = dlg.m_Type;
            return true;
        }
    }
}
