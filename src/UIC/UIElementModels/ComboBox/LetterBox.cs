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
  /// Drop-down for letterbox mode; the choice is matched by its localized caption.
  /// </summary>
  class LetterBox : BaseModel
  {
    private ELetterBox[] modes = CPC.Helpers.LetterBoxFunctions.GetList();

    public LetterBox(BaseDlgPanel context)
      : base(context)
    {
      CreateView(context);
    }

    protected override string GetValue()
    {
      return CPC.Helpers.LetterBoxFunctions.GetLetterBoxCaption(CPC.Engines.Settings.EnginesSettings.AV.m_LetterBoxMode);
    }

    protected override string GetValueName()
    {
      return "Video_LetterBox";
    }

    protected override string GetCaption()
    {
      return g.GetString("LetterBox");
    }

    public override EApplyDialogResult OnOK()
    {
      String val = GetValueFromUI();
      foreach (ELetterBox mode in modes) 
      {
        if (val == CPC.Helpers.LetterBoxFunctions.GetLetterBoxCaption(mode))
        {
          if ((CPC.Engines.Settings.EnginesSettings.AV.m_LetterBoxMode != mode))
          {
            CPC.Engines.Settings.EnginesSettings.AV.m_LetterBoxMode = mode;
            // A mode change needs the channel reloaded.
            return EApplyDialogResult.ChangedNeedRefreshChannel;
          }
        }
      }
      // A caption matching no mode, such as one from another language, leaves the setting
      // unchanged.
      return EApplyDialogResult.NoChanged;
    }

    public override void OpenPopupMenuHelper(string cur, List<string> list, ref int current)
    {
      foreach (ELetterBox m in modes)
      {
        string newVal = CPC.Helpers.LetterBoxFunctions.GetLetterBoxCaption(m);
        // Index is taken before Add, so it points at the added item.
        if (newVal == cur) current = list.Count;
        list.Add(newVal);
      }
    }
  }
}
