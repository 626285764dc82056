/*
 * Combo-box model listing a channel's conditional-access streams. Each ECM stream in the channel's
 * stream list becomes a caption built from its ECM value and a zero-padded provider ID. The
 * initial value is the caption of the last stream whose ECM equals the channel's DVB ECM PID, or
 * of the first ECM stream if none does, and the control is disabled when there is no caption.
 * GetCurrentEcm maps the chosen caption back to its ECM value.
 */
using System;
using System.Collections.Generic;
using UIC.LeftMenuPages;
using BaseTypes;
using ChList;
using CPC.Loc;
using Providers;
using Tools;

namespace UIC.UIElemetModels.ComboBox
{
	class ConditionalAccess : BaseModel
	{
		public Channel _Channel;
		string _InitValue;

		public ConditionalAccess(LeftMenuPageModelContext context, Channel ch) : base(context)
		{
			_Channel = ch;
			UpdateInitValue();
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
			SetEnabled(!String.IsNullOrEmpty(_InitValue));
		}

		private void UpdateInitValue()
		{
			var isFirst = true;
			_InitValue = "";
			// Without Mpeg or DVB data, or without a stream list, the initial value stays empty
			// and the control is disabled.
			if(_Channel.Mpeg != null && _Channel.DVB != null && _Channel.Mpeg.m_LngStreams != null)
			{
				foreach(var strm in _Channel.Mpeg.m_LngStreams)
				{
					if(strm.m_StreamType == EStreamTypes.ST_ECM)
					{
						// The first ECM stream is taken unconditionally; later ones replace it
						// only when their ECM equals the DVB ECM PID.
						if(isFirst || _Channel.DVB.m_ECM_PID == strm.ECM)
						{
							isFirst = false;
							_InitValue = GetItemCaption(strm);
						}
					}
				}
			}
		}

		protected override string GetValue()
		{
			return _InitValue;
		}
		protected override string GetValueName()
		{
			return "CA";
		}
		protected override string GetCaption()
		{
			return "CA";
		}

		public void OnSelectChannel(Channel ch)
		{
			_Channel = ch;
			UpdateInitValue();
			UpdateValue();
			// Evaluated again for each channel, so the control is enabled only when a caption was
			// found.
			SetEnabled(!String.IsNullOrEmpty(_InitValue));
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{ 
			if(_Channel.Mpeg != null && _Channel.Mpeg.m_LngStreams != null)
			{
				foreach(var strm in _Channel.Mpeg.m_LngStreams)
				{
					if(strm.m_StreamType == EStreamTypes.ST_ECM)
					{
						var s = GetItemCaption(strm);
						if(s == currentValue)
							current = list.Count;
						list.Add(s);
					}
				}
			}
		}

		public int GetCurrentEcm()
		{
			var s = GetValueFromUI();
			if(_Channel.Mpeg != null && _Channel.Mpeg.m_LngStreams != null)
			{
				foreach(var strm in _Channel.Mpeg.m_LngStreams)
				{
					if(strm.m_StreamType == EStreamTypes.ST_ECM && GetItemCaption(strm) == s)
						return strm.ECM;
				}
			}
			// 0 is returned when no ECM stream has the selected caption or there is no stream
			// list.
			return 0;
		}

		private string GetItemCaption(ChannelLngStream stream)
		{
			// Example: ECM 1792 gives "1792 (0x700)" here and "0x700" on the next line.
			var str1 = String.Format("{0} (0x{1:X})", stream.ECM, stream.ECM);
			var str2 = String.Format("0x{0:X}", stream.ECM);
			var str3 = String.Format("{0:X}", stream.GetProviderID());
			var nn = 4;
			// The high byte of CaType picks the pad width for the provider ID: 5888 gives 2
			// digits, 1280 gives 6, anything else 4.
			switch(stream.CaType & 0xFF00)
			{
				case 5888: nn = 2; break;
				case 1280: nn = 6; break;
			}
			// nn becomes the count of leading zeros; an ID already as long as the width is left
			// unpadded. E.g. ID 0x1A with width 4 gives "001A".
			nn -= str3.Length;
			if(nn < 0)
				nn = 0;
			var str4 = "00000000".Substring(0, nn) + str3;
			return String.Format("ECM={0}, EMM={1}, ID={2}", str1, str2, str4);
		}


	}
}
