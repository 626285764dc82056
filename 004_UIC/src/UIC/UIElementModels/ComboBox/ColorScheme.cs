/*
 * Combobox for the application color scheme, which may exist as two linked instances at once, one
 * for GUI settings and one for OSD settings. Each constructor registers itself in a static slot,
 * and OnDestroy clears that slot. A choice made in either instance writes `Options.ColorScheme` at
 * once, schedules the skin to be reapplied on the UI thread, and copies the new value into the
 * other instance if it exists. OnOK only reports whether any change was made during the dialog.
 */
using CPC.Loc;
using CPC.PlatformDepended;
using NoPCL;
using System;
using System.Collections.Generic;

namespace UIC.UIElementModels.ComboBox
{
  public class ColorScheme : UIC.UIElementModels.BaseModel
  {
    /// <summary>
    /// The scheme this instance displays; it is set from Options at construction and updated by the
    /// other instance through SetValueFromOtherInctance.
    /// </summary>
    private Options.EColorScheme _CurrentValue;
    private List<Options.EColorScheme> _Colors;
    /// <summary>
    /// Set once a real change is applied in OnChanged and never reset, so OnOK reports Changed even
    /// if the user later picks the original scheme again.
    /// </summary>
    private bool _changed;
    private bool _IsOSD;
    public static ColorScheme _GuiColorScheme;
    public static ColorScheme _OsdColorScheme;
    /// <summary>
    /// Callback raised when a GUI instance is built; OnDestroy of the GUI instance clears it.
    /// </summary>
    public static SimpleEventHandler _OnAddGuiColorScheme;
    private UIC.UIElementModels.NumberUpDownPanel.OsdTransparency _OsdTransparency;

    public ColorScheme(UIC.DialogPanels.BaseDlgPanel context, bool isGui = false)
      : base(context)
    {
      // The default (isGui false) creates the OSD instance.
      this._IsOSD = !isGui;
      this._Colors = new List<Options.EColorScheme>();
      this._Colors.Add(Options.EColorScheme.Blue);
      this._Colors.Add(Options.EColorScheme.Black);
      this._Colors.Add(Options.EColorScheme.Grey);
      this._Colors.Add(Options.EColorScheme.Green2);
      this._Colors.Add(Options.EColorScheme.Red);
      this._CurrentValue = Options.ColorScheme;
      this.CreateView((DialogPanels.BaseDlgPanel) context);
      this.SetMinWidthID(UIC.UIElementModels.BaseModel.ESetMinWidthIDParam.TextBoxWidthPlusPswImage2);
      if (!isGui)
        ColorScheme._OsdColorScheme = this;
      else
        ColorScheme._GuiColorScheme = this;
      // Only the GUI instance fires the callback, and only when one is registered.
      if (!isGui || ColorScheme._OnAddGuiColorScheme == null)
        return;
      ColorScheme._OnAddGuiColorScheme();
    }

    /// <summary>
    /// Must be called when the panel goes away; otherwise the static slot keeps pointing at a dead
    /// instance, and the other instance would keep pushing values into it.
    /// </summary>
    public void OnDestroy()
    {
      if (this._IsOSD)
      {
        ColorScheme._OsdColorScheme = (ColorScheme) null;
      }
      else
      {
        ColorScheme._GuiColorScheme = (ColorScheme) null;
        ColorScheme._OnAddGuiColorScheme = (SimpleEventHandler) null;
      }
    }

    internal void SetOsdTransparency(UIC.UIElementModels.NumberUpDownPanel.OsdTransparency OsdTransparency)
    {
      this._OsdTransparency = OsdTransparency;
    }

    protected override string GetValue()
    {
      return this.GetCaption(this._CurrentValue);
    }

    protected override string GetValueName()
    {
      return "Controls_ColorSchedule";
    }

    protected override string GetCaption()
    {
      return g.GetString("Color scheme");
    }

    public override UIC.DialogPanels.EApplyDialogResult OnOK()
    {
      if (!this._changed)
        return UIC.DialogPanels.EApplyDialogResult.NoChanged;
      return UIC.DialogPanels.EApplyDialogResult.Changed;
    }

    private void SetValueFromOtherInctance(Options.EColorScheme eColor)
    {
      this._CurrentValue = eColor;
      this.UpdateValue();
    }

    /// <summary>
    /// Maps the caption back to a scheme. Picking the scheme already in Options does nothing, so
    /// the async skin update and the cross-instance sync happen only on a real change.
    /// </summary>
    public override void OnChanged(string s)
    {
      foreach (Options.EColorScheme color in this._Colors)
      {
        if (s == this.GetCaption(color))
        {
          if (Options.ColorScheme != color)
          {
            Options.ColorScheme = color;
            this._changed = true;
            // Runs later on the UI thread: OSD transparency is reset to -1 before the skin and
            // theme are reapplied, and the linked transparency control, if any, is told to
            // refresh.
            Sync.UIRunAsync((Action) (() =>
            {
              Options.OsdTransparency = -1;
              AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
              if (this._OsdTransparency == null)
                return;
              this._OsdTransparency.UpdateTransparencyValue();
            }));
            // The OSD instance updates the GUI one and vice versa; SetValueFromOtherInctance
            // changes only the display, so the write to Options is not repeated.
            ColorScheme colorScheme = this._IsOSD ? ColorScheme._GuiColorScheme : ColorScheme._OsdColorScheme;
            if (colorScheme != null)
              colorScheme.SetValueFromOtherInctance(color);
            break;
          }
          break;
        }
      }
    }

    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
      foreach (Options.EColorScheme color in this._Colors)
      {
        string caption = this.GetCaption(color);
        if (currentValue == caption)
          current = list.Count;
        list.Add(caption);
      }
    }

    /// <summary>
    /// Schemes without a localized caption fall back to the enum name, so OnChanged can still match
    /// them by that text.
    /// </summary>
    private string GetCaption(Options.EColorScheme color)
    {
      switch (color)
      {
        case Options.EColorScheme.Black:
          return g.GetString("Color scheme black");
        case Options.EColorScheme.Blue:
          return g.GetString("Color scheme blue");
        case Options.EColorScheme.Grey:
          return g.GetString("Color scheme grey");
        case Options.EColorScheme.Red:
          return g.GetString("Color scheme red");
        case Options.EColorScheme.Green2:
          return g.GetString("Color scheme green");
        case Options.EColorScheme.Light:
          return g.GetString("Light");
        default:
          return color.ToString();
      }
    }
  }
}
