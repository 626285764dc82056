using System;
using BaseEngine;
using BaseTypes;
using CommonWin32;
using CPC;
using CPC.Actions;
using CPC.Engines;
using static CPC.Loc;
using EngineWrapper;
using EngineWrapper.ProgEngine;
using PritaRio;

namespace ElmeVex.Actions
{
#if DUPLICATE // built from 015_ElmeVex/src/Actions/Actions.cs
    /// <summary>
    /// Volume-up action, bound to the VOL+ remote key and the user and OSD volume-up keys.
    /// </summary>
    class CVolumeUpAction : BaseAction
    {
        public CVolumeUpAction()
            : base()
        {
            this._RcKey = "VOL+";
            this._BindKey_User = MyKeycode.KEYCODE_VOLUME_UP;
            this._BindKey_OS = MyKeycode.KEYCODE_OSD_VOLUME_UP;
        }
        public override EAction GetID()
        {
            return EAction.EAction_VolumeUp;
        }
        public override EActionType GetActionType()
        {
            return EActionType.EActionType_Volume;
        }
        public override String GetECommandString()
        {
            return "VolumeUp";
        }
        public override String GetCaption()
        {
            return PLoc.P.GetString("ActionVolumeUp");
        }

        public override void Execute(BaseAction.ExecuteParam prm)
        {
            // When the option is on, a bare key press (no string parameter) with a non-volume
            // dialog open pages the dialog up ten items instead of changing volume; a command
            // carrying a string always changes volume.
            if (CMyOptions._m.UI.m_bVolumeKeyAsUpDown10x && String.IsNullOrEmpty(prm.String) && UIApi.m_pOsdManager.Actions_IsDialogPressent(COSDManager.EDialogType.NotVolume))
            {
                ActionsManager._m.Execute(EAction.EAction_Up10x);
            }
            else
            {
                // Adds one configured step to the current volume; any clamping is left to
                // SetVolume2.
                ActionsHelperFunctions.SetVolume2(CPC.CpcEnginesOptions.Volume + CPC.UIOptions.VolumeStep, false);
                UIApi.m_pOsdManager.Actions_ShowVolume(this);
            }
        }
    };
#endif

#if DUPLICATE // built from 015_ElmeVex/src/Actions/Actions.cs
    /// <summary>
    /// Volume-down action, the mirror of CVolumeUpAction with the step subtracted.
    /// </summary>
    class CVolumeDownAction : BaseAction
    {
        public CVolumeDownAction()
            : base()
        {
            this._RcKey = "VOL-";
            this._BindKey_User = MyKeycode.KEYCODE_VOLUME_DOWN;
            this._BindKey_OS = MyKeycode.KEYCODE_OSD_VOLUME_DOWN;
        }
        public override EAction GetID()
        {
            return EAction.EAction_VolumeDown;
        }
        public override EActionType GetActionType()
        {
            return EActionType.EActionType_Volume;
        }
        public override String GetECommandString()
        {
            return "VolumeDown";
        }
        public override String GetCaption()
        {
            return PLoc.P.GetString("ActionVolumeDown");
        }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            // Same rule as volume up: a bare key press with a non-volume dialog open becomes a
            // ten-item page down.
            if (CMyOptions._m.UI.m_bVolumeKeyAsUpDown10x && String.IsNullOrEmpty(prm.String) && UIApi.m_pOsdManager.Actions_IsDialogPressent(COSDManager.EDialogType.NotVolume))
            {
                ActionsManager._m.Execute(EAction.EAction_Down10x);
            }
            else
            {
                ActionsHelperFunctions.SetVolume2(CPC.CpcEnginesOptions.Volume - CPC.UIOptions.VolumeStep, false);
                UIApi.m_pOsdManager.Actions_ShowVolume(this);
            }
        }
    };
#endif

#if DUPLICATE // built from 015_ElmeVex/src/Actions/Actions.cs
    /// <summary>
    /// Cycles the letterbox framing: None, 4:3, 16:9, 2.35, then FullScrean only if the renderer
    /// supports it, then back to None.
    /// </summary>
    class CLetterBoxAction : BaseAction
    {
        public CLetterBoxAction()
            : base()
        {
            this._RcKey = "LetterBox";
            this._BindKey_User = MyKeycode.KEYCODE_B;
        }
        public override EAction GetID()
        {
            return EAction.EAction_ToggleLetterBox;
        }
        public override EActionType GetActionType()
        {
            return EActionType.EActionType_VideoSettings;
        }
        public override String GetECommandString()
        {
            return "LetterBox";
        }
        public override String GetCaption()
        {
            return CPC.Loc.g.GetString("LetterBox");
        }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            BaseEngine.Graph g = UIApi._m.ActionList_GetCurrentGraph();

            // Without a current graph there is no video window, so the action reports failure and
            // changes nothing.
            if (g == null)
            {
                prm.BoolResult = false;
                return;
            }
            ELetterBox letter = g.VideoWindow_GetLetterBox();
            // Starts at None so that a value outside the cycle falls back to no letterbox.
            ELetterBox next = ELetterBox.ELetterBox_None;
            switch (letter)
            {
                case ELetterBox.ELetterBox_None:
                    next = ELetterBox.ELetterBox_43;
                    break;
                case ELetterBox.ELetterBox_43:
                    next = ELetterBox.ELetterBox_169;
                    break;
                case ELetterBox.ELetterBox_169:
                    next = ELetterBox.ELetterBox_235;
                    break;
                case ELetterBox.ELetterBox_235:
                    // FullScrean is offered only when the renderer caps include the aspect-ratio
                    // bit; otherwise 2.35 wraps straight to None.
                    if (((int)EngineWrapper.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps((string)null) & (int)EScreenSize.ESupportedCap_AspectRatio) == (int)EScreenSize.ESupportedCap_AspectRatio)
                    {
                        next = ELetterBox.ELetterBox_FullScrean;
                    }
                    else
                        next = ELetterBox.ELetterBox_None;
                    break;
                case ELetterBox.ELetterBox_FullScrean:
                    next = ELetterBox.ELetterBox_None;
                    break;
            }
            ActionsHelperFunctions.SetLetterBox(g, next);
            // Refreshes an open small menu so it shows the new framing.
            UIApi.m_pOsdManager.Actions_RefreshSmallMenuIfOpened(this);
        }
    }
#endif

    /// <summary>
    /// Steps through the channel's streams as a cycle: off, first, second, and so on, then off
    /// again.
    /// </summary>
    class СSubtitleAction : BaseAction
    {
        public СSubtitleAction()
            : base()
        {
            this._RcKey = "Subtitles";
            this._BindKey_User = MyKeycode.KEYCODE_S;
        }
        public override EAction GetID()
        {
            return EAction.EAction_ToggleSubtitles;
        }
        public override EActionType GetActionType()
        {
            return EActionType.EActionType_Menu;
        }
        public override String GetECommandString()
        {
            return "Subtitle";
        }
        public override String GetCaption()
        {
            return CPC.Loc.g.GetString("Subtitles");
        }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            BaseTypes.Channel pM = BaseEngine.CurrentGraph.GetCurrentChannel();
            int currentStream;
            var audiotracks = AudioTypes.GetAllAudioStreamsOfChannel(pM, null, out currentStream, true, false);
            // A channel with no streams has nothing to switch, so the action reports failure.
            if (audiotracks.Count < 1)
                prm.BoolResult = false;
            else
            {
                // If subtitles are currently off, the next state is on with the first stream.
                bool bNeedEnabled = !ProgDvbExtAPI.OSDSettings.IsSubtitleEnabled(false);
                if (bNeedEnabled)
                {
                    currentStream = 0;
                }
                else
                {
                    // Advancing past the last stream turns subtitles off instead of wrapping to
                    // the first.
                    currentStream++;
                    if (currentStream >= audiotracks.Count)
                        bNeedEnabled = false;
                }
                // Passing null clears the selected track; the OSD state and the action list are
                // then updated to match.
                if (bNeedEnabled == false)
                    ProgEngineWrapper.Owner.FindGraphByID(GraphID.Current()).Graph_SetAudioTrack(null);
                else
                    ProgEngineWrapper.Owner.FindGraphByID(GraphID.Current()).Graph_SetAudioTrack(audiotracks[currentStream]);
                UIApi.m_pOsdManager.Actions_EnableSubtitles(bNeedEnabled);
                UIApi._m.ActionList_OnSubtitleChangeStatus();
                UIApi.m_pOsdManager.Actions_RefreshSmallMenuIfOpened(this);
            }
        }
    }

    /// <summary>
    /// Pauses live TV through the hybrid time shift and shows its OSD.
    /// </summary>
    class CnavPauseAction : BaseAction
    {
        public CnavPauseAction()
        {
            this._RcKey = "Pause";
        }
        public override EAction GetID()
        {
            return EAction.EAction_Pause;
        }
        public override EActionType GetActionType()
        {
            return EActionType.EActionType_TVPlayer;
        }
        public override String GetECommandString()
        {
            return "Pause";
        }
        public override String GetCaption()
        {
            return CPC.Loc.g.GetString("Action_Pause");
        }
        /// <summary>
        /// Marked as important for command-line handling.
        /// </summary>
        public override bool IsImportantCommandLineAction()
        {
            return true;
        }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            CPC.Engines.HybridTimeShift._m.Pause();
            UIApi.m_pOsdManager.Actions_ShowTimeShift(this);
            UIApi._m.ActionList_UpdateControlsState();
        }
    };

#if DUPLICATE // built from 015_ElmeVex/src/Actions/KeyActions.cs (CAction version for CActionList)
    /// <summary>
    /// The OK key opens either the channel list or the main menu, chosen by the UI option; any
    /// other option value leaves BoolResult untouched.
    /// </summary>
    class CkeyOK : BaseAction
    {
        public CkeyOK()
            : base()
        {
            this._BindKey_User = MyKeycode.KEYCODE_ENTER;
            this._RcKey = "OK";
        }
        public override EAction GetID()
        {
            return EAction.EAction_Ok;
        }
        public override String GetECommandString()
        {
            return "OK";
        }
        public override String GetCaption()
        {
            return PLoc.P.GetString("ActionOK");
        }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            switch (CMyOptions._m.UI.m_OkUsing)
            {
                case EOKUsing.ChannelList:
                    prm.BoolResult = UIApi.m_pOsdManager.Actions_ShowChanneList(this);
                    break;
                case EOKUsing.Menu:
                    prm.BoolResult = UIApi.m_pOsdManager.Actions_ShowMainDialog(this);
                    break;
            }
        }
        public override EActionType GetActionType()
        {
            return EActionType.EActionType_Global;
        }
        public override BaseAction.EOsdKeys GetOsdKeyCode()
        {
            return EOsdKeys.OK;
        }
    };
#endif


    /// <summary>
    /// Pages ten channels by forwarding an OSD key to the open dialog instead of zapping. It
    /// derives from the channel-minus action, yet sends Osd_Down10x.
    /// </summary>
    class CUp10x : CChMinus
    {
        public CUp10x()
            : base()
        {
            this._RcKey = "10Ch-";
            this._BindKey_User = MyKeycode.KEYCODE_PAGE_UP;
        }
        public override EAction GetID()
        {
            return EAction.EAction_Up10x;
        }
        public override EActionType GetActionType()
        {
            return EActionType.EActionType_ZapWork;
        }
        public override String GetECommandString()
        {
            return "Up10x";
        }
        public override String GetCaption()
        {
            return PLoc.P.GetString("Action10Up");
        }
        public override BaseAction.EOsdKeys GetOsdKeyCode()
        {
            return BaseAction.EOsdKeys.Down10;
        }
        /// <summary>
        /// The result tells whether the OSD consumed the key.
        /// </summary>
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            prm.BoolResult = UIApi.m_pOsdManager.Actions_SendRcKey((COSDManager.EKeys)this.GetOsdKeyCode());
        }
    }

    /// <summary>
    /// Counterpart of CUp10x: derives from channel-plus and sends Osd_Up10x.
    /// </summary>
    class CDown10x : CChPlus
    {
        public CDown10x()
            : base()
        {
            this._RcKey = "10Ch+";
            this._BindKey_User = MyKeycode.KEYCODE_PAGE_DOWN;
        }
        public override EAction GetID()
        {
            return EAction.EAction_Down10x;
        }
        public override EActionType GetActionType()
        {
            return EActionType.EActionType_ZapWork;
        }
        public override String GetECommandString()
        {
            return "Down10x";
        }
        public override String GetCaption()
        {
            return PLoc.P.GetString("Action10Down");
        }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            prm.BoolResult = UIApi.m_pOsdManager.Actions_SendRcKey((COSDManager.EKeys)this.GetOsdKeyCode());
        }
        public override BaseAction.EOsdKeys GetOsdKeyCode()
        {
            return BaseAction.EOsdKeys.Up10;
        }
    };


    class CMainOsdMenu : BaseAction
    {
        public CMainOsdMenu()
            : base()
        {
            this._BindKey_User = MyKeycode.KEYCODE_O;
            this._RcKey = "Main";
        }
        public override EAction GetID()
        {
            return EAction.EAction_MainMenu;
        }
        public override EActionType GetActionType()
        {
            return EActionType.EActionType_Menu;
        }
        public override String GetECommandString()
        {
            return "ShowOSDMainMenu";
        }
        public override String GetCaption()
        {
            return CPC.Loc.g.GetString("Main menu");
        }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            prm.BoolResult = UIApi.m_pOsdManager.Actions_ShowMainDialog(this);
        }
    };

    class CChannelInfoOsdMenu : BaseAction
    {
        public CChannelInfoOsdMenu()
            : base()
        {
            this._BindKey_User = MyKeycode.KEYCODE_I;
            this._RcKey = "Info";
        }
        public override EAction GetID()
        {
            return EAction.EAction_ChannelInfo;
        }
        public override EActionType GetActionType()
        {
            return EActionType.EActionType_ZapWork;
        }
        public override String GetECommandString()
        {
            return "ChannelInfo";
        }
        public override String GetCaption()
        {
            return PLoc.P.GetString("ActionChannelInfoOSD");
        }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            BaseEngine.Graph g = UIApi._m.ActionList_GetCurrentGraph();
            // Without a current graph the action returns early, leaving BoolResult at its prior
            // value.
            if (g == null)
                return;

            // Tells the info dialog whether any recording is running in the current graph.
            prm.BoolResult = UIApi.m_pOsdManager.Actions_Info(this, g.IsAnyRecordingInGraph() != null);
        }
    };

    class CTeletextOsdMenu : BaseAction
    {
        public CTeletextOsdMenu()
            : base()
        {
            this._BindKey_User = MyKeycode.KEYCODE_T;
            this._RcKey = "Teletext";
        }
        public override EAction GetID()
        {
            return EAction.EAction_Teletext;
        }
        public override EActionType GetActionType()
        {
            return EActionType.EActionType_Menu;
        }
        public override String GetECommandString()
        {
            return "Teletext";
        }
        public override String GetCaption()
        {
            return CPC.Loc.g.GetString("Teletext");
        }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            prm.BoolResult = UIApi.m_pOsdManager.Actions_Teletext(this);
        }
    };

    class CChannelListOsdMenu : BaseAction
    {
        public CChannelListOsdMenu()
            : base()
        {
            this._BindKey_User = MyKeycode.KEYCODE_L;
            this._RcKey = "ChannelList";
        }
        public override EAction GetID()
        {
            return EAction.EAction_OSDChannelList;
        }
        public override EActionType GetActionType()
        {
            return EActionType.EActionType_ZapWork;
        }
        public override String GetECommandString()
        {
            return "ChannelList";
        }
        public override String GetCaption()
        {
            return CPC.Loc.g.GetString("Channel list");
        }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            prm.BoolResult = UIApi.m_pOsdManager.Actions_ShowChanneList(this);
        }
    }
}
