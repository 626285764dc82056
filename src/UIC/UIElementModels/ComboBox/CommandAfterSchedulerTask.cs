/*
 * Binds a scheduler item's finish command to a combo box offering None, Exit and Stop. The
 * displayed value and the popup entries both come from GetSchedulerCaption. OnOK searches the same
 * captions to turn the chosen text back into a command, which it stores in m_FinishCommand.
 */
using CPC.Loc;
using UIC.DialogPanels;
using System.Collections.Generic;
using System.Text;
using CPC.Scheduler;

namespace UIC.UIElementModels.ComboBox
{
    class CommandAfterSchedulerTask : BaseModel
    {
        SchedulerItem _SchedulerItem;

        ESchedulerCommand[] commands = { 
            ESchedulerCommand.None,
            ESchedulerCommand.Exit,
            ESchedulerCommand.Stop
        };

        public CommandAfterSchedulerTask(BaseDlgPanel context, SchedulerItem item)
            :base(context)
        {
            _SchedulerItem = item;
            CreateView(context);
        }

        protected override string GetValue()
        {
            return GetSchedulerCaption(_SchedulerItem.m_FinishCommand);
        }

        protected override string GetValueName()
        {
            return "Scheduler_AfterThat";
        }

        protected override string GetCaption()
        {
            return g.GetString("After that");
        }

        /// <summary>
        /// Reports Changed on any caption match, even when that command was already set. Text that
        /// matches no caption leaves the item untouched and returns NoChanged.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string s = GetValueFromUI();
            foreach (ESchedulerCommand cmd in commands)
            {
                if (s == GetSchedulerCaption(cmd))
                {
                    _SchedulerItem.m_FinishCommand = cmd;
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
            foreach (ESchedulerCommand cmd in commands)
            {
                string s = GetSchedulerCaption(cmd);
                if (s == currentValue)
                    current = list.Count;

                list.Add(s);
            }
        }

        /// <summary>
        /// Sleep has a caption but is not in commands, so a stored Sleep is displayed yet cannot be
        /// picked. None and any unlisted value share the None caption.
        /// </summary>
        public static string GetSchedulerCaption(ESchedulerCommand cmd)
        {
            switch (cmd)
            {
                case ESchedulerCommand.Stop:
                    return g.GetString("Stop");
                case ESchedulerCommand.Exit:
                    return g.GetString("Action_Exit");
                case ESchedulerCommand.Sleep:
                    return g.GetString("Action_Sleep");
                default:
                    return g.GetString("None");
            }
        }
    }
}
