/*
 * Shows and edits the properties of a single channel. The channel can come directly from the
 * dialog params or from a node. A channel node takes precedence, and the popup follows later
 * channel selections through OnChangeSelectedChannel. Controls are built only when a provider is
 * registered for the channel's device ID; otherwise the page is empty. On OK, ApplyOptions writes
 * any edited caption back to the channel, marks it as user-changed and notifies the channel list.
 * DoSelfOK saves the channel only if something changed.
 */
using BaseTypes;
using ChList;
using ChList.Storage;
using CPC.Engines.ProgEngine;
using CPC.Engines.Storage;
using CPC.Loc;
using CPC.PlatformDepended;
using Layout;
using LayoutHelpers;
using UIC.LeftSide;
using UIC.UIElementModels;
using UIC.UIElementModels.TextBox;
namespace UIC.PopupDialogs
{
	internal class PopupLocalFileProperties : PopupLeftSideBasePage, IOnChangeSelectedChannel
	{
		private Channel _Channel;

		private CaptionTextBox _ChannelCaption;

		private UrlPanelModel _UrlPanel;

		private Node _Node;

		public PopupLocalFileProperties(DialogParams p)
			: base(p.OwnerAppWindow)
		{
			_Channel = p.Channel;
			_Node = p.Node;
			// A channel-type node overrides the channel passed directly in the params.
			if (_Node != null && _Node.Type == Node.EType.Channel)
			{
				_Channel = _Node.Channel;
			}
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Properties");
		}

		public override void InitElements(MyBundle state, UIElementModelsViewCreator cr, IPopupLeftSideBasePageOwner owner)
		{
			base.InitElements(state, cr, owner);
			// If no provider matches the channel's device ID, no controls are created.
			// _ChannelCaption then stays null, and ApplyOptions reports no change.
			if (Providers.ProvidersManager._m.FindProviderForDeviceID(_Channel.m_ID.m_DevID) != null)
			{
				_ChannelCaption = new CaptionTextBox(this, Creator.RootGroup, _Channel.m_Caption);
				UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				new LabelModel(this, Creator.RootGroup, _Channel.m_Url, bHasFormatTags: false, bHasWordWrap: true, bScrollable: false);
				if (_Channel.FileMetaData != null)
				{
					UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
					new LabelModel(this, Creator.RootGroup, Loc.g.GetString("Performers") + ": " + _Channel.FileMetaData.m_Performers, bHasFormatTags: false, bHasWordWrap: false, bScrollable: false);
					new LabelModel(this, Creator.RootGroup, Loc.g.GetString("Album") + ": " + _Channel.FileMetaData.m_Album, bHasFormatTags: false, bHasWordWrap: false, bScrollable: false);
					new LabelModel(this, Creator.RootGroup, Loc.g.GetString("Genres") + ": " + _Channel.FileMetaData.m_Genres, bHasFormatTags: false, bHasWordWrap: false, bScrollable: false);
				}
			}
		}

		public override void BeforeDestroy()
		{
			base.BeforeDestroy();
		}

		/// <summary>
		/// Reads the current node from the owner window's state and forwards it as a non-closing
		/// selection change.
		/// </summary>
		private void State_SelectedChannelChangedFirst(bool IsSameFolder)
		{
			Node currentNode = OwnerAppWindow.UIChListState.CurrentNode;
			OnChangeSelectedChannel(currentNode, before_close: false);
		}

		/// <summary>
		/// Non-channel or null nodes are ignored, so the popup keeps its previous channel. The
		/// before_close flag is not used.
		/// </summary>
		public void OnChangeSelectedChannel(Node node, bool before_close)
		{
			if (node != null && node.Type == Node.EType.Channel)
			{
				_Channel = node.Channel;
				_Node = node;
				FromChannelToUi();
			}
		}

		private void FromChannelToUi()
		{
			if (_ChannelCaption != null)
			{
				_ChannelCaption.SetUIText(_Channel.m_Caption);
			}
			if (_UrlPanel != null)
			{
				_UrlPanel.SetUIValue(_Channel.m_Url);
			}
		}

		/// <summary>
		/// Builds the result from the individual edits. For example, renaming a normal channel
		/// gives Changed plus a caption-update notification. A URL change replaces the result with
		/// ChangedNeedRefreshChannel.
		/// </summary>
		public override EApplyDialogResult ApplyOptions()
		{
			EApplyDialogResult eApplyDialogResult = EApplyDialogResult.NoChanged;
			bool flag = false;
			if (_ChannelCaption != null && _ChannelCaption.GetValueFromUI() != _Channel.m_Caption)
			{
				bool bChange = true;
				if (_Channel.m_TunerType == ETunerType.FileSource)
				{
					// For file-source channels, the file sync rename can veto the change by
					// setting bChange to false. In that case neither the caption nor the flags are
					// touched.
					Providers.LocalFiles.FileSyncModifier.OnRename(_Channel, _ChannelCaption.GetValueFromUI(), out bChange);
				}
				if (bChange)
				{
					_Channel.m_Caption = _ChannelCaption.GetValueFromUI();
					_Channel.SetUserChangedFlag(EUserChangedFlags.Name, bValue: true);
					eApplyDialogResult |= EApplyDialogResult.Changed;
					flag = true;
				}
			}
			if (_UrlPanel != null && _Channel.m_Url != _UrlPanel.GetValueFromUI())
			{
				eApplyDialogResult = EApplyDialogResult.ChangedNeedRefreshChannel;
				_Channel.m_Url = _UrlPanel.GetValueFromUI();
				InputHistory._m.AddHistory(InputHistory.Aliases.QuickLine, _Channel.m_Url);
			}
			if (flag)
			{
				// This runs only after an accepted rename, so the channel list refreshes captions
				// for this channel ID.
				ChannelList._m.OnCaptionUpdate(_Channel.m_ID);
			}
			return eApplyDialogResult;
		}

		public override EResult DoSelfOK(bool isHardwareKey)
		{
			// Any result other than the zero NoChanged value triggers a save of this single
			// channel.
			if (ApplyOptions() != 0)
			{
				ChannelList._m.TrySaveSingleChannelFromBase(_Channel, ChannelsStorage.EQickSaveFields.None);
			}
			return EResult.Normal;
		}
	}
}
