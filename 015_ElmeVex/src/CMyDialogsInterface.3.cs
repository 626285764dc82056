using System;
using System.Collections.Generic;
using System.Windows.Forms;

using MeldaTraEngine;
using EngineApiWrapper;

namespace ElmeVex
{
    /// <summary>
    /// Dialogs interface implementation
    /// </summary>
    public class CMyDialogsInterface: CDialogsInterface
    {
        /// <summary>
        /// Show scanner report dialog
        /// </summary>
        /// <param name="new_channel_list">New channels found</param>
        /// <param name="old_channel_list">Old channels found</param>
        /// <returns>True - OK, False - Cancel</returns>
        public override bool ScannerReportDlg(List<CChannel> new_channel_list, List<CChannel> old_channel_list)
        {
            ScannerReportForm dlg = new ScannerReportForm();
            dlg.m_NewChannels = new_channel_list;
            dlg.m_OldChannels = old_channel_list;
            // Application.OpenForms[0] is the first form the application still has open, so it
            // becomes the owner; with no form open this indexer throws.
            return (dlg.ShowDialog(Application.OpenForms[0]) == DialogResult.OK);
        }

        /// <summary>
        /// Show channels list properties dialog
        /// </summary>
        /// <param name="tree">List to be showed</param>
        /// <returns>True - OK, False - Cancel</returns>
        public override bool ChannelListPropertiesDlg(CListTreeDat tree)
        {
            ChannelListPropertiesForm dlg = new ChannelListPropertiesForm(tree);
            return (dlg.ShowDialog(Application.OpenForms[0]) == DialogResult.OK);
        }

        /// <summary>
        /// Show transponders browser dialog
        /// </summary>
        /// <param name="owner">Owner submitter</param>
        /// <param name="tuner">Tuner object</param>
        /// <returns>True - OK, False - Cancel</returns>
        public override bool CableTranspondersListDlg(IWin32Window owner, CTunerObject tuner)
        {
            // Only these tuner types get the cable transponder list editor; every other tuner type
            // falls through to the generic device dialog below.
            if (tuner.m_DeviceID.m_Type == ETunerTypes.ATSC
             || tuner.m_DeviceID.m_Type == ETunerTypes.QAM
             || tuner.m_DeviceID.m_Type == ETunerTypes.DVBC
             || tuner.m_DeviceID.m_Type == ETunerTypes.ISDBC
             || tuner.m_DeviceID.m_Type == ETunerTypes.DTMB)
            {
                CableTrListForm dlg = new CableTrListForm();
                dlg.m_TunerType = tuner.m_DeviceID.m_Type;
                // The dialog edits the list it is given, and that same list is written back on OK.
                dlg.m_TransponderList = tuner.GetCableTransponders(false);
                if (dlg.ShowDialog(owner) == DialogResult.OK)
                {
                    // The edited list is only written back to the tuner on OK; on Cancel the
                    // tuner's transponder list is left as it was.
                    tuner.PutCableTransponders(dlg.m_TransponderList);
                    return true;
                }
                return false;
            }
            // Here the result is whatever ShowDeviceDialog returns, not a DialogResult test made
            // in this method.
            return BDASettingsForm.ShowDeviceDialog(owner, tuner.m_DeviceID, true);
        }


        /// <summary>
        /// Show LNB settings dialog
        /// </summary>
        /// <param name="owner">Owner submitter</param>
        /// <param name="lnb">LNB object</param>
        /// <returns>True - OK, False - Cancel</returns>
        public override bool LnbSettingDlg(IWin32Window owner, CLnbObject lnb)
        {
            LnbSettingsForm dlg = new LnbSettingsForm(lnb);
            return (dlg.ShowDialog(owner) == DialogResult.OK);
        }

        /// <summary>
        /// Show positioner settings dialog
        /// </summary>
        /// <param name="owner">Owner submitter</param>
        /// <param name="obj">Positioner object</param>
        /// <returns>True - OK, False - Cancel</returns>
        public override bool DiseqPositionerDlg(IWin32Window owner, CDiseqPositioner obj)
        {
            DiseqPositionerForm dlg = new DiseqPositionerForm(obj);
            return (dlg.ShowDialog(owner) == DialogResult.OK);
        }

        /// <summary>
        /// Show diseqC switch settings dialog
        /// </summary>
        /// <param name="owner">Owner submitter</param>
        /// <param name="type">Type variable</param>
        /// <returns>True - OK, False - Cancel</returns>
        public override bool SwitchSettingsDlg(IWin32Window owner, ref EDiseqTypes type)
        {
            SwitchSettingsForm dlg = new SwitchSettingsForm();
            // The dialog starts from the caller's current type.
            dlg.m_Type = type;
            if (dlg.ShowDialog(owner) == DialogResult.OK)
            {
                // The ref value is only overwritten on OK, so after Cancel the caller keeps its
                // original type.
                type = dlg.m_Type;
                return true;
            }
            return false;
        }

    }
}
