/*
 * Adapts the UI layer to the engines manager: Init installs one instance as
 * CpcEnginesManager.Owner, and from then on engine code reaches the UI through these virtual
 * methods. Most members forward straight to CPC.CpcApi.Owner, UicApi.Owner or UI singletons. The
 * Dlg_ methods build localized text and show it in message boxes. Init must run before the engines
 * manager calls back into its owner, or there is no owner to call.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection.Emit;

using BaseTypes;
using BaseEngine;

using ProvidersCommon;
using ProvidersEngine.Sources;
using ProvidersEngine.Sources.SourceProgs;

using PritaRio.EngineFunctions;

namespace UIC
{
    public class CPCOwnerManager : CPC.Engines.ICpcEnginesManagerOwner
    {
        /// <summary>
        /// Replaces whatever owner was installed before; each call installs a new instance.
        /// </summary>
        public static void Init()
        {
            CPC.Engines.CpcEnginesManager.Owner = new CPCOwnerManager();
        }

        public virtual CPC.Engines.EnginesSettings.EAc3PlaybackWay GetDefaultAc3Way()
        {
            return CPC.CpcApi.Owner.GetDefaultAc3Way();
        }

        public virtual bool IsAc3PossibleForProgEngine()
        {
            return CPC.CpcApi.Owner.IsAc3PossibleForProgEngine();
        }

        // ***************** Engines_CreatePlaybackEngine
        public virtual BaseEngineCP.IBaseEngine Engines_CreatePlaybackEngine(GraphID graphID, CPC.Engines.EPlaybackEngineType way, ref string error)
        {
            // Only the Main engine type keeps the caller's graph; any other type has graphID
            // overwritten with the media player graph ID, so the caller's value is ignored then.
            if (way != CPC.Engines.EPlaybackEngineType.Main)
                graphID = GraphID.MediaPlayerGraphID(); // http and other only on media player

            return CPC.CpcApi.Owner.Engines_CreatePlaybackEngine(graphID, way, ref error);
        }

        public virtual void Threads_UIRun(NoPCL.SimpleEventHandler action)
        {
            // The lambda adapts NoPCL.SimpleEventHandler to the delegate type the CpcApi owner
            // takes; the three Threads_ methods differ only in which owner method schedules it.
            CPC.CpcApi.Owner.Threads_UIRun(()=> {
                action();
            });
        }

        public virtual void Threads_AsyncUIRun(NoPCL.SimpleEventHandler action)
        {
            CPC.CpcApi.Owner.Threads_AsyncUIRun(()=> {
                action();
            });
        }

        public virtual void Threads_AlwaysAsyncUIRun(NoPCL.SimpleEventHandler action)
        {
            CPC.CpcApi.Owner.Threads_AlwaysAsyncUIRun(()=> {
                action();
            });
        }

        public virtual bool Threads_IsAppNotStoped()
        {
            return UicApi.Owner.Threads_IsAppNotStoped();
        }

        public virtual void IAppMainWindow_SetAppCaption(BaseTypes.Channel ch, string fname)
        {
            UIManager.MainUIManager.AppMainWindow.IAppMainWindow_SetAppCaption(ch, fname);
        }

        public virtual bool CheckAndShowLimitMessage(bool dvbfunction)
        {
            return CPC.UI.ProVersionRegistration.CheckAndShowLimitMessage(dvbfunction);
        }

        public virtual void Dlg_OnRecordErrorMessag(ERecordResult rr, string fname)
        {
            Actions.Items.StartRecord.OnRecordErrorMessag(rr, fname);
        }

        public static string GenSpeedResultText(int frames, int durationMS, int scale100ms)
        {
            // fps holds frames per second times 1000, so three decimals can be printed with
            // integer math: 250 frames in 10000 ms gives 250*1e6/10000 = 25000, shown as 25.000,
            // with duration 10.000. The localized format receives frames, duration and speed as
            // {0}, {1} and {2}.
            int fps = (int)((double)frames * 1000.0 * 1000 / (double)durationMS);

            string Speed = string.Format("{0}.{1:D3}", fps / 1000, fps % 1000);
            string duration = string.Format("{0}.{1:D3}", durationMS / 1000, durationMS % 1000);

            string res = string.Format(CPC.Loc.g.GetString("Speed test result"), frames, duration, Speed);

            // scale100ms is printed in hundredths of a millisecond and multiplied by 2.5 into
            // hundredths of a percent: 1234 gives 12.34ms and (int)3085, shown as 30.85%. Zero or
            // negative values add no line.
            if (scale100ms > 0)
            {
                int percents = (int)(scale100ms * 2.5);
                string scaleMsg = string.Format("\n[scale {0}.{1:D2}ms {2}.{3:D2}%]", scale100ms / 100, scale100ms % 100, percents / 100, percents % 100);
                res += scaleMsg;
            }

            return res;
        }

        public virtual void Dlg_SpeedResult(int frames, int durationMS, int scale100ms)
        {
            string res = GenSpeedResultText(frames, durationMS, scale100ms);

            // The open menu is closed with a non-exit Back and OK before the result is shown under
            // an empty caption.
            UIC.UIManager.MainUIManager._m.IUIMainApi_Back(CPC.UI.EBackType.NotExit, CPC.UI.EMenuPanelDialogButton.OK, false);
            CPC.CpcApi.UICOwner.MessageBox_Error("", res);
        }

        public virtual void Dlg_ImpossibleInRecord()
        {
            CPC.CpcApi.UICOwner.MessageBox_Error(CPC.Loc.g.GetString("Caption_Error"), CPC.Loc.g.GetString("It is impossible to stop the channel during record"));
        }

        public virtual void Dlg_ErrorText(string error)
        {
            CPC.CpcApi.UICOwner.MessageBox_Error(CPC.Loc.g.GetString("Caption_Error"), error);
        }

        public virtual void Dlg_NoSource()
        {
            CPC.CpcApi.UICOwner.MessageBox_Error(CPC.Loc.g.GetString("Caption_Error"), CPC.Loc.g.GetString("NoSourceError"));
        }

        public virtual void Dlg_PlaybackError(string fname)
        {
            string errorTxt = CPC.Loc.g.GetString("File playback error");

            CPC.CpcApi.UICOwner.MessageBox_Error(CPC.Loc.g.GetString("Caption_Error"), $"{errorTxt}\n{fname}");
        }

        public virtual void Dlg_NotSupportError(bool ac3, string typeOrNull)
        {
            string caption = CPC.Loc.g.GetString("Caption_Error");
            // The text AC3 in the localized message is replaced by typeOrNull; when it is null,
            // String.Replace removes that text instead.
            string msg = CPC.Loc.g.GetString("Type not supported Msg").Replace("AC3", typeOrNull);

            // The first handler is a no-op dismissal; the Short manual button opens the AC3 manual
            // link when ac3 is true, otherwise the general manual link.
            CPC.CpcApi.Owner.MessageBox_WithCustom(caption, msg, new CPC.CpcApi.SimpleHandler(() => { }), CPC.Loc.g.GetString("Short manual"), new CPC.CpcApi.SimpleHandler(() => {
                CPC.CpcApi.Owner.System_OpenUrl(ac3 ? CPC.Helpers.StartUrls.MeldaTra_Com_Manual_ac3 : CPC.Helpers.StartUrls.MeldaTra_Com_Manual);
            }));
        }

        public virtual void Dlg_OnReminder(ProvidersEngine.Scheduler.SReminderParams p)
        {
            // CompareIDes returning 0 means the current graph is already on the reminder's
            // channel, so the reminder is only logged; otherwise the DoReminder dialog opens with
            // the reminder parameters as Tag.
            if (CPC.Engines.CurrentChannelStore.UI_GetCurrent_ChannelID(GraphID.Current()).CompareIDes(p.m_ChannelID) == 0)
            {
                CPC.Engines.Log.WriteLine("Skip reminder becase already on channel");
            }
            else
            {
                var progParams = new PopupDialogs.DialogParams() { Tag = p };
                UicApi.Owner.PopupBaseUIElemetsDlg(PopupDialogs.EUIElementsDialogID.DoReminder, progParams);
            }
        }

        public virtual bool GetUIChListStateIsAllChannels()
        {
            return CPC.UI.UIChList.State.IsAllChannels;
        }

        public virtual bool GetIsChannelsHistory()
        {
            return CPC.UIOptions.bChannelsHistory;
        }

        public virtual bool Engines_IsChromecastEnabled()
        {
            return CPC.CpcApi.Owner.Engines_IsChromecastEnabled();
        }

        public virtual int GetCodecsPossible()
        {
            return (int)UicApi.Owner.GetAdcEngines().GetCodecsPossible();
        }

        public virtual bool IsUseGlobalVolume()
        {
            // Global volume is used unless DisplayState.IsGoogleTV is set.
            return !CPC.UI.DisplayState.IsGoogleTV;
        }

        public virtual int GetDefaultVolume()
        {
            return -1;
        }

        public virtual Stream CreateStreamWithLocalizationText(string name)
        {
            return CPC.CpcApi.Owner.CreateStreamWithLocalizationText(name);
        }

        public virtual LanguageID GetLocDefaultLanguageID()
        {
            return CPC.Loc.DefaultLanguageID;
        }

        public virtual ChList.Node FindNodeInTrees(BaseTypes.Channel ch)
        {
            // Yields null when the channel list's _AL2 is null, rather than throwing.
            return CPC.UI.UIChList.UiChannelList._AL2?.FindNodeInTrees(ch);
        }

        public virtual void CloseApp()
        {
            CPC.CpcApi.Owner.System_CloseApp();
        }

        public virtual void Sleep()
        {
            UIC.Actions.ActionsManager._m.Execute(Actions.EAction.Sleep);
        }

        public virtual IChannelInformationFromStreamOwner GetIChannelInformationFromStreamOwner()
        {
            return CPC.CPCMainManager._m;
        }

        public virtual void SendRemoteControlKey(string key)
        {
            // The key takes the same path as command-line and remote-control commands, with an
            // empty second argument.
            UIC.Actions.ActionsManager._m.ExecuteActionByCommandLineOrRc(key, "", true);
        }

        public virtual void System_TryRunAceStreamEngine()
        {
            CPC.CpcApi.Owner.System_TryRunAceStreamEngine();
        }

        public virtual IntPtr GetMainWinHandleForEngineStart()
        {
            return CPC.CpcApi.Owner.GetMainWinHandleForEngineStart();
        }
        public virtual BaseEngineCP.IUIPlayerForProgEngineManager CreatePlayerForProgEngineManager(EngineWrapper.ProgEngine.MeldaTraGraph en, BaseEngineCP.IEnginePlatformApi api)
        {
            // Each call builds a new manager, which starts with an InEngine player until a
            // playback mode selects another.
            return new Engines.UIPlayerForProgEngineManager(en, api);
        }

        public virtual void OnFinishFilePlayback(GraphID graphID)
        {
            Actions.UICActionsHelperFunctions.DoAfterFinishFilder(graphID);
        }
    }
}
