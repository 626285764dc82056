/*
 * Three channel-info buttons that open or jump into timeshift. The archive button shows for TV
 * channels that have a positive archive record time. It hides on ConnectBox in normal window mode
 * and while the right side is in timeshift navigation. The TV timeshift button asks the archive
 * instance it was given, through IsItRequiredToShow2, and hides whenever the archive rule says
 * show, so the two never both qualify for the same parameters. The radio timeshift button depends
 * only on the right-side layout and forwards its click as a simple command.
 */
using BaseTypes;
using CPC.Customization;

namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorArchive : IndicatorBase
    {
        public IndicatorArchive(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        {

        }

        public override string GetResourceID()
        {
            return "list_archive";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("");
        }

        /// <summary>
        /// The platform and navigation checks run before the channel checks, so they win even when
        /// there is no channel. Example: a TV channel with an archive record time of zero is
        /// hidden, and the same channel with a two-hour archive is shown.
        /// </summary>
        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            if(GlobalCPC.CpcPlatform == ECpcPlatform.ConnectBox)
            {
                if(OwnerAppWindow.PlatformDependedWindowApi.IAppMainWindow_GetFullscreenMode() == PlatformDepended.EAppMainWindowFullScreenMode.Normal)
                {
                    return false;
                }
            }

            if(OwnerAppWindow.RightSideManager != null)
            {
                if(OwnerAppWindow.RightSideManager.IsTimeshiftNavigationMode()) return false;
            }

            if (p.Channel == null) return false;
            if (p.Channel.ChannelType != EChannelType.Tv) return false;
            return p.Channel.ArchiveRecordTime > System.TimeSpan.Zero;
        }

        /// <summary>
        /// Exposes the protected rule so IndicatorTimeShift can ask whether the archive button
        /// would show for the same parameters.
        /// </summary>
        internal bool IsItRequiredToShow2(UpdateVisibleParams p)
        {
        	return IsItRequiredToShow(p);
        }

        /// <summary>
        /// The click is ignored while hidden or without an OSD. Otherwise the OSD first leaves its
        /// current mode, then opens the timeshift view.
        /// </summary>
        public override void OnClick()
        {
            if(IsVisible2 && OwnerAppWindow.OSD != null)
            {
                OwnerAppWindow.OSD.ToNoneOrRecordMode();
                OwnerAppWindow.OSD.ShowTimeshift(true);
            }
        }
    }

    class IndicatorTimeShift : IndicatorBase
    {
        /// <summary>
        /// The archive indicator whose rule this one defers to. IsItRequiredToShow dereferences it
        /// without a check, so the constructor must receive a non-null instance.
        /// </summary>
        IndicatorArchive _Archive;

        internal IndicatorTimeShift(object parent, IIndicatorButtonFactory f, IndicatorArchive archive) : base(parent, f)
        {
            _Archive = archive;
        }

        public override string GetResourceID()
        {
            return "toolbar_now";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("Timeshift");
        }

        /// <summary>
        /// This button is always hidden on ConnectBox, where only the archive button can appear.
        /// After the navigation check, it yields to the archive button, requires a TV channel, and
        /// finally shows only when the engine reports timeshift present without archive.
        /// </summary>
        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            if (GlobalCPC.CpcPlatform == ECpcPlatform.ConnectBox) return false;
            if(OwnerAppWindow.RightSideManager != null)
            {
                if(OwnerAppWindow.RightSideManager.IsTimeshiftNavigationMode()) return false;
            }
            if (_Archive.IsItRequiredToShow2(p)) return false;
            if (p.Channel == null || p.Channel.ChannelType != EChannelType.Tv) return false;
            return CPC.Engines.HybridTimeShift._m.IsPressentTimeShiftButNotArchive;
        }

        public override void OnClick()
        {
            if(IsVisible2 && OwnerAppWindow.OSD != null)
            {
                OwnerAppWindow.OSD.ToNoneOrRecordMode();
                OwnerAppWindow.OSD.ShowTimeshift(true);
            }
        }
    }

    class IndicatorRadioTimeShift : IndicatorBase
    {
        internal IndicatorRadioTimeShift(object parent, IIndicatorButtonFactory f) : base(parent, f)
        {
        }

        public override string GetResourceID()
        {
            return "toolbar_now";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("Timeshift");
        }

        /// <summary>
        /// The channel is not consulted. The button shows only when a right-side manager exists and
        /// its mode is RadioOnRight or RadioOnTop2.
        /// </summary>
        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            if(OwnerAppWindow.RightSideManager == null) return false;
            RightSide.ERightSideMode RSMode = OwnerAppWindow.RightSideManager.RightSideMode;
            return RSMode == RightSide.ERightSideMode.RadioOnRight
                || RSMode == RightSide.ERightSideMode.RadioOnTop2;
        }

        /// <summary>
        /// Relies on RightSideManager being set, which the visibility rule requires. There is no
        /// IsVisible2 guard here.
        /// </summary>
        public override void OnClick()
        {
            OwnerAppWindow.RightSideManager.SendSimpleCommand(AppWindows.EUICSimpleCommands.Timeshift,null);
        }
    }
}
