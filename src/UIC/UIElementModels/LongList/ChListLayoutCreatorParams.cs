/*
 * Holds the flags that decide how channel list items are laid out, and offers static helpers that
 * scan a list of nodes for logos and descriptions. The window passed to the constructor supplies
 * the EPG mode once; OnChangeLauout later copies in the logo and description results and re-reads
 * the root-search state. SelectChannelItemLayoutMode then turns those facts, the tree layout style
 * and the column mode into an item display mode.
 */
using System;
using System.Collections.Generic;

namespace UIC.UIElementModels.LongList
{
    public class ChListLayoutCreatorParams
    {
        public enum ESizingMode {
            Fixed,
            NeedDetect,
            Detected,
        }

        public ESizingMode _SizingMode = ESizingMode.NeedDetect;
        public bool _bShowDescriptionPresent;
        public bool _bLogoPresentInList;
        public bool _IsRootSearchingMode;
        public bool _bNoDescription;
        public bool _bEpgMode;

        public AppWindows.AppWindow OwnerAppWindow;

        public ChListLayoutCreatorParams(AppWindows.AppWindow  w) {
            this.OwnerAppWindow = w;
            // Read only here; OnChangeLauout does not refresh it, so a change of EPG mode needs a
            // new instance.
            _bEpgMode = w.UIChListState.bEpgMode;
        }

        public void OnChangeLauout(bool isLogoPresent, bool bShowDescriptionPresent) {
            _bLogoPresentInList = isLogoPresent;
            _bShowDescriptionPresent = bShowDescriptionPresent;
            // Read from the window state at call time, so it matches the moment the layout
            // changed.
            _IsRootSearchingMode = OwnerAppWindow.UIChListState.IsRootAndSeaching;
        }

        /// <summary>
        /// Checks run in order: a compact logo style with more than one column gives Grid whatever
        /// the flags say. For example, CompactWithLogo with a single column and a logo present
        /// skips Grid and, since the style is not WithLogo, returns WithLogo2.
        /// </summary>
        public static UIC.UIElementModels.LongList.ChannelItemBaseModel.EMode SelectChannelItemLayoutMode(bool isLogoPresent, bool isDescrPressent, ChList.Tree.ETreeLayoutStyle logoStyle, ChannelListModel.EColumnMode cm) {

            if (logoStyle == ChList.Tree.ETreeLayoutStyle.CompactWithLogo && cm != ChannelListModel.EColumnMode.Single)
                return ChannelItemBaseModel.EMode.Grid;

            if (isLogoPresent) {
                return logoStyle != ChList.Tree.ETreeLayoutStyle.WithLogo ? ChannelItemBaseModel.EMode.WithLogo2 : ChannelItemBaseModel.EMode.LargeLogo;
            }

            if (isDescrPressent == false)
                return ChannelItemBaseModel.EMode.NoLogoNoDescr;

            return ChannelItemBaseModel.EMode.NoLogoWithDescription;
        }

        public static bool IsLogoPresentInList(List<ChList.Node> nodes) {
            try {
                foreach (ChList.Node n in nodes) {
                    // Stops at the first channel with a logo link; group nodes and other types are
                    // ignored.
                    if (n.Type == ChList.Node.EType.Channel && Tools.ChLogos.ChannelLogosManager.IsChannelHaveLinkToLogo(n.Channel))
                        return true;
                }
            } catch(Exception ex) {
                // A failure during the scan is logged and treated as no logo.
                CPC.UILog.Log("IsLogoPresentInList crash " + ex.ToString());
            }
            return false;
        }
        public static bool IsDescriptionoPresentInList(UIC.AppWindows.AppWindow wnd, List<ChList.Node> nodes, out bool progressNeed) {
            progressNeed = false;

            var vm = wnd.IUIMainApi_VideoPanel_GetMode();

            // In compact style descriptions are dropped unless the video panel is in NoneExt2 or
            // RadioOnTop2 mode; progressNeed stays false then.
            if (Options.bChListCompactStyle && vm != RightSide.ERightSideMode.NoneExt2 && 
                vm != RightSide.ERightSideMode.RadioOnTop2
                )
                return false;

            try {
                bool bChknown = false;
                foreach(ChList.Node n in nodes) {
                    // A node's own custom description counts only when bChknown also comes back
                    // true from the call.
                    if(n.IsHaveCustomDescription(ref bChknown) & bChknown) {//текст описания в список заранее
                        return true;
                    }
                    else if(n.Type == ChList.Node.EType.Channel && UIChList.ChListRenderFunctions.IsChannelDescriptionOrEpg(n.Channel, Options.bShowGuideDescriptionInChannelList, ref progressNeed)) {
                        return true;
                    }
                }
            }catch {
            }
            // Reached when no node matches or when an exception was swallowed by the catch.
            return false;
        }
    }
}
