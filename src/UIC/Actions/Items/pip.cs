/*
 * Implements the picture-in-picture action on top of the list of graph descriptions held by
 * GraphDescriptionListStorage. When exactly one non-background playback graph exists and it has a
 * channel, a blank graph is added and a channel chooser is shown. Otherwise the mode decides what
 * happens: either selection moves to a background graph, or every extra non-background graph is
 * closed. Execute runs the switch-window mode only after the billing limit check passes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UIC.AppWindows;

namespace UIC.Actions.Items
{
    public class PIP : BaseAction
    {
        /// <summary>
        /// Selects how ActionPipRealization behaves once PIP is already active: cycle the selection
        /// to a background graph, or close the extra windows.
        /// </summary>
        public enum EPipToggleMode
        {
            EnableOrSwitchWindow = 0,
            EnableOrDisable = 1
        }

        public PIP()
        {
            _BindKey_User = MyKeycode.P;
            _RcKey = "PIP";
        }

        public override void SetBindUserKey(MyKeycode useKey, MyKeycode osKey, string rcKey)
        {
            base.SetBindUserKey(useKey, osKey, rcKey);
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Action_PIP");
        }

        public override EAction GetID()
        {
            return EAction.PIP;
        }

        public override EActionType GetActionType()
        {
            return EActionType.ChangeChannel;
        }

        public override string GetECommandString()
        {
            return "PIP";
        }

        public override void Execute(ExecuteParam prm)
        {
            if (CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage())
            {
                ActionPipRealization(EPipToggleMode.EnableOrSwitchWindow);
            }
        }

        /// <summary>
        /// Returns the single description whose IsNotBackgroundPlayback is true. It returns null
        /// both when there is none and when there are two or more, leaving the loop as soon as it
        /// meets the second match.
        /// </summary>
        private static BaseEngine.GraphDescription GetPlaybackGraphIfOnlyOne(List<BaseEngine.GraphDescription> graphDescrList)
        {
            BaseEngine.GraphDescription gd = null;

            foreach (BaseEngine.GraphDescription item in graphDescrList)
            {
                if (item.IsNotBackgroundPlayback)
                {
                    if (gd != null) return null;
                    gd = item;
                }
            }

            return gd;
        }


        /// <summary>
        /// Linear search by GraphID. It returns the first match, or null when the ID is not in the
        /// list.
        /// </summary>
        private static BaseEngine.GraphDescription GetCurrentGraphDescription(List<BaseEngine.GraphDescription> graphDescrList, BaseEngine.GraphID id)
        {
            foreach (BaseEngine.GraphDescription item in graphDescrList)
            {
                if (item.m_GraphID.Equals(id))
                    return item;
            }
            return null;
        }

        public static void ActionPipRealization(EPipToggleMode mode)
        {
            List<BaseEngine.GraphDescription> graphDescrList = CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.GetGraphDescriptions();

            BaseEngine.GraphDescription gd = GetPlaybackGraphIfOnlyOne(graphDescrList);

            // This is the case of one playback graph with a channel. A blank graph is added
            // through AddBlankGraph, and the EPG or channel list opens asynchronously on the UI
            // thread so the user can pick a channel for it.
            if (gd != null && CPC.Engines.Main.GetGraph(gd.m_GraphID).GetCurrentChannel() != null)
            {
                CPC.Engines.Main.Engines.Current.Engine_SetChannel(BaseEngine.GraphID.Current(), null, null, System.DateTime.MinValue, BaseEngine.ESetChildChannelMode.AddBlankGraph, BaseTypes.EChannelPlaybackModeTag.None);
                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                    UIC.MenuModels.MenuPanelFunctions.ShowEpgOrTvChannelList(ActionsWindow));
                return;
            }

            BaseEngine.GraphID current = CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.CurrentGraphID;
            BaseEngine.GraphDescription gdDescr = GetCurrentGraphDescription(graphDescrList, current);


            switch (mode)
            {
                case EPipToggleMode.EnableOrSwitchWindow:
                    // Nothing happens when the current graph is unknown or is itself a background
                    // graph.
                    if (gdDescr == null) return;
                    if (gdDescr.IsNotBackgroundPlayback == false) return;
                    //find the next background graph description after the current one.
                    int indCurr = graphDescrList.IndexOf(gdDescr);
                    BaseEngine.GraphDescription gdNextPlayback = null;

                    // This is a circular scan that visits each index once, starting at the current
                    // one. With 4 entries and the current entry at index 2, it checks 2, 3, 0, 1.
                    // The current entry fails the test because it is non-background, so the first
                    // background entry found after it wins.
                    for (int i = graphDescrList.Count, j = indCurr; i > 0; i--, j++)
                    {
                        j %= graphDescrList.Count;
                        if (graphDescrList[j].IsNotBackgroundPlayback == false)
                        {
                            gdNextPlayback = graphDescrList[j];
                            break;
                        }
                    }

                    if (gdNextPlayback != null)
                    {
                        BaseEngine.Graph gr = CPC.Engines.Main.GetGraph(gdNextPlayback.m_GraphID);
                        if (gr != null)
                        {
                            gr.Select();
                        }
                    }

                    break;
                case EPipToggleMode.EnableOrDisable:
                    if (gdDescr != null) //if pip enable
                    {
                        // When the current graph is a Playback description, current is replaced by
                        // the ID of the last description in the list whose type is not Playback.
                        // If no such description exists, it stays unchanged.
                        if (gdDescr.m_Type == BaseEngine.GraphDescription.EType.Playback)
                        {
                            for (int i = 0; i < graphDescrList.Count; i++)
                            {
                                if (graphDescrList[i].m_Type != BaseEngine.GraphDescription.EType.Playback)
                                {
                                    current = graphDescrList[i].m_GraphID;
                                }
                            }
                        }


                        // Every non-background graph except current is closed, leaving only that
                        // one visible.
                        for (int i = 0; i < graphDescrList.Count; i++)
                        {
                            if (graphDescrList[i].IsNotBackgroundPlayback && graphDescrList[i].m_GraphID.Equals(current) == false)
                            {
                                BaseEngine.Graph gr = CPC.Engines.Main.GetGraph(graphDescrList[i].m_GraphID);
                                if (gr != null)
                                {
                                    gr.Close();
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
