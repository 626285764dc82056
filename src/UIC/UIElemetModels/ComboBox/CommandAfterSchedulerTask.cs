/*
 * Drop-down for the action a scheduler task performs when it finishes. GetValue shows the caption
 * of the item's m_FinishCommand, and OpenPopupMenuHelper offers the captions of commands. OnOK
 * writes back the command whose caption matches the UI text.
 */
using System.Collections.Generic;
using System.Text;
using UIC.LeftMenuPages;
using CPC.Scheduler;


namespace UIC.UIElemetModels.ComboBox
{
    class CommandAfterSchedulerTask : BaseModel
    {
        private SchedulerItem _SchedulerItem;
        /// <summary>
        /// These are the choices offered, in display order. Sleep has a caption in
        /// GetSchedulerCaption but is not offered here.
        /// </summary>
        private ESchedulerCommand[] commands = new ESchedulerCommand[]
        {
            ESchedulerCommand.None
            , ESchedulerCommand.Shutdown
            , ESchedulerCommand.Stop
        };

        public CommandAfterSchedulerTask(LeftMenuPageModelContext context, SchedulerItem item)
            : base(context)
        {
            _SchedulerItem = item;
            CreateView(context, null);
        }

        protected override string GetValue()
        {
            return GetSchedulerCaption(_SchedulerItem.m_FinishCommand);
        }
        protected override string GetValueName() { return "Scheduler_AfterThat"; }
        protected override string GetCaption() { return CPC.Loc.g.GetString("After that"); }

        public override EApplyDialogResult OnOK()
        {
            string command = GetValueFromUI();

            // Any caption match reports Changed, even when the command was already set. Text that
            // matches nothing leaves the item untouched.
            foreach (ESchedulerCommand cmd in commands)
            {
                if (command == GetSchedulerCaption(cmd) )
                {
                    _SchedulerItem.m_FinishCommand = cmd;
                    return EApplyDialogResult.Changed;
                }
            }
            return EApplyDialogResult.NoChanged;
            
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (ESchedulerCommand cmd in commands)
            {
                string s = GetSchedulerCaption(cmd);
                // The index is taken before the caption is added, so it points at this caption's
                // place in the list.
                if (s == currentValue) current = list.Count;
                list.Add(s);
            }
        }
        private string GetSchedulerCaption(ESchedulerCommand cmd)
        {
            switch (cmd)
            {
                case ESchedulerCommand.Stop: return CPC.Loc.g.GetString("Stop");
                case ESchedulerCommand.Shutdown: return CPC.Loc.g.GetString("Action_Exit");
                case ESchedulerCommand.Sleep: return CPC.Loc.g.GetString("Action_Sleep");
            }
            // None and any command without its own case share the None caption.
            return CPC.Loc.g.GetString("None");
        }
    }
}
