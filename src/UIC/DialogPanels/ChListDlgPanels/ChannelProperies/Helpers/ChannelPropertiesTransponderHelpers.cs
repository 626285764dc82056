/*
 * Builds the tuning fields of the channel properties dialog. Which fields exist depends on the
 * channel's tuner type, and a field that is not created stays null and is skipped by every later
 * method. OnChangeSelectedChannel reloads the values. DisableDifferentFields compares the
 * selection against the current channel and disables any field whose values differ, clearing a
 * matching flag. SetCommonPropertiesToChannel then writes each field whose flag is still set and
 * whose value differs, and requests a channel refresh.
 */
using BaseTypes;
using CPC.Engines.Storage;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;

namespace UIC.DialogPanels.ChListDlgPanels.ChannelProperies.Helpers
{
	class ChannelPropertiesTransponderHelpers
	{
		private ChannelPropertiesDlgPanel _Owner;
		private ListOfSources _Source;
		private TextBoxModel _Freq;
		private Polarisation _Polarisation;
		private TextBoxModel _SymbolRate;
		private Modulation _Modulation;
		private bool m_bSourceEnabled = true;
		private bool m_bUrlEnabled = true;
		private UrlPanelModel _UrlPanel = null;
		private SatPositionItemModel _MIS;

		private bool m_bFreqEnabled = true;
		private bool m_bPolEnabled = true;
		private bool m_bSymbolRateEnabled = true;
		private bool m_bModulationEnabled = true;
		private bool m_bMisEnabled = true;

		/// <summary>
		/// DVB-S gets frequency, polarisation, symbol rate, modulation and MIS. DVB-C gets
		/// frequency, symbol rate and modulation. DVB-T gets frequency, bandwidth and MIS. ATSC
		/// gets frequency and modulation. ISDB-T gets frequency and bandwidth. The source list is
		/// added unless isVostokMode is set. IPTV, MPEG2 and OnlineTV get only a URL panel, and
		/// other tuner types get no fields.
		/// </summary>
		public ChannelPropertiesTransponderHelpers(ChannelPropertiesDlgPanel owner, Channel channel ,bool isVostokMode)
		{
			_Owner = owner;

			ETunerTypes tunerType = channel.m_TunerType;

			switch (tunerType)
			{
				case ETunerTypes.DVB_S:
				case ETunerTypes.DVB_C:
				case ETunerTypes.DVB_T:
				case ETunerTypes.ATSC:
				case ETunerTypes.ISDB_T:
				{
					if (!isVostokMode)
						_Source = new ListOfSources(_Owner, channel);
					

					if (channel.DVB != null)
					{
						_Freq = new TextBoxModel(_Owner, _Owner.Creator.RootGroup, CPC.Loc.g.GetString("Tr_Frequency"),
							channel.DVB.m_Frequency.ToString(), "frq");
						_Freq.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);

						if (tunerType == ETunerTypes.DVB_S)
							_Polarisation = new Polarisation(_Owner, channel);
						
					
						if (tunerType != ETunerTypes.ATSC)
						{
							_SymbolRate = new TextBoxModel(_Owner, _Owner.Creator.RootGroup,
							   (tunerType == ETunerTypes.DVB_T || tunerType == ETunerTypes.ISDB_T )? CPC.Loc.g.GetString("Tr_Bandwidth") : CPC.Loc.g.GetString("Tr_SymbolRate"),
								GetSymbolRateValue(channel).ToString(), "sr");
							_SymbolRate.SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
						}

						if (tunerType == ETunerTypes.DVB_C || tunerType == ETunerTypes.ATSC || tunerType == ETunerTypes.DVB_S)
						{
							_Modulation = new Modulation(_Owner, channel);
						}

						if (tunerType == ETunerTypes.DVB_T || tunerType == ETunerTypes.DVB_S )
						{
							_MIS = new SatPositionItemModel(_Owner, 1, "MIS", GetMISValue(channel));
						}

					}
					break;
				}
				case ETunerTypes.IPTV:
				case ETunerTypes.MPEG2:
				case ETunerTypes.OnlineTV:
				{
					_UrlPanel = CreateUrlPanelIfNeed(channel, owner);
					break;
				}

			}
		}

		/// <summary>
		/// Returns null when the URL is not readable, so callers must null-check the result. The
		/// panel offers the QuickLine input history, and a minimum width is set on every platform
		/// except WinForms.
		/// </summary>
		public static UrlPanelModel CreateUrlPanelIfNeed(Channel channel, BaseDlgPanel context)
		{
			if (Channel.IsReadableUrl(channel.m_Url))
			{
				UrlPanelModel ret= new UrlPanelModel(context, context.Creator.RootGroup,
					CPC.Loc.g.GetString("ChUrl"), channel.m_Url, "",
					"ChUrl", InputHistory._m.GetHistory(InputHistory.Aliases.QuickLine));

				if (CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.WinForms)
				{
					ret.SetMinWidthID(ESetMinWidthIDParam.Screen08);
				}

				return ret;
			}

			return null;
		}

		/// <summary>
		/// Integer division truncates. For example, 27500000 becomes 27500 (thousands), and for
		/// DVB-T or ISDB-T, 8000000 becomes 8 (millions). Requires ch.DVB to be non-null.
		/// </summary>
		private int GetSymbolRateValue(Channel ch)
		{
			int sr = ((ch.m_TunerType == ETunerTypes.DVB_T) || (ch.m_TunerType == ETunerTypes.ISDB_T))
				? ch.DVB.m_SymbolRate/1000000 	// DVB-S2x & DVB-T2 test bandwidth
				: ch.DVB.m_SymbolRate/1000; 	// DVB-S2 symbol rate
			return sr;
		}

		/// <summary>
		/// Returns the stream ID when MIS control is on, -1 when it is off, and -2 for other tuner
		/// types, so the three cases never compare equal.
		/// </summary>
		private int GetMISValue(Channel ch)
		{
			if ((ch.m_TunerType == ETunerTypes.DVB_T || ch.m_TunerType == ETunerTypes.DVB_S))
			{
				// Ugly hack: must be eighter ETunerType.DVB_Sat & DVBS2_Extended or ETunerType.Satellite_dvbS2_ACM
				return ch.DVB.m_S2Ext.MultiInputStreamIDCtl ? ch.DVB.m_S2Ext.MultiInputStreamID : -1;
			}
			else
			{
				return -2;
			}
		}

		public void OnChangeSelectedChannel(Channel channel)
		{
			if (_Source != null)
				_Source.OnSelectChannel(channel);

			if (_UrlPanel != null && Channel.IsReadableUrl(channel.m_Url))
				_UrlPanel.SetUIValue(channel.m_Url);

			if (_Freq != null)
				_Freq.SetUIText(channel.DVB != null ? channel.DVB.m_Frequency.ToString() : "");

			if (_Polarisation != null)
			{
				// Polarisation and modulation read from the channel they hold, so it is replaced
				// before UpdateValue.
				_Polarisation._Channel = channel;
				_Polarisation.UpdateValue();
			}
			if (_SymbolRate != null)
				_SymbolRate.SetUIText(channel.DVB != null ? GetSymbolRateValue(channel).ToString() : "");

			if (_Modulation != null)
			{				
				_Modulation._Channel = channel;
				_Modulation.UpdateValue();
			}
			
			if (_MIS != null)
			{	
				_MIS.SetValue(GetMISValue(channel));
			}
		}

		/// <summary>
		/// Each enabled flag starts true and is only ever cleared here, once the first differing
		/// channel is found. valueTrue holds false, so every assignment both clears the flag and
		/// disables the control. DVB fields are compared only when both channels have DVB data.
		/// </summary>
		public void DisableDifferentFields(System.Collections.Generic.List<Channel> channels, Channel currentChannel)
		{
			foreach (Channel ch in channels)
			{
				if (ch == currentChannel) continue;

				{
					bool valueTrue = false;

					if (_UrlPanel != null)
					{
						if (m_bUrlEnabled && (ch.m_Url != currentChannel.m_Url))
						{
							_UrlPanel.SetEnabled(m_bUrlEnabled = valueTrue);
						}
					}

					if(_Source!= null)
					{
						if (m_bSourceEnabled && !ch.IsSameShortProviderID(currentChannel))
						{
							_Source.SetEnabled(m_bSourceEnabled = valueTrue);
						}
					}

					if ((currentChannel.DVB != null) && (ch.DVB != null))
					{
						if (_Freq != null)
						{
							if (m_bFreqEnabled && (ch.DVB.m_Frequency != currentChannel.DVB.m_Frequency))
							{
								_Freq.SetEnabled(m_bFreqEnabled = valueTrue);
							}
						}

						if(_Polarisation != null)
						{
							if (m_bPolEnabled && (ch.DVB.m_IsVertPol != currentChannel.DVB.m_IsVertPol))
							{
								_Polarisation.SetEnabled(m_bPolEnabled = valueTrue);
							}
						}


						if (_SymbolRate != null)
						{
							if (m_bSymbolRateEnabled && (ch.DVB.m_SymbolRate != currentChannel.DVB.m_SymbolRate))
							{
								_SymbolRate.SetEnabled(m_bSymbolRateEnabled = valueTrue);
							}
						}

						if (_Modulation != null)
						{
							if (m_bModulationEnabled&& (ch.DVB.m_DvbModulationPack.Modulation != currentChannel.DVB.m_DvbModulationPack.Modulation))
							{
								_Modulation.SetEnabled(m_bModulationEnabled = valueTrue);
							}
						}

						if (_MIS != null)
						{
							if (m_bMisEnabled && (GetMISValue(ch) != GetMISValue(currentChannel)))
							{
								_MIS.SetEnabled(m_bMisEnabled = valueTrue);
							}
						}
					}
				}
			}


		}

		/// <summary>
		/// Each write needs its flag still set, the field present and a value that differs. Any
		/// change yields ChangedNeedRefreshChannel.
		/// </summary>
		public EApplyDialogResult SetCommonPropertiesToChannel(Channel ch)
		{
			EApplyDialogResult applyResult = EApplyDialogResult.NoChanged;
			// A URL is replaced only when the channel's existing one is readable. The new URL is
			// also added to the QuickLine history.
			if (m_bUrlEnabled && _UrlPanel != null && Channel.IsReadableUrl(ch.m_Url) && ch.m_Url != _UrlPanel.GetValueFromUI())
			{
				applyResult = EApplyDialogResult.ChangedNeedRefreshChannel;

				ch.m_Url = _UrlPanel.GetValueFromUI();

				CPC.Engines.Storage.InputHistory._m.AddHistory(CPC.Engines.Storage.InputHistory.Aliases.QuickLine,
				ch.m_Url);
			}

			if (m_bSourceEnabled && (_Source != null))
			{
				if (_Source.UpdateChannel()) applyResult = EApplyDialogResult.ChangedNeedRefreshChannel;
			}

			if (ch.DVB != null)
			{
				// SafeToInt parses the text before comparing, so input like "11766" is compared
				// numerically.
				if (m_bFreqEnabled && _Freq != null && (ch.DVB.m_Frequency != Tools.MyStrings.SafeToInt(_Freq.GetValueFromUI())))
				{
					applyResult = EApplyDialogResult.ChangedNeedRefreshChannel;
					ch.DVB.m_Frequency = Tools.MyStrings.SafeToInt(_Freq.GetValueFromUI());
				}

			// These writes sit inside the ch.DVB null check opened above.
			if (m_bPolEnabled && _Polarisation != null && (ch.DVB.m_IsVertPol != _Polarisation.GetIsVertValue()))
			{
				applyResult = EApplyDialogResult.ChangedNeedRefreshChannel;
				ch.DVB.m_IsVertPol = _Polarisation.GetIsVertValue();
			}

			// The comparison is made in display units, and the write reverses the scaling: 27500
			// becomes 27500000, and for DVB-T or ISDB-T, 8 becomes 8000000.
			if (m_bSymbolRateEnabled && _SymbolRate != null && (GetSymbolRateValue(ch) != Tools.MyStrings.SafeToInt(_SymbolRate.GetValueFromUI())))
			{
				applyResult = EApplyDialogResult.ChangedNeedRefreshChannel;
				ch.DVB.m_SymbolRate = Tools.MyStrings.SafeToInt(_SymbolRate.GetValueFromUI()) * 1000;

				if ((ch.m_TunerType == ETunerTypes.DVB_T)||(ch.m_TunerType == ETunerTypes.ISDB_T))
				{
					ch.DVB.m_SymbolRate *= 1000;
				}
			}

			if (m_bModulationEnabled && _Modulation != null && (ch.DVB.m_DvbModulationPack.Modulation != _Modulation.GetModulationValue()))
			{
				applyResult = EApplyDialogResult.ChangedNeedRefreshChannel;
				ch.DVB.m_DvbModulationPack.Modulation = _Modulation.GetModulationValue();
			}

			// A negative alias such as -1 switches MIS control off and stores ID 0. An alias of 3
			// switches it on with ID 3.
			if (m_bMisEnabled && _MIS != null && (GetMISValue(ch) != _MIS.GetAlias()))
			{
				int mis = _MIS.GetAlias();

				applyResult = EApplyDialogResult.ChangedNeedRefreshChannel;
				ch.DVB.m_S2Ext.MultiInputStreamIDCtl = (mis >= 0);
				ch.DVB.m_S2Ext.MultiInputStreamID = (byte)((mis >= 0) ? mis : 0);
				}
			}

			return applyResult;
		}
	}
}
