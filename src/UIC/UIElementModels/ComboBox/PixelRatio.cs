using System;
using System.Collections.Generic;
using System.Text;
using static CPC.Loc;
using UIC.Actions;
using UIC.DialogPanels;
using BaseTypes;

namespace UIC.UIElementModels.ComboBox
{
  /// <summary>
  /// Drop-down for display ratio; entries are shown as X:Y, with the unknown ratio as 1:1.
  /// </summary>
  class PixelRatio : BaseModel
  {
    private Ratio[] modes = new Ratio[] 
    { 
      Ratio.Unknow(),
      new Ratio(16, 10),
      new Ratio(16, 9),
      new Ratio(4, 3)
    };

    public PixelRatio(BaseDlgPanel context)
      : base(context)
    {
      CreateView(context);
    }

    protected override string GetValue()
    {
      return GetPixelRatioCaption(CPC.Engines.Settings.EnginesSettings.AV.m_DisplayRatio);
    }

    protected override string GetValueName()
    {
      return "Video_PR";
    }

    protected override string GetCaption()
    {
      return g.GetString("PixelRatio");
    }

    public override EApplyDialogResult OnOK()
    {
      String val = GetValueFromUI();
      foreach (Ratio r in modes)
      {
        if (val == GetPixelRatioCaption(r))
        {
          // Ratios compare by Value, so equal ratios written differently count as unchanged.
          if ((CPC.Engines.Settings.EnginesSettings.AV.m_DisplayRatio.Value != r.Value))
          {
            CPC.Engines.Settings.EnginesSettings.AV.m_DisplayRatio = r;
            return EApplyDialogResult.ChangedNeedRefreshChannel;
          }
        }
      }
      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string cur, List<string> list, ref int current)
    {
      foreach (Ratio r in modes)
      {
        string newVal = PixelRatio.GetPixelRatioCaption(r);
        if (newVal == cur) current = list.Count;
        list.Add(newVal);
      }
    }

    public static string GetPixelRatioCaption(Ratio r)
    {
      // Auto or unknown shows as 1:1, e.g. 16,9 gives 16:9.
      if (r.IsAutoOrUnknow) return "1:1";
      return String.Format("{0}:{1}", r.X, r.Y);
    }
  }
}
