/*
 * Four transport buttons share the visibility rule of PlayNextItem. They always show during
 * IsFileOld playback. Otherwise they need a radio right-side mode and a channel that is either
 * online TV or radio. Subclasses replace only the image, tooltip and click: next or previous
 * channel, and timeshift steps left or right.
 */
using CPC.Engines;

namespace UIC.OSD.ChannelInfo.Indicators
{
	class PlayNextItem : IndicatorBase
	{
		public PlayNextItem(object parent, IIndicatorButtonFactory factory)
			: base(parent, factory)
		{

		}

		public override string GetResourceID()
		{
			return "control_end";
		}

		public override string GetToolTip()
		{
			return CPC.Loc.g.GetString("Action_SkipForward");
		}

		/// <summary>
		/// IsFileOld short-circuits first, so RightSideManager is read only afterwards. Example: a
		/// TV channel that is not online TV, in RadioOnRight, is hidden, while an online TV channel
		/// in RadioOnTop2 is shown.
		/// </summary>
		protected override bool IsItRequiredToShow(UpdateVisibleParams p)
		{
			if (HybridTimeShift._m.IsFileOld) return true;
			RightSide.ERightSideMode RSMode = OwnerAppWindow.RightSideManager.RightSideMode;
			return ( RSMode == RightSide.ERightSideMode.RadioOnRight || 
					 RSMode == RightSide.ERightSideMode.RadioOnTop2)
				&& p.Channel != null && (p.Channel.m_TunerType == BaseTypes.ETunerTypes.OnlineTV || 
										p.Channel.ChannelType == BaseTypes.EChannelType.Radio);
		}

		public override void OnClick()
		{
			if(IsVisible2) Actions.ActionsManager._m.Execute(UIC.Actions.EAction.ChannelPlus);			
		}
	}

	/// <summary>
	/// Inherits the PlayNextItem visibility rule unchanged. Its click sends a timeshift step to the
	/// left instead of changing channel.
	/// </summary>
	class PlayMinus30SecondsItem : PlayNextItem
	{
		public PlayMinus30SecondsItem(object parent, IIndicatorButtonFactory factory)
			: base(parent, factory)
		{

		}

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
				Actions.ActionsManager._m.Execute(Actions.EAction.TimeShiftLeft);
		}
	}

	/// <summary>
	/// Derives from PlayMinus30SecondsItem but replaces its image, tooltip and click, so only the
	/// shared visibility rule is inherited.
	/// </summary>
	class PlayPlus30SecondsItem : PlayMinus30SecondsItem
	{
		public PlayPlus30SecondsItem(object parent, IIndicatorButtonFactory factory)
			: base(parent, factory)
		{

		}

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
				Actions.ActionsManager._m.Execute(Actions.EAction.TimeShiftRight);
		}
	}
	
	/// <summary>
	/// Shares the PlayNextItem visibility and moves to the previous channel.
	/// </summary>
	class PlayPrevItem : PlayNextItem
	{
		public PlayPrevItem(object parent, IIndicatorButtonFactory factory)
			: base(parent, factory)
		{

		}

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
				Actions.ActionsManager._m.Execute(Actions.EAction.ChannelMinus);
		}
	}


}
