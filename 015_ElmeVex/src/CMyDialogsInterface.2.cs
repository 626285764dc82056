/*
 * Opens modal dialogs for the scanner report, channel list properties, cable transponder lists,
 * LNB, DiSEqC positioner and DiSEqC switch settings, and returns true only when the dialog closes
 * with OK. The cable transponder and switch methods give the form its input before showing it and
 * copy the edited result back only on OK. On Cancel, the caller's transponder list or switch type
 * stays as it was.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using MinoBex;
using ProgDvbBDA;
using ElmeVex;

namespace ElmeVex
{
    public class CMyDialogsInterface : CDialogsInterface
    {
        // Утилита сравнения списков и вывода отчета
        public bool ScannerReportDlg(IWin32Window parent, List<CChannel> new_channel_list, List<CChannel> old_channel_list)
        {
            ScannerReportForm dlg = new ScannerReportForm();
            dlg.m_NewChannels = new_channel_list;
            dlg.m_OldChannels = old_channel_list;
            return (dlg.ShowDialog(parent) == DialogResult.OK);
        }

        // Свойства списка каналов
        public bool ChannelListPropertiesDlg(IWin32Window parent, CChannelTree tree)
        {
            return new ChannelListPropertiesForm(tree).ShowDialog(parent) == DialogResult.OK;
        }



        // Просмотр списка транспондеров кабельного т. по DVB-C
        public bool CableTranspondersListDlg(IWin32Window owner, CTunerDevice tuner)
        {
            // Tuners other than the five listed cable-capable types get the generic device
            // settings dialog, and its result is returned in place of the transponder list.
            if ((tuner.m_DeviceID.m_Type != ETunerTypes.CableTuner) && (tuner.m_DeviceID.m_Type != ETunerTypes.CablecardTuner) &&
                (tuner.m_DeviceID.m_Type != ETunerTypes.PCTV_292e_Tuner) && (tuner.m_DeviceID.m_Type != ETunerTypes.PCTV_292e_Tuner_Second) &&
                (tuner.m_DeviceID.m_Type != ETunerTypes.Prof_7300_SE))
                return BDASettingsForm.ShowDeviceDialog(owner, tuner.m_DeviceID, true);

            CableTrListForm dlg = new CableTrListForm();
            dlg.m_TunerType = tuner.m_DeviceID.m_Type;
            dlg.m_TransponderList = tuner.GetTransponderList(false);
            if (dlg.ShowDialog(owner) == DialogResult.OK)
            {
                // The edited list reaches the tuner only on OK.
                tuner.SetTransponderList(dlg.m_TransponderList);
                return true;
            }
            return false;
        }


        // Просмотр свойств спутникового конвертора LNB
        public bool LnbSettingDlg(IWin32Window owner, CDiseqcLnb lnb)
        {
            LnbSettingsForm dlg = new LnbSettingsForm(lnb);
            return (dlg.ShowDialog(owner) == DialogResult.OK);
        }

        // Свойства позиционера DiSEqC 1.2
        public bool DiseqPositionerDlg(IWin32Window owner, CDiseqcPositioner obj)
        {
            DiseqPositionerForm dlg = new DiseqPositionerForm(obj);
            return (dlg.ShowDialog(owner) == DialogResult.OK);
        }

        // Свойства переключателя DiSEqC
        public bool SwitchSettingsDlg(IWin32Window owner, ref EDiseqTypes type)
        {
            SwitchSettingsForm dlg = new SwitchSettingsForm();
            // Because type is passed by ref, the caller sees the form's choice only after OK; on
            // Cancel it keeps its original value.
            dlg.m_Type = type;
            if (dlg.ShowDialog(owner) == DialogResult.OK)
            {
                type = dlg.m_Type;
                return true;
            }
            return false;
        }


    }

}
