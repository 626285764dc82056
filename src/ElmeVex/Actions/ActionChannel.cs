/*
 * Defines the user actions for switching channels, selecting a channel list, opening the equalizer
 * panel, muting and raising the volume. Each action derives from CAction, and its constructor sets
 * its default key, remote key and action group. It then reports its save name, caption, hint and
 * parameter type, and handles a string parameter in Execute. The three channel-switch subclasses
 * reuse CChAction.Execute unchanged. They differ only in the m_SetChannelType mode that it passes
 * on with every switch request. The mute and volume actions both go through
 * ActionFunctions.SetVolume2 and then show the volume OSD.
 */
using System;
using System.Text;
using System.Windows.Forms;

using PritaRio;
using PritaRio.Actions;
using ElmeVex.bc;
using CPC;
using DaldeRix.Skins;
using ChList.Storage;
using ChList;

namespace ElmeVex.Actions
{
    internal class CChAction : CAction
    {
        /// <summary>
        /// Mode sent with each UIApi.CSetChannelParams request. CChAction never assigns it, so a
        /// plain CChAction sends the enum's default value, while each subclass sets its own mode in
        /// its constructor.
        /// </summary>
        protected BaseEngine.ESetChildChannelMode m_SetChannelType;

        public CChAction()
        {
            // No default keyboard key; channel switching is driven by a parameter rather than a
            // single key.
            m_Key = Keys.None;
            m_ActionType = EActionType.ChannelList;
        }

        /// <summary>
        /// Сохраняемое имя действия.
        /// </summary>
        public override string GetSaveName()
        {
            return "CH";
        }

        /// <summary>
        /// Индикация при отсутствии команды.
        /// </summary>
        public override string GetCaption()
        {
            return Loc.GetString("ActionChangeChannel");
        }

        /// <summary>
        /// Подсказка - тип параметра.
        /// </summary>
        public override EParamType GetParamType()
        {
            return EParamType.Channel;
        }

        /// <summary>
        /// Подсказка - описание действия над параметром.
        /// </summary>
        public override string GetParamHint()
        {
            return Loc.GetString("ActionHintChannelChange");
        }

        /// <summary>
        /// Marks the action as usable from the scheduler.
        /// </summary>
        public override bool IsSchedulerAction()
        {
            return true;
        }        

        /// <summary>
        /// Marks the action as important for command-line handling.
        /// </summary>
        public override bool IsImportantCommandLineAction()
        {
           return true;
        }
        
        /// <summary>
        /// Выполнить действие.
        /// </summary>
        /// <param name="cmd">Параметры задачи.</param>
        /// <returns>true - в случае успешного выполнения.</returns>
        public override object Execute(string cmd)
        {
            // The tree is read before the dialog check, but it is used only further down, as the
            // guard for the number and name lookup.
            ChannelTree tree = ChannelList._m.GetCurrentTree();
            // The dialog check comes first, so while any dialog is open the command changes
            // nothing and returns null instead of a graph ID.
            if (UIApi.m_pOsdManager.Actions_IsDialogPressent(COSDManager.EDialogType.Any))
            {
                // при появлении любого диалога команды обрабатывают сам диалог
                return null;
            }

            bool bNeedDoubleChannel = false;
            // A trailing ":noforce", matched case-insensitively, is stripped and sets the flag.
            // For example, "5:NoForce" becomes "5". The length must be strictly greater than 8, so
            // a bare ":noforce" is not stripped and is looked up as a channel name.
            if ((cmd.Length > 8) && (cmd.Substring(cmd.Length - 8, 8).ToLower() == ":noforce"))
            {
                cmd = cmd.Substring(0, cmd.Length - 8);
                bNeedDoubleChannel = true;
            }

            BaseTypes.Channel pChannel = null;

            // With an empty command no switch is requested, and execution falls through to return
            // the current graph's ID.
            if (cmd.Length == 0)
            {
                pChannel = BaseEngine.CurrentGraph.GetCurrentChannel();
            }
            else
            {
                if (BaseTypes.ChannelID.IsChannelID(cmd))
                {
                    // "{.}" is a special ID. It sends a channel ID with SID 0 and returns
                    // ActionList_SetChannel's result directly.
                    if (cmd == "{.}")
                    {
                        BaseTypes.ChannelID emptyID = new BaseTypes.ChannelID();
                        emptyID.m_SID = 0;
                        return UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(emptyID, m_SetChannelType));
                    }
                    else
                    {
                        BaseTypes.ChannelID chID = new BaseTypes.ChannelID();
                        // If the text looks like an ID but PutFromString fails, execution drops
                        // through to the number and name lookup below.
                        if (chID.PutFromString(cmd))
                        {
                            // With ":noforce", a channel that already has a graph is not switched
                            // again. The current graph's ID is returned instead.
                            if (bNeedDoubleChannel && UIApi._m.ActionList_IsPressentGraphForChannel(chID, true))
                            {
                                // Like the name path, the graph's ID is returned, or
                                // GraphID.Invalid() when there is no current graph.
                                BaseEngine.Graph gr = UIApi._m.ActionList_GetCurrentGraph();
                                return (gr == null) ? BaseEngine.GraphID.Invalid() : gr.ID;
                            }
                            return UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(chID, m_SetChannelType));
                        }
                    }
                }

                if (tree != null)
                {
                    // Only the text between the first two double quotes is kept, so 'ch "12" x'
                    // becomes "12". A lone quote leaves cmd as it was.
                    int nCh = cmd.IndexOf('"');
                    if (nCh >= 0)
                    {
                        int nCh1 = cmd.IndexOf('"', nCh + 1);
                        if (nCh1 >= 0)
                        {
                            cmd = cmd.Substring(nCh + 1, nCh1 - nCh - 1);
                        }
                    }
                    // A nonzero value looks up the channel by number, as in "12" giving FindBy(12,
                    // ""). A result of 0 skips straight to the name lookup.
                    nCh = Tools.MyStrings.SafeToInt(cmd);
                    if (nCh != 0)
                    {
                        pChannel = ((ChannelsStorage)ChannelList._m).FindBy(nCh, "");
                    }
                    // The name lookup runs when the number lookup was skipped or found nothing.
                    // The parameter first passes through ParseStrParam.
                    if (pChannel == null)
                    {
                        cmd = ParseStrParam(cmd);
                        pChannel = ((ChannelsStorage)ChannelList._m).FindBy(0, cmd);
                    }
                    if (pChannel != null)
                    {
                        // Same ":noforce" rule as the ID path: an existing graph for the channel
                        // suppresses the switch.
                        if (bNeedDoubleChannel && UIApi._m.ActionList_IsPressentGraphForChannel(pChannel.m_ID, true))
                        {
                            BaseEngine.Graph gr = UIApi._m.ActionList_GetCurrentGraph();
                            return (gr == null) ? BaseEngine.GraphID.Invalid() : gr.ID;
                        }
                        else
                        {
                            // Unlike the ID path, the SetChannel result is ignored here, and the
                            // method returns the graph ID at the end.
                            UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(pChannel.m_ID, m_SetChannelType));
                        }
                    }
                }
            }

            // Common exit: the current graph's ID, or GraphID.Invalid() when there is no graph.
            BaseEngine.Graph graph = UIApi._m.ActionList_GetCurrentGraph();
            return (graph==null)?BaseEngine.GraphID.Invalid():graph.ID;
        }
    }

    /// <summary>
    /// Channel switch that opens the channel as a new root channel in a new tab.
    /// </summary>
    internal class CChNewAction : CChAction
    {
        public CChNewAction()
        {
            m_SetChannelType = BaseEngine.ESetChildChannelMode.eScmNewRootChannelInNewTab;
        }

        public override string GetSaveName()
        {
            return "ChNew";
        }

        public override string GetCaption()
        {
            return Loc.GetString("ActionChangeChannelNew");
        }
    }

    /// <summary>
    /// Channel switch that opens the channel as a new root channel in the background.
    /// </summary>
    internal class CChBackgroundAction2 : CChAction
    {
        public CChBackgroundAction2()
        {
            m_SetChannelType = BaseEngine.ESetChildChannelMode.eScmNewRootChannelInBackground;
        }

        public override string GetSaveName()
        {
            return "ChBg";
        }

        public override string GetCaption()
        {
            return Loc.GetString("ActionChangeChannelBg");
        }
    }

    /// <summary>
    /// Channel switch that passes the new-tab recording mode.
    /// </summary>
    internal class CChBackgroundRecordAction : CChAction
    {
        public CChBackgroundRecordAction()
        {
            m_SetChannelType = BaseEngine.ESetChildChannelMode.eScmNewRootChannelInNewTabRecording;
        }

        public override string GetSaveName()
        {
            return "ChBgRecord";
        }

        public override string GetCaption()
        {
            return Loc.GetString("ActionChangeChannelRecordBg");
        }
    }

    internal class CSetChannelListAction : CAction
    {
        public CSetChannelListAction()
        {
            m_ActionType = EActionType.ChannelList;
        }

        /// <summary>
        /// Сохраняемое имя действия.
        /// </summary>
        public override string GetSaveName()
        {
            return "SetChannelList";
        }

        /// <summary>
        /// Индикация при отсутствии команды.
        /// </summary>
        public override string GetCaption()
        {
            return Loc.GetString("ActionSetChannelList");
        }

        /// <summary>
        /// Подсказка - описание действия над параметром.
        /// </summary>
        public override string GetParamHint()
        {
            return Loc.GetString("ActionHintSetChannelList");
        }

        /// <summary>
        /// Подсказка - тип параметра.
        /// </summary>
        public override EParamType GetParamType()
        {
            return EParamType.ChannelList;
        }

        public override bool IsSchedulerAction()
        {
            return true;
        }

        /// <summary>
        /// Выполнить действие.
        /// </summary>
        /// <param name="cmd">Параметры задачи.</param>
        /// <returns>true - в случае успешного выполнения.</returns>
        public override object Execute(string cmd)
        {
            // Passes the parsed list name with true to SelectList and returns its result
            // unchanged.
            return ChannelList._m.SelectList(ParseStrParam(cmd),true);
        }
    }

    internal class CEqualizerPanelAction : CAction
    {
        public CEqualizerPanelAction()
        {
            m_RcKey = "Equalizer";
            m_Key = Keys.Q;
            m_ActionType = EActionType.TV;
        }

        /// <summary>
        /// Сохраняемое имя действия.
        /// </summary>
        public override string GetSaveName()
        {
            return "EqualizerPanel";
        }

        /// <summary>
        /// Индикация при отсутствии команды.
        /// </summary>
        public override string GetCaption()
        {
            return Loc.GetString("ActionEqualizerPanel");
        }

        /// <summary>
        /// Подсказка - описание действия над параметром.
        /// </summary>
        public override string GetParamHint()
        {
            return Loc.GetString("ActionHintOnlyInProgTV");   
        }

        /// <summary>
        /// Выполнить действие.
        /// </summary>
        /// <param name="cmd">Параметры задачи.</param>
        /// <returns>true - в случае успешного выполнения.</returns>
        public override object Execute(string cmd)
        {
            // Returns true whatever the panel call does.
            UIApi.m_pOsdManager.Actions_ShowEqualizerPanel(this);
            return true;
        }
    }

    internal class CMuteAction : CAction
    {
        public CMuteAction()
        {
            m_RcKey = "Mute";
            m_Key = Keys.M;
            m_ActionType = EActionType.TV;
        }

        /// <summary>
        /// Сохраняемое имя действия.
        /// </summary>
        public override string GetSaveName()
        {
            return "Mute";
        }

        /// <summary>
        /// Индикация при отсутствии команды.
        /// </summary>
        public override string GetCaption()
        {
            return Loc.GetString("ActionMute");
        }

        /// <summary>
        /// Подсказка - описание действия над параметром.
        /// </summary>
        public override string GetParamHint()
        {
            return Loc.GetString("ActionHintMute");   
        }

        /// <summary>
        /// Подсказка - тип параметра.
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
        /// Выполнить действие.
        /// </summary>
        /// <param name="cmd">Параметры задачи.</param>
        /// <returns>true - в случае успешного выполнения.</returns>
        public override object Execute(string cmd)
        {
            // Matching ignores case. "on" sets the mute flag and "off" clears it, both at the
            // current volume. Any other value flips the flag: if Mute is false, it becomes true.
            if (cmd.ToLower() == "on")
            {
                ActionFunctions.SetVolume2(CpcEnginesOptions.Volume, true);
            }
            else if (cmd.ToLower() == "off")
            {
                ActionFunctions.SetVolume2(CpcEnginesOptions.Volume, false);
            }
            else // a default value
            {
                ActionFunctions.SetVolume2(CpcEnginesOptions.Volume, !CpcEnginesOptions.Mute);
            }
            // show OSD
            if (UIApi.m_pOsdManager.Actions_ShowVolume(this))
            {
                // Returns false when Actions_ShowVolume reports true, and true otherwise.
                return false;
            }
            return true;
        }
    }

    internal class CVolumeUpAction : CAction
    {
        public CVolumeUpAction()
        {
            m_RcKey = "VOL+";
            m_Key = Keys.VolumeUp;
            // The mouse wheel-up is bound as well as the volume key.
            m_MouseKey.m_Key = CMouseKey.EKeys.WheelUp;
            m_ActionType = EActionType.TV;
        }

        /// <summary>
        /// Сохраняемое имя действия.
        /// </summary>
        public override string GetSaveName()
        {
            return "VolumeUp";
        }

        /// <summary>
        /// Индикация при отсутствии команды.
        /// </summary>
        public override string GetCaption()
        {
            return Loc.GetString("ActionVolumeUp");
        }

        /// <summary>
        /// Выполнить действие.
        /// </summary>
        /// <param name="cmd">Параметры задачи.</param>
        /// <returns>true - в случае успешного выполнения.</returns>
        public override object Execute(string cmd)
        {
            // With the option on, no parameter and a non-volume dialog open, the "Up10x" command
            // runs and the volume is left alone.
            if ( CMyOptions._m.UI.m_bVolumeKeyAsUpDown10x && String.IsNullOrEmpty(cmd) && UIApi.m_pOsdManager.Actions_IsDialogPressent(COSDManager.EDialogType.NotVolume) )
            {
                CActionList._m.ExecCmdLine("Up10x");
            }
            else
            {
                // Raises the volume by one step and clears mute. For example, volume 40 with a
                // step of 5 gives 45; no limit is applied here.
                ActionFunctions.SetVolume2(CpcEnginesOptions.Volume + CMyOptions._m.UI.m_VolumeStep, false);
                UIApi.m_pOsdManager.Actions_ShowVolume(this);
            }
            return true;
        }
    }	
}
