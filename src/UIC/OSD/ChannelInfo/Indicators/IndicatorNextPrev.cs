/*
 * Four transport buttons: next and previous item, which run ChannelPlus and ChannelMinus, and two
 * that run TimeShiftLeft and TimeShiftRight. The other three classes derive from PlayNextItem and
 * keep its visibility test, so all four appear under the same conditions. Each click is ignored
 * unless IsVisible2 is set.
 */
using System;
using UIC.Actions;
using UIC.RightSide;

namespace UIC.OSD.ChannelInfo.Indicators {
  internal class PlayNextItem : IndicatorBase {
    public PlayNextItem(object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

    public override string GetResourceID()
    {
      return "control_end";
    }

    public override string GetToolTip()
    {
      return CPC.Loc.g.GetString("Action_SkipForward");
    }

    protected override bool IsItRequiredToShow(UpdateVisibleParams p)
    {
      // An old file shows the buttons before the right-side manager is consulted. Otherwise the
      // window must be in RadioOnRight or RadioOnTop2 mode, and the channel must be a MeldaTra
      // tuner channel or of type File.
      if (CPC.Engines.HybridTimeShift._m.IsFileOld)
        return true;

      ERightSideMode mode = OwnerAppWindow.RightSideManager.RightSideMode;
      return (mode == ERightSideMode.RadioOnRight || mode == ERightSideMode.RadioOnTop2)
             && (p.Channel != null && (p.Channel.m_TunerType == BaseTypes.ETunerType.MeldaTra || p.Channel.ChannelType == BaseTypes.EChannelType.File));
    }

    public override void OnClick()
    {
      if (IsVisible2)
        ActionsManager._m.Execute(EAction.ChannelPlus);
    }
  }

  /// <summary>
  /// Derives from PlayNextItem to reuse its visibility test, replacing the image, tooltip and click
  /// action.
  /// </summary>
  internal class PlayMinus30SecondsItem : PlayNextItem {
    public PlayMinus30SecondsItem(object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

    public override string GetResourceID()
    {
      return "control_prev";
    }

    public override string GetToolTip()
    {
      return CPC.Loc.g.GetString("");
    }

    public override void OnClick()
    {
      if (IsVisible2)
        ActionsManager._m.Execute(EAction.TimeShiftLeft);
    }
  }

  internal class PlayPlus30SecondsItem : PlayMinus30SecondsItem {
    public PlayPlus30SecondsItem(Object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

    public override string GetResourceID()
    {
      return "control_next";
    }

    public override string GetToolTip()
    {
      return CPC.Loc.g.GetString("");
    }

    public override void OnClick()
    {
      if (IsVisible2)
        ActionsManager._m.Execute(EAction.TimeShiftRight);
    }
  }


  /// <summary>
  /// Also reuses PlayNextItem's visibility test; only the image, tooltip and action differ.
  /// </summary>
  internal class PlayPrevItem : PlayNextItem {
    public PlayPrevItem(Object parent, IIndicatorButtonFactory factory) : base(parent, factory) { }

    public override string GetResourceID()
    {
      return "control_start";
    }

    public override string GetToolTip()
    {
      return CPC.Loc.g.GetString("Action_SkipBackward");
    }

    public override void OnClick()
    {
      if (IsVisible2)
        ActionsManager._m.Execute(EAction.ChannelMinus);
    }


  }
}
