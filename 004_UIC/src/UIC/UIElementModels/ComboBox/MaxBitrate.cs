/*
 * Combobox for the network maximum-bitrate recommendation. Two index-aligned arrays pair each
 * caption with the value stored in settings. The constructor finds the stored value's index, and
 * OnOK maps the chosen caption back through the same index.
 */
using CPC.Engines.Settings;
using CPC.Loc;
using System;
using System.Collections.Generic;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
  internal class MaxBitrate : UIC.UIElementModels.BaseModel
  {
    private int _CurrentIndex = 0;
    /// <summary>
    /// Entry i is the caption for m_MaxBitrate[i]; both arrays must keep the same length and order.
    /// </summary>
    private string[] _Sizes = new string[4]
    {
      g.GetString("None"),
      "10 mbit",
      "5 mbit",
      "1 mbit"
    };
    /// <summary>
    /// Index 0 holds 0, paired with the None caption.
    /// </summary>
    private int[] m_MaxBitrate = new int[4]
    {
      0,
      104857600,
      52428800,
      10485760
    };

    public MaxBitrate(BaseDlgPanel context)
      : base(context)
    {
      int v = EnginesSettings.Other.m_NetworkRecommendations.m_MaxBitrate;
      // A stored value not present in the table falls back to index 0, the None entry.
      this._CurrentIndex = Array.IndexOf<int>(this.m_MaxBitrate, v);
      if (this._CurrentIndex < 0)
        this._CurrentIndex = 0;
      this.CreateView((DialogPanels.BaseDlgPanel) context);
    }

    protected override string GetValue()
    {
      return this._Sizes[this._CurrentIndex];
    }

    protected override string GetValueName()
    {
      return "MaxBitrate";
    }

    protected override string GetCaption()
    {
      return g.GetString("Max. bitrate");
    }

    public override EApplyDialogResult OnOK()
    {
      string ui = this.GetValueFromUI();
      // Unmatched text also falls back to index 0. For example, when the stored value was unknown
      // (index 0) and the text is unmatched, the result is NoChanged.
      int index = Array.IndexOf<string>(this._Sizes, ui);
      if (index < 0)
        index = 0;
      if (index == this._CurrentIndex)
        return EApplyDialogResult.NoChanged;
      EnginesSettings.Other.m_NetworkRecommendations.m_MaxBitrate = this.m_MaxBitrate[index];
      return EApplyDialogResult.ChangedNeedRefreshChannel;
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      list.AddRange((IEnumerable<string>) this._Sizes);
      // The index is the one stored at construction, not one derived from currentValue, and it is
      // correct only if the list starts empty.
      current = this._CurrentIndex;
    }
  }
}
