/*
 * Builds and manages the transponder part of the channel properties dialog. Which controls exist
 * depends on the tuner type of the channel the dialog opens with, so any of them may be null.
 * Selecting a channel refreshes their values. DisableDifferentFields compares every selected
 * channel with the current one and disables each field whose values differ.
 * SetCommonPropertiesToChannel then writes back only the fields still enabled, converting display
 * units to stored units, and reports ChangedNeedRefreshChannel when anything was written.
 */
using System.Collections.Generic;
using CPC.Loc;
using Tools;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using BaseTypes;
using System.Text;
using CPC.Customization;
using CPC.Devices;
using DirectShow;
using GuideAdapters;
using GuideAdapters.OutCtrlTypes;
using ProgDvbPlayer.Core;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Engines.Storage;
using CPC.Graphs;
using UIC.FilterModels;

namespace UIC.DialogPanels.ChListDlgPanels.ChannelProperies.Helpers
{
	class ChannelPropertiesTransponderHelpers
	{
		private ListOfSources _Source;
		private UrlPanelModel _UrlPanetl;
		private TextBoxModel _Freq;
		private Polarisation _Polarisation;
		private TextBoxModel _SymbolRate;
		private Modulation _Modulation;
		private SatPositionItemModel _MIS;
		private ChannelPropertiesDlgPanel _Owner;

		/// <summary>
		/// Each flag is cleared when its field is disabled for differing values, and nothing here
		/// sets it back, so it marks which fields may be written on apply.
		/// </summary>
		private bool m_bSourceEnabled = true;
		private bool m_bUrlEnabled = true;
		private bool m_bFreqEnabled = true;
		private bool m_bPolEnabled = true;
		private bool m_bSymbolRateEnabled = true;
		private bool m_bModulationEnabled = true;
		private bool m_bMisEnabled = true;

		public ChannelPropertiesTransponderHelpers(ChannelPropertiesDlgPanel owner, Channel channel, bool isVostokMode)
		{
			_Owner = owner;

			var emTunerType = channel.m_TunerType;

			switch (emTunerType)
			{
				case ETunerType.DVB_S:
				case ETunerType.DVB_S2:
				case ETunerType.DVB_C:
				case ETunerType.DVB_T:
				case ETunerType.DVB_T2:
					{
						// When isVostokMode is set, no source list is created, so the source is
						// never written back.
						if (!isVostokMode)
						{
							_Source = new ListOfSources(_Owner, channel);
						}

						if (channel.DVB != null)
						{
							_Freq = new TextBoxModel(_Owner, _Owner.Creator.RootGroup, CPC.Loc.g.GetString("Tr_Frequency"), channel.DVB.m_Frequency.ToString(), "frq", null);
							_Freq.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);

							// Polarisation is created for DVB-S only, modulation for DVB-S, C and
							// T, and MIS for DVB-S and S2. For example, a DVB-T2 channel gets only
							// frequency and bandwidth.
							if (emTunerType == ETunerType.DVB_S)
							{
								_Polarisation = new Polarisation(_Owner, channel);
							}

							// DVB-T gets no symbol-rate field; S2 and T2 label it as bandwidth,
							// the others as symbol rate.
							if (emTunerType != ETunerType.DVB_T)
							{
								_SymbolRate = new TextBoxModel(_Owner, _Owner.Creator.RootGroup,
									emTunerType == ETunerType.DVB_S2 || emTunerType == ETunerType.DVB_T2 ? CPC.Loc.g.GetString("Tr_Bandwidth") : CPC.Loc.g.GetString("Tr_SymbolRate"),
									GetSymbolRateValue(channel).ToString(),
									"sr", null);
								_SymbolRate.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
							}

							if (emTunerType == ETunerType.DVB_T || emTunerType == ETunerType.DVB_C || emTunerType == ETunerType.DVB_S)
							{
								_Modulation = new Modulation(_Owner, channel);
							}

							if (emTunerType == ETunerType.DVB_S2 || emTunerType == ETunerType.DVB_S)
							{
								_MIS = new SatPositionItemModel(_Owner, 1, "MIS", GetMISValue(channel));
							}
						}
					}
					break;

				case ETunerType.Url:
				case ETunerType.UrlMPV:
				case ETunerType.UrlVLC:
					{
						// For URL tuner types only the URL panel is built, and only when the URL
						// is readable; otherwise every field stays null.
						_UrlPanetl = CreateUrlPanelIfNeed(channel, owner);
					}
					break;
			}
		}

		/// <summary>
		/// Static and takes any BaseDlgPanel as context. Returns null for an unreadable URL, and
		/// sets no minimum width on Android.
		/// </summary>
		public static UrlPanelModel CreateUrlPanelIfNeed(Channel channel, BaseDlgPanel context)
		{
			if (Channel.IsReadableUrl(channel.m_Url))
			{
				var _UrlPanetl = new UrlPanelModel(context, context.Creator.RootGroup, CPC.Loc.g.GetString("ChUrl"), channel.m_Url, "", "ChUrl", InputHistory._m.GetHistory(InputHistory.Aliases.QuickLine), null, false, "");

				if (GlobalCPC.CpcPlatform != CpcPlatform.Android)
				{
					_UrlPanetl.SetMinWidthID(ESetMinWidthIDParam.Screen08);
				}

				return _UrlPanetl;
			}

			return null;
		}

		/// <summary>
		/// Converts the stored rate to display units: S2 and T2 divide by 1,000,000, the others by
		/// 1000. So 27,500,000 shows as 27 and 6,900,000 as 6900, since integer division drops the
		/// remainder.
		/// </summary>
		private int GetSymbolRateValue(Channel ch)
		{
			if (ch.m_TunerType == ETunerType.DVB_S2 || ch.m_TunerType == ETunerType.DVB_T2)
			{
				return (ch.DVB.m_SymbolRate / (1000000)); // for S2, T2 в мегабодах!!!!, в адаптере идет преобразование
			}
			else
			{
				return (ch.DVB.m_SymbolRate / 1000);
			}
		}

		/// <summary>
		/// Returns -1 when the multi-input stream control is off and -2 for tuner types without
		/// MIS, so neither ever equals a stored byte ID of 0 to 255.
		/// </summary>
		private int GetMISValue(Channel ch)
		{
			if (ch.m_TunerType == ETunerType.DVB_S2 || ch.m_TunerType == ETunerType.DVB_S)
			{
				if (ch.DVB.m_S2Ext.MultiInputStreamIDCtl == false)
				{
					return -1;
				}

				return ch.DVB.m_S2Ext.MultiInputStreamID;
			}

			return -2;
		}

		public void OnChangeSelectedChannel(Channel channel)
		{
			if (_Source != null)
			{
				_Source.OnSelectChannel(channel);
			}

			// The URL is refreshed only if the new channel's URL is readable; otherwise the
			// previous text stays.
			if (_UrlPanetl != null && Channel.IsReadableUrl(channel.m_Url))
			{
				_UrlPanetl.SetUIValue(channel.m_Url);
			}

			if (_Freq != null)
			{
				_Freq.SetUIText(channel.DVB != null ? channel.DVB.m_Frequency.ToString() : "");
			}

			if (_Polarisation != null)
			{
				_Polarisation._Channel = channel; // т.к. может использоваться и при оотрытии диалога в режиме без адаптера
				_Polarisation.UpdateValue();
			}

			if (_SymbolRate != null)
			{
				_SymbolRate.SetUIText(channel.DVB != null ? GetSymbolRateValue(channel).ToString() : "");
			}

			if (_Modulation != null)
			{
				_Modulation._Channel = channel; // т.к. может использоваться и при оотрытии диалога в режиме без адаптера
				_Modulation.UpdateValue();
			}

			if (_MIS != null)
			{
				_MIS.SetValue(GetMISValue(channel));
			}
		}

		public void DisableDifferentFields(List<Channel> channels, Channel currentChannel)
		{
			foreach (var channel in channels)
			{
				// The current channel is skipped, and each other channel can only turn fields off.
				// For example, two channels on frequencies 11778 and 12188 disable the frequency
				// field.
				if (channel == currentChannel) continue;

				if (_UrlPanetl != null && m_bUrlEnabled && channel.m_Url != currentChannel.m_Url)
				{
					m_bUrlEnabled = false;
					_UrlPanetl.SetEnabled(false);
				}

				if (_Source != null && m_bSourceEnabled && !channel.IsSameShortProviderID(currentChannel))
				{
					m_bSourceEnabled = false;
					_Source.SetEnabled(false);
				}

				// Transponder fields are compared only when both channels carry DVB data.
				if (currentChannel.DVB != null && channel.DVB != null)
				{
					if (_Freq != null && m_bFreqEnabled && channel.DVB.m_Frequency != currentChannel.DVB.m_Frequency)
					{
						m_bFreqEnabled = false;
						_Freq.SetEnabled(false);
					}

					if (_Polarisation != null && m_bPolEnabled && channel.DVB.m_IsVertPol != currentChannel.DVB.m_IsVertPol)
					{
						m_bPolEnabled = false;
						_Polarisation.SetEnabled(false);
					}

					if (_SymbolRate != null && m_bSymbolRateEnabled && channel.DVB.m_SymbolRate != currentChannel.DVB.m_SymbolRate)
					{
						m_bSymbolRateEnabled = false;
						_SymbolRate.SetEnabled(false);
					}

					if (_Modulation != null && m_bModulationEnabled && channel.DVB.m_DvbModulationPack.Modulation != currentChannel.DVB.m_DvbModulationPack.Modulation)
					{
						m_bModulationEnabled = false;
						_Modulation.SetEnabled(false);
					}

					if (_MIS != null && m_bMisEnabled && GetMISValue(channel) != GetMISValue(currentChannel))
					{
						m_bMisEnabled = false;
						_MIS.SetEnabled(false);
					}
				}
			}
		}

		public EApplyDialogResult SetCommonPropertiesToChannel(Channel ch)
		{
			EApplyDialogResult applyEpgChangedParam = EApplyDialogResult.NoChanged;

			if (m_bUrlEnabled)
			{
				// The result is assigned rather than combined, because every write in this method
				// yields the same ChangedNeedRefreshChannel value.
				if (_UrlPanetl != null && Channel.IsReadableUrl(ch.m_Url) && ch.m_Url != _UrlPanetl.GetValueFromUI())
				{
					applyEpgChangedParam = EApplyDialogResult.ChangedNeedRefreshChannel;
					ch.m_Url = _UrlPanetl.GetValueFromUI();
					// remember the URL in the input history
					InputHistory._m.AddHistory(InputHistory.Aliases.QuickLine, ch.m_Url);
				}
			}

			if (m_bSourceEnabled)
			{
				if (_Source != null)
				{
					if (_Source.UpdateChannel())
					{
						applyEpgChangedParam = EApplyDialogResult.ChangedNeedRefreshChannel;
					}
				}
			}

			// рассчитано, что трансп свойсва доступные не включают свойства транспондера - будет объект DVB
			if (ch.DVB != null)
			{
				if (m_bFreqEnabled)
				{
					if (_Freq != null && ch.DVB.m_Frequency != MyStrings.SafeToInt(_Freq.GetValueFromUI()))
					{
						applyEpgChangedParam = EApplyDialogResult.ChangedNeedRefreshChannel;
						ch.DVB.m_Frequency = MyStrings.SafeToInt(_Freq.GetValueFromUI());
					}
				}

				if (m_bPolEnabled)
				{
					if (_Polarisation != null && ch.DVB.m_IsVertPol != _Polarisation.GetIsVertValue())
					{
						applyEpgChangedParam = EApplyDialogResult.ChangedNeedRefreshChannel;
						ch.DVB.m_IsVertPol = _Polarisation.GetIsVertValue();
					}
				}

				if (m_bSymbolRateEnabled)
				{
					// The comparison is done in display units, so a rate of 27,500,000 shown as 27
					// is not rewritten unless it is edited. An edit to 30 on DVB-S2 stores 30 ×
					// 1000 × 1000 = 30,000,000, while 6900 on DVB-C stores 6,900,000.
					if (_SymbolRate != null && GetSymbolRateValue(ch) != MyStrings.SafeToInt(_SymbolRate.GetValueFromUI()))
					{
						applyEpgChangedParam = EApplyDialogResult.ChangedNeedRefreshChannel;
						ch.DVB.m_SymbolRate = MyStrings.SafeToInt(_SymbolRate.GetValueFromUI()) * 1000;

						if (ch.m_TunerType == ETunerType.DVB_S2 || ch.m_TunerType == ETunerType.DVB_T2)
						{
							ch.DVB.m_SymbolRate *= 1000; // (для DVB-S2 в мегабодах)
						}
					}
				}

				if (m_bModulationEnabled)
				{
					if (_Modulation != null && ch.DVB.m_DvbModulationPack.Modulation != _Modulation.GetModulationValue())
					{
						applyEpgChangedParam = EApplyDialogResult.ChangedNeedRefreshChannel;
						ch.DVB.m_DvbModulationPack.Modulation = _Modulation.GetModulationValue();
					}
				}

				if (m_bMisEnabled)
				{
					// A negative alias from the MIS control turns multi-input stream control off
					// and stores ID 0. A value of 0 or more turns it on with that ID; for example,
					// 5 stores control on with ID 5.
					if (_MIS != null && GetMISValue(ch) != _MIS.GetAlias())
					{
						var nMIS = _MIS.GetAlias();
						applyEpgChangedParam = EApplyDialogResult.ChangedNeedRefreshChannel;
						ch.DVB.m_S2Ext.MultiInputStreamIDCtl = nMIS >= 0;
						ch.DVB.m_S2Ext.MultiInputStreamID = (byte)(nMIS >= 0 ? nMIS : 0);
					}
				}
			}

			return applyEpgChangedParam;
		}
	}
}
