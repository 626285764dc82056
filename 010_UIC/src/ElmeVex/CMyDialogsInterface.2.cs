/*
 * Each method opens a modal settings or report form, gives it the caller's data and returns true
 * only when the user closes it with OK. Edits made in the cable transponder and switch dialogs are
 * copied back only on OK.
 */
using System.Collections.Generic;
using EngineApiWrapper;
using System.Windows.Forms;
using ElmeVex.bc;
using ProgDvbNet.Win;
using ElmeVex.Diseq;

namespace ElmeVex
{
	class CMyDialogsInterface : IDialogsInterface
	{
		public bool ScannerReportDlg(List<TSChannel> new_channel_list,
			List<TSChannel> old_channel_list)
		{
			ScannerReportForm dlg = new ScannerReportForm();
			dlg.m_NewChannels = new_channel_list;
			dlg.m_OldChannels = old_channel_list;
			// The first open form is used as the owner, so at least one form must already be open.
			return (dlg.ShowDialog(Application.OpenForms[0]) == DialogResult.OK);
		}

		public bool ChannelListPropertiesDlg(CTreeActions.CA_Entire tree)
		{
			return (new ChannelListPropertiesForm(tree).ShowDialog(
				Application.OpenForms[0]) == DialogResult.OK);
		}

		public bool CableTranspondersListDlg(IWin32Window owner, CDevice tuner)
		{
			// Only DVB-C and ATSC tuners get the transponder list editor. Every other device type
			// opens the device settings dialog instead.
			if(tuner.m_DeviceID.DevType==EDevType.DVBC || tuner.m_DeviceID.DevType==EDevType.ATSC)
			{
				CableTrListForm dlg = new CableTrListForm();
				dlg.m_TunerType = tuner.m_DeviceID.DevType;
				dlg.m_TransponderList = tuner.Get_Transponders_List(false);
				if(dlg.ShowDialog(owner) == DialogResult.OK)
				{
					// The tuner's list is replaced only on OK. Cancelling leaves it untouched.
					tuner.Set_Transponders_List(dlg.m_TransponderList);
					return true;
				}
				return false;
			}
			else
				return (BDASettingsForm.ShowDeviceDialog(owner, tuner.m_DeviceID,true));
		}

		public bool LnbSettingDlg(IWin32Window owner, CLNB lnb)
		{
			LnbSettingsForm dlg = new LnbSettingsForm(lnb);
			return (dlg.ShowDialog(owner) == DialogResult.OK);
		}

		public bool DiseqPositionerDlg(IWin32Window owner, CDiseqcPositioner obj)
		{
			DiseqPositionerForm dlg = new DiseqPositionerForm(obj);
			return (dlg.ShowDialog(owner) == DialogResult.OK);
		}

		public bool SwitchSettingsDlg(IWin32Window owner, ref LNBConfig type)
		{
			SwitchSettingsForm dlg = new SwitchSettingsForm();
			dlg.m_Type = type;
			if ((dlg.ShowDialog(owner) == DialogResult.OK))
			{
				// The ref argument changes only when the user confirms. On cancel the caller keeps
				// its original value.
				type = dlg.m_Type;
				return true;
			}
			return false;
		}
	}
}
