/*
 * Builds the second-line text shown under a channel-list node. It also records EPG progress state
 * in public fields for the caller to read after each GetDescription call. Menus and tree folders
 * get a summary text. Service nodes get a description or EPG text, which can be replaced in root
 * search mode and extended with format details for internet TV channels. Layout sizing is detected
 * once and cached in the shared ChListLayoutCreaterParams. A static helper picks which node's EPG
 * to show for a folder in EPG mode.
 */
using System;
using System.Text;
using System.IO;
using BaseTypes;
using CPC.UI;
using PritaRio;
using PritaRio.Themes;
using static CPC.ChList.Node;

namespace UIC.UIElemetModels.LongList
{
	public class ChListCommonNodeItem
	{
		/// <summary>
		/// Shared layout settings. GetDescription both reads this object and writes the detected
		/// sizing into it.
		/// </summary>
		public ChListLayoutCreaterParams _LC;

        /// <summary>
        /// -1 means no progress to draw. It is filled by GetChannelDescriptionOrEpg for service
        /// nodes.
        /// </summary>
        public int _GuideProgress;
        public bool _bGuideProgressPresent;

        public ChListCommonNodeItem(ChListLayoutCreaterParams lc)
		{
			_LC = lc;
		}

        public string GetDescription(CPC.ChList.Node node)
        {
            string sRes = "";

            // Both fields are reset on every call, so non-service nodes never keep the previous
            // node's progress.
            _GuideProgress = -1;
            _bGuideProgressPresent = false;

            if (node == null || _LC._bNoDescription)
            {
                return "";
            }

            if (node.Type == CPC.ChList.Node.EType.Menu)
                sRes = UIC.MenuPanels.ChListMenus.GetDescription(node);
            else if (node.Type == CPC.ChList.Node.EType.TreeFolder)
            {
                // Counts direct children and the children of direct Folder children only; deeper
                // levels are not counted. A tree with 3 services plus a folder holding 2 services
                // gives 5.
                int nChNodesCount = 0;
                int nFileNodesCount = 0;

                CPC.ChList.ChannelTree chTree = node.ParentChannelTree;
                if (chTree != null)
                {
                    foreach (CPC.ChList.Node nd in chTree.Nodes)
                    {
                        switch (nd.Type)
                        {
                            case CPC.ChList.Node.EType.Service:
                                nChNodesCount++;
                                break;
                            case CPC.ChList.Node.EType.File:
                                nFileNodesCount++;
                                break;
                            case CPC.ChList.Node.EType.Folder:
                                foreach (CPC.ChList.Node child in nd.Nodes)
                                {
                                    switch (child.Type)
                                    {
                                        case CPC.ChList.Node.EType.Service:
                                            nChNodesCount++;
                                            break;
                                        case CPC.ChList.Node.EType.File:
                                            nFileNodesCount++;
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                }

                // Files take precedence: with 2 files and 5 services, only "2 files" is shown.
                if (nFileNodesCount > 0)
                    sRes = string.Format("{0} {1}", nFileNodesCount, CPC.Loc.GetString("FolderInfo_files"));
                else
                    sRes = nChNodesCount == 0 ? CPC.Loc.GetString("No channels") : string.Format("{0} {1}", nChNodesCount, CPC.Loc.GetString("FolderInfo_channels"));
            }

            // Detection runs once. Later calls reuse _bShowDescriptionPresent until something
            // resets the sizing mode.
            if (_LC._SizingMode == ChListLayoutCreaterParams.ESizingMode.NeedDetect)
            {
                EVideoPanelMode pm = UIManager.MainUIManager._m.IUIMainApi_VideoPanel_GetMode();
                _LC._bShowDescriptionPresent = !CPC.UIOptions.bChListCompactStyle || pm == EVideoPanelMode.NoneExt ||
                                                   pm == EVideoPanelMode.RadioOnTop2;
                _LC._SizingMode = ChListLayoutCreaterParams.ESizingMode.Detected;
            }
            
            // Menus and folders return their summary here.
            if (node.Type != CPC.ChList.Node.EType.Service)
                return sRes;

            if (!_LC._bShowDescriptionPresent)
                return sRes;

            Channel ch = node.Channel;

            bool bChannelCasSatus = false;
            

            // Fills _GuideProgress and reports the CAS status through bChannelCasSatus.
            sRes = Functions.GetChannelDescriptionOrEpg(ch, ref _GuideProgress, CPC.UIOptions.bShowGuideDescriptionInChannelList, ref bChannelCasSatus);

            // An empty text with CAS status set becomes a single space and counts as having
            // progress, with the value kept at -1.
            if (string.IsNullOrEmpty(sRes) && bChannelCasSatus)
            {
                sRes = " ";
                _GuideProgress = -1;
                _bGuideProgressPresent = true;
            }
            else
            {
                _bGuideProgressPresent = _GuideProgress >= 0;
            }


            // In root search, the text is replaced by the source tree's caption, plus "/" and the
            // parent folder's text when the node sits in a folder.
            if (_LC._IsRootSeachingMode)
            {
                if (node.Source is CPC.ChList.Node srcNode)
                {
                    CPC.ChList.ChannelTree ct = srcNode.ParentChannelTree;
                    if (ct != null && ct.GetTreeCaption() != "")
                    {
                        if (node.Parent.Type == CPC.ChList.Node.EType.Folder)
                            sRes = ct.GetTreeCaption() + "/" + node.Parent.Text;
                        else
                            sRes = ct.GetTreeCaption();
                    }
                }
            }

            // Format details are added after the search caption, so they appear in both modes.
            if( IsBitrateImportantInChannelList(ch.m_ID.m_DevID) )
                sRes = CPC.Helpers.GetChannelDescription.MakeChannelFormatDescription(ch, sRes, null);

            return sRes;
        }

        /// <summary>
        /// True only when the channel-parameters option is on and the device is a network device
        /// whose sub ID equals the base internet TV device's.
        /// </summary>
        private bool IsBitrateImportantInChannelList(DeviceID devID)
        {
            return CPC.UIOptions.bShowChannelParameters && devID.IsNetDevice && devID.SubID == Providers.Devices.VirtualDevID.g_BaseInternetTVDeviceID.SubID;
        }



        /// <summary>
        /// Outside EPG mode, or for non-folder nodes, returns the node itself.
        /// </summary>
        public static CPC.ChList.Node LookNodeForEpgFolder(CPC.ChList.Node node)
        {
            if(!CPC.UI.UIChList.State.bEpgMode)
                return node;

            if (node.Type == CPC.ChList.Node.EType.TreeFolder || node.Type == CPC.ChList.Node.EType.Folder)
            {
                EPG.Data.EpgDataStorage estg = EPG.EpgInstance.MainStorage;
                foreach(CPC.ChList.Node sn in node.Nodes)
                {
                    // Returns the first direct child service that has global EPG data. The folder
                    // itself is returned when none has it.
                    if (sn.Type == EType.Service && estg.FindGlobal(sn.Channel.m_ID) != null)
                        return sn;
                }
            }

            return node;
        }
    }
}
