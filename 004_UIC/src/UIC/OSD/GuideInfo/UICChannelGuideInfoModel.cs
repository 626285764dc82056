/*
 * Base model for the guide part of the channel info overlay. It reacts to channel selection and
 * resize, and hands the EPG and transponder fields to a UICGuideModelGuideAndTransponderFields
 * instance, for which it acts as the owner. Subclasses fill in the virtual hooks for the logo,
 * next-EPG frame visibility, lines mode and error layout. Work posted to the UI thread checks the
 * working flag, so it does nothing after the component is unloaded.
 */
using System;
using System.Linq;
using BaseTypes;
using CPC.PlatformDepended;
using UIC.AppWindows;
using UIC.ChannelList;
using UIC.MultiChannel;
using UIC.OSD.ChannelInfo;
using UIC.Utils;
using EPG.Data;
using CPC.Engines;
using UIC.Actions;
using Tools;

namespace UIC.OSD.GuideInfo
{
    public class UICChannelGuideInfoModel : UICGuideModelGuideAndTransponderFields.IGuideFieldsOwner
    {


        /// <summary>
        /// Captions longer than 33 characters switch the view to its long caption mode.
        /// </summary>
        public const int MIN_CAPTION_LENGTH_FOR_LONG_MODE = 33;

        /// <summary>
        /// Lambdas posted to the UI thread here and in ChannelInfoRecordInfoModel do nothing once
        /// this is false.
        /// </summary>
        public bool __bWorking = true;
        public bool _bWorking { get { return __bWorking; } }

        protected IUICChannelInfoView _Views;
        protected AppWindows.AppWindow OwnerAppWindow;


        protected ChannelInfoSizeMode _SizeMode = new ChannelInfoSizeMode();

        // IsTimshiftMode
        public bool IsFileMode { get { return CPC.Engines.HybridTimeShift._m.IsFile2; } }

        /// <summary>
        /// With a right-side manager, anything other than Video2 counts as radio; without one, the
        /// playback detector decides.
        /// </summary>
        protected bool IsRadioMode { get { 
                if (OwnerAppWindow.RightSideManager != null)
                    return OwnerAppWindow.RightSideManager.RightSideMode != RightSide.ERightSideMode.Video2;
                return PlaybackChannelTypeDetector.IsCurrentChannelInRadioMode;
        } }

        protected UICGuideModelGuideAndTransponderFields _EpgFields;
        public UICGuideModelGuideAndTransponderFields EpgFields {  get { return _EpgFields; } }


        public UICChannelGuideInfoModel(IUICChannelInfoView views, AppWindow appWindow)
        {
            _EpgFields = new UICGuideModelGuideAndTransponderFields(appWindow, views, this);

            OwnerAppWindow = appWindow;
            _Views = views;

        }

        public virtual void OnDestroy()
        {
            _EpgFields.OnDestroy();
        }

        protected virtual void LogoModel_OnSetChannel(Channel channel) { }

        public void OnSetChannel(ChList.Node node)
        {
            // Only Channel nodes give a channel; group and translation nodes give null, so the
            // guide fields are cleared.
            Channel channel = (node != null && node.Type == ChList.Node.EType.Channel) ? node.Channel : null;
            UpdateSizeMode();


            var gs = CPC.Engines.GraphStatus.g_CurrentStatus;

            LogoModel_OnSetChannel(channel);

            Sync.UIRunAsync(() =>
            {
                if (!_bWorking) // обнаружение моментов когда компонент уже выгружен!
                    return;
            
                // false means the guide is built for this channel rather than from the storage's
                // current events.
                _EpgFields.UIOnSetChannel(channel, false);

                string nameStr = ChannelInfoFunctions.PrepareChannelCaption(channel);

                if (node != null && node.Type != ChList.Node.EType.Channel)
                {
                    nameStr = node.Text;

                    if (node.Type == ChList.Node.EType.Group ||
                        node.Type == ChList.Node.EType.Translation)
                    {
                        string epgText = "";
                        // Lists the first three children at most. Five children give "A, B, C, ...
                        // 5", three give "A, B, C, ... 3", and none leave the text empty.
                        int max = Math.Min(2, node.Nodes.Count - 1);
                        for (var n = 0; n <= max; n++)
                        {
                            if (epgText.Length > 0)
                                epgText += ", ";
                            epgText += node.Nodes[n].Text;
                        }

                        if (node.Nodes.Count >= 3)
                            epgText += ", ... " + node.Nodes.Count.ToString();

                        _Views.SetCurrentEpgCaptionTextAndHideIfEmpty(epgText, epgText);

                    }
                }

                _Views.SetChannelCaptionText(nameStr, nameStr.Length > MIN_CAPTION_LENGTH_FOR_LONG_MODE);


            });

        }

        public void RootViewSizeChanged2(object sender, EventArgs e)
        {
            // The size mode is recomputed first so that UpdateSizeMode passes the new value on to
            // the fields.
            _SizeMode.UpdateSizeMode(OwnerAppWindow);
            UpdateSizeMode();
            _EpgFields.UpdateNextEpgFrame();
        }

        public virtual void UpdateSizeMode()
        {
            var s = CPC.Engines.GraphStatus.g_CurrentStatus;
            bool isError = (s != null && s.IsError);
            _EpgFields.UpdateSizeMode(CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel(), isError, this._SizeMode.SizeMode);
        }

        public bool IsRadio()
        {
            return IsRadioMode;
        }

        public bool IsFile()
        {
            return IsFileMode;
        }

        public virtual void SetNextEpgFrameVisible(bool v)
		{
		}
		
		/// <summary>
		/// The base reports no change and no error, so UpdateGuide2 does not hide the duration for
		/// this reason.
		/// </summary>
		public virtual bool UpdateLinesMode(bool epg, out bool errorState) {
        errorState = false;
            return false;
        }

        protected virtual void UiUpdateViewsOnErrorState(bool errorState) {
        }
    }
}
