using System;
using BaseEngine;
using BaseTypes;
using CommonWin32;
using CPC;
using PritaRio.Actions;
using System.Windows.Forms;
using CPC.Engines;
using static CPC.Loc;
using EngineWrapper;
using EngineWrapper.ProgEngine;
using PritaRio;

namespace ElmeVex.Actions
{
#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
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
            if (CMyOptions._m.UI.m_bVolumeKeyAsUpDown10x && String.IsNullOrEmpty(prm.String) && UIApi.m_pOsdManager.Actions_IsDialogPresent(COSDManager.EDialogType.NotVolume))
            {
                ActionsManager._m.Execute(EAction.EAction_Up10x);
            }
            else
            {
                // Adds one configured step to the current volume; any clamping is left to
                // SetVolume2.
                ActionsHelperFunctions.SetVolume2(CPC.Engines.Settings.CpcEnginesOptions.Volume + UIC.Options.VolumeStep, false);
                UIApi.m_pOsdManager.Actions_ShowVolume(this);
            }
        }
    };
#endif

#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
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
            if (CMyOptions._m.UI.m_bVolumeKeyAsUpDown10x && String.IsNullOrEmpty(prm.String) && UIApi.m_pOsdManager.Actions_IsDialogPresent(COSDManager.EDialogType.NotVolume))
            {
                ActionsManager._m.Execute(EAction.EAction_Down10x);
            }
            else
            {
                ActionsHelperFunctions.SetVolume2(CPC.Engines.Settings.CpcEnginesOptions.Volume - UIC.Options.VolumeStep, false);
                UIApi.m_pOsdManager.Actions_ShowVolume(this);
            }
        }
    };
#endif

#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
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
    class CSubtitleAction : CAction
    {
        public CSubtitleAction()
            : base()
        {
            m_RcKey = "Subtitles";
            m_Key = Keys.S;
            m_ActionType = EActionType.Video;
        }
        public override string GetSaveName()
        {
            return "Subtitle";
        }
        public override String GetCaption()
        {
            return CPC.Loc.g.GetString("Subtitles");
        }
        public override object Execute(string cmd)
        {
            BaseTypes.Channel pM = BaseEngine.CurrentGraph.GetCurrentChannel();
            int currentStream;
            var audiotracks = Tools.AudioTypes.GetAllAudioStreamsOfChannel(pM, null, out currentStream, true, false);
            // A channel with no streams has nothing to switch, so the action reports failure.
            if (audiotracks.Count < 1)
                return false;
            // If subtitles are currently off, the next state is on with the first stream.
            bool bNeedEnabled = !CPC.Engines.Settings.EnginesSettings.bEnableSubtitles;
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
            // Off clears the subtitle flag; the OSD state and the action list are then updated
            // to match.
            CPC.Engines.Settings.EnginesSettings.bEnableSubtitles = bNeedEnabled;
            if (bNeedEnabled)
                Tools.AudioTypes.SetCurrentStream(audiotracks[currentStream]);
            UIApi.m_pOsdManager.Actions_EnableSubtitles(bNeedEnabled);
            UIApi._m.ActionList_OnSubtitleChangeStatus();
            UIApi.m_pOsdManager.Actions_RefreshSmallMenuIfOpened(this);
            return true;
        }
    }

    /// <summary>
    /// Pauses live TV through the hybrid time shift and shows its OSD.
    /// </summary>
    class CnavPauseAction : CAction
    {
        public CnavPauseAction()
        {
            m_RcKey = "Pause";
            m_ActionType = EActionType.Navigation;
        }
        public override string GetSaveName()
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
        public override object Execute(string cmd)
        {
            CPC.Engines.HybridTimeShift._m.Pause();
            UIApi.m_pOsdManager.Actions_ShowTimeShift(this);
            UIApi._m.ActionList_UpdateControlsState();
            return true;
        }
    };

#if DUPLICATE // built from src/ElmeVex/Actions/KeyActions.cs (CAction version for CActionList)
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
                    prm.BoolResult = UIApi.m_pOsdManager.Actions_ShowChannelList(this);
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
    /// derives from the channel-minus action (same key, which zaps outside a dialog), yet sends
    /// Osd_Down10x.
    /// </summary>
    class CUp10x : CChMinus
    {
        public CUp10x()
            : base()
        {
            m_RcKey = "10Ch-";
            m_Key = Keys.PageUp;
            m_OSDKey = (COSDManager.EKeys)CPC.Actions.BaseAction.EOsdKeys.Down10;
        }
        public override string GetSaveName()
        {
            return "Up10x";
        }
        public override String GetCaption()
        {
            return PLoc.P.GetString("Action10Up");
        }
        /// <summary>
        /// The result tells whether the OSD consumed the key.
        /// </summary>
        public override object Execute(string cmd)
        {
            return UIApi.m_pOsdManager.Actions_SendRcKey(m_OSDKey);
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
            m_RcKey = "10Ch+";
            m_Key = Keys.PageDown;
            m_OSDKey = (COSDManager.EKeys)CPC.Actions.BaseAction.EOsdKeys.Up10;
        }
        public override string GetSaveName()
        {
            return "Down10x";
        }
        public override String GetCaption()
        {
            return PLoc.P.GetString("Action10Down");
        }
        public override object Execute(string cmd)
        {
            return UIApi.m_pOsdManager.Actions_SendRcKey(m_OSDKey);
        }
    };


    class CMainOsdMenu : CAction
    {
        public CMainOsdMenu()
            : base()
        {
            m_Key = Keys.O;
            m_RcKey = "Main";
            m_ActionType = EActionType.Service;
        }
        public override string GetSaveName()
        {
            return "ShowOSDMainMenu";
        }
        public override String GetCaption()
        {
            return CPC.Loc.g.GetString("Main menu");
        }
        public override object Execute(string cmd)
        {
            return UIApi.m_pOsdManager.Actions_ShowMainDialog(this);
        }
    };

    class CChannelInfoOsdMenu : CAction
    {
        public CChannelInfoOsdMenu()
            : base()
        {
            m_Key = Keys.I;
            m_RcKey = "Info";
            m_ActionType = EActionType.Service;
        }
        public override string GetSaveName()
        {
            return "ChannelInfo";
        }
        public override String GetCaption()
        {
            return PLoc.P.GetString("ActionChannelInfoOSD");
        }
        public override object Execute(string cmd)
        {
            BaseEngine.Graph g = UIApi._m.ActionList_GetCurrentGraph();
            // Without a current graph nothing is shown.
            if (g == null)
                return false;

            // Tells the info dialog whether any recording is running in the current graph.
            return UIApi.m_pOsdManager.Actions_Info(this, g.IsAnyRecordingInGraph() != null);
        }
    };

    class CTeletextOsdMenu : CAction
    {
        public CTeletextOsdMenu()
            : base()
        {
            m_Key = Keys.T;
            m_RcKey = "Teletext";
            m_ActionType = EActionType.Service;
        }
        public override string GetSaveName()
        {
            return "Teletext";
        }
        public override String GetCaption()
        {
            return CPC.Loc.g.GetString("Teletext");
        }
        public override object Execute(string cmd)
        {
            return UIApi.m_pOsdManager.Actions_Teletext(this);
        }
    };

    class CChannelListOsdMenu : CAction
    {
        public CChannelListOsdMenu()
            : base()
        {
            m_Key = Keys.L;
            m_RcKey = "ChannelList";
            m_ActionType = EActionType.ChangeChannel;
        }
        public override string GetSaveName()
        {
            return "ChannelList";
        }
        public override String GetCaption()
        {
            return CPC.Loc.g.GetString("Channel list");
        }
        public override object Execute(string cmd)
        {
            return UIApi.m_pOsdManager.Actions_ShowChannelList(this);
        }
    }
}
