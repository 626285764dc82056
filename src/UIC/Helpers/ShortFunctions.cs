/*
 * Static helpers for the UI layer: a message-box popup, codec capabilities, a provider update
 * pass, spectrum scaling, exception-report text, settings loading and two channel-restart helpers.
 * The class has no fields, so each helper only forwards to engine or window singletons.
 */
using System;
using System.Collections.Generic;
using BaseEngine;
using BaseTypes;
using CPC.Engines;
using static CPC.Engines.Main;
using CPC.Engines.ProgEngine;
using CPC.Engines.Storage;
using ChList.Storage;
using ChList;
using EPG;
using ExchangeHub;
using NoPCL;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;


namespace UIC.Helpers
{
    public class ShortFunctions
    {
        public static void MessageBox_Dlg(String caption, String text, SimpleEventHandler evProc, AppWindow wnd)
        {
            DlgPanelInitParams p = new DlgPanelInitParams();
            p.Caption = caption;
            p.DialogText = text;
            p.PopupOKEvent = evProc;
            // The text appears as the MessageBox left-side panel of the given window, and evProc
            // becomes its OK handler.
            wnd.RaisePopupDlgPanel(ELeftSideMode.MessageBox, p);
        }
        
        public static CPC.Engines.ProgEngine.IEnginePlatformApi.EEngineCodecsCaps GetEngineCodecsCaps()
        {
            return CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_GetEngineCodecsCaps();
        }
   
        
        public static void Update()
        {
            // Channels without providers are dropped first. Every task is then checked in forced
            // mode with sync allowed, against actual intervals, and whatever CheckAll collects
            // into the list is queued.
            ChList.ChannelList._m.RemoveChannelsWithoutProviders();

            List<Task> l = new List<Task>();
            
            TaskManager._m.CheckAll(Task.EForceMode.ForceNow | Task.EForceMode.Original_ForceSyncAvailable, l, UpdateProviderRequestParams.EIntervalMode.ActualIntervals);
            TaskManager._m.AddTasks(l);
        }
        #region Spectrum
        /// <summary>
        /// Copies newValues into lastValues. When anything changed, it scales the bars so the peak
        /// fits originalMax: with a max of 100 and a peak of 200, every value is halved. Returns
        /// whether anything changed.
        /// </summary>
        public static bool UpdateSpectrumValues(int [] lastValues, Double [] lastScaledValues, int [] newValues, int originalMax)
        {
            int max = originalMax;            
            int cnt = newValues.Length;
            bool bChanged = false;
            // newValues sets the loop length, so lastValues and lastScaledValues must be at least
            // that long or the indexing throws.
            for(int i=0; i<cnt; i++)
            {
                int v = newValues[i];
                if(lastValues[i] != v)
                {
                    bChanged = true;
                }

                lastValues[i]   = v;
                
                if(v > max) 
                {
                    max = v;
                }
            }
            
            // When nothing changed, lastScaledValues keeps its old contents, even if originalMax
            // differs from the last call.
            if(bChanged)
            {
                // max starts at originalMax, so it can only grow; when no value exceeds
                // originalMax, the bars are copied unscaled.
                if(max > originalMax )
                {
                    float scale = (float)originalMax/(float)max;

                    for(int i=0; i<cnt; i++)
                    {
                        lastScaledValues[i] = newValues[i]*scale;
                    }
                } else
                {
                    for(int i=0; i<cnt; i++)
                    {
                        lastScaledValues[i] = newValues[i];
                    }
                }                
            }

            return bChanged;
        }

        
        #endregion

        #region exception report

        public static List<string> GetExceptionReport(string errorPoint, Object obj)
        {
            List<string> lines = new List<string>();

            // Any other object, including null, yields only the Type line; for example, errorPoint
            // "Load" with a string gives the single line "Type: Load".
            if (obj is Exception)
            {            
                Exception exception = obj as Exception;
                lines.Add($"Message: {exception.Message}");
                lines.Add("Method: " + exception.TargetSite);
                lines.Add("");
                lines.Add("Stack:");
                lines.Add(exception.StackTrace);
                lines.Add("");
                lines.Add("Extra details:");

                foreach (System.Collections.DictionaryEntry item in exception.Data)
                {
                    lines.Add(string.Format("{0} = {1}", item.Key, item.Value));
                }
            }

            // The Type line is inserted at index 0 so that it heads the report after the exception
            // lines are built.
            lines.Insert(0, string.Format("Type: {0}", errorPoint));            
            return lines;
        }
        #endregion

        public static void LoadAllSettings(bool force)
        {                        
            // OS-dependent settings load only when LoadSettingsIfFirstTime returns true and a
            // lifecycle instance exists.
            if (Options.LoadSettingsIfFirstTime(force))
            {
                if (UIC.LifeCycle.MainLifeCycle._m != null)
                    UIC.LifeCycle.MainLifeCycle._m.LoadOsDependedSettings();
            }
        }
        
        public static void DoTryChannelAgain()
        {
            // Replays the current playback channel with the channel-info display turned off; it
            // does nothing when there are no current params.
            var p = CurrentChannelStore.CurrentPlaybackChannelParams;
            if (p != null)
            {
                p.bForceShowChannelInfo = false;
                Main.SetCurrentChannel(p);
            }
        }

        public static void RefreshChannelAfterUpdateSettings()
        {
            // While any recording runs nothing happens. Otherwise, with active playback, the menu
            // history is cleared unless switch mode is skipped, and the last channel is re-set in
            // AfterOptionsChanges mode.
            if(!RecordProcessID.IsAnyRecording() )
            {
                if( Main.IsAnyPlayback() )
                {
                    if(! MultiChannel.PlaybackChannelTypeDetector.bSkipSwitchMode ) AppWindowsManager.PlaybackWindow.MenuHistory.Clear();                    
                    LifeCycle.MainLifeCycle._m.PauseResumeUiStateManager.TrySetLastChannel(LifeCycle.PauseResumeUiStateManager.ETrySetLastChannelMode.AfterOptionsChanges);
                }
            }
        }
    }
}
