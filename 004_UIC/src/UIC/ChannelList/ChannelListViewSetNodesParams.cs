/*
 * Holds the settings passed when nodes are set into a channel list view: selection, focus,
 * description and progress flags, logo style, read-only state and whether logos are present.
 */
namespace UIC.ChannelList
{
    using BaseTypes.Categories;
    using CPC;
    using CPC.ChList;
    using CPC.Customization;
    using CPC.Engines.Scanning;
    using CPC.Loc;
    using static UIC.ChannelList.ChannelItemBaseModel.EMode;

    public class ChannelListViewSetNodesParams
    {
        /// <summary>
        /// Starts at -1 until a selection is assigned.
        /// </summary>
        public int Selected = -1;
        public bool Focusable, IsDescrPresent;
        public ChList.Tree.ETreeLayoutStyle LogoStyle;
        public bool ProgressNeed;
        public bool bReadOnly;

        /// <summary>
        /// Starts as not checked; ChannelItemBaseModel treats logos as needed only for Present.
        /// </summary>
        public ELogoPresent LogoPresent = ELogoPresent.LogosNotCheckedBecauseNotUsed;
        public enum ELogoPresent { NoLogos, Present, LogosNotCheckedBecauseNotUsed }
    }
}
