/*
 * Combobox for the network maximum-video-height recommendation. Captions and stored heights sit in
 * two index-aligned arrays. The constructor maps the stored height to an index, and OnOK maps the
 * chosen caption back to a height by the same index and writes it to settings.
 */
using CPC.Engines.Settings;
using CPC.Loc;
using System;
using System.Collections.Generic;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
  internal class MaxVideoSize : UIC.UIElementModels.BaseModel
  {
    private int _CurrentIndex = 0;
    private string[] _Sizes = new string[5]
    {
      g.GetString("None"),
      g.GetString("Current window size"),
      "4K",
      "1080p",
      "720p"
    };
    /// <summary>
    /// Entry i is the height for _Sizes[i]; 0 pairs with None and -1 with the current-window-size
    /// entry.
    /// </summary>
    private int[] m_MaxHeights = new int[5]
    {
      0,
      -1,
      2160,
      1080,
      720
    };

    public MaxVideoSize(BaseDlgPanel context)
      : base(context)
    {
      int v = EnginesSettings.Other.m_NetworkRecommendations.m_MaxVideoHeight;
      this._CurrentIndex = Array.IndexOf<int>(this.m_MaxHeights, v);
      // An unknown stored height selects index 1, the current-window-size entry (-1). For example,
      // a stored 480 displays as that entry.
      if (this._CurrentIndex < 0)
        this._CurrentIndex = 1;
      this.CreateView((DialogPanels.BaseDlgPanel) context);
    }

    protected override string GetValue()
    {
      return this._Sizes[this._CurrentIndex];
    }

    protected override string GetValueName()
    {
      return "MaxVideo";
    }

    protected override string GetCaption()
    {
      return g.GetString("Max. video size");
    }

    public override EApplyDialogResult OnOK()
    {
      string ui = this.GetValueFromUI();
      int index = Array.IndexOf<string>(this._Sizes, ui);
      // Unlike the constructor's fallback, unmatched text here falls back to index 0, None.
      if (index < 0)
        index = 0;
      if (index == this._CurrentIndex)
        return EApplyDialogResult.NoChanged;
      EnginesSettings.Other.m_NetworkRecommendations.m_MaxVideoHeight = this.m_MaxHeights[index];
      return EApplyDialogResult.ChangedNeedRefreshChannel;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      list.AddRange((IEnumerable<string>) this._Sizes);
      current = this._CurrentIndex;
    }
  }
}
