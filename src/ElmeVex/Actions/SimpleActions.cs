using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using PritaRio;
using PritaRio.Actions;
using BaseEngineCP;
using ElmeVex.bc;
using CPC;
using CPC.Engines;
using Tools;

namespace ElmeVex.Actions
{
#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
    /// <summary>
    /// Volume-down action bound to the VOL- remote key, the keyboard volume key and the mouse
    /// wheel; may instead act as a 10x down key inside an open dialog.
    /// </summary>
    class CVolumeDownAction : CAction
    {
        public CVolumeDownAction() :base()
        {
            m_RcKey = "VOL-";
            m_Key = Keys.VolumeDown;
            m_MouseKey.m_Key = CMouseKey.EKeys.WheelDown;
            m_ActionType = EActionType.Volume;
        }
        public override string GetSaveName()
        {
            return "VolumeDown";
        }

        public override string GetCaption()
        {
            return Loc.GetString("ActionVolumeDown");
        }

        public override object Execute(string cmd)
        {
            // With the option on, no parameter given and a non-volume OSD dialog open, the volume
            // key is redirected to "Down10x" so it moves within that dialog instead of changing
            // volume.
            if (CMyOptions._m.UI.m_bVolumeKeyAsUpDown10x && string.IsNullOrEmpty(cmd) && UIApi.m_pOsdManager.Actions_IsDialogPresent(COSDManager.EDialogType.NotVolume))
                CActionList._m.ExecCmdLine("Down10x");
            else
            {
                // Lowers the volume by the configured step; range limiting, if any, is left to
                // SetVolume2.
                ActionFunctions.SetVolume2(CpcEnginesOptions.Volume - CMyOptions._m.UI.m_VolumeStep, false);
                UIApi.m_pOsdManager.Actions_ShowVolume(this);
            }
            return true;
        }
    }
#endif

#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
    class CZoomInAction : CAction
    {
        public CZoomInAction()
            : base()
        {
            m_RcKey = "Zoom In";
            m_Key = Keys.Add;
            m_OSDKey = COSDManager.EKeys.ZoomIn;
            m_ActionType = EActionType.ZoomLetterBox;

            // Ctrl+wheel up zooms in, while plain wheel down is taken by volume down, so the
            // modifier keeps the two apart.
            m_MouseKey.m_Key = CMouseKey.EKeys.WheelUp;
            m_MouseKey.m_Modifiers = Keys.Control;
        }
        public override string GetSaveName()
        {
            return "ZoomIn";
        }

        public override string GetCaption()
        {
            return Loc.GetString("ActionZoomIn");
        }

        public override object Execute(string cmd)
        {
            // The zoom level is read and set as a plain integer step of one; any clamping to a
            // valid range is left to SetVideoWindowZoom.
            int curZoom = UIApi._m.ActionList_GetCurrentGraph().VideoWindow_GetZoom();
            CActionList._m.SetVideoWindowZoom(UIApi._m.ActionList_GetCurrentGraph(), curZoom + 1);
            UIApi.m_pOsdManager.Actions_ShowZoom(this);

            return true;
        }
    }
#endif
#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
    class CZoomOutAction : CAction
    {
        public CZoomOutAction()
            : base()
        {
            m_RcKey = "Zoom out";
            m_Key = Keys.Subtract;
            m_ActionType = EActionType.ZoomLetterBox;
            m_OSDKey = COSDManager.EKeys.ZoomOut;

            // Ctrl is required so this does not clash with the plain wheel-down binding for
            // volume.
            m_MouseKey.m_Key = CMouseKey.EKeys.WheelDown;
            m_MouseKey.m_Modifiers = Keys.Control;
        }
        public override string GetSaveName()
        {
            return "ZoomOut";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionZoomOut");
        }

        public override object Execute(string cmd)
        {
            int curZoom = UIApi._m.ActionList_GetCurrentGraph().VideoWindow_GetZoom();
            CActionList._m.SetVideoWindowZoom(UIApi._m.ActionList_GetCurrentGraph(), curZoom - 1);
            UIApi.m_pOsdManager.Actions_ShowZoom(this);

            return true;
        }
    }
#endif

#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
    class CZoomAction : CAction
    {
        public CZoomAction()
            : base()
        {
            m_RcKey = "Zoom";
            m_Key = Keys.Z;
            m_ActionType = EActionType.ZoomLetterBox;
        }
        public override string GetSaveName()
        {
            return "Zoom";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionZoom");
        }

        public override object Execute(string cmd)
        {
            UIApi.m_pOsdManager.Actions_Zoom(this);

            return true;
        }
    }
#endif

#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
    class CRatioAction : CAction
    {
        public CRatioAction()
            : base()
        {
            m_RcKey = "Ratio";
            m_Key = Keys.V;
            m_ActionType = EActionType.ZoomLetterBox;
        }
        public override string GetSaveName()
        {
            return "Ratio";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionRatio");
        }

        public override object Execute(string cmd)
        {
            // Steps to the ratio after the current one; the order of the cycle is defined by
            // RatioFunctions.GetNextRatio.
            Ratio newRatio = RatioFunctions.GetNextRatio(UIApi._m.ActionList_GetCurrentGraph().VideoWindow_GetRatio());
            CActionList._m.SetVideoWindowRatio(UIApi._m.ActionList_GetCurrentGraph(), newRatio);
            UIApi.m_pOsdManager.Actions_RefreshSmallMenuIfOpened(this);

            return true;
        }
    }
#endif

#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
    class CLetterBoxAction : CAction
    {
        public CLetterBoxAction()
            : base()
        {
            m_RcKey = "LetterBox";
            m_Key = Keys.B;
            m_ActionType = EActionType.ZoomLetterBox;
        }
        public override string GetSaveName()
        {
            return "LetterBox";
        }

        public override string GetCaption()
        {
            return Loc.GetString("ActionLetterBox");
        }

        public override object Execute(string cmd)
        {
            // The platform API is fetched up front because the 2.21:1 step needs it to query
            // renderer capabilities.
            EngineApiBase.ProgEngine.IEnginePlatformApi api = EngineWrapper.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi;

            Graph graph = UIApi._m.ActionList_GetCurrentGraph();
            if (graph == null)
                return false;

            ELetterBox LetterBox = graph.VideoWindow_GetLetterBox();

            ELetterBox newLetterBox = ELetterBox.LetterBoxNone;
            // Cycles None -> 4:3 -> 16:9 -> 2.21:1 -> Rotate -> None; any value not listed falls
            // back to None.
            switch (LetterBox)
            {
                case ELetterBox.LetterBoxNone:
                    newLetterBox = ELetterBox.LetterBox4x3;
                    break;
                case ELetterBox.LetterBox4x3:
                    newLetterBox = ELetterBox.LetterBox16x9;
                    break;
                case ELetterBox.LetterBox16x9:
                    newLetterBox = ELetterBox.LetterBox_221x1;
                    break;
                case ELetterBox.LetterBox_221x1:
                    // The rotate step is offered only when the video renderer reports rotation
                    // support; otherwise 2.21:1 wraps straight back to None.
                    if ((api.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(null) & EngineApiBase.EVideoRenderCap.Rotation) == EngineApiBase.EVideoRenderCap.Rotation)
                        newLetterBox = ELetterBox.RotateDisplay;
                    else
                        newLetterBox = ELetterBox.LetterBoxNone;
                    break;
                case ELetterBox.RotateDisplay:
                    newLetterBox = ELetterBox.LetterBoxNone;
                    break;
            }

            CActionList._m.SetLetterBox(graph, newLetterBox);
            UIApi.m_pOsdManager.Actions_RefreshSmallMenuIfOpened(this);

            return true;
        }
    }
#endif

#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
    class C3DAction : CAction
    {
        public C3DAction()
            : base()
        {
            m_RcKey = "3D";
            m_Key = Keys.D;
            m_ActionType = EActionType.ZoomLetterBox;
        }
        public override string GetSaveName()
        {
            return "3D";
        }

        public override string GetCaption()
        {
            return Loc.GetString("Action3D");
        }

        public override object Execute(string cmd)
        {
            Graph graph = UIApi._m.ActionList_GetCurrentGraph();
            if (graph == null)
                return false;

            E3DFormat f3d = graph.VideoWindow_Get3DFormat();
            E3DFormat new3d = E3DFormat.Video2D;
            // Toggles between 2D and anaglyph; side-by-side also returns to 2D, so side-by-side is
            // only reached through the swap action.
            switch (f3d)
            {
                case E3DFormat.Video2D:
                    new3d = E3DFormat.Anaglyph;
                    break;
                case E3DFormat.Side_By_Side:
                    new3d = E3DFormat.Video2D;
                    break;
                case E3DFormat.Anaglyph:
                    new3d = E3DFormat.Video2D;
                    break;
            }
            CActionList._m.Set3DFormat(graph, new3d);

            // Control states are refreshed because the 3D format changes what other controls show.
            UIApi._m.ActionList_UpdateControlsState();

            return true;
        }
    }
#endif
#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
    class C3DSwapLRAction : CAction
    {
        public C3DSwapLRAction()
            : base()
        {
            m_RcKey = "Swap LR frames";
            m_Key = Keys.F7;
            m_ActionType = EActionType.ZoomLetterBox;
        }
        public override string GetSaveName()
        {
            return "3DSwapLR";
        }

        public override string GetCaption()
        {
            return Loc.GetString("Action3DSwapLR");
        }

        public override object Execute(string cmd)
        {
            Graph graph = UIApi._m.ActionList_GetCurrentGraph();
            if (graph == null)
                return false;

            E3DFormat f3d = graph.VideoWindow_Get3DFormat();
            // Swapping has no meaning for 2D video, so it is a no-op that still reports success.
            if (f3d == E3DFormat.Video2D)
                return true;

            E3DFormat new3d = E3DFormat.Video2D;
            // Alternates between anaglyph and side-by-side; any other 3D format becomes 2D.
            switch (f3d)
            {
                case E3DFormat.Anaglyph:
                    new3d = E3DFormat.Side_By_Side;
                    break;
                case E3DFormat.Side_By_Side:
                    new3d = E3DFormat.Anaglyph;
                    break;
            }
            CActionList._m.Set3DFormat(graph, new3d);

            UIApi._m.ActionList_UpdateControlsState();

            return true;
        }
    }
#endif
#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
    class CParallaxPlusAction : CAction
    {
        public CParallaxPlusAction()
            : base()
        {
            m_RcKey = "Parallax+";
            m_Key = Keys.F11;
            m_KbModifier = Keys.Shift;
            m_ActionType = EActionType.ZoomLetterBox;
        }
        public override string GetSaveName()
        {
            return "ParallaxPlus";
        }

        public override string GetCaption()
        {
            return Loc.GetString("ParallaxPlus");
        }

        public override object Execute(string cmd)
        {
            Graph graph = UIApi._m.ActionList_GetCurrentGraph();
            if (graph == null)
                return false;

            // Parallax only applies to 3D output; in 2D the key is ignored but still reported as
            // handled.
            if (graph.VideoWindow_Get3DFormat() == E3DFormat.Video2D)
                return true;

            // Parallax is read and written through static Graph members, not through the current
            // graph instance, so the change is not tied to this graph; the step is one unit with
            // no range check here.
            Graph.SetParallax(Graph.GetParallax() + 1);
            return true;
        }
    }
#endif
#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
    class CParallaxMinusAction : CAction
    {
        public CParallaxMinusAction()
            : base()
        {
            m_RcKey = "Parallax-";
            m_Key = Keys.F12;
            m_KbModifier = Keys.Shift;
            m_ActionType = EActionType.ZoomLetterBox;
        }
        public override string GetSaveName()
        {
            return "ParallaxMinus";
        }

        public override string GetCaption()
        {
            return Loc.GetString("ParallaxMinus");
        }

        public override object Execute(string cmd)
        {
            Graph graph = UIApi._m.ActionList_GetCurrentGraph();
            if (graph == null)
                return false;

            if (graph.VideoWindow_Get3DFormat() == E3DFormat.Video2D)
                return true;

            // Same as parallax plus: one unit down on the static value, no range check here.
            Graph.SetParallax(Graph.GetParallax() - 1);
            return true;
        }
    }
#endif
#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
    class CHistoryLastChannelAction : CAction
    {
        public CHistoryLastChannelAction()
            : base()
        {
            m_RcKey = "Last channel";
            m_ActionType = EActionType.ChannelsHistory;
        }
        public override string GetSaveName()
        {
            return "LastChannel";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionLastChannel");
        }
        public override bool IsImportantCommandLineAction()
        {
            return true;
        }
        public override object Execute(string cmd)
        {
            // DoLastChannel signals failure by including "!" in its returned string; any other
            // result counts as success.
            return (ChannelsHistory._m.DoLastChannel().IndexOf("!") < 0);
        }
    }
#endif

#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
    class CHistoryBackAction : CAction
    {
        public CHistoryBackAction()
            : base()
        {
            m_ActionType = EActionType.ChannelsHistory;
        }
        public override string GetSaveName()
        {
            return "BackChannel";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionBackChannel");
        }
        public override bool IsImportantCommandLineAction()
        {
            return true;
        }
        public override object Execute(string cmd)
        {
            // Steps exactly one entry back in channel history; the result reports whether the step
            // was possible.
            return ChannelsHistory._m.Back(1);
        }
    }
#endif

#if DUPLICATE // built from src/ElmeVex/Actions/Actions.cs
    class CHistoryForwardAction : CAction
    {
        public CHistoryForwardAction()
            : base()
        {
            m_ActionType = EActionType.ChannelsHistory;
        }
        public override string GetSaveName()
        {
            return "ForwardChannel";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionForwardChannel");
        }
        public override bool IsImportantCommandLineAction()
        {
            return true;
        }
        public override object Execute(string cmd)
        {
            // Steps exactly one entry forward in channel history; the result reports whether the
            // step was possible.
            return ChannelsHistory._m.Forward(1);
        }
    }
#endif

    /// <summary>
    /// Stops a recording and then deletes its files from disk. An empty parameter targets the
    /// current graph's manual recording; otherwise the parameter is the record process number.
    /// </summary>
    class CCancelRecordAction : CAction
    {
        public CCancelRecordAction()
            : base()
        {
            m_ActionType = EActionType.Record;
        }
        public override string GetSaveName()
        {
            return "CancelRecord";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionCancelRecording");
        }
        public override bool IsSchedulerAction()
        {
            return true;
        }
        public override bool IsImportantCommandLineAction()
        {
            return true;
        }
        public override object Execute(string cmd)
        {
            {
                Graph graph = UIApi._m.ActionList_GetCurrentGraph();
                // A missing current graph or an invalid graph ID fails the action, like the
                // letterbox and 3D actions.
                if (graph == null || graph.ID.IsInvalid)
                    return false;

                RecordProcessID recordID = null;
                if (!string.IsNullOrEmpty(cmd))
                {
                    // A non-numeric parameter is not rejected: TryParse leaves id at 0 and a
                    // record ID with number 0 on the current graph is built.
                    int.TryParse(cmd, out int id);
                    recordID = new EngineWrapper.ProgEngine.XtvRecordProcessID(GraphID.Current(), id);
                }
                else
                {
                    recordID = graph.GetManualRecordProcessID();
                }

                string fn = "";
                if (recordID != null)
                {
                    var r = recordID.GetStatus();
                    if (r != null)
                        fn = r.m_FileName;
                }

                // The chosen recording is stopped before its files are deleted; the file name must be
                // read first because the status may no longer be available once the recording ends.
                if (string.IsNullOrEmpty(cmd))
                    CActionList._m.ExecCmdLine("StopRecord");
                else
                {
                    recordID.Stop();
                    UIApi._m.ActionList_UpdateControlsState();
                }

                if (!string.IsNullOrEmpty(fn))
                {
                    // Deletes every file in the recording's directory whose name is the
                    // recording's base name followed by an extension, so companion files made
                    // beside it go too. For "C:\rec\news.ts" the pattern is "news.*", which does
                    // not match an unrelated "newsday.ts" in the same folder.
                    string pattern = Path.GetFileNameWithoutExtension(fn) + ".*";
                    foreach (string ms in Directory.GetFiles(Path.GetDirectoryName(fn), pattern))
                    {
                        File.Delete(ms);
                    }
                }

                ChList.RecordedTreeView.CreatelistOrRefreshIfNeed();
            }

            return true;
        }
    }

    class CRecordAction : CAction
    {
        public CRecordAction()
            : base()
        {
            m_RcKey = "Record";
            m_Key = Keys.R;
            m_ActionType = EActionType.Record;
        }
        public override string GetSaveName()
        {
            return "Record";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionRecord");
        }

        public override bool IsSchedulerAction()
        {
            return true;
        }

        public override string GetParamHint()
        {
            return Loc.GetString("ActionHintStartRecording");
        }

        public override bool IsImportantCommandLineAction()
        {
            return true;
        }

        public override object Execute(string cmd)
        {
            if (UIApi._m.ActionList_GetCurrentGraph().ID.IsInvalid)
                return false;

            // Acts as a toggle: starts a recording when the graph has none running, otherwise
            // stops the recording.
            if (UIApi._m.ActionList_GetCurrentGraph().IsAnyRecordingInGraph() == null)
            {
                // A parameter is passed on after "@" so StartRecord receives the same argument;
                // success means the command line reported a positive count.
                if (!string.IsNullOrEmpty(cmd))
                    return CActionList._m.ExecCmdLine("StartRecord@" + cmd) > 0;
                else
                    return CActionList._m.ExecCmdLine("StartRecord") > 0;
            }
            else
            {
                return CActionList._m.ExecCmdLine("StopRecord") > 0;
            }
        }
    }

    class CExitAction : CAction
    {
        public CExitAction()
            : base()
        {
            m_RcKey = "Exit";
            m_Key = Keys.X;
            m_ActionType = EActionType.System;
        }
        public override string GetSaveName()
        {
            return "Exit";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionExit");
        }
        public override bool IsSchedulerAction()
        {
            return true;
        }
        public override bool IsImportantCommandLineAction()
        {
            return true;
        }

        /// <summary>
        /// Runs on the async path so that shutdown happens outside the caller's execution of the
        /// action.
        /// </summary>
        protected override void AsyncExecuteMethod(object obj)
        {
            UIApi._m.ActionList_Exit();
        }

        public override object Execute(string cmd)
        {
            // Exit is queued rather than run inline and reported as successful at once, before
            // shutdown finishes.
            AsyncExecute(null);
            return true;
        }
    }

    class СChangeAudioStreamAction : CAction
    {
        public СChangeAudioStreamAction()
            : base()
        {
            m_RcKey = "ChangeAudio";
            m_Key = Keys.A;
            m_ActionType = EActionType.Sound;
        }
        public override string GetSaveName()
        {
            return "ChangeAudio";
        }

        public override string GetCaption()
        {
            return Loc.GetString("ActionChangeAudio");
        }

        public override object Execute(string cmd)
        {
            int aoStreamIdx;
            List<StreamItem> aoStreams = AudioTypes.GetAllAudioStreamsOfChannel(BaseEngine.CurrentGraph.GetCurrentChannel(), null, out aoStreamIdx, false, false);
            // With fewer than two audio streams there is nothing to switch to, so the action
            // reports failure.
            if (aoStreams.Count < 2)
                return false;
            // Advances to the next stream and wraps around: with 3 streams and index 2, (2 + 1) %
            // 3 selects stream 0.
            ActionFunctions.SetCurrentStream(aoStreams[(aoStreamIdx + 1) % (aoStreams.Count)]);
            UIApi.m_pOsdManager.Actions_RefreshSmallMenuIfOpened(this);
            return true;
        }
    }

    class CmfFullScreenAction : CAction
    {
        public CmfFullScreenAction()
            : base()
        {
            m_RcKey = "FullScreen";
            m_Key = Keys.F;
            m_MouseKey.m_Key = CMouseKey.EKeys.LeftDbl;
            m_ActionType = EActionType.System;
        }
        public override string GetSaveName()
        {
            return "FullScreen";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionFullscreen");
        }

        public override object Execute(string cmd)
        {
            // Toggles between fullscreen and normal; any mode other than fullscreen, including TV
            // window, goes to fullscreen.
            if (UIApi._m.ActionList_GetMainWindowMode() == EMainFormMode.Fullscreen)
                UIApi._m.ActionList_SetMainWindowMode(EMainFormMode.Normal);
            else
                UIApi._m.ActionList_SetMainWindowMode(EMainFormMode.Fullscreen);

            return true;
        }
    }

    class CmfTvWindowAction : CAction
    {
        public CmfTvWindowAction()
            : base()
        {
            m_Key = Keys.W;
            m_MouseKey.m_Key = CMouseKey.EKeys.Middle;
            m_ActionType = EActionType.System;
        }
        public override string GetSaveName()
        {
            return "WindowMode";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionTVWindow");
        }

        public override object Execute(string cmd)
        {
            // Toggles between TV window and normal; any other mode, including fullscreen, goes to
            // TV window.
            if (UIApi._m.ActionList_GetMainWindowMode() == EMainFormMode.TvWindow)
                UIApi._m.ActionList_SetMainWindowMode(EMainFormMode.Normal);
            else
                UIApi._m.ActionList_SetMainWindowMode(EMainFormMode.TvWindow);

            return true;
        }
    }

    class CmfTvWindowFullScreenNormalAction : CAction
    {
        public CmfTvWindowFullScreenNormalAction()
            : base()
        {
            m_ActionType = EActionType.System;
        }
        public override string GetSaveName()
        {
            return "NormalWindowFullscreenMode";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionNormal_TV_Fullscreen");
        }

        public override object Execute(string cmd)
        {
            // Cycles Normal -> Fullscreen -> TV window -> Normal; any other mode is left
            // unchanged.
            switch (UIApi._m.ActionList_GetMainWindowMode())
            {
                case EMainFormMode.TvWindow:
                    UIApi._m.ActionList_SetMainWindowMode(EMainFormMode.Normal);
                    break;
                case EMainFormMode.Normal:
                    UIApi._m.ActionList_SetMainWindowMode(EMainFormMode.Fullscreen);
                    break;
                case EMainFormMode.Fullscreen:
                    UIApi._m.ActionList_SetMainWindowMode(EMainFormMode.TvWindow);
                    break;
            }
            return true;
        }
    }

    class CnavPlayAction : CAction
    {
        public CnavPlayAction()
            : base()
        {
            m_RcKey = "Play";
            m_ActionType = EActionType.Navigation;
        }
        public override string GetSaveName()
        {
            return "Play";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionPlay");
        }
        public override EParamType GetParamType()
        {
            return EParamType.FileNAme;
        }

        public override bool IsImportantCommandLineAction()
        {
            return true;
        }
        public override object Execute(string cmd)
        {
            // The parameter is taken as a file name and passed to time-shift playback; the OSD and
            // control states are refreshed afterwards to show the new playback state.
            HybridTimeShift._m.Play(ParseStrParam(cmd));
            UIApi.m_pOsdManager.Actions_ShowTimeShift(this);
            UIApi._m.ActionList_UpdateControlsState();
            return true;

        }
    }
}
