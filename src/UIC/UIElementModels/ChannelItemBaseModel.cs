/*
 * View model for one channel-list row bound to a tree node: caption, description with guide
 * progress, logo size and attribute icon size. Logo size and line count are static, shared by all
 * rows and changed by SetLayoutMode. The description is computed lazily once per instance through
 * GetDescriptionText, which also fills the progress fields. ProgressValue therefore reflects guide
 * progress only after DescriptionText has been read. Logo and attribute icon refreshes are
 * signalled by raising property-change notifications by name.
 */
using System;
using System.Linq;
using BaseTypes;
using ChList;
using CPC.UI;
using UIC.UIElementModels.LongList;
using CPC;
using CPC.Helpers;
using UIC.UIElementModels.List;
using UIC.UIChList;

namespace UIC.UIElementModels
{
    public class ChannelItemBaseModel : ListItemBaseModel
    {
        #region Construction

        public class CreateParams
        {
            public ListStateAndBackground Owner;
            public IListItemBaseModelClickReceiver ClickReceiver;
            public ChListLayoutCreatorParams2 LC;

            public CreateParams(
                ListStateAndBackground owner, 
                IListItemBaseModelClickReceiver clickReceiver, 
                ChListLayoutCreatorParams2 lC)
            {
                this.Owner = owner;
                this.ClickReceiver = clickReceiver;
                this.LC = lC;
            }
        }

        public enum EMode
        {
            Unknown = 0,
            EmptyList = 1,
            WithLogo2 = 2,
            LargeLogo = 3,
            NoLogoWithDescription = 4,
            NoLogoNoDescr = 5,
            Grid = 6,
        }

        public ChannelItemBaseModel(CreateParams p, Node n)
            : base(p.Owner, p.ClickReceiver)
        {
            _LC = p.LC;
            _Node = n;
        }
        #endregion

        #region Code

        private ChListLayoutCreatorParams2 _LC;

        protected Node _Node;

        /// <summary>
        /// Static, so one value serves every row; modes without a logo use the caption font size as
        /// a square logo.
        /// </summary>
        static internal double g_CurrentLogoWidth = Dimentions.ChList_CaptionFont;
        static internal double g_CurrentLogoHeight = Dimentions.ChList_CaptionFont;

        /// <summary>
        /// 3 only in LargeLogo mode; the other modes handled by SetLayoutMode use 2.
        /// </summary>
        public static int g_CurrentMaxLines = 2;

        /// <summary>
        /// Filled by GetDescriptionText; a negative value means there is no progress, and
        /// ProgressValue shows 0 for it.
        /// </summary>
        int _GuideProgress;
        public bool _bGuideProgressPresent;
        /// <summary>
        /// Null until DescriptionText is first read; after that the stored string is returned on
        /// every read.
        /// </summary>
        string _DescriptionTextCache;
        /// <summary>
        /// -1 marks the value as not yet computed by GuideProgressBarHeight.
        /// </summary>
        private static double g_GuideProgressBarHeight = -1;

        public void UpdateLogo()
        {
            // The notification is raised asynchronously on the UI thread.
            CPC.PlatformDepended.Sync.UIRunAsync(() => {
                OnPropertyChanged("LogoImage");
            });
        }

        public void UpdateAttrs()
        {
            // Resetting makes the helper rebuild the icon array when the AttrLogo bindings read it
            // again.
            _AttrImagesHelper.Reset();

            OnPropertyChanged("AttrLogo1");
            OnPropertyChanged("AttrLogo2");
            OnPropertyChanged("AttrLogo3");
        }

        public override void UpdateBackgroundColor()
        {
            OnPropertyChanged("BackgroundColor");
        }

        public override string GetTextForWidth()
        {
            return "";
        }


        public Node Node
        {
            get
            {
                return _Node;
            }
        }

        /// <summary>
        /// Unknown, EmptyList and Grid leave the current static sizes unchanged.
        /// </summary>
        public static void SetLayoutMode(EMode t)
        {
            switch (t)
            {
                case EMode.NoLogoNoDescr:
                case EMode.NoLogoWithDescription:
                    g_CurrentLogoWidth = g_CurrentLogoHeight = Dimentions.ChList_CaptionFont;
                    g_CurrentMaxLines = 2;
                    break;

                case EMode.WithLogo2:
                    g_CurrentLogoWidth = Dimentions.ChList_LargeLogoWidthDip;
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

        #endregion

        #region Actions

        public override bool IsSame(ListItemBaseModel p)
        {
            // Two items are the same only when they refer to the same Node instance.
            return _Node == (p as ChannelItemBaseModel)._Node;
        }

        public bool IsSameChannelID(ChannelID id)
        {
            // Non-channel nodes never match any ID.
            return _Node.Type == Node.EType.Channel && _Node.Channel.m_ID.CompareIDes(id) == 0;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each item has its own helper, so cached icons are per row.
        /// </summary>
        public AttrImagesHelper _AttrImagesHelper = new AttrImagesHelper();

        public double LogoWidth
        {
            get
            {
                return g_CurrentLogoWidth;
            }
        }

        public double LogoHeight
        {
            get
            {
                return g_CurrentLogoHeight;
            }
        }

        public double AttrWidth
        {
            get { return Dimentions.ChannelAttrLogoSizeDip; }
        }

        public double AttrLogoSize
        {
            get { return Dimentions.ChannelAttrLogoSizeDip; }
        }

        public string Caption
        {
            get
            {
                return GetNodeCaption(_Node);
            }
        }


        /// <summary>
        /// Channel nodes get a sample name when the screenshot customization flag is on, and
        /// otherwise a caption with simple numbering; other nodes return their Text.
        /// </summary>
        public static string GetNodeCaption(ChList.Node n)
        {
            if (n.Type == ChList.Node.EType.Channel)
            {
                if (CPC.Customization.GlobalCPC.bScreenShortModeHideCaptions)
                    return ScreenShotSamples.GetChannelName(n.Index, n.Channel);
                else
                    return ChListRenderFunctions.PrepareChannelCaption(n.Channel, ChList.Tree.EChannelNumberMode.Simple);
            }

            return n.Text;
        }

        public double FontSize
        {
            get
            {
                return Dimentions.ChList_CaptionFont;
            }
        }

        public string DescriptionText
        {
            get
            {
                if (_DescriptionTextCache == null)
                    _DescriptionTextCache = GetDescriptionText(
                        _Node,
                        _LC,
                        out _GuideProgress,
                        out _bGuideProgressPresent);

                return _DescriptionTextCache;
            }
        }

        /// <summary>
        /// Steps in order: custom description; one-time sizing detection stored in lc; early return
        /// of the custom text for non-channel nodes or compact sizing; channel description or EPG
        /// text replaces it; in root search mode the tree and group path replaces that; format
        /// details are then added for qualifying devices.
        /// </summary>
        public static string GetDescriptionText(Node node, ChListLayoutCreatorParams2 lc, out int GuideProgress, out bool bGuideProgressPresent)
        {
            string s = "";
            GuideProgress = -1;
            bGuideProgressPresent = false;

            try
            {
                // The progress outputs are already set to -1 and false when this early return
                // happens.
                if (lc._bNoDescription)
                    return "";

                bool c = false;

                if (node.IsHaveCustomDescription(ref c))
                    s = node.GetCustomDescription();

                // The detection result is written into lc and the mode set to Detected, so it runs
                // once per lc object. The description is shown when compact style is off or the
                // video panel is in NoneExt2 or RadioOnTop2.
                if (lc._SizingMode == ChListLayoutCreatorParams2.ESizingMode.NeedDetect)
                {
                    var videoMode = lc.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();

                    lc._bShowDescriptionPresent =
                        !Options.bChListCompactStyle ||
                        videoMode == RightSide.ERightSideMode.NoneExt2 ||
                        videoMode == RightSide.ERightSideMode.RadioOnTop2
                        ;

                    lc._SizingMode = ChListLayoutCreatorParams2.ESizingMode.Detected;
                }

                if (node.Type != Node.EType.Channel)
                    return s;


                // lc._bShowDescriptionPresent - False - в компактном сайзинге!
                if (!lc._bShowDescriptionPresent)
                    return s;


                var ch = node.Channel;

                // This replaces any custom description found earlier.
                s = ChListRenderFunctions.GetChannelDescriptionOrEpg(ch, out GuideProgress, Options.bShowGuideDescriptionInChannelList, out bool bGuidePresetAndEmpty);

                // When the guide is present but empty, the text becomes one space and the progress
                // area is marked present with progress -1. Otherwise it is present only for
                // progress of 0 or more: 40 gives true, -1 gives false.
                if (string.IsNullOrEmpty(s) & bGuidePresetAndEmpty)
                {
                    s = " ";
                    GuideProgress = -1;
                    bGuideProgressPresent = true;
                }
                else
                {
                    bGuideProgressPresent = GuideProgress >= 0;
                }


                // A tree captioned A with the node under group B gives "A/B"; directly under the
                // tree it gives "A". An empty tree caption keeps the earlier text.
                if (lc._IsRootSearchingMode)
                {
                    var n = node.SourceNodeOrTag as Node;

                    if (n != null)
                    {
                        var t = n.ParentChannelTree;

                        if (t != null && t.GetTreeCaption() != "")
                        {
                            if (node.Parent.Type == Node.EType.ChannelGroup)
                            {
                                s = t.GetTreeCaption() + ("/") + node.Parent.Text;
                            }
                            else
                            {
                                s = t.GetTreeCaption();
                            }
                        }
                    }

                }

                // Applies when channel parameters are enabled and the device is a network device
                // whose SubID equals the base internet TV device's SubID.
                if (IsBitrateImportantInChannelList(ch.m_ID.m_DevID))
                {
                    s = GetChannelDescription.MakeChannelFormatDescription(ch, s, null, false);
                }

            }
            catch (Exception y)
            {
                // After a failure, whatever s and the outputs held at that point are returned.
                UILog.Log("GetDecription crash :" + y.ToString());
            }

            return s;
        }

        static bool IsBitrateImportantInChannelList(BaseTypes.DeviceID devID)
        {
            return
                 Options.bShowChannelParameters
                 &&
                devID.IsNetDevice
                &&
                devID.SubID == Providers.Devices.VirtualDevID.g_BaseInternetTVDeviceID.SubID;
        }

        public double DescriptionFontSize
        {
            get
            {
                return Dimentions.ChList_DescriptionFont;
            }
        }


        /// <summary>
        /// Computed once per process: a quarter of GuideProgressHeightPix converted to DIP, raised
        /// to at least 3, so a conversion giving 2.5 becomes 3.
        /// </summary>
        public static double GuideProgressBarHeight
        {
            get
            {
                if (g_GuideProgressBarHeight < 0)
                {
                    g_GuideProgressBarHeight = DisplayState.PixelsToDip(Dimentions.GuideProgressHeightPix / 4f);
                    g_GuideProgressBarHeight = Math.Max(3, g_GuideProgressBarHeight);
                }

                return g_GuideProgressBarHeight;
            }
        }

        public double ProgressHeight
        {
            get
            {
                return GuideProgressBarHeight;
            }
        }

        public double ProgressValue
        {
            get
            {
                return _GuideProgress < 0 ? 0 : _GuideProgress;
            }
            // The assigned value is ignored.
            set
            {
                //nothing for WPF version
            }
        }

        #endregion
    }
}
