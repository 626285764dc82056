using CPC.Engines.Settings;
using static CPC.Loc;
using System;
using System.Collections.Generic;
using System.Text;
using UIC.Actions;
using UIC.DialogPanels;
using UIC.PlatformDepended;

namespace UIC.UIElementModels.ComboBox
{
  /// <summary>
  /// Drop-down for the short-click action; only the two listed actions can be chosen.
  /// </summary>
  public class ShortClick : BaseModel
  {
    private UIC.Actions.EAction[] _Modes = new UIC.Actions.EAction[]
    {
      EAction.ChannelInfo,
      EAction.ChannelList
    };

    public ShortClick(BaseDlgPanel context)
      : base(context)
    {
      CreateView(context);
    }

    protected override string GetValue()
    {
      return GetCaption(Managers.VideoTapMode.ShortClickAction);
    }

    protected override string GetValueName()
    {
      return "VideoClick";
    }

    protected override string GetCaption()
    {
      return g.GetString("Short click");
    }

    public override EApplyDialogResult OnOK()
    {
      String val = GetValueFromUI();
      foreach (EAction m in _Modes)
      {
        if (val == GetCaption(m))
        {
          // An unchanged pick returns NoChanged.
          if (Managers.VideoTapMode.ShortClickAction != m)
          {
            Managers.VideoTapMode.ShortClickAction = m;
            return EApplyDialogResult.Changed;
          }
          break;
        }
      }
      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (UIC.Actions.EAction e in _Modes)
      {
        string newVal = GetCaption(e);
        if (newVal == currentValue) current = list.Count;
        list.Add(ShortClick.GetCaption(e));
      }
    }

    /// <summary>
    /// Also covers None and TogglePause, which are not offered here; others give an empty string.
    /// </summary>
    public static string GetCaption(UIC.Actions.EAction m)
    {
      switch (m)
      {
        case EAction.None: return g.GetString("None");
        case EAction.ChannelInfo: return g.GetString("Action_ChannelInfo");
        case EAction.ChannelList: return g.GetString("Channel list");
        case EAction.TogglePause: return g.GetString("Action_Pause");
      }
      return "";
    }
  }
}
