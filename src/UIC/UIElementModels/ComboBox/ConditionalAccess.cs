/*
 * Combo box model showing a channel's conditional access (ECM) streams. The initial value is the
 * caption of a selected ECM stream, and the control is disabled when there is none. GetCurrentEcm
 * maps the picked caption back to that stream's ECM value, or returns 0 when nothing matches.
 */
using System.Collections.Generic;
using BaseTypes;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
	internal class ConditionalAccess : BaseModel
	{
		public Channel _Channel;

		private string _InitValue;

		public ConditionalAccess(BaseDlgPanel context, Channel ch)
			: base(context)
		{
			_Channel = ch;
			UpdateInitValue();
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxExtraLongWidth);
			SetEnabled(!string.IsNullOrEmpty(_InitValue));
		}

		private void UpdateInitValue()
		{
			// The first ECM stream is taken. A later ECM stream whose ECM equals the channel's ECM
			// PID replaces it, and the last such stream wins.
			bool flag = true;
			_InitValue = "";
			// Needs MPEG, DVB and stream data. Without any of them the value stays empty.
			if (_Channel.Mpeg != null && _Channel.DVB != null && _Channel.Mpeg.m_LngStreams != null)
			{
				foreach (ChannelLngStream lngStream in _Channel.Mpeg.m_LngStreams)
				{
					if (lngStream.m_StreamType == EStreamTypes.st_ECM && (flag || _Channel.DVB.m_ECM_PID == lngStream.ECM))
					{
						flag = false;
						_InitValue = GetItemCaption(lngStream);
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
			SetEnabled(!string.IsNullOrEmpty(_InitValue));
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			if (_Channel.Mpeg == null || _Channel.Mpeg.m_LngStreams == null)
			{
				return;
			}
			foreach (ChannelLngStream lngStream in _Channel.Mpeg.m_LngStreams)
			{
				if (lngStream.m_StreamType == EStreamTypes.st_ECM)
				{
					string itemCaption = GetItemCaption(lngStream);
					if (itemCaption == currentValue)
					{
						current = list.Count;
					}
					list.Add(itemCaption);
				}
			}
		}

		public int GetCurrentEcm()
		{
			string valueFromUI = GetValueFromUI();
			if (_Channel.Mpeg != null && _Channel.Mpeg.m_LngStreams != null)
			{
				foreach (ChannelLngStream lngStream in _Channel.Mpeg.m_LngStreams)
				{
					if (lngStream.m_StreamType == EStreamTypes.st_ECM && GetItemCaption(lngStream) == valueFromUI)
					{
						return lngStream.ECM;
					}
				}
				return 0;
			}
			return 0;
		}

		/// <summary>
		/// The caption holds the ECM in decimal and hex plus the CA name and CA type in hex. It is
		/// the only key for matching back, so streams with identical ECM and CA data can't be told
		/// apart.
		/// </summary>
		private string GetItemCaption(ChannelLngStream stream)
		{
			string text = $"{stream.ECM} (0x{stream.ECM:X})";
			string text2 = $"0x{stream.ECM:X}";
			return $"ECM={text}, EMM={text2},{stream.GetCaName()}(0x{stream.CaType:X}";
		}
	}
}
