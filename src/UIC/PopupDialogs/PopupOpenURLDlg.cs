/*
 * Prompts for a URL or file location and opens it as a new channel. The user can also choose to
 * add it to the channel list under a caption. The caption box is shown only while the add-to-list
 * option is checked, and the checkbox model gets a reference to it.
 */
using CPC.Engines.ProgEngine;
using CPC.Engines.Storage;
using CPC.Loc;
using CPC.PlatformDepended;
using Layout;
using UIC.LeftSide;
using UIC.PlatformDepended.API;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
namespace UIC.PopupDialogs
{
	internal class PopupOpenURLDlg : PopupLeftSideBasePage
	{
		private UrlPanelModel _UrlPanetl;

		private AddChannelToList _AddChannel;

		private TextBoxModel _ChannelCaption;

		public PopupOpenURLDlg(DialogParams p)
			: base(p.OwnerAppWindow)
		{
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Please enter url or file location");
		}

		public override bool IsTextBoxPresent()
		{
			return true;
		}

		public override void InitElements(MyBundle state, UIElementModelsViewCreator cr, IPopupLeftSideBasePageOwner owner)
		{
			base.InitElements(state, cr, owner);
			_UrlPanetl = new UrlPanelModel(this, Creator.RootGroup, "", "", Loc.g.GetString("OpenUrl_ToolTip1"), "OpenURL", null, null, bOnlyAddress: false, "");
			_AddChannel = new AddChannelToList(this);
			_ChannelCaption = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("ChName"), "no name", "CH_Caption");
			// The caption box starts visible only if the add-to-list option starts checked.
			_ChannelCaption.SetVisible(_AddChannel.GetValueFromUI());
			_AddChannel._CaptionTextBox = _ChannelCaption;
		}

		/// <summary>
		/// Reads the URL before closing the popup. It resets the text-info history only when adding
		/// is chosen here and OpenUrlManager's own add flag is not already set. An error sound
		/// plays if opening fails.
		/// </summary>
		public override LeftSideBasePage.EResult DoSelfOK(bool isHardwareKey)
		{
			string valueFromUI = _UrlPanetl.GetValueFromUI();
			if (_AddChannel.GetValueFromUI() && !OpenUrlManager.bAddChannelToList)
			{
				ProgEngineWrapperManager.ResetChannelTextInfoHistory();
			}
			_AddChannel.OnOK();
			OpenUrlManager.bWaitingAddChannelToList = false;
			_PopupOwner.IPopupLeftSideBasePageOwner_Close();
			if (!OpenUrlManager.OpenNewChannelFromUrlProgTV(valueFromUI, _AddChannel.GetValueFromUI(), _ChannelCaption.GetValueFromUI()))
			{
				UiSounds.PlayError();
			}
			return EResult.NoClose;
		}
	}
}
