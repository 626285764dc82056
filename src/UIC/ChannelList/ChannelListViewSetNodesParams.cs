/*
 * Carries the options for loading nodes into a channel list view; the defaults mean no selection
 * (-1), no focus, no description or progress, and logos not checked.
 */
namespace UIC.ChannelList
{
    public class ChannelListViewSetNodesParams
    {
        public int Selected = -1;
        public bool Focusable = false;
        public ELogoPresent LogoPresent = ELogoPresent.LogosNotCheckedBecauseNotUsed;
        public bool IsDescrPresent = false;
        public ChList.Tree.ETreeLayoutStyle LogoStyle = ChList.Tree.ETreeLayoutStyle.Default;
        public bool ProgressNeed = false;
        public bool bReadOnly = false;

        public enum ELogoPresent
        {
            NoLogos, Present, LogosNotCheckedBecauseNotUsed
        }
    }
}
