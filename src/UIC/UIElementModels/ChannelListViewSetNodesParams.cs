/*
 * Option set for putting nodes into a channel list view; Selected defaults to -1, and the other
 * fields take their type defaults.
 */
namespace UIC.UIElementModels
{
    public class ChannelListViewSetNodesParams
    {
        public bool Focusable;
        public int Selected = -1;
        public bool IsLogoPresent;
        public bool IsDescrPresent;
        public ChList.Tree.ETreeLayoutStyle LogoStyle;
        public bool ProgressNeed;
        public bool bReadOnly;
    }
}
