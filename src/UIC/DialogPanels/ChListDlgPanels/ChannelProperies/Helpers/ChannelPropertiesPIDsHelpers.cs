/*
 * Builds the read-only identifier section of the channel properties dialog: service IDs, PIDs, an
 * editable ECM PID and a conditional-access picker. All of these start hidden behind a "PIDs"
 * button. Selecting a different channel refreshes their values. With several channels selected,
 * the labels stay hidden and the editors are disabled. On apply, only the ECM PID is written back.
 */
using System.Text;
using BaseTypes;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using NumberUpDownPanel = UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.DialogPanels.ChListDlgPanels.ChannelProperies.Helpers
{
	class ChannelPropertiesPidsHelpers
	{
		private readonly ChannelPropertiesDlgPanel _Owner;
		private LabelModel _Pids;
		private LabelModel _Services;
		private NumberUpDownPanel.BaseModel2 _ECM;
		private ConditionalAccess _ConditionalAccess;
		private ButtonModel _VisibleButtons;
		private bool _bMultiMode = false;

		public ChannelPropertiesPidsHelpers(ChannelPropertiesDlgPanel owner, Channel channel)
		{
			_Owner = owner;

			// Clicking this button runs ShowProc, which reveals the hidden fields.
			_VisibleButtons = new ButtonModel(_Owner, _Owner.Creator.RootGroup, "PIDs", "", ShowProc, false, false);

			_Services = new LabelModel(_Owner, _Owner.Creator.RootGroup, GetServiceIDs(channel));
			_Services.SetVisible(false);

			_Pids = new LabelModel(_Owner, _Owner.Creator.RootGroup, GetOtherPids(channel));
			_Pids.SetVisible(false);

			if (channel.DVB != null)
			{
				// The ECM editor allows the range 0 to 0x3FFF, so the later ushort cast never
				// truncates.
				_ECM = new NumberUpDownPanel.BaseModel2(_Owner, _Owner.Creator.RootGroup, "ECM", channel.DVB.m_ECM_PID, 0, 0x3FFF);
				_ECM.SetMinWidthID(ESetMinWidthIDParam.TextBox2ShortNumber);
				_ECM.SetVisible(false);
			}
			
			_ConditionalAccess = new ConditionalAccess(_Owner, channel);
			_ConditionalAccess.SetVisible(false);
			_ConditionalAccess.OnChangeEvent += OnCAChange;
		}

		/// <summary>
		/// Changing the conditional-access selection switches the running graph to that ECM at
		/// once, then mirrors the value into the ECM box so that apply stores it.
		/// </summary>
		private void OnCAChange(int index, string value)
		{
			int ecm = _ConditionalAccess.GetCurrentEcm();

			// переключаем EMN в Сurrent graph
			BaseEngine.CurrentGraph.SetEcmPid(ecm);

			// Update Ecmpid for screen item
			if (_ECM != null)
				_ECM.SetValue(ecm);
		}

		/// <summary>
		/// Reveals the fields in place of the button. The labels and CA picker appear only for a
		/// single channel, and the ECM and CA only when the owner reports DVB. Afterwards the
		/// left-menu page is asked to relayout, because visibility has changed.
		/// </summary>
		public void ShowProc(object sender, System.EventArgs eventArgs)
		{
			_VisibleButtons.SetVisible(false);

			_Services.SetVisible(_bMultiMode == false);
			_Pids.SetVisible(_bMultiMode == false);
			if (_ECM != null) _ECM.SetVisible(_Owner.bIsDVB);
			_ConditionalAccess.SetVisible((_bMultiMode==false) && _Owner.bIsDVB);
           
			if (_Owner.Creator.LeftMenuPageOwnerApi != null)
				_Owner.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		/// <summary>
		/// For example, SID 100 on a channel without DVB data yields "SID=100".
		/// </summary>
		private string GetServiceIDs(Channel ch)
		{
			if (ch.DVB == null)
				return $"SID={ch.m_ID.m_SID}";
			else
				return $"SID={ch.m_ID.m_SID}, TID={ch.DVB.m_TID}, NID={ch.DVB.m_NID}";
		}

		/// <summary>
		/// PMT is always listed first when MPEG data exists. PCR, video and teletext are appended
		/// only when IsPidPresent accepts them. Without MPEG data the result is an empty string.
		/// </summary>
		private string GetOtherPids(Channel ch)
		{
			StringBuilder sb = new StringBuilder();
			if (ch.Mpeg != null)
			{
				sb.AppendFormat("PMT={0}", ch.Mpeg.m_PMT_PID);
				if (Channel.IsPidPresent(ch.Mpeg.m_PCR_PID))
					sb.AppendFormat(", PCR={0}", ch.Mpeg.m_PCR_PID);
				if (Channel.IsPidPresent(ch.Mpeg.m_VideoPID))
					sb.AppendFormat(", Video={0}", ch.Mpeg.m_VideoPID);
				if (Channel.IsPidPresent(ch.Mpeg.GetTeletextPid()))
					sb.AppendFormat(", Teletext={0}", ch.Mpeg.GetTeletextPid());
			}
			return sb.ToString();
		}

		public void OnChangeSelectedChannel(Channel channel)
		{
			_Services.SetText(GetServiceIDs(channel));
			_Pids.SetText(GetOtherPids(channel));
			// If the new channel has no DVB data, the ECM box keeps its previous value.
			if (_ECM != null && channel.DVB != null)
				_ECM.SetValue(channel.DVB.m_ECM_PID);

			_ConditionalAccess.OnSelectChannel(channel);
		}

		/// <summary>
		/// Sets _bMultiMode, which ShowProc and SetCommonPropertiesToChannel both read.
		/// </summary>
		public void DisableDifferentFields(System.Collections.Generic.List<Channel> channels, Channel currentChannel)
		{
			_bMultiMode = channels.Count > 1;

			_Services.SetVisible(_bMultiMode == false);
			_Pids.SetVisible(_bMultiMode == false);
			if (_ECM != null) _ECM.SetEnabled(_bMultiMode == false);
			_ConditionalAccess.SetEnabled(_bMultiMode == false);
		}

		public EApplyDialogResult SetCommonPropertiesToChannel(Channel ch)
		{
			EApplyDialogResult applyResult = EApplyDialogResult.NoChanged;

			if (ch.DVB != null)
			{
				// The ECM is written only for a single channel; _ECM is null when the channel the
				// panel was built for had no DVB data.
				if (_bMultiMode == false && _ECM != null)
				{
					// An unchanged value leaves the result as NoChanged. A change requests a
					// channel refresh.
					if (ch.DVB.m_ECM_PID != _ECM.GetValueFromUI())
					{
					ch.DVB.m_ECM_PID = (ushort) _ECM.GetValueFromUI();
					applyResult |= EApplyDialogResult.ChangedNeedRefreshChannel;
				}
			}
			}
			return applyResult;
		}
	}
}
