/*
 * Shows the program's modal dialogs for the scanner report, channel list properties, cable
 * transponder list, LNB settings, DiSEqC positioner and switch settings. Each method returns true
 * only when the user closes its dialog with OK. The scanner report and channel list dialogs are
 * owned by the first open application form, and the others by the window passed in. Two values are
 * written back only on OK: the tuner's cable transponder list and the switch type passed by ref.
 */
using System.Collections.Generic;

using DomainDvb;
using DirectShow;
using System.Windows.Forms;

namespace ElmeVex
{
    class CMyDialogsInterface : CDialogsInterface
    {
        //////////////////////////////////////////////////////////////////////////////////////////////
        public bool ScannerReportDlg(List<CChannel> new_channel_list, List<CChannel> old_channel_list)
        {
            ScannerReportForm frm = new ScannerReportForm();
            frm.m_NewChannels = new_channel_list;
            frm.m_OldChannels = old_channel_list;
            // The first open form becomes the owner, so at least one application form must be open
            // when this is called.
            return frm.ShowDialog(Application.OpenForms[0]) == DialogResult.OK ? true : false;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        public bool ChannelListPropertiesDlg(CChannelListTreeNode tree)
        {
            ChannelListPropertiesForm frm = new ChannelListPropertiesForm(tree);
            return frm.ShowDialog(Application.OpenForms[0]) == DialogResult.OK ? true : false;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        public bool CableTranspondersListDlg(IWin32Window owner, CTuner tuner)
        {
            CableTrListForm frm = new CableTrListForm();
            // The form starts from the tuner's device attributes and its current transponder list.
            frm.m_TunerType = tuner.m_DeviceID.Attribs;
            frm.m_TransponderList = tuner.m_CableTrList;
            if (frm.ShowDialog(owner) == DialogResult.OK)
            {
                // The form's list is assigned back to the tuner only on OK; on any other result
                // the tuner's field is not reassigned.
                tuner.m_CableTrList = frm.m_TransponderList;
                return true;
            }
            return false;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        public bool LnbSettingDlg(IWin32Window owner, CLnb lnb)
        {
            LnbSettingsForm frm = new LnbSettingsForm(lnb);
            return frm.ShowDialog(owner) == DialogResult.OK ? true : false;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        public bool DiseqPositionerDlg(IWin32Window owner, CDiseqcMessage obj)
        {
            DiseqPositionerForm frm = new DiseqPositionerForm(obj);
            return frm.ShowDialog(owner) == DialogResult.OK ? true : false;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        public bool SwitchSettingsDlg(IWin32Window owner, ref ESwitchType type)
        {
            SwitchSettingsForm frm = new SwitchSettingsForm();
            // The dialog starts from the caller's switch type, and the ref argument changes only
            // when the user confirms with OK.
            frm.m_Type = type;

            if (frm.ShowDialog(owner) == DialogResult.OK)
            {
                type = frm.m_Type;
                return true;
            }

            return false;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
    }
}
