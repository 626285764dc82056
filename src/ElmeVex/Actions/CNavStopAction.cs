/*
 * Handles a stop command in one of three ways. When the time-shift buffer reports an old file, it
 * stops time shift. Otherwise, if the current graph is valid and has a recording, it stops that
 * recording, preferring the manual one. Failing both, it closes the graph and resets the
 * channel-list position.
 */
using BaseEngine;
using CPC;
using CPC.Engines;
using CPC.Engines.Storage;
using PritaRio.Actions;

namespace ElmeVex.Actions
{
	internal class CnavStopAction : CAction 
	{
		public CnavStopAction ()  
        {
            m_RcKey = "Stop";
            m_ActionType = EActionType.Navigation;
        }

		public override string GetSaveName()
		{
			return "Stop";
		}

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Stop");
        }

          public override bool IsImportantCommandLineAction()
        {
            return true;
        }

        /// <summary>
        /// Returns a boxed bool: false only when stopping a recording fails, after logging and
        /// beeping, and true otherwise. A successful recording stop returns early, so the
        /// control-state refresh at the end runs only on the time-shift and close paths.
        /// </summary>
        public override object Execute(string cmd)
        {
            if (HybridTimeShift._m.IsFileOld)
            {
                HybridTimeShift._m.Stop();
            }
            else
            {
                Graph graph;
                
                graph = UIApi._m.ActionList_GetCurrentGraph();

                if (graph.ID.IsInvalid == false)
                {
                    RecordProcessID id;
                    id = graph.IsAnyRecordingInGraph();
                    if (id != null)
                    {
                        RecordProcessID manual;
                        manual = graph.GetManualRecordProcessID();
                        if (manual != null)
                            id = manual; // pri manualnim stopu zastavim jiz jen manualni (ne schedul)
                        
                        // A false result from Stop is treated as failure here.
                        if (!id.Stop())
                        {
                            UILog.Log(@"CnavStopAction error!");                            
                            GuiSounds.ErrorBeep();
                            return false;
                        }

                        return true;
                    }
                }

                // Reached with no recording running, including for an invalid graph.
                graph.Close();
                // The graph is closed before the channel-list position is reset for the stop.
                var setPositionParams = SetChannelParams.ParamsForStopCurrent();
                RemoteControlPosition.OnSetChListPosition(setPositionParams);
            }
            
            UIApi._m.ActionList_UpdateControlsState();
            return true;
        }
	}
}
