/*
 * Links the Dvb layer's OSD items and dialog requests to Windows Forms forms in ElmeVex. Each OSD
 * item builds its form on demand in CreateForm and stores it in the inherited m_Form.
 * DialogProvider opens each dialog modally and returns true only when the dialog closes with
 * DialogResult.OK. The transponder and switch dialogs copy their edited values back to the caller
 * only on OK.
 */
using System.Collections;
using System.Windows.Forms;
namespace Dialogs
{
    class OsdMainDialogItem : Dvb.OsdItem
    {
        public override string GetName() { return ah.ahu(); }
        /// <summary>
        /// Assigns the inherited m_Form and always reports success.
        /// </summary>
        public override bool CreateForm() { m_Form = new ElmeVex.OSDMainDialogForm(); return true; }
    }
    class OsdRecordIndItem : Dvb.OsdItem
    {
        public override string GetName() { return ah.ahr(); }
        public override bool CreateForm() { m_Form = new ElmeVex.OSDRecordIndForm(); return true; }
    }
    class DialogProvider : Dvb.IDialogProvider
    {
        public bool ScannerReportDlg(ArrayList new_channel_list, ArrayList old_channel_list)
        {
            ElmeVex.ScannerReportForm f = new ElmeVex.ScannerReportForm();

            f.m_NewChannels = new_channel_list;
            f.m_OldChannels = old_channel_list;

            // The first entry in Application.OpenForms owns the dialog. The two lists are handed
            // to the form before it is shown.
            return (f.ShowDialog(Application.OpenForms[0]) == DialogResult.OK);
        }
        public bool ChannelListPropertiesDlg(Dvb.ChannelListTree tree)
        {
            // No owner is passed here, so Windows Forms uses the active window as the owner.
            return (new ElmeVex.ChannelListPropertiesForm(tree).ShowDialog() == DialogResult.OK);
        }
        public bool CableTranspondersListDlg(IWin32Window owner, Dvb.DvbTuner tuner)
        {
            ElmeVex.CableTrListForm f = new ElmeVex.CableTrListForm();

            // The form gets the tuner's hardware type and the tuner's current cable transponder
            // list.
            f.m_TunerType = tuner.m_DeviceID.Hardware;
            f.m_TransponderList = tuner.m_CableTrList;

            if (f.ShowDialog(owner) == DialogResult.OK)
            {
                // The tuner's list is replaced only on OK, so Cancel leaves it as it was.
                tuner.m_CableTrList = f.m_TransponderList;
                return true;
            }
            else
                return false;
        }
        public bool LnbSettingDlg(IWin32Window owner, Dvb.LnbSettings lnb)
        {
            ElmeVex.LnbSettingsForm f = new ElmeVex.LnbSettingsForm(lnb);
            return (f.ShowDialog(owner) == DialogResult.OK);
        }
        public bool DiseqPositionerDlg(IWin32Window owner, Dvb.DiseqPositionerData obj)
        {
            ElmeVex.DiseqPositionerForm f = new ElmeVex.DiseqPositionerForm(obj);
            return (((Form)f).ShowDialog(owner) == DialogResult.OK);
        }
        public bool SwitchSettingsDlg(IWin32Window owner, ref Hardware.SwitchSettings type)
        {
            ElmeVex.SwitchSettingsForm f = new ElmeVex.SwitchSettingsForm();

            // The ref value goes into the form and is written back only on OK.
            f.m_Type = type;

            if (f.ShowDialog(owner) == DialogResult.OK)
            {
                type = f.m_Type;
                return true;
            }
            else
                return false;
        }
    }
}
