using BaseEngine;
using CPC;
using CPC.Engines;
using CPC.Engines.Storage;
using UIC.Actions;

namespace ElmeVex.Actions
{
	/// <summary>
	/// Stops, in order of priority, old-file timeshift, a running recording, or plain playback.
	/// </summary>
	internal class CnavStopAction : BaseAction 
	{
		public CnavStopAction ()  
        {
            _RcKey = "Stop";
        }

        public override EAction GetID()
        {
            return EAction.ekStop;
        }

      public override EActionType GetActionType()
		{
			return EActionType.ActBasic2;
      }

		public override string GetECommandString()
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

        public override void Execute(ExecuteParam prm)
        {
            // Old-file timeshift is stopped on its own; the graph and recordings stay untouched.
            if (HybridTimeShift._m.IsFileOld)
            {
                HybridTimeShift._m.Stop();
            }
            else
            {
                Graph graph;
                
                // A graph given in the parameters wins over the current one.
                graph = prm.Graph ?? UIApi._m.ActionList_GetCurrentGraph();

                if (graph.ID.IsInvalid == true)
                    prm.BoolResult = false;
                else
                {
                    RecordProcessID id;
                    // With a recording running, only the recording stops; the graph stays open and
                    // the control state is not refreshed.
                    id = graph.IsAnyRecordingInGraph();
                    if (id != null)
                    {
                        RecordProcessID manual;
                        manual = graph.GetManualRecordProcessID();
                        // A manual recording is stopped in preference to a scheduled one, so the
                        // schedule keeps running.
                        if (manual != null)
                            id = manual; // pri manualnim stopu zastavim jiz jen manualni (ne schedul)
                        
                        // A true result from Stop is treated as failure here.
                        if (id.Stop())
                        {
                            UILog.Log(@"CnavStopAction error!");                            
                            GuiSounds.ErrorBeep();
                            prm.BoolResult = false;
                            return;
                        }

                        return;
                    }
                }

                // Reached with no recording running, including for an invalid graph after failure
                // has been set.
                graph.Close();
                var setPositionParams = SetChannelParams.ParamsForStopCurrent();
                RemoteControlPosition.OnSetChListPosition(setPositionParams);
            }
            
            UIApi._m.ActionList_UpdateControlsState();
        }
	}
}
