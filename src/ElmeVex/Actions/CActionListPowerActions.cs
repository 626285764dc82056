/*
 * Defines three system actions (suspend, power off and exit) as BaseAction subclasses, each
 * reporting an ID, the System type, a command string and a localized caption, and each flagged as
 * a scheduler action and an important command-line action. Every Execute hands its work to
 * Threads_AsyncUIRun instead of acting on the calling thread, so Execute returns before the effect
 * happens. Suspend and power off first call ForceCloseLuancher; power off then goes ahead only
 * when ActionList_StopEngineBeforePowerOff returns true.
 */
using System.Text;
using System.Windows.Forms;

using UIC.Actions;
using CommonWin32;
using NoPCL;

namespace ElmeVex.Actions
{
    class CStandByAction : BaseAction
    {
        public CStandByAction()
        {
        }

        public override EAction GetID()
        {
            return EAction.StandBy;
        }

        public override EActionType GetActionType()
        {
            return EActionType.System;
        }

        public override string GetECommandString()
        {
            return "StandBy";
        }

        public override string GetCaption()
        {
            return PLoc.P.GetString("ActionStandBy");
        }

        public override bool IsSchedulerAction()
        {
            return true;
        }

        public override bool IsImportantCommandLineAction()
        {
            return true;
        }

        public override void Execute(ExecuteParam prm)
        {
            // The work is built as a lambda first and wrapped in a second SimpleEventHandler when
            // queued; it runs later through the UI run call, not inside Execute.
            SimpleEventHandler hndl = new SimpleEventHandler(() =>
            {
                // The launcher is closed before the suspend request, the same order power off
                // uses.
                ProgDvbExtAPI.RemoteControlOptions.ForceCloseLuancher();

                UIApi._m.ActionList_SetSuspendState(PowerState.Suspend);
            });
            CPC.CpcApi2.Owner.Threads_AsyncUIRun(new SimpleEventHandler(hndl));
        }
    }

    class CPowerOffAction : BaseAction
    {
        public CPowerOffAction()
        {
            // Power off and exit set a remote-control key name in their constructors; standby
            // leaves _RcKey untouched.
            _RcKey = "Power Off";
        }

        public override EAction GetID()
        {
            return EAction.PowerOff;
        }

        public override EActionType GetActionType()
        {
            return EActionType.System;
        }

        public override string GetECommandString()
        {
            return "PowerOff";
        }

        public override string GetCaption()
        {
            return PLoc.P.GetString("ActionPowerOff");
        }

        public override bool IsSchedulerAction()
        {
            return true;
        }

        public override bool IsImportantCommandLineAction()
        {
            return true;
        }

        public override void Execute(ExecuteParam prm)
        {
            CPC.CpcApi2.Owner.Threads_AsyncUIRun(new SimpleEventHandler(() =>
            {
                ProgDvbExtAPI.RemoteControlOptions.ForceCloseLuancher();

                // When this returns false, PowerOff is skipped and the machine stays on, although
                // the launcher has already been closed.
                if (UIApi._m.ActionList_StopEngineBeforePowerOff())
                {
                    SleepControl.PowerOff(false);
                }
            }));
        }
    }

    class CExitAction : BaseAction
    {
        public CExitAction()
        {
            _RcKey = "Exit";
            // Escape is set as this action's user key binding.
            _BindKey_User = MyKeycode.Escape;
            
        }

        public override EAction GetID()
        {
            return EAction.Exit;
        }

        public override EActionType GetActionType()
        {
            return EActionType.System;
        }

        public override string GetECommandString()
        {
            return "Exit";
        }

        public override string GetCaption()
        {
            // The caption comes from CPC.Loc.g, not from the PLoc.P table the other two actions
            // use.
            return CPC.Loc.g.GetString("Exit");
        }

        public override bool IsSchedulerAction()
        {
            return true;
        }

        public override bool IsImportantCommandLineAction()
        {
            return true;
        }

        public override void Execute(ExecuteParam prm)
        {
            CPC.CpcApi2.Owner.Threads_AsyncUIRun(new SimpleEventHandler(() =>
            {
                // Unlike the other two actions, exit does not call ForceCloseLuancher first.
                UIApi._m.ActionList_Exit();
            }));
        }
    }
}
