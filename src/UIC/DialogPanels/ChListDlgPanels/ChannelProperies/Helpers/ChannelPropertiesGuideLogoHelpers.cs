/*
 * Groups three channel-property editors (EPG relation, EPG time offset and a logo picked from a
 * list) and passes each channel selection, multi-selection check and apply call on to all of them.
 * DisableDifferentFields sets the two flags that SetCommonPropertiesToChannel reads, so it must
 * run first. The time offset is written to every channel regardless of those flags.
 */
using BaseTypes;
using UIC.UIElementModels.ComboBox;

namespace UIC.DialogPanels.ChListDlgPanels.ChannelProperies.Helpers
{
	class ChannelPropertiesGuideLogoHelpers
	{
		private ChannelEpgRelation _ChannelEpgRelation;
		private bool m_bLogoEnabled = true;
		private bool m_bMultiChannelMode;
		private ChannelPropertiesDlgPanel _Owner;

		private ChannelEpgTimeOffset _EpgShift;

		private ChannelLogoFromList _ChannelLogoFromList = null;
		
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

		public void DisableDifferentFields(System.Collections.Generic.List<Channel> channels, Channel currentChannel)
		{
			// The two flags are complements. Count 1 leaves the EPG relation and logo enabled,
			// while Count 2 or more disables both.
			m_bMultiChannelMode = channels.Count > 1;
			_ChannelEpgRelation.SetEnabled(m_bMultiChannelMode == false);

			m_bLogoEnabled = channels.Count < 2;
			_ChannelLogoFromList.SetEnabled(m_bLogoEnabled);
		}

		public EApplyDialogResult SetCommonPropertiesToChannel(Channel ch)
		{
			EApplyDialogResult applyResult = EApplyDialogResult.NoChanged;

			// In multi-channel mode the EPG relation is skipped, so one channel's guide link is
			// never copied to the others.
			if ((m_bMultiChannelMode == false) && _ChannelEpgRelation.SetToChannel(ch))
				applyResult |= EApplyDialogResult.Changed;
			if (_EpgShift.SetToChannel(ch)) applyResult |= EApplyDialogResult.Changed;

			// A logo is applied only when a single channel is being edited.
			if (m_bLogoEnabled)
			{
				if (_ChannelLogoFromList.SetToChannelIfNeed())
					applyResult = EApplyDialogResult.Changed;
			}

			return applyResult;
		}
	}
}
