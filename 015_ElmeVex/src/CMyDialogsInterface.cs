/*
 * Implements the engine's dialog interface by opening modal WinForms dialogs owned by the given
 * window. Each method returns true only when its dialog closes with DialogResult.OK. Each method
 * casts the interface-typed argument to its concrete class before passing it to the form, so an
 * argument of any other implementing type makes the cast throw. Results come back in two ways:
 * through the object the form edits, or, for transponder lists and switch types, by copying a form
 * field out after OK.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElmeVex
{
   public  class CMyDialogsInterface : EngineInterface.IMyDialogsInterface.Interface 
    {
        public bool ScannerReportDlg(IWin32Window parent,
           List<EngineInterface.ChannelInfo> new_channel_list,
            List<EngineInterface.ChannelInfo> old_channel_list
        )
        {
            // Both lists are placed in the form's fields before ShowDialog, so they are already
            // set when the dialog opens.
            ScannerReportForm frm = new ScannerReportForm();
            frm.m_NewChannels = new_channel_list;
            frm.m_OldChannels = old_channel_list;
            return frm.ShowDialog(parent) == DialogResult.OK;
        }

        public bool ChannelListPropertiesDlg(IWin32Window parent, EngineInterface.IMediaTree.Interface tree, bool new_form)
        {
            using (ChannelListPropertiesForm frm = new ChannelListPropertiesForm((MediaTree)tree, new_form))
            {
                return (frm.ShowDialog(parent) == DialogResult.OK);
            }
        }

        public bool UrlSourceSettingDlg(IWin32Window owner, EngineInterface.MediaUrl.Interface url)
        {
            using (UrlSourcePropertiesForm frm = new UrlSourcePropertiesForm((MediaUrl)url))
            {
                return (frm.ShowDialog(owner) == DialogResult.OK);
            }
        }
        public bool CableTranspondersListDlg(IWin32Window owner, EngineInterface.MediaTuner.Interface tuner)
        {
            // Only these five tuner types edit a cable transponder list. Every other device type
            // opens the device settings dialog instead, and that dialog's result is returned as it
            // is.
            if (tuner.m_DeviceID.m_Type != MyEnums.EDevType.eDEV_TUNER &&
                tuner.m_DeviceID.m_Type != MyEnums.EDevType.eWDM_TV_TUNER &&
                tuner.m_DeviceID.m_Type != MyEnums.EDevType.eAVERMEDIA_TUNER &&
                tuner.m_DeviceID.m_Type!=MyEnums.EDevType.eCONEXANT_TV_TUNER &&
                tuner.m_DeviceID.m_Type!=MyEnums.EDevType.eDEV_ATSC_FULL_TUNER )
            {

                return BDASettingsForm.ShowDeviceDialog(owner, tuner.m_DeviceID, true);
            }
            else
            {

                CableTrListForm ctr = new CableTrListForm((MediaTuner)tuner);
                // The form starts from the tuner's current list ID, and the chosen ID is written
                // back only on OK, so Cancel leaves the tuner unchanged.
                ctr.m_TransponderListID = ((MediaTuner)tuner).GetCableTrList(false);
                if (ctr.ShowDialog(owner) == DialogResult.OK)
                {
                    ((MediaTuner)tuner).SetCableTrList(ctr.m_TransponderListID);
                    return true;
                }
                return false;
            }
        }
        public bool LnbSettingDlg(IWin32Window owner, EngineInterface.MediaLNB.Interface lnb)
        {
            LnbSettingsForm frm = new LnbSettingsForm((MediaLNB)lnb);
            return frm.ShowDialog(owner) == DialogResult.OK;
        }

        public bool DiseqPositionerDlg(IWin32Window owner, EngineInterface.DiseqMotor.Interface obj)
        {
            DiseqPositionerForm frm = new DiseqPositionerForm((MediaDiseqMotor)obj);
            return frm.ShowDialog(owner) == DialogResult.OK;
        }

        public bool SwitchSettingsDlg(IWin32Window owner,ref MyEnums. ESwitchType type)
        {
            SwitchSettingsForm frm = new SwitchSettingsForm();
            // The caller's value seeds the form and is overwritten through ref only on OK, so on
            // cancel the caller keeps its original value.
            frm.m_Type = type;
            if (frm.ShowDialog(owner) == DialogResult.OK)
            {
                type = frm.m_Type;
                return true;
            }
            return false;
        }
    }
}
