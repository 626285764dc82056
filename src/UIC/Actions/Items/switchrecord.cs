/*
 * Toggles recording for a graph by dispatching StopRecord or StartRecord through ActionsManager.
 * The action holds no recording logic itself. It also picks default key bindings by platform.
 */
using static CPC.Loc;
using BaseEngine;
using UIC.PlatformDepended;
using CPC.Engines;
using CPC.Engines.Settings;
using Tools;
using static CPC.PlatformDepended;
using EPG;
using BaseTypes;
using UIC.AppWindows;

namespace UIC.Actions.Items
{
    public class SwitchRecord : BaseAction
    {
		public SwitchRecord()
        {
			// The two keys swap roles by platform. On Win32 the user key is MediaRecord and the OS
			// key is R, and on other platforms it is the other way round.
			if (CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
            {
                _BindKey_User = MyKeycode.MediaRecord;
                _BindKey_OS = MyKeycode.R;
            }
            else
            {
                _BindKey_User = MyKeycode.R;
                _BindKey_OS = MyKeycode.MediaRecord;
            }
            _RcKey = "Record";
        }


        public override string GetCaption()
        {
            return g.GetString("Action_Record");
        }

        public override EAction GetID()
        {
            return EAction.SwitchRecord;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Record;
        }

        public override string GetECommandString()
        {
            return "Record";
        }

        public override void Execute(ExecuteParam prm)
        {
            // The graph passed in the parameter takes priority over the current graph. With
            // neither available, BoolResult is set false.
            Graph graph = prm.Graph != null ? prm.Graph : Main.GetCurrentGraph();
            if (graph != null)
            {
                // Any recording already running in the graph means stop. Otherwise a start is
                // requested for the same graph ID.
                RecordProcessID recordProc = graph.IsAnyRecordingInGraph();
                if (recordProc != null)
                {
                    ActionsManager._m.Execute(EAction.StopRecord, graph.ID);
                }
                else
                {
                    ActionsManager._m.Execute(EAction.StartRecord, graph.ID);
                }
            }
            else
            {
                prm.BoolResult = false;
            }
        }
    }
}
