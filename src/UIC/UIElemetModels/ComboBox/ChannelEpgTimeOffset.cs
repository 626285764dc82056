/*
 * Combo-box model for shifting a channel's guide times in half-hour steps. The list holds 47
 * entries: 11:30 down to 0:30, then 0:00, then -0:30 to -11:30, so index 23 is zero and each index
 * step goes 30 minutes lower. GetIndex maps the channel's shift onto that list, and SetToChannel
 * maps the selected entry back to a TimeSpan and stores it only when it changed.
 */
using System;
using System.Collections.Generic;
using UIC.LeftMenuPages;
using BaseTypes;
using EPG;
using ToolsCommonParams;
using Tools;
using CPC.Loc;

namespace UIC.UIElemetModels.ComboBox
{
	class ChannelEpgTimeOffset : BaseModel
	{
		public Channel _Channel;
		public List<string> _List = new List<string>();


		public ChannelEpgTimeOffset(LeftMenuPageModelContext context, Channel ch) : base(context)
		{
			_Channel = ch;
			var d = 23;
			for(var f = d; 1 <= f; --f)
			{
				// f >> 1 gives whole hours and 30 * (f % 2) the minutes, so f = 3 prints 1:30 and
				// f = 23 prints 11:30.
				_List.Add(string.Format("{0}:{1:00}", f >> 1, 30 * (f % 2)));
			}
			_List.Add("0:00");
			for(var f = 1; f <= d; ++f)
			{
				_List.Add(string.Format("-{0}:{1:00}", f >> 1, 30 * (f % 2)));
			}

			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
		}


		protected int GetIndex(TimeSpan t)
		{
			var mid = _List.Count / 2;
			// Integer division truncates toward zero, so 95 minutes gives 3, which maps to index
			// -3 + 23 = 20, the entry "1:30"; shifts beyond 11:30 either way are clamped to the
			// list ends.
			var f = (int) t.TotalMinutes / 30;
			if(f > mid) f = mid;
			if(f < -mid) f = -mid;
			return -f + mid;
		}


		protected override string GetValue()
		{
			return _List[GetIndex(_Channel.m_EpgShift)];
		}
		protected override string GetValueName()
		{
			return "Offset";
		}
		protected override string GetCaption()
		{
			return g.GetString("Guide time offset");
		}

		public void OnSelectChannel(Channel ch)
		{
			_Channel = ch;
			UpdateValue();
		}

		public bool SetToChannel(Channel ch)
		{
			var i = _List.IndexOf(GetValueFromUI());
			var mid = _List.Count / 2;
			// Inverse of GetIndex: index 20 gives (20 - 23) * -30 = 90 minutes.
			TimeSpan t = TimeSpan.FromMinutes((i - mid) * -30);
			if(t != ch.m_EpgShift)
			{
				EpgChannelsRelations.SetShift(ch, t, true);
				return true;
			}
			return false;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			list.AddRange(_List);
			current = _List.IndexOf(currentValue);
		}
	}

}
