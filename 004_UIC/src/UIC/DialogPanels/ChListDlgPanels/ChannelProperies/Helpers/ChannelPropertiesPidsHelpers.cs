/*
 * Builds the PID section of the channel properties dialog: a button that reveals read-only service
 * and PID labels, an ECM number field and a conditional-access selector, all hidden until the
 * button is pressed. Selecting another channel refreshes the texts and values.
 * DisableDifferentFields records multi-channel mode, which hides the labels and disables editing.
 * SetCommonPropertiesToChannel then writes back only the ECM PID, and only for a single DVB
 * channel. Changing the conditional-access choice pushes its ECM to the current graph at once.
 */
using System;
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
	class ChannelPropertiesPidsHelpers
	{
		private ChannelPropertiesDlgPanel _Owner;

		private LabelModel _Pids;
		private LabelModel _Services;
		private UIC.UIElementModels.NumberUpDownPanel.BaseModel2 _ECM;
		private ConditionalAccess _ConditionalAccess;
		private ButtonModel _VisibleButtons;
		private bool _bMultiMode;
		
		public ChannelPropertiesPidsHelpers(ChannelPropertiesDlgPanel owner, Channel channel)
		{
			_Owner = owner;

			_VisibleButtons = new ButtonModel(_Owner, _Owner.Creator.RootGroup, "PIDs", "", ShowProc, false, false);

			_Services = new LabelModel(_Owner, _Owner.Creator.RootGroup, GetServiceIDs(channel), false, false, false);
			_Services.SetVisible(false);

			_Pids = new LabelModel(_Owner, _Owner.Creator.RootGroup, GetOtherPids(channel), false, false, false);
			_Pids.SetVisible(false);

			if (channel.DVB != null)
			{
				// The ECM field exists only when the opening channel has DVB data; its range of 0
				// to 16383 fits the ushort it is saved into.
				_ECM = new UIC.UIElementModels.NumberUpDownPanel.BaseModel2(_Owner, _Owner.Creator.RootGroup, "ECM", channel.DVB.m_ECM_PID, 0, 16383);
				_ECM.SetMinWidthID(ESetMinWidthIDParam.TextBox2ShortNumber);
				_ECM.SetVisible(false);
			}

			_ConditionalAccess = new ConditionalAccess(_Owner, channel);
			_ConditionalAccess.SetVisible(false);
			_ConditionalAccess.OnChangeEvent += OnCAChange;
		}

		private void OnCAChange(int index, string value)
		{
			// The new ECM goes to the playing graph immediately, before any apply. It is also
			// mirrored into the ECM field, so a later apply writes the same value.
			var nCurrentEcm = _ConditionalAccess.GetCurrentEcm();
			BaseEngine.CurrentGraph.SetEcmPid(nCurrentEcm);

			if (_ECM != null)
			{
				_ECM.SetValue(nCurrentEcm);
			}
		}

		public void ShowProc(object sender, EventArgs eventArgs)
		{
			_VisibleButtons.SetVisible(false);

			_Services.SetVisible(!_bMultiMode);
			_Pids.SetVisible(!_bMultiMode);

			if (_ECM != null)
			{
				// ECM stays hidden for non-DVB channels even after the button is pressed, and
				// conditional access additionally needs single-channel mode.
				_ECM.SetVisible(_Owner.bIsDVB);
			}

			_ConditionalAccess.SetVisible(!_bMultiMode && _Owner.bIsDVB);

			if (_Owner.Creator.LeftMenuPageOwnerApi != null)
			{
				_Owner.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
			}
		}

		private string GetServiceIDs(Channel ch)
		{
			if (ch.DVB != null)
			{
				// For example, SID 5, TID 3 and NID 1 give "SID=5, TID=3, NID=1"; without DVB data
				// only the SID is shown.
				return $"SID={ch.m_ID.m_SID}, TID={ch.DVB.m_TID}, NID={ch.DVB.m_NID}";
			}
			else
			{
				return $"SID={ch.m_ID.m_SID}";
			}
		}

		private string GetOtherPids(Channel ch)
		{
			StringBuilder sb = new StringBuilder();

			// PMT is always listed when MPEG data exists, and the other PIDs only when
			// IsPidPresent accepts them; a channel with no MPEG data gives an empty string.
			if (ch.Mpeg != null)
			{
				sb.AppendFormat("PMT={0}", ch.Mpeg.m_PMT_PID);

				if (Channel.IsPidPresent(ch.Mpeg.m_PCR_PID)) sb.AppendFormat(", PCR={0}", ch.Mpeg.m_PCR_PID);
				if (Channel.IsPidPresent(ch.Mpeg.m_VideoPID)) sb.AppendFormat(", Video={0}", ch.Mpeg.m_VideoPID);
				if (Channel.IsPidPresent(ch.Mpeg.GetTeletextPid())) sb.AppendFormat(", Teletext={0}", ch.Mpeg.GetTeletextPid());
			}

			return sb.ToString();
		}

		public void OnChangeSelectedChannel(Channel channel)
		{
			_Services.SetText(GetServiceIDs(channel));
			_Pids.SetText(GetOtherPids(channel));

			if (_ECM != null && channel.DVB != null)
			{
				_ECM.SetValue(channel.DVB.m_ECM_PID);
			}

			_ConditionalAccess.OnSelectChannel(channel);
		}

		public void DisableDifferentFields(List<Channel> channels, Channel currentChannel)
		{
			_bMultiMode = channels.Count > 1;

			_Services.SetVisible(!_bMultiMode);
			_Pids.SetVisible(!_bMultiMode);

			if (_ECM != null) _ECM.SetEnabled(!_bMultiMode);
			_ConditionalAccess.SetEnabled(!_bMultiMode);
		}

		public EApplyDialogResult SetCommonPropertiesToChannel(Channel ch)
		{
			EApplyDialogResult applyEpgChangedParam = EApplyDialogResult.NoChanged;
			
			// _ECM is created only when the dialog opens on a DVB channel, so it is checked
			// together with the channel's DVB data.
			if (_ECM != null && ch.DVB != null && !_bMultiMode)
			{
				if (ch.DVB.m_ECM_PID != _ECM.GetValueFromUI())
				{
					ch.DVB.m_ECM_PID = (ushort) _ECM.GetValueFromUI();
					applyEpgChangedParam |= EApplyDialogResult.ChangedNeedRefreshChannel;
				}
			}

			return applyEpgChangedParam;
		}
	}
}
