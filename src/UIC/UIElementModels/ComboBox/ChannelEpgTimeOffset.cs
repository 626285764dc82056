/*
 * Combo box model for a channel's guide time shift, in half-hour steps from 11:30 down to -11:30
 * (47 entries). Index 23 is 0:00. Each step toward index 0 adds 30 minutes and each step toward
 * the end subtracts 30, so GetIndex and SetToChannel convert between the two using index = 23 -
 * minutes/30.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using CPC;
using ChList.Storage;
using EPG;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
	internal class ChannelEpgTimeOffset : BaseModel
	{
		public Channel _Channel;

		public List<string> _List = new List<string>();

		public ChannelEpgTimeOffset(BaseDlgPanel context, Channel ch)
			: base(context)
		{
			_Channel = ch;
			int num = 23;
			for (int num2 = num; num2 >= 1; num2--)
			{
				// Counts down from 23, so 23 gives "11:30" and 2 gives "1:00". The second loop
				// produces the same labels with a minus sign.
				_List.Add($"{num2 >> 1}:{30 * (num2 % 2):00}");
			}
			_List.Add("0:00");
			for (int i = 1; i <= num; i++)
			{
				_List.Add($"-{i >> 1}:{30 * (i % 2):00}");
			}
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
		}

		protected int GetIndex(TimeSpan t)
		{
			int num = _List.Count / 2;
			// Division truncates toward zero and the result is clamped to ±23. For example, 90
			// minutes gives 3 and index 20 ("1:30"), 45 minutes gives "0:30", and 12 hours clamps
			// to index 0 ("11:30").
			int num2 = (int)t.TotalMinutes / 30;
			if (num2 > num)
			{
				num2 = num;
			}
			if (num2 < -num)
			{
				num2 = -num;
			}
			return -num2 + num;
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
			return Loc.g.GetString("Guide time offset");
		}

		public void OnSelectChannel(Channel ch)
		{
			_Channel = ch;
			UpdateValue();
		}

		public bool SetToChannel(Channel ch)
		{
			int index = _List.IndexOf(GetValueFromUI());
			int num = _List.Count / 2;
			// Inverse of GetIndex: index 25 gives (-25+23)*30 = -60 minutes. Text not in the list
			// gives index -1, which maps to 720 minutes.
			TimeSpan timeSpan = TimeSpan.FromMinutes((-index + num) * 30);
			if (timeSpan != ch.m_EpgShift)
			{
				EpgChannelsRelations.SetShift(ch, timeSpan);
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
