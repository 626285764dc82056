/*
 * Groups the EPG-relation, EPG time-offset and logo-from-list controls of the channel properties
 * dialog and forwards channel selection and apply calls to each of them. DisableDifferentFields
 * should run before SetCommonPropertiesToChannel, because the flags it sets decide which controls
 * are written back. When several channels are edited together, the EPG relation and the logo are
 * skipped, while the time offset is still applied to each channel.
 */
using System;
using System.Collections.Generic;
using CPC.Loc;
using Tools;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using BaseTypes;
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
	class ChannelPropertiesGuideLogoHelpers
	{
		private ChannelEpgRelation _ChannelEpgRelation;
		private ChannelPropertiesDlgPanel _Owner;
		private ChannelEpgTimeOffset _EpgShift;
		private bool m_bMultiChannelMode;
		private ChannelLogoFromList _ChannelLogoFromList;
		private bool m_bLogoEnabled = true;

		public ChannelPropertiesGuideLogoHelpers(ChannelPropertiesDlgPanel owner, Channel channel)
		{
			_Owner = owner;

			_ChannelEpgRelation = new ChannelEpgRelation(owner, channel);
			_EpgShift = new ChannelEpgTimeOffset(_Owner, channel);
			_ChannelLogoFromList = new ChannelLogoFromList(_Owner, channel);
		}

		public void OnChangeSelectedChannel(Channel channel)
		{
			_ChannelEpgRelation.OnSelectChannel(channel);
			_EpgShift.OnSelectChannel(channel);

			_ChannelLogoFromList.OnSelectChannel(channel);
		}

		public void DisableDifferentFields(List<Channel> channels, Channel currentChannel)
		{
			// Multi-channel mode starts when more than one channel is selected. For example, a
			// list of 3 disables the EPG relation and the logo, while a list of 1 keeps both
			// enabled.
			m_bMultiChannelMode = channels.Count > 1;
			
			_ChannelEpgRelation.SetEnabled(!m_bMultiChannelMode);

			// тут комбо при открытии выбирается определнное значение - всегда будет изменение
			// доделано для возможности группового редактирования
			m_bLogoEnabled = channels.Count < 2;
			_ChannelLogoFromList.SetEnabled(m_bLogoEnabled);
		}

		public EApplyDialogResult SetCommonPropertiesToChannel(Channel ch)
		{
			EApplyDialogResult applyEpgChangedParam = EApplyDialogResult.NoChanged;

			if (!m_bMultiChannelMode)
			{
				if (_ChannelEpgRelation.SetToChannel(ch)) applyEpgChangedParam |= EApplyDialogResult.Changed;
			}

			// The time offset is written in either mode, so one value can be applied to the whole
			// selection.
			if (_EpgShift.SetToChannel(ch)) applyEpgChangedParam |= EApplyDialogResult.Changed;

			if (m_bLogoEnabled)
			{
				if (_ChannelLogoFromList.SetToChannelIfNeed())
				{
					applyEpgChangedParam = EApplyDialogResult.Changed;
				}
			}

			return applyEpgChangedParam;
		}
	}
}
