/*
 * Combo box model that picks the scheduler mode held in UIC.OptionsElements.SchedulerOptions.Mode.
 * Modes are matched through their localized captions. GetValue and OpenPopupMenuHelper turn modes
 * into captions. OnOK maps the chosen caption back to a mode, stores it and returns ReclickPlay if
 * it changed.
 */
using System.Collections.Generic;
using System.Text;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.DialogPanels;

using CPC.Scheduler;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
  class SchedulerMode: BaseModel
  {
    public SchedulerMode(UIC.DialogPanels.BaseDlgPanel context)
      : base(context)
    {
      this.CreateView(context);
      this.SetMinWidthID(UIC.UIElementModels.ESetMinWidthIDParam.Default02);
      // Pushes the current mode's caption through OnChanged right after the view is created and
      // its width set.
      OnChanged(GetValue());
    }

    protected override string GetValue()
    {
      return GetModeCaption(UIC.OptionsElements.SchedulerOptions.Mode);
    }


    protected override string GetValueName()
    {
      return "Sch_Mode";
    }


    protected override string GetCaption()
    {
      return IxroTor.Tools.PLoc.P.GetString("SchedulerMode");
    }

    /// <summary>
    /// This array fixes both the menu order and the set of modes OnOK can match.
    /// </summary>
    ESchedulerMode[] _List = new ESchedulerMode[]{
      ESchedulerMode.Ignore,  ESchedulerMode.Microsoft,  ESchedulerMode.ProgService
      };

    public override EApplyDialogResult OnOK()
    {
      var s = this.GetValueFromUI();
      // The first mode whose caption equals the selection wins. An unmatched text, such as an
      // empty caption, ends the loop and returns Nothing.
      foreach (var m in _List)
        if (s == GetModeCaption(m))
        {
          if (UIC.OptionsElements.SchedulerOptions.Mode == m)
            break;
          UIC.OptionsElements.SchedulerOptions.Mode = m;
          return EApplyDialogResult.ReclickPlay;
        }
      return EApplyDialogResult.Nothing;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (var m in _List)
      {
        // list.Count before Add is the index of the item about to be added. With an empty list and
        // the mode set to Microsoft, current becomes 1.
        if (m == UIC.OptionsElements.SchedulerOptions.Mode)
          current = list.Count;
        list.Add(GetModeCaption(m));
      }
    }

    public static string GetModeCaption(ESchedulerMode m)
    {
      switch (m)
      {
        case ESchedulerMode.Ignore: return IxroTor.Tools.PLoc.P.GetString("Scheduler_Mode_nothing");
        case ESchedulerMode.Microsoft: return IxroTor.Tools.PLoc.P.GetString("Scheduler_Mode_Microsoft");
        case ESchedulerMode.ProgService: return IxroTor.Tools.PLoc.P.GetString("Scheduler_Mode_ProgService");
        default: return "";
      }
    }
  }
}
