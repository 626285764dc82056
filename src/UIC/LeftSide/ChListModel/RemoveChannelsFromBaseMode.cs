/*
 * A page that lists every scan point found in the full channel list as a checkbox with its channel
 * count, and on OK removes the checked points from the channel base after confirmation. The
 * checkbox-to-ID dictionary filled by the constructor is the only link between the page and
 * DoSelfOK.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using ChList.Storage;
using CPC.Loc;
using Providers;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.Helpers.MenuConstructor;
using UIC.LeftSide.Caption;
using UIC.LeftSide.Menu;
using UIC.PlatformDepended.API;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.TopButtons;
using UIC.PopupDialogs;

namespace UIC.LeftSide.ChListModel
{
    class RemoveChannelsFromBaseMode : LeftSideBasePage
    {
        public RemoveChannelsFromBaseMode(object parentView, ContextParams cp, LeftSideInitParams imps) : base(cp)
        {
            var col = ChList.InfoFunctions.GetScanPointsAndCount(ChList.ChannelList._m.GetSubChannelListProc(ESubListType.AllChannels));

            foreach (var i in col)
            {
                var ID = i.ID;

                string s = ProvidersManager.stGetProviderCaptionByShortProviderID(ID);
                // When the providers manager has no caption, a fallback caption is built from the
                // device ID in eight-digit hex plus either "net" or the tuner type caption.
                if (String.IsNullOrEmpty(s))
                {
                    s = string.Format("XX {0:X8} - {1}", ID.m_DeviceID.All, ID.m_DeviceID.IsNetDevice ? "net" : Providers.Devices.DeviceInfoWrapper.GetDeviceTypeCaption(ID.m_TunerType));
                }

                // Every box starts unchecked. The channel count is passed as a second line of
                // text.
                var checkbox = new BaseModel2(this, s, false, cp.Creator.RootGroup,
                    i.Counter + " " + g.GetString("FolderInfo_channels")
                );

                m_CheckBoxs[checkbox] = ID;
            }
        }
        
        public override string GetCaption()
        {
            return g.GetString("Remove channel from base");
        }

        public override EResult DoSelfOK(bool isHardwareKey)
        {
            // The page returns Normal right away. The confirmation is started from a background
            // task and shown through the UI dispatcher, so removal happens only later, if the user
            // confirms. Nothing is scheduled when no box is checked.
            var forRemove = new List<ShortProviderID>();

            foreach (var pair in m_CheckBoxs)
            {
                if (pair.Key.GetValueFromUI())
                {
                    forRemove.Add(pair.Value);
                }
            }

            if (forRemove.Count > 0)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    CPC.PlatformDepended.Sync.UIRunAsync(() =>
                    {
                        PopupDialogs.MessageBox.ShowMessageBox(g.GetString("Caption_Confirmation"), g.GetString("Confirmation_Delete"), () => 
                        { 
                            TVSources.DiseqTreeComparer.StopChannelAndRemoveScanPointsFromBase(forRemove); 
                        } , OwnerAppWindow);
                    }
                    );
                });
            }

            return EResult.Normal;
        }

        /// <summary>
        /// Maps each checkbox to the scan point it stands for, so DoSelfOK can turn checked boxes
        /// back into IDs.
        /// </summary>
        private Dictionary<BaseModel2, ShortProviderID> m_CheckBoxs = new System.Collections.Generic.Dictionary<BaseModel2, ShortProviderID>();
    }
}
