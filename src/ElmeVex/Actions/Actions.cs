/*
 * Defines a set of CAction subclasses. In its constructor each sets an action category and, for
 * most, a remote-control key name and keyboard or mouse shortcut. Each provides a save name, a
 * localized caption and an Execute that works on the current playback graph, the volume options,
 * the channel history or the node selected in the channel list. Most Execute methods read a
 * current value (zoom, ratio, letterbox, 3D format, parallax) and write the next value back
 * through CActionList._m or Graph. They then ask the OSD manager to show or refresh a display, or
 * call ActionList_UpdateControlsState. Most return true when handled and false when there is no
 * graph, node or channel to act on, and power-off does its work through AsyncExecute.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC;
using EngineWrapper;
using EngineWrapper.ProgEngine;
using CommonWin32;
using PritaRio.Actions;
using PritaRio;
using ElmeVex.bc;
using CPC.Engines.Settings;

namespace ElmeVex.Actions
{
    /// <summary>
    /// Power-off action with no keyboard shortcut, offered both to the scheduler and as an
    /// important command-line action.
    /// </summary>
    class CPowerOffAction : CAction
    {
        public CPowerOffAction()
        {
            m_RcKey = "Power Off";
            m_ActionType = EActionType.System;
        }
        public override string GetSaveName()
        {
            return "PowerOff";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionPowerOff");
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
        /// Runs on the path started by AsyncExecute. The launcher is force-closed first, and
        /// PowerOff(false) is reached only when ActionList_StopEngineBeforePowerOff returns true,
        /// so a false result leaves the system running.
        /// </summary>
        protected override void AsyncExecuteMethod(object obj)
        {

            CommonWin32.MeldaTraExtAPI.RemoteControlOptions.ForceCloseLuancher();

            if (UIApi._m.ActionList_StopEngineBeforePowerOff())
                SleepControl.PowerOff(false);
        }
        /// <summary>
        /// cmd is ignored, and true is returned as soon as AsyncExecute returns, so the result does
        /// not report whether power-off happened.
        /// </summary>
        override public object Execute(string cmd)
        {
            AsyncExecute(null);
            return true;
        }
    }


    /// <summary>
    /// Ignores cmd and hands itself to the OSD manager to show the equalizer panel; GetParamHint
    /// only supplies the localized hint text for the settings UI.
    /// </summary>
    class CEqualizerPanelAction : CAction
    {
        public CEqualizerPanelAction()
        {
            m_RcKey = "Equalizer";
            m_Key = Keys.Q;
            m_ActionType = EActionType.Sound;
        }
        public override string GetSaveName()
        {
            return "EqualizerPanel";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionEqualizerPanel");
        }
        public override string GetParamHint()
        {
            return Loc.GetString("ActionHintOnlyInProgTV");
        }
        override public object Execute(string cmd)
        {
            UIApi.m_pOsdManager.Actions_ShowEqualizerPanel(this);
            return true;
        }
    }


    class CMuteAction : CAction
    {
        public CMuteAction()
        {
            m_RcKey = "Mute";
            m_Key = Keys.M;
            m_ActionType = EActionType.Sound;
        }
        public override string GetSaveName()
        {
            return "Mute";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionMute");
        }
        public override string GetParamHint()
        {
            return Loc.GetString("ActionHintMute");
        }
        /// <summary>
        /// Declaring a parameter lets callers pass "on" or "off" to Execute instead of toggling.
        /// </summary>
        public override EParamType GetParamType()
        {
            return EParamType.Param;
        }
        public override bool IsSchedulerAction()
        {
            return true;
        }
        /// <summary>
        /// cmd is matched after ToLower, so "ON" works like "on"; ToLower is called directly on
        /// cmd, so it must not be null. "on" passes true and "off" passes false as SetVolume2's
        /// second argument, and any other text, including an empty string, passes the inverse of
        /// the current Mute option, which toggles it. The volume level is sent again unchanged.
        /// </summary>
        public override object Execute(string cmd)
        {
            if (cmd.ToLower() == "on")
                ActionFunctions.SetVolume2(CpcEnginesOptions.Volume, true);
            else if (cmd.ToLower() == "off")
                ActionFunctions.SetVolume2(CpcEnginesOptions.Volume, false);
            else
                ActionFunctions.SetVolume2(CpcEnginesOptions.Volume, !CpcEnginesOptions.Mute);

            // The result is inverted: the action returns false when Actions_ShowVolume returns
            // true, and true otherwise.
            if (UIApi.m_pOsdManager.Actions_ShowVolume(this))
                return false;

            return true;
        }
    }


    class CVolumeUpAction : CAction
    {
        public CVolumeUpAction()
        {
            m_RcKey = "VOL+";
            m_Key = Keys.VolumeUp;
            // Shares WheelUp with ZoomIn; ZoomIn's binding adds the Control modifier, so the plain
            // wheel stays on volume.
            m_MouseKey.m_Key = CMouseKey.EKeys.WheelUp;
            m_ActionType = EActionType.Sound;
        }
        public override string GetSaveName()
        {
            return "VolumeUp";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionVolumeUp");
        }

        override public object Execute(string cmd)
        {
            // A bare key press (cmd empty), with m_bVolumeKeyAsUpDown10x on and a NotVolume dialog
            // present per Actions_IsDialogPresent, is redirected to the "Up10x" command line
            // instead of changing volume.
            if (CMyOptions._m.UI.m_bVolumeKeyAsUpDown10x && string.IsNullOrEmpty(cmd) && UIApi.m_pOsdManager.Actions_IsDialogPresent(COSDManager.EDialogType.NotVolume))
                CActionList._m.ExecCmdLine("Up10x");
            else
            {
                // Adds m_VolumeStep to the current volume, for example 50 with a step of 5 asks
                // for 55; no clamping is done here. The second argument is false even when Mute
                // was set.
                ActionFunctions.SetVolume2(CpcEnginesOptions.Volume + CMyOptions._m.UI.m_VolumeStep, false);
                UIApi.m_pOsdManager.Actions_ShowVolume(this);
            }
            return true;
        }
    }


    class CVolumeDownAction : CAction
    {
        public CVolumeDownAction()
        {
            m_RcKey = "VOL-";
            m_Key = Keys.VolumeDown;
            m_MouseKey.m_Key = CMouseKey.EKeys.WheelDown;
            m_ActionType = EActionType.Sound;
        }
        public override string GetSaveName()
        {
            return "VolumeDown";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionVolumeDown");
        }

        override public object Execute(string cmd)
        {
            // Same redirect rule as VolumeUp, sending "Down10x" when all three conditions hold.
            if (CMyOptions._m.UI.m_bVolumeKeyAsUpDown10x && string.IsNullOrEmpty(cmd) && UIApi.m_pOsdManager.Actions_IsDialogPresent(COSDManager.EDialogType.NotVolume))
                CActionList._m.ExecCmdLine("Down10x");
            else
            {
                // Subtracts the step, for example 50 - 5 asks for 45; a result below zero is
                // passed on unchanged, and false is again passed as the second argument.
                ActionFunctions.SetVolume2(CpcEnginesOptions.Volume - CMyOptions._m.UI.m_VolumeStep, false);
                UIApi.m_pOsdManager.Actions_ShowVolume(this);
            }
            return true;
        }
    }


    class CZoomInAction : CAction
    {
        public CZoomInAction()
        {
            m_RcKey = "Zoom In";
            // Bound to the numeric-keypad plus key, to an OSD zoom-in key and to Ctrl plus wheel
            // up.
            m_Key = Keys.Add;
            m_OSDKey = COSDManager.EKeys.ZoomIn;
            m_ActionType = EActionType.Video;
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

        override public object Execute(string cmd)
        {
            // Reads the zoom step from the current graph and asks CActionList to set one step
            // higher, for example 2 becomes 3. No range limit is applied here, and the OSD zoom
            // display is shown afterwards.
            int zoom = UIApi._m.ActionList_GetCurrentGraph().VideoWindow_GetZoom();
            CActionList._m.SetVideoWindowZoom(UIApi._m.ActionList_GetCurrentGraph(),zoom + 1);
            UIApi.m_pOsdManager.Actions_ShowZoom(this);
            return true;
        }
    }


    class CZoomOutAction : CAction
    {
        public CZoomOutAction()
        {
            m_RcKey = "Zoom out";
            m_Key = Keys.Subtract;
            m_ActionType = EActionType.Video;
            m_OSDKey = COSDManager.EKeys.ZoomOut;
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

        override public object Execute(string cmd)
        {
            // Mirror of ZoomIn with zoom - 1, for example 3 becomes 2, bound to keypad minus and
            // Ctrl plus wheel down.
            int zoom = UIApi._m.ActionList_GetCurrentGraph().VideoWindow_GetZoom();
            CActionList._m.SetVideoWindowZoom(UIApi._m.ActionList_GetCurrentGraph(),zoom - 1);
            UIApi.m_pOsdManager.Actions_ShowZoom(this);
            return true;
        }
    }


    class CZoomAction : CAction
    {
        public CZoomAction()
        {
            m_RcKey = "Zoom";
            m_Key = Keys.Z;
            m_ActionType = EActionType.Video;
        }
        public override string GetSaveName()
        {
            return "Zoom";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionZoom");
        }
        override public object Execute(string cmd)
        {
            // Unlike ZoomIn and ZoomOut, this does not change the zoom itself; it passes the
            // action to the OSD manager's Actions_Zoom and ignores cmd.
            UIApi.m_pOsdManager.Actions_Zoom(this);
            return true;
        }
    }


    class CRatioAction : CAction
    {
        public CRatioAction()
        {
            m_RcKey = "Ratio";
            m_Key = Keys.V;
            m_ActionType = EActionType.Video;
        }
        public override string GetSaveName()
        {
            return "Ratio";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionRatio");
        }

        override public object Execute(string cmd)
        {
            // GetNextRatio maps the graph's current ratio to the one after it, and that value is
            // set back on the same graph before the small-menu refresh call.
            Ratio ratio = Tools.RatioFunctions.GetNextRatio(UIApi._m.ActionList_GetCurrentGraph().VideoWindow_GetRatio());
            CActionList._m.SetVideoWindowRatio(UIApi._m.ActionList_GetCurrentGraph(),ratio);
            UIApi.m_pOsdManager.Actions_RefreshSmallMenuIfOpened(this);
            return true;
        }
    }


    class CLetterBoxAction : CAction
    {
        public CLetterBoxAction()
        {
            m_RcKey = "LetterBox";
            m_Key = Keys.B;
            m_ActionType = EActionType.Video;
        }
        public override string GetSaveName()
        {
            return "LetterBox";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ActionLetterBox");
        }

        override public object Execute(string cmd)
        {
            // Cycles NONE, 4:3, 16:9, 16:10, then SuperZoom, then back to NONE. With no current
            // graph it returns false and changes nothing.
            BaseEngine.Graph cGraph = UIApi._m.ActionList_GetCurrentGraph();
            if (null == cGraph)
                return false;
            ELetterBox eLetterBox = cGraph.VideoWindow_GetLetterBox();
            // A current mode not listed in the switch keeps this default, so it is reset to NONE.
            ELetterBox eSetLetterBox = ELetterBox.LBM_NONE;
            switch (eLetterBox)
            {
                case ELetterBox.LBM_NONE:
                    eSetLetterBox = ELetterBox.LBM_4_3;
                    break;

                case ELetterBox.LBM_4_3:
                    eSetLetterBox = ELetterBox.LBM_16_9;
                    break;

                case ELetterBox.LBM_16_9:
                    eSetLetterBox = ELetterBox.LBM_16_10;
                    break;

                case ELetterBox.LBM_16_10:
                    // From 16:10 the cycle goes to SuperZoom only when the render caps mask
                    // contains every bit of VRC_SupperZoom; otherwise it wraps straight back to
                    // NONE, skipping SuperZoom.
                    if ((CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(null) & EVideoRenderCaps.VRC_SupperZoom) != EVideoRenderCaps.VRC_SupperZoom)
                        eSetLetterBox = ELetterBox.LBM_NONE;
                    else
                        eSetLetterBox = ELetterBox.LBM_SuperZoom;
                    break;


                case ELetterBox.LBM_SuperZoom:
                    eSetLetterBox = ELetterBox.LBM_NONE;
                    break;

            }
            // The chosen mode is applied through CActionList rather than directly on the graph,
            // and the small menu is then refreshed.
            CActionList._m.SetLetterBox(cGraph, eSetLetterBox);
            UIApi.m_pOsdManager.Actions_RefreshSmallMenuIfOpened(this);
            return true;
        }
    }

    class C3DAction : CAction
    {
        public C3DAction()
        {
            m_RcKey = "3D";
            m_Key = Keys.D;
            m_ActionType = EActionType.Video;

        }

        public override string GetSaveName()
        {
            return "3D";
        }
        public override string GetCaption()
        {
            return Loc.GetString("Action3D");
        }


        override public object Execute(string cmd)
        {
            BaseEngine.Graph cGraph = UIApi._m.ActionList_GetCurrentGraph();
            if (null == cGraph)
                return false;

            // Toggle: 2D becomes left-right 3D, and either stereo order (LR or RL) goes back to
            // 2D, so RL never becomes LR here. Any other format keeps the m2D default.
            BaseTypes.E3DFormat e3dFormat = cGraph.VideoWindow_Get3DFormat();
            BaseTypes.E3DFormat eSet3dFormat = BaseTypes.E3DFormat.m2D;
            switch (e3dFormat)
            {
                case BaseTypes.E3DFormat.m2D:
                    eSet3dFormat = BaseTypes.E3DFormat.m3D_LR;
                    break;

                case BaseTypes.E3DFormat.m3D_RL:
                    eSet3dFormat = BaseTypes.E3DFormat.m2D;
                    break;

                case BaseTypes.E3DFormat.m3D_LR:
                    eSet3dFormat = BaseTypes.E3DFormat.m2D;
                    break;


            }
            CActionList._m.Set3DFormat(cGraph, eSet3dFormat);
            // Called after the format change so controls reflect the new state.
            UIApi._m.ActionList_UpdateControlsState();
            return true;
        }
    }



    class C3DSwapLRAction : CAction
    {
        public C3DSwapLRAction()
        {
            m_RcKey = "Swap LR frames";
            m_Key = Keys.F7;
            m_ActionType = EActionType.Video;

        }

        public override string GetSaveName()
        {
            return "3DSwapLR";
        }
        public override string GetCaption()
        {
            return Loc.GetString("Action3DSwapLR");
        }


        /// <summary>
        /// Swaps eye order LR and RL only when the view is already 3D. In 2D it returns true with
        /// nothing changed, and with no graph it returns false.
        /// </summary>
        override public object Execute(string cmd)
        {
            BaseEngine.Graph cGraph = UIApi._m.ActionList_GetCurrentGraph();
            if (null == cGraph)
                return false;

            BaseTypes.E3DFormat e3DFormat = cGraph.VideoWindow_Get3DFormat();
            if (BaseTypes.E3DFormat.m2D == e3DFormat)
                return true;

            // Reached only for non-2D formats; a 3D format other than LR or RL keeps this m2D
            // value and so switches the view to 2D.
            BaseTypes.E3DFormat eSet3DFormat = BaseTypes.E3DFormat.m2D;

            switch (e3DFormat)
            {
                case BaseTypes.E3DFormat.m3D_LR:
                    eSet3DFormat = BaseTypes.E3DFormat.m3D_RL;
                    break;

                case BaseTypes.E3DFormat.m3D_RL:
                    eSet3DFormat = BaseTypes.E3DFormat.m3D_LR;
                    break;
            }

            CActionList._m.Set3DFormat(cGraph, eSet3DFormat);
            UIApi._m.ActionList_UpdateControlsState();
            return true;
        }
    }


    class CParallaxPlusAction : CAction
    {
        public CParallaxPlusAction()
        {
            m_RcKey = "Parallax+";
            m_Key = Keys.F11;
            m_KbModifier = Keys.Shift;
            m_ActionType = EActionType.Video;
        }
        public override string GetSaveName()
        {
            return "ParallaxPlus";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ParallaxPlus");
        }
        /// <summary>
        /// cGraph is used only to check that a graph exists and is in 3D; the change goes through
        /// the static Graph.GetParallax and SetParallax. For example 3 becomes 4; in 2D it returns
        /// true without changing anything, and no bound is applied.
        /// </summary>
        override public object Execute(string cmd)
        {
            BaseEngine.Graph cGraph = UIApi._m.ActionList_GetCurrentGraph();
            if (null == cGraph)
                return false;

            BaseTypes.E3DFormat e3DFormat = cGraph.VideoWindow_Get3DFormat();
            if (BaseTypes.E3DFormat.m2D == e3DFormat)
                return true;

            BaseEngine.Graph.SetParallax(BaseEngine.Graph.GetParallax() + 1);



            return true;
        }
    }

    class CParallaxMinusAction : CAction
    {
        public CParallaxMinusAction()
        {
            m_RcKey = "Parallax-";
            m_Key = Keys.F12;
            m_KbModifier = Keys.Shift;
            m_ActionType = EActionType.Video;
        }
        public override string GetSaveName()
        {
            return "ParallaxMinus";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ParallaxMinus");
        }
        /// <summary>
        /// Same as ParallaxPlus but subtracts 1 (for example 3 becomes 2), bound to Shift+F12.
        /// </summary>
        override public object Execute(string cmd)
        {
            BaseEngine.Graph cGraph = UIApi._m.ActionList_GetCurrentGraph();
            if (null == cGraph)
                return false;

            BaseTypes.E3DFormat e3DFormat = cGraph.VideoWindow_Get3DFormat();
            if (BaseTypes.E3DFormat.m2D == e3DFormat)
                return true;

            BaseEngine.Graph.SetParallax(BaseEngine.Graph.GetParallax() - 1);



            return true;
        }
    }




    class CHistoryLastChannelAction : CAction
    {
        public CHistoryLastChannelAction()
        {
            m_RcKey = "Last channel";
            m_ActionType = EActionType.ChangeChannel;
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
        /// <summary>
        /// DoLastChannel returns a string, and the action counts as successful only when that
        /// string contains no '!' character anywhere.
        /// </summary>
        override public object Execute(string cmd)
        {
            CPC.Engines.Storage.ChannelsHistory chH = CPC.Engines.Storage.ChannelsHistory._m;
            return chH.DoLastChannel().IndexOf("!") < 0;
        }
    }

    /// <summary>
    /// Unlike most actions here, no remote-control key or shortcut is set, only the channel-change
    /// category.
    /// </summary>
    class CHistoryBackAction : CAction
    {
        public CHistoryBackAction()
        {
            m_ActionType = EActionType.ChangeChannel;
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
        override public object Execute(string cmd)
        {
            // Steps one entry back in the shared ChannelsHistory instance; Back's result is
            // returned as the action result.
            return CPC.Engines.Storage.ChannelsHistory._m.Back(1);
        }
    }

    class CHistoryForwardAction : CAction
    {
        public CHistoryForwardAction()
        {
            m_ActionType = EActionType.ChangeChannel;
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
        override public object Execute(string cmd)
        {
            // Steps one entry forward; Forward's result is returned unchanged.
            return CPC.Engines.Storage.ChannelsHistory._m.Forward(1);
        }
    }

    class CToggleFavoriteAttrAction : CAction
    {
        public CToggleFavoriteAttrAction()
        {
            m_ActionType = EActionType.Service;
            m_RcKey = "Toggle Favorite";
        }
        
        public override string GetSaveName()
        {
            return "ToggleFavorite";
        }
        public override string GetCaption()
        {
            return Loc.GetString("ToggleFavoriteAttr");
        }
        public override string GetParamHint()
        {
            return Loc.GetString("ActionHintToggleFavoriteAttr");
        }
        /// <summary>
        /// Kept out of the scheduler, while still listed as an important command-line action.
        /// </summary>
        public override bool IsSchedulerAction()
        { 
            return false;
        }
        public override bool IsImportantCommandLineAction()
        {
            return true;
        }
        /// <summary>
        /// Works on the channel-tree node currently selected. It returns null, not false, when
        /// there is no UI channel tree or no source tree. It returns false when nothing is
        /// selected, the node is not a channel, or it has no Channel.
        /// </summary>
        override public object Execute(string cmd)
        {
            IUIChannelTree ct = ChannelList._m.m_UiChannelTree;
            if (null == ct || null == ct.GetSourceTree())
                return null;
            Node node = ct.GetSelectedNode();

            if (null == node)
                return false;

            if (node.Type != Node.EType.Channel)
                return false;

            Channel chSrc = node.Channel;
            if (null == chSrc)
                return false;

            // The new state is the inverse of the Favorites bit at m_CurrentFavoriteBitIndex,
            // which is the bit being written.
            chSrc.SetFavorites(ChListOptions._m.m_CurrentFavoriteBitIndex, ((chSrc.Favorites >> ChListOptions._m.m_CurrentFavoriteBitIndex) & 1) == 0);

            // Passes the single changed node in a new list, with 0, to stAfterChangeAttr after the
            // favorites bit has been written.
            FavoritesTreeView.stAfterChangeAttr(new List<Node>() { node }, 0);

            return true;
        }
    }
}
