/*
 * Drop-down for how a scheduler task sets its channel, either normal or background record.
 * GetValue shows the caption of the item's m_SetChannelType, and OpenPopupMenuHelper lists the
 * captions of commands. OnOK writes back the mode whose caption equals the UI text.
 */
using System.Collections.Generic;
using System.Text;
using UIC.LeftMenuPages;
using CPC.Scheduler;


namespace UIC.UIElemetModels.ComboBox
{
    class SchedulerTaskMode : BaseModel
    {
        private SchedulerItem _SchedulerItem;
        private ESchedulerSetChannelMode[] commands = new ESchedulerSetChannelMode[]
        {
            ESchedulerSetChannelMode.Default
            , ESchedulerSetChannelMode.Background
        };

        public SchedulerTaskMode(LeftMenuPageModelContext context, SchedulerItem item)
            : base(context)
        {
            _SchedulerItem = item;
            CreateView(context, null);
        }

        protected override string GetValue()
        {
            return GetSchedulerModeCaption(_SchedulerItem.m_SetChannelType);
        }
        protected override string GetValueName() { return "Scheduler_Mode"; }
        protected override string GetCaption() { return CPC.Loc.g.GetString("SchedulerMode"); }

        public override EApplyDialogResult OnOK()
        {
            string command = GetValueFromUI();

            // Any caption match reports Changed, even if the mode is unchanged. Text that matches
            // no mode leaves the item as it is.
            foreach (ESchedulerSetChannelMode cmd in commands)
            {
                if (command == GetSchedulerModeCaption(cmd))
                {
                    _SchedulerItem.m_SetChannelType = cmd;
                    return EApplyDialogResult.Changed;
                }
            }
            return EApplyDialogResult.NoChanged;

        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (ESchedulerSetChannelMode cmd in commands)
            {
                string s = GetSchedulerModeCaption(cmd);
                // current is set before the caption is added, so it is the caption's position in
                // the list. With no match it keeps the value passed in.
                if (s == currentValue) current = list.Count;
                list.Add(s);
            }
        }
        private string GetSchedulerModeCaption(ESchedulerSetChannelMode cmd)
        {
            switch (cmd)
            {
                case ESchedulerSetChannelMode.Default: return CPC.Loc.g.GetString("StyleNormal");
                case ESchedulerSetChannelMode.Background: return CPC.Loc.g.GetString("Background record");
            }
            // Modes without a case here show the None caption, which no entry of commands
            // produces, so OnOK cannot match it.
            return CPC.Loc.g.GetString("None");
        }
    }
}
