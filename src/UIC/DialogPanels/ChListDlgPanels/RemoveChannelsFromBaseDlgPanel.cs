/*
 * Lists every scan point found in the base channel list as a checkbox showing its channel count.
 * On OK it asks for confirmation before removing the ticked scan points and their channels from
 * the base. The dictionary from checkbox to scan point, filled in the constructor, is the only
 * state DoSelfOK reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BaseTypes;
using ChList;
using ChList.Storage;
using static CPC.Loc;
using System.Threading.Tasks;
using UIC.PopupDialogs;
using Providers;
using UIC.Helpers;
using static CPC.PlatformDepended;
using UIC.DialogPanels.TVSourcesDlgPanel;
using UIC.UIElementModels.CheckBox;
using UIC.AppWindows;

namespace UIC.DialogPanels.ChListDlgPanels
{
    class RemoveChannelsFromBaseDlgPanel : BaseDlgPanel
    {
        public RemoveChannelsFromBaseDlgPanel(ContextParams cp, DlgPanelInitParams imps)
            : base(cp)
        {
            List<Channel> chs = ChList.ChannelList._m.GetSubChannelListProc(ChList.Storage.ESubListType.BaseChannelList);
            List<InfoFunctions.ShortProviderIDAndCounter> list = InfoFunctions.GetScanPointsAndCount(chs);

            foreach (InfoFunctions.ShortProviderIDAndCounter item in list)
            {
                ShortProviderID key = item.ID;
                string caption = ProvidersManager.stGetProviderCaptionByShortProviderID(key);
                // When the provider manager has no caption, a fallback shows the device ID as
                // eight hex digits, followed by "net" for network devices or else the tuner type
                // caption.
                if (String.IsNullOrEmpty(caption))
                {
                    caption = String.Format("XX {0:X8} - {1}", key.m_DeviceID.All,
                        (key.m_DeviceID.IsNetDevice ? "net" : Providers.Devices.DeviceInfoWrapper.GetDeviceTypeCaption(key.m_TunerType)));
                }

                // Each checkbox starts unticked and shows the channel count as its second text.
                var ch = new UIElementModels.CheckBox.BaseModel2(this, 
                    caption, false, cp.Creator.RootGroup, 
                    item.Counter.ToString() + " " + Loc.g.GetString("FolderInfo_channels"));
                m_CheckBoxs[ch] = key;
            }
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Remove channel from base");
        }

        /// <summary>
        /// Returns Normal at once; the confirmation and removal happen later on the UI thread, and
        /// nothing at all happens when no box is ticked.
        /// </summary>
        public override BaseDlgPanel.EResult DoSelfOK(bool isHardwareKey)
        {
            var forRemove = new List<ShortProviderID>();

            foreach(var kvp in this.m_CheckBoxs)
            {
                if (kvp.Key.GetValueFromUI())
                    forRemove.Add(kvp.Value);
            }

            if(forRemove.Count > 0)
            {
                // A worker task queues the dialog onto the UI thread, so it is shown after this
                // call rather than during it.
                Task.Run(() =>
                {
                    Sync.UIRunAsync(() =>
                    {
                        UIC.PopupDialogs.MessageBox.ShowMessageBox(
                            Loc.g.GetString("Caption_Confirmation"),
                            Loc.g.GetString("Confirmation_Delete"),
                            () =>
                            {
                                // Channels are stopped and scan points removed only on
                                // confirmation, using the list captured when OK was pressed.
                                DiseqTreeComparer.StopChannelAndRemoveScanPointsFromBase(forRemove);
                            }, this.OwnerAppWindow);
                    });
                });
            }


            return BaseDlgPanel.EResult.Normal;
        }

        /// <summary>
        /// Each checkbox model maps back to the scan point it was created for.
        /// </summary>
        private Dictionary<BaseModel2, ShortProviderID> m_CheckBoxs = 
            new Dictionary<BaseModel2, ShortProviderID>();
    }
}
