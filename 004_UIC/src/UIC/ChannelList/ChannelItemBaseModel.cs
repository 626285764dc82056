/*
 * Defines the shared view model for a channel-list row: it exposes caption, description, logo and
 * attribute-icon values that the UI binds to, computed from a tree node and the list's layout
 * parameters. Logo size and line count live in static fields set by SetLayoutMode, so every row
 * shares them and the mode should be set before rows are shown. The description and guide progress
 * are computed together on first read and cached. Attribute icons are cached in an
 * AttrImagesHelper, which UpdateAttrs resets before raising change notifications.
 */
namespace UIC.ChannelList
{
    using System;
    using AppData;
    using BaseTypes;   
    using CPC;
    using CPC.Customization;
    using CPC.Engines.Storage;
    using CPC.Helpers;
    using CPC.Loc;
    using UIC.Actions;
    using UIC.UIElementModels.List;
    using UIC.AppWindows;
    using UIC.Drawings;
    using UIC.RightSide;
    using static ChList.Node.EMark;
    using static CPC.Customization.GlobalCPC;

    using static CPC.Loc.g;

    // base model for Logo/Caption/Decription
    public class ChannelItemBaseModel : ListItemBaseModel
    {
        /// <summary>
        /// Bundles what every row needs at construction: owning list, click receiver, layout
        /// parameters and layout style.
        /// </summary>
        public class CreateParams
        {
            public ListStateAndBackground Owner;
            public IListItemBaseModelClickReceiver ClickReceiver;
            public ChListLayoutCreatorParams2 LC;
            public EMode _LayoutStyle;
            public CreateParams(ListStateAndBackground owner, IListItemBaseModelClickReceiver clickReceiver, ChListLayoutCreatorParams2 lC, EMode layoutStyle)
            {
                Owner = owner;
                ClickReceiver = clickReceiver;
                LC = lC;
                _LayoutStyle = layoutStyle;
            }
        }

        public enum EMode
        {
            Unknown,
            EmptyList,
            WithLogo2,
            LargeLogo,
            NoLogoWithDescription,
            NoLogoNoDescr,
            Grid,
        }
        public ChannelItemBaseModel(CreateParams p, ChList.Node n) : base(p.Owner, p.ClickReceiver)
        {
            _LC = p.LC;
            _Node = n;
        }
        /// <summary>
        /// One helper per row, so each row keeps its own cached icon slots.
        /// </summary>
        public AttrImagesHelper _AttrImagesHelper = new AttrImagesHelper(); // selected, ...
        private ChListLayoutCreatorParams2 _LC;
        protected ChList.Node _Node;
        /// <summary>
        /// Filled only as a side effect of reading DescriptionText; -1 means no progress.
        /// </summary>
        private int _GuideProgress;
        public bool _bGuideProgressPresent;
        private string _DescriptionTextCache;

        public void UpdateLogo() => OnPropertyChanged("LogoImage");
        /// <summary>
        /// Reset must come first so the three AttrLogo bindings recompute the icons instead of
        /// reading the old cache.
        /// </summary>
        public void UpdateAttrs() { _AttrImagesHelper.Reset(); OnPropertyChanged("AttrLogo1"); OnPropertyChanged("AttrLogo2"); OnPropertyChanged("AttrLogo3"); }
        public override void UpdateBackgroundColor() => OnPropertyChanged("BackgroundColor");

        public override string GetTextForWidth() => "";
        /// <summary>
        /// Only the Present state counts; NoLogos and LogosNotCheckedBecauseNotUsed both mean no
        /// logo.
        /// </summary>
        protected bool IsNeedChannelLogo => _LC._LogoPresentInList == ChannelListViewSetNodesParams.ELogoPresent.Present;

        public ChList.Node Node => _Node;

        public override bool IsSame(ListItemBaseModel p) => _Node == (p as ChannelItemBaseModel)._Node;
        /// <summary>
        /// Non-channel nodes never match; channels match when CompareIDes reports equality.
        /// </summary>
        public bool IsSameChannelID(ChannelID id) => _Node.Type == ChList.Node.EType.Channel && _Node.Channel.m_ID.CompareIDes(id) == 0;

        /// <summary>
        /// Changes process-wide statics read by every row's LogoWidth and LogoHeight. Example:
        /// LargeLogo sets the large logo size and three caption lines. Unknown, EmptyList and Grid
        /// leave the current values unchanged.
        /// </summary>
        public static void SetLayoutMode(EMode t)
        {
            switch (t)
            {
                case EMode.NoLogoWithDescription:
                case EMode.NoLogoNoDescr:
                    // Without logos the icon area is sized to the caption font.
                    g_CurrentLogoWidth = g_CurrentLogoHeight = Dimentions.ChList_CaptionFont;
                    g_CurrentMaxLines = 2;
                    break;
                case EMode.WithLogo2:
                    g_CurrentLogoWidth = Dimentions.ChList_LogoWidthDip;
                    g_CurrentLogoHeight = Dimentions.ChList_LogoHeightDip;
                    g_CurrentMaxLines = 2;
                    break;
                case EMode.LargeLogo:
                    g_CurrentLogoWidth = Dimentions.ChList_LargeLogoWidthDip;
                    g_CurrentLogoHeight = Dimentions.ChList_LargeLogoHeightDip;
                    g_CurrentMaxLines = 3;
                    break;
            }
        }
        internal static double g_CurrentLogoWidth = Dimentions.ChList_CaptionFont, g_CurrentLogoHeight = Dimentions.ChList_CaptionFont;
        public static int g_CurrentMaxLines = 2;

        public double LogoWidth => g_CurrentLogoWidth;
        public double LogoHeight => g_CurrentLogoHeight;
        public double AttrWidth => Dimentions.ChannelAttrLogoSizeDip;
        public double AttrLogoSize => Dimentions.ChannelAttrLogoSizeDip;

        /// <summary>
        /// Returns the checked image name for CHECKED, null for NONE so no selection image is
        /// drawn, and the unchecked image for any other mark.
        /// </summary>
        protected string GetSelectedLogoOrNull()
        {
            switch(Node.Mark)
            {
                case CHECKED: return "view_check_checked_enabled";
                case NONE: return null;
                default: return "view_check_unchecked_enabled";
            }
        }

        public string Caption => GetNodeCaption(_Node);

        /// <summary>
        /// Channels show a sample name while screenshot mode hides captions, otherwise the prepared
        /// caption with its number; other node types show their own text.
        /// </summary>
        public static string GetNodeCaption(ChList.Node n) => n.Type == ChList.Node.EType.Channel 
            ? (GlobalCPC.bScreenShortModeHideCaptions ? ScreenShotSamples.GetChannelName(n.Index, n.Channel) : ChListRenderFunctions.PrepareChannelCaption(n.Channel, ChList.Tree.EChannelNumberMode.DdotPoint))
            : n.Text;

        public double FontSize => Dimentions.ChList_CaptionFont;
        /// <summary>
        /// Computed once and reused; that first read also fills the guide progress fields. This
        /// class never clears the cache.
        /// </summary>
        public string DescriptionText => _DescriptionTextCache ?? (_DescriptionTextCache =
                GetDescriptionText(_Node, _LC, out _GuideProgress, out _bGuideProgressPresent));

        /// <summary>
        /// Builds the second text line in layers: custom description, then channel guide text, then
        /// a search path, then a bitrate format wrapper, and each layer can replace the one before.
        /// Returns empty when descriptions are disabled; GuideProgress stays -1 and
        /// bGuideProgressPresent false unless a channel guide result sets them.
        /// </summary>
        public static string GetDescriptionText(ChList.Node node, ChListLayoutCreatorParams2 lc, out int GuideProgress, out bool bGuideProgressPresent)
        {
            string channelGuideDescription = "";
            GuideProgress = -1;
            bGuideProgressPresent = false;

            try
            {
                if (lc._bNoDescription) return "";

                bool dummy = false;
                if (node.IsHaveCustomDescription(ref dummy))
                    channelGuideDescription = node.GetCustomDescription();

                // Writes into the shared layout parameters, so detection runs only for the first
                // row and later rows reuse the flag.
                if (lc._SizingMode == ChListLayoutCreatorParams2.ESizingMode.NeedDetect)
                {
                    // поправочный код: вывод rsd не будет правильным, если RightSide в режиме fullscreen (т.е. этот код вызван из ChannelList а не при рендеринге RightSide)
                    var rsdMode = lc.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
                    lc._bShowDescriptionPresent = (!Options.bChListCompactStyle || rsdMode == ERightSideMode.NoneExt2 || rsdMode == ERightSideMode.RadioOnTop2);
                    lc._SizingMode = ChListLayoutCreatorParams2.ESizingMode.Detected;
                }

                // Folders and other non-channel nodes keep only their custom description.
                if (node.Type != ChList.Node.EType.Channel) return channelGuideDescription; //НЕ канал
                if (!lc._bShowDescriptionPresent) return channelGuideDescription;

                Channel ch = node.Channel;
                var key_id = ch.m_ID;

                bool bIsNowAtDay1Past = false;
                channelGuideDescription =
                    ChListRenderFunctions.GetChannelDescriptionOrEpg(ch, out GuideProgress, Options.bShowGuideDescriptionInChannelList, out bIsNowAtDay1Past);
                // Empty guide text while the current time is past day 1 becomes a single space,
                // with progress marked present but still -1, so the row reports a progress area
                // that ProgressValue shows as 0.
                if (string.IsNullOrEmpty(channelGuideDescription) && bIsNowAtDay1Past)
                {
                    channelGuideDescription = " ";
                    GuideProgress = -1;
                    bGuideProgressPresent = true;
                }
                else
                    bGuideProgressPresent = GuideProgress >= 0;

                // In root search results the description is replaced by where the channel came
                // from: the tree caption, joined by a slash to the parent's text when the parent
                // is an Item.
                if (lc._IsRootSearchingMode)
                {
                    ChList.Node srcNode = node.SourceNode;
                    if (srcNode != null)
                    {
                        ChList.ChannelTree tree = srcNode.ParentChannelTree;
                        if (tree != null && tree.GetTreeCaption() != "")
                        {
                            if (node.Parent.Type == ChList.Node.EType.Item)
                                channelGuideDescription = tree.GetTreeCaption() + "/" + node.Parent.Text;
                            else
                                channelGuideDescription = tree.GetTreeCaption();
                        }
                    }
                }
                // Runs last, so the format details are built around whichever description was
                // chosen above.
                if (IsBitrateImportantInChannelList(key_id.m_DevID))
                    channelGuideDescription = GetChannelDescription.MakeChannelFormatDescription(ch, channelGuideDescription, null, GetChannelDescription.EAmountOrInformation.Short);
            }
            catch (Exception e)
            {
                // A failure is logged and the text built so far is returned, with the out values
                // as last set.
                UILog.Log("GetDecription crash :" + e.ToString());
            }

            return channelGuideDescription;
        }

        /// <summary>
        /// True only when channel parameters are enabled and the device is a network device with
        /// the same sub-ID as the base internet TV device.
        /// </summary>
        private static bool IsBitrateImportantInChannelList(DeviceID devID)
        {
            return Options.bShowChannelParameters && devID.IsNetDevice && devID.SubID == Providers.Devices.VirtualDevID.g_BaseInternetTVDeviceID.SubID;
        }

        public double DescriptionFontSize => Dimentions.ChList_DescriptionFont;
        public double ProgressHeight => Dimentions.GuideProgressHeightDip;
        /// <summary>
        /// Negative progress is shown as 0.
        /// </summary>
        public double ProgressValue { get { return _GuideProgress < 0 ? 0 : _GuideProgress; } set { } }
    }
}
