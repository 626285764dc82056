/*
 * View model for one row of the channel list: it wraps a list node and exposes the caption,
 * description, logo and attribute-icon values a row binds to. Logo sizes and the line count sit in
 * static fields, so SetLayoutMode changes them for all rows at once. Attribute icons come from a
 * per-row AttrImagesHelper, which UpdateAttrs resets before it raises change notifications. The
 * description is computed once, on first read, by the static GetDescriptionText; that call also
 * fills the guide progress fields and can update the shared layout parameters.
 */
namespace UIC.ChannelList
{
    using CPC.Customization;
    using System;
    using UIC.UIElementModels.List;


    public class ChannelItemBaseModel : ListItemBaseModel
    {
        /// <summary>
        /// Bundles the arguments shared by every row built for one list; the owner and click
        /// receiver go to the base class, and LC is kept by each row.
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

        /// <summary>
        /// Shared by all rows and overwritten by SetLayoutMode; the defaults match the no-logo
        /// modes, where the logo slot is the size of the caption font.
        /// </summary>
        internal static double g_CurrentLogoWidth = Dimentions.ChList_CaptionFont, g_CurrentLogoHeight = Dimentions.ChList_CaptionFont;
        public static int g_CurrentMaxLines = 2;
        public AttrImagesHelper _AttrImagesHelper = new AttrImagesHelper();

        private ChListLayoutCreatorParams2 _LC;
        protected ChList.Node _Node;

        /// <summary>
        /// A logo is needed only when the layout parameters report Present; the other two
        /// ELogoPresent values both count as no logo.
        /// </summary>
        protected bool IsNeedChannelLogo { get => _LC._LogoPresentInList == ChannelListViewSetNodesParams.ELogoPresent.Present; }

        public ChList.Node Node { get => _Node;}

        /// <summary>
        /// Set only as a side effect of the first DescriptionText read, where -1 means no progress;
        /// before that read it holds 0.
        /// </summary>
        private int _GuideProgress;

        public bool _bGuideProgressPresent = false;

        public void UpdateLogo()
        {
            OnPropertyChanged("LogoImage");
        }

        /// <summary>
        /// The reset has to come first, so the next AttrLogo reads rebuild the icon table instead
        /// of returning the cached one.
        /// </summary>
        public void UpdateAttrs()
        {
            _AttrImagesHelper.Reset();
            OnPropertyChanged("AttrLogo1");
            OnPropertyChanged("AttrLogo2");
            OnPropertyChanged("AttrLogo3");
        }

        public override void UpdateBackgroundColor()
        {
            OnPropertyChanged("BackgroundColor");
        }

        /// <summary>
        /// Null until DescriptionText is first read and never cleared in this class, so later node
        /// changes do not alter this row's text.
        /// </summary>
        private string _DescriptionTextCache = null;

        public override string GetTextForWidth()
        {
            return "";
        }

        public ChannelItemBaseModel(CreateParams p, ChList.Node n) : base(p.Owner, p.ClickReceiver)
        {
            _LC = p.LC;
            _Node = n;
        }

        /// <summary>
        /// Two rows match when their nodes compare equal with ==, not by caption or channel ID.
        /// </summary>
        public override bool IsSame(ListItemBaseModel p)
        {
            return this._Node == ((p as ChannelItemBaseModel)._Node);
        }

        public bool IsSameChannelID(BaseTypes.ChannelID id)
        {
            // Group nodes never match; a channel node matches when CompareIDes returns 0.
            return this._Node.Type == ChList.Node.EType.Channel &&
            this._Node.Channel.m_ID.CompareIDes(id) == 0;
        }

        /// <summary>
        /// Unknown and Grid have no case and EmptyList breaks at once, so all three keep the
        /// previous sizes and line count.
        /// </summary>
        public static void SetLayoutMode(EMode t)
        {
            switch (t)
            {
                case EMode.EmptyList: break;
                case EMode.NoLogoWithDescription:
                case EMode.NoLogoNoDescr:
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

        public double LogoWidth
        {
            get {
                return g_CurrentLogoWidth; }
        }

        public double LogoHeight
        {
            get {
                return g_CurrentLogoHeight; }
        }

        public double AttrWidth
        {
            get {
                return Dimentions.ChannelAttrLogoSizeDip; }
        }

        public double AttrLogoSize
        {
            get {
                return Dimentions.ChannelAttrLogoSizeDip; }
        }

        /// <summary>
        /// Returns a checkbox image name for a marked node and null for an unmarked one.
        /// </summary>
        protected string GetSelectedLogoOrNull()
        {
            var mark = Node.Mark;

            if(mark!=ChList.Node.EMark.NoMark)
            {
                return mark==ChList.Node.EMark.Checked ? "view_check_checked_enabled" : "view_check_unchecked_enabled";
            }

            return null;
        }

        public string Caption
        {
            get
            {
                return GetNodeCaption(_Node);
            }
        }

        /// <summary>
        /// In screenshot mode, channel captions are replaced with sample names picked by node
        /// index; non-channel nodes always show their own Text.
        /// </summary>
        public static string GetNodeCaption(ChList.Node n)
        {
            if (n.Type == ChList.Node.EType.Channel)
            {
                if(GlobalCPC.bScreenShortModeHideCaptions)
                {
                    return ScreenShotSamples.GetChannelName(n.Index, n.Channel);
                }
                return ChListRenderFunctions.PrepareChannelCaption(n.Channel, ChList.Tree.EChannelNumberMode.ByList);
            }
            return n.Text;
        }

        public double FontSize
        {
            get {
                return Dimentions.ChList_CaptionFont; }
        }

        public string DescriptionText
        {
            get
            {
                // The out arguments write straight into this row's progress fields, so those
                // fields are valid only after this first read.
                if (_DescriptionTextCache == null) _DescriptionTextCache = GetDescriptionText(_Node, _LC, out _GuideProgress, out _bGuideProgressPresent);
                return _DescriptionTextCache;
            }
        }

        /// <summary>
        /// Returns empty text when the layout turns descriptions off. Otherwise it starts from the
        /// node's custom description, if it has one, and for channel nodes replaces it with the
        /// channel description or guide text when descriptions are shown. Any exception is logged
        /// and the text built so far is returned.
        /// </summary>
        public static string GetDescriptionText(ChList.Node node, ChListLayoutCreatorParams2 lc, out int GuideProgress, out bool bGuideProgressPresent)
        {
            var res = "";
            GuideProgress = -1;
            bGuideProgressPresent = false;

            try
            {
                if (lc._bNoDescription) return "";

                bool customDescription = false;


                if (node.IsHaveCustomDescription(ref customDescription))
                {
                    res = node.GetCustomDescription();
                }

                // Detection runs once per layout parameters object: the result is stored in lc and
                // the mode is set to Detected, so later rows reuse it.
                if (lc._SizingMode == ChListLayoutCreatorParams2.ESizingMode.NeedDetect)
                {
                    var mode = lc.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();

                    // Example: with compact style on and the video panel in any mode other than
                    // NoneExt2, descriptions are hidden unless the mode is RadioOnTop2; with
                    // compact style off they are always shown.
                    lc._bShowDescriptionPresent = !(Options.bChListCompactStyle
                        && mode != RightSide.ERightSideMode.NoneExt2) 
                        || mode == RightSide.ERightSideMode.RadioOnTop2;

                    lc._SizingMode = ChListLayoutCreatorParams2.ESizingMode.Detected;
                    
                }

                if (!(node.Type == ChList.Node.EType.Channel))
                {
                    return res;
                }
                

                

                if (!lc._bShowDescriptionPresent) return res;


                var ch = node.Channel;

                res = ChListRenderFunctions.GetChannelDescriptionOrEpg(ch,out GuideProgress, Options.bShowGuideDescriptionInChannelList, out bool IsNoGuideInfo);
               
                // With no guide info and no text, the text becomes a single space instead of
                // empty, and the progress flag is set true with progress -1.
                if (string.IsNullOrEmpty(res)&IsNoGuideInfo)
                {
                    res = " ";

                    GuideProgress = -1;
                    bGuideProgressPresent = true;
                }
                else

                bGuideProgressPresent = GuideProgress >= 0;

                // In root search results, the description becomes the source tree's caption, with
                // the parent group's text appended after a slash when the parent is a group node;
                // a tree with an empty caption keeps the earlier text.
                if (lc._IsRootSearchingMode)
                {
                    var resNode = node.SourceNode;
                    if (resNode != null)
                    {
                        var tree = resNode.ParentChannelTree;

                        if (tree != null && tree.GetTreeCaption() != "")
                        {
                            if (node.Parent.Type == ChList.Node.EType.Node)
                            {
                                res = tree.GetTreeCaption() + "/" + node.Parent.Text;
                            }
                            else
                            {
                                res = tree.GetTreeCaption();
                            }
                        }
                    }
                }

                // Format details are applied last, to whichever text was chosen above.
                if (IsBitrateImportantInChannelList(ch.m_ID.m_DevID))
                {
                    res = CPC.Helpers.GetChannelDescription.MakeChannelFormatDescription(ch, res,null,CPC.Helpers.GetChannelDescription.EAmountOrInformation.Short);
                }
            }
            catch(Exception e )
            {
                CPC.UILog.Log("GetDecription crash :"+e.ToString());
            }

            return res;
        }

        /// <summary>
        /// True only when the channel-parameters option is on and the device is a network device
        /// whose SubID equals that of the base internet TV device.
        /// </summary>
        static bool IsBitrateImportantInChannelList(BaseTypes.DeviceID devID)
        {
            if (Options.bShowChannelParameters && devID.IsNetDevice)
            {
                return devID.SubID == Providers.Devices.VirtualDevID.g_BaseInternetTVDeviceID.SubID;
            }
            return false;
        }
        

        public double DescriptionFontSize
        {
            get {
                return Dimentions.ChList_DescriptionFont; }
        }


        public double ProgressHeight
        {
            get => Dimentions.GuideProgressHeightDip;
        }

        public double ProgressValue
        {
            // A negative progress value is shown as 0.
            get { return _GuideProgress < 0 ? 0 : _GuideProgress; }
            set { }
        }

        public enum EMode
        {
            Unknown,
            EmptyList,
            WithLogo2,
            LargeLogo,
            NoLogoWithDescription,
            NoLogoNoDescr,

            Grid
        }
    }
}
