/*
 * Binds a scheduler item's channel mode, Normal or Background, to a combo box.
 * GetSchedulerModeCaption gives the text for each mode. That text is used for the shown value and
 * the popup entries, and OnOK searches it to write the chosen mode into m_SetChannelType.
 */
using CPC.Loc;
using UIC.DialogPanels;
using System.Collections.Generic;
using System.Text;
using CPC.Scheduler;

namespace UIC.UIElementModels.ComboBox
{
    class SchedulerTaskMode : BaseModel 
    {
        SchedulerItem _SchedulerItem;

        /// <summary>
        /// Only these modes can be chosen, in this order.
        /// </summary>
        ESchedulerSetChannelMode[] commands = { 
            ESchedulerSetChannelMode.Normal,
            ESchedulerSetChannelMode.Background,
        };

        public SchedulerTaskMode(BaseDlgPanel context, SchedulerItem item)
            :base(context)
        {
            _SchedulerItem = item;
            CreateView(context);
        }

        protected override string GetValue()
        {
            return GetSchedulerModeCaption(_SchedulerItem.m_SetChannelType);
        }

        protected override string GetValueName()
        {
            return "Scheduler_Mode";
        }

        protected override string GetCaption()
        {
            return g.GetString("SchedulerMode");
        }

        /// <summary>
        /// Any caption match returns Changed, even if the mode was already set. Text that matches
        /// no caption leaves the item as it was.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string s = GetValueFromUI();
            foreach (ESchedulerSetChannelMode cmd in commands)
            {
                if (s == GetSchedulerModeCaption(cmd))
                {
                    _SchedulerItem.m_SetChannelType = cmd;
                    return EApplyDialogResult.Changed;
                }
            }
            return EApplyDialogResult.NoChanged;
        }

        /// <summary>
        /// current gets the index the matching caption will have once it is added. With no match,
        /// current keeps the value passed in.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (ESchedulerSetChannelMode cmd in commands)
            {
                string s = GetSchedulerModeCaption(cmd);
                if (s == currentValue)
                    current = list.Count;

                list.Add(s);
            }
        }

        /// <summary>
        /// Values other than Normal and Background share the None caption, which no popup entry
        /// matches.
        /// </summary>
        private string GetSchedulerModeCaption(ESchedulerSetChannelMode cmd)
        {
            switch (cmd)
            {
                case ESchedulerSetChannelMode.Normal:
                    return g.GetString("StyleNormal");
                case ESchedulerSetChannelMode.Background:
                    return g.GetString("Background record");
                default:
                    return g.GetString("None");
            }
        }
    }
}
