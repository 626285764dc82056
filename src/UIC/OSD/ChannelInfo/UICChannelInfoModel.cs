/*
 * Channel info OSD model that extends the guide info model with media format text, network and
 * error state, recording info and a traffic chart, each handled by a helper created in the
 * constructor. AfterInit must run after construction to hook graph-status, EPG, media-property and
 * channel-field events and to do the first OnSetChannel; OnDestroy unhooks them. OnSetChannel
 * resets and refills everything for the current channel, and UpdateStatus turns graph status into
 * either error mode or network-state text. UiOnError passes error changes to the views, the
 * traffic chart, the EPG fields, the line manager and the record info. Most view work is posted to
 * the UI thread and skipped unless _bWorking is set.
 */
using System;
using Tools;
using CPC.Helpers;
using static CPC.PlatformDepended;
using UIC.OSD.GuideInfo;
using CPC.Engines;
using EpgInstance = EPG.EpgInstance;
using RightSide = UIC.RightSide;
using Customization = CPC.Customization;
using BaseCustom = CPC.Customization.BaseCustom;
using EPG.Data;
using AppWindow = UIC.AppWindows.AppWindow;

namespace UIC.OSD.ChannelInfo
{
    public class UICChannelInfoModel : UICChannelGuideInfoModel 
    {
        MediaPropertiesState _MediaPropertiesState;
        Info2LinesManager _Info2LinesManager;
        ChannelInfoRecordInfoModel _RecordInfoModel;
        TrafficChartModel _TrafficChart;
        public bool bVideoChInfoAndTransponderInfoForMoreThenSmallSize { get { return _EpgFields.bVideoChInfoAndTransponderInfoForMoreThenSmallSize; } }
        internal MediaPropertiesState MediaPropertiesState { get { return _MediaPropertiesState; } }

        ChannelInfoModelState _State = new ChannelInfoModelState();
        protected bool bLastErrorState { get { return _State.bLastErrorState; } }
        protected UICIndicatorsManager _IndicatorsManager = null;


        /// <summary>
        /// AfterInit subscribes the line manager to whichever instance is set at that moment.
        /// </summary>
        public void ProgDVB_SetMediaPropertiesState(MediaPropertiesState s)
        {
            _MediaPropertiesState = s;
        }
        public delegate void OnUpdateTimeshiftVisibleAfterErrorChangeHandler();
        public event OnUpdateTimeshiftVisibleAfterErrorChangeHandler UpdateTimeshiftVisibleAfterErrorChange = null;


        bool bUpdateChannelFieldsInited = false;
        public UICChannelInfoModel(IUICChannelInfoView views, AppWindow appWindow)
          : base(views, appWindow)
        {
          // This object is passed as the lock, so the media handler serialises with the lock(this)
          // blocks below.
          _MediaPropertiesState = new MediaPropertiesState(this);
          _Info2LinesManager = new Info2LinesManager(views, this);
          _RecordInfoModel = new ChannelInfoRecordInfoModel(_Views, _State, this);
          _TrafficChart = new TrafficChartModel(appWindow, views);
        }

        public virtual void AfterInit()
        {
            GraphStatus.OnPlaybackStatusChanged += PlaybackStatusChanged;
            EpgInstance.MainStorage.ActiveTelecastChanged += OnActiveTelecastChanged;
            _MediaPropertiesState.MediaPropertiesChanged += _Info2LinesManager.ApplyMediaProperties;
            _TrafficChart.AdditionCreateInUiThread();
            CurrentChannelStore.OnUpdateCurrentChannelFields += UpdateChannelFields;
            // OnDestroy removes the channel-fields handler only when this flag shows that
            // AfterInit added it.
            bUpdateChannelFieldsInited = true;
            OnSetChannel();
        }

        public override void OnDestroy()
        {
            _MediaPropertiesState.MediaPropertiesChanged -= _Info2LinesManager.ApplyMediaProperties;
            EpgInstance.MainStorage.ActiveTelecastChanged -= OnActiveTelecastChanged;
            GraphStatus.OnPlaybackStatusChanged -= PlaybackStatusChanged;
            if (bUpdateChannelFieldsInited) CurrentChannelStore.OnUpdateCurrentChannelFields -= UpdateChannelFields;
            base.OnDestroy();
            _TrafficChart.OnDestroy();

            if (_IndicatorsManager != null)
            {
                _IndicatorsManager.OnDestroy();
            }
            _RecordInfoModel.OnDestroy();
            _MediaPropertiesState.Dispose();

        }

        private void OnActiveTelecastChanged(EpgDataStorage storage, EpgDataChangedEventArgs e)
        {
            Sync.UIRunAsync(() =>
            {
                if (_bWorking)
                {
                    // The base class returns false here, so the EPG is refreshed on telecast
                    // change only when a subclass reports no-tracking timeshift mode; UiOnError
                    // uses the opposite condition.
                    if (IsTimeShiftControlNoTrackingMode())
                        _EpgFields.UpdateGuide2(null, DateTime.MinValue, null, true);
                }
            });
        }

        protected virtual bool IsTimeShiftControlNoTrackingMode()
        {
            return false;
        }

        protected virtual void UpdateTimeShiftSize()
        {

        }

        /// <summary>
        /// Polls media properties and, while recording, refreshes the record size on the UI thread
        /// under this object's lock.
        /// </summary>
        public virtual void OnTimer()
        {
            _MediaPropertiesState.OnTimer();
            if (_State.bRecording)
            {
                Sync.UIRunAsync(() =>
                {
                    lock (this)
                    {
                        if (_bWorking && _State.bRecording)
                        {
                            _RecordInfoModel.SetRecordSize();
                        }
                    }
                });
            }
        }

        public void RecordSize_Click()
        {
            // Toggles a global option, so the change also affects other readers of Options.
            Options.bRecordSizeinBytes = !Options.bRecordSizeinBytes;
            _RecordInfoModel.SetRecordSize();
        }

        public void OnSetChannel()
        {
            BaseTypes.Channel currentChannel = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();

            // Resetting to false first means an error that persists across a channel switch still
            // goes through a full false-to-true change in UiOnError, which would otherwise return
            // early.
            UiOnError(false);
            UpdateSizeMode();
            {
                
                GraphStatus gs = GraphStatus.g_CurrentStatus;
                UiOnError(gs != null && gs.IsError);
            }


            LogoModel_OnSetChannel(currentChannel);

            if (_IndicatorsManager != null)
            {
                _IndicatorsManager.OnSetChannel();
            }
            _Info2LinesManager.OnSetChannel();
            {
                
                // Cached media properties are reapplied right after the line manager clears its
                // caches, so the format text returns at once.
                BaseEngine.MediaProperties emi = _MediaPropertiesState.GetMediaInfo();

                if (emi != null) _Info2LinesManager.ApplyMediaProperties(emi);
            }

            
            UpdateStatus();
            
            Sync.UIRunAsync(() =>
            {
                if (_bWorking)
                {
                    _EpgFields.UIOnSetChannel(currentChannel, true);
                    {
                        BaseEngine.Graph gg = CPC.Engines.Main.GetCurrentGraph();
                        BaseEngine.RecordProcessID recId = gg == null ? null : gg.IsAnyRecordingInGraph();

                        _RecordInfoModel.SetRecordMode(recId != null, true);
                    }




                    {
                        string s = ChannelInfoFunctions.PrepareChannelCaption(currentChannel);
                        // The second argument is true only for captions longer than 33 characters.
                        _Views.SetChannelCaptionText(
                          s,
                          s.Length > 33
                        );
                    }


                }
            });
        }

        /// <summary>
        /// Channel field updates rerun the full OnSetChannel on the UI thread.
        /// </summary>
        private void UpdateChannelFields(BaseTypes.Channel ch)
        {
            Sync.UIRunAsync(() =>
            {
                OnSetChannel();
            });
        }

        /// <summary>
        /// Size mode and EPG fields are updated on the calling thread. The line-mode and
        /// timeshift-size update is posted, run under this object's lock, and has its exceptions
        /// ignored.
        /// </summary>
        public override void UpdateSizeMode()
        {
            _SizeMode.UpdateSizeMode(OwnerAppWindow);
            {
                GraphStatus g = GraphStatus.g_CurrentStatus;
                bool bGraphIsError = g != null && g.IsError;
                _EpgFields.UpdateSizeMode(CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel(), bGraphIsError, _SizeMode.SizeMode);
            }

            Sync.UIRunAsync(() =>
            {
                lock (this)
                {
                    if (_bWorking)
                    {
                        try
                        {
                          _Info2LinesManager.UpdateLinesMode(_SizeMode.SizeMode, _EpgFields.bCurrentEpgPresent, this.IsRadioMode, IsFileMode);
                            UpdateTimeShiftSize();
                        }
                        catch
                        {
                        }
                    }
                }
            });
        }

        /// <summary>
        /// An error change is posted to UiOnError, while the line manager is updated at once: in
        /// error the network text becomes the error message, otherwise it is shown as network
        /// state. Exceptions are logged.
        /// </summary>
        protected void UpdateStatus()
        {
            try
            {
                bool bln = IsFileMode;
                GraphStatus g = GraphStatus.g_CurrentStatus;

                string netState = g == null ? "" : g.GetNetworkConnectionStatusAsText(bln);

                bool isError = g != null && g.IsError;


                if (isError != _State.bLastErrorState)
                {
                    Sync.UIRunAsync(() =>
                    {
                        if (_bWorking) UiOnError(isError);
                    });
                }
                if (isError)
                {
                  _Info2LinesManager.EnableErrorMode(netState);
                    _RecordInfoModel.SetRecordSize();
                }
                else
                {
                    string s = g == null ? "" : g.GetNetworkConnectionStatusAsText(bln);

                  _Info2LinesManager.SetNotErrorNetStatusText(s);
                }
            }
            catch (Exception e)
            {
                CPC.UILog.Log("Exception in UpdateStatus " + e.Message);
            }
        }

        /// <summary>
        /// Returns early when the state is unchanged. The state, line manager and record info are
        /// updated on the calling thread, and the views, chart and EPG on the UI thread. On error,
        /// recording is shown off; on recovery it is restored from IsRecordingState.
        /// </summary>
        public void UiOnError(bool errorState)
        {
            if (_State.bLastErrorState == errorState) return;
            _State.OnError(errorState);
            Sync.UIRunAsync(() =>
            {
                try
                {
                    if (_bWorking)
                    {
                        UiUpdateViewsOnErrorState(errorState);
                        _TrafficChart.OnError(errorState);
                        if (!IsTimeShiftControlNoTrackingMode())
                            _EpgFields.UpdateGuide2(null, DateTime.MinValue, null, true);
                        if (UpdateTimeshiftVisibleAfterErrorChange != null) UpdateTimeshiftVisibleAfterErrorChange();
                    }
                }
                catch
                {
                }
            });
            _Info2LinesManager.OnError(errorState);
            if (errorState)
            {
                _RecordInfoModel.SetRecordMode(false, false);
            }
            else
            {
                _RecordInfoModel.SetRecordMode(_RecordInfoModel.IsRecordingState, true);
            }

        }

        void PlaybackStatusChanged(BaseEngine.ENetworkConnectionStatus status)
        {
            Sync.UIRunAsync(() =>
            {
                if (_bWorking)
                {
                    UpdateStatus();
                }
            });
        }

        /// <summary>
        /// True only for a portrait phone display in Video2 mode, for example 400 by 800 dip with
        /// the Phone format.
        /// </summary>
        public static bool IsPhoneIndicatorMode(AppWindow wnd)
        {
            float w = wnd.DisplayState.ScreenWidthDip;
            float h = wnd.DisplayState.ScreenHeightDip;
            if (h > w && DisplayState.DisplayFormat2 == EDisplayFormat.Phone)
            {
                return wnd.RightSideManager.RightSideMode == RightSide.ERightSideMode.Video2;
            }
            return false;
        }

        public override void SetNextEpgFrameVisible(bool v)
        {

        }

        /// <summary>
        /// Reports whether the line layout changed, and returns the current error state through
        /// errorState.
        /// </summary>
        public override bool UpdateLinesMode(bool epg, out bool errorState)
        {
          bool bRet = _Info2LinesManager.UpdateLinesMode(_SizeMode.SizeMode, epg, this.IsRadioMode, IsFileMode);
          errorState = _State.bLastErrorState;
          return bRet;
        }
    }
}
