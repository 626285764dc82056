/*
 * Lets the user type a URL or file location and open it as a new channel, optionally adding it to
 * the channel list under a typed name. The name text box starts visible only if the add-channel
 * checkbox is ticked, and the checkbox holds a reference to that box. OK closes the owner popup
 * before opening the URL, plays an error sound if opening fails, and returns NoClose.
 */
using System.Text;


using UIC;
using UIC.Actions;
using UIC.UIElementModels;

using CPC;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.Storage;

namespace  UIC.DialogPanels.OtherDlgPanels
{
    class PopupOpenURLDlgPanel : BaseDlgPanel
    {
        UrlPanelModel _UrlPanel;

        UIElementModels.CheckBox.AddChannelToList _AddChannel;
        TextBoxModel _ChannelCaption;

        DlgPanelInitParams _Params;


        public PopupOpenURLDlgPanel(BaseDlgPanel.ContextParams p, DlgPanelInitParams pip)
            : base(p)
        {
			string startupMessage = Loc.g.GetString("OpenUrl_ToolTip1");
            _Params = pip;
			_UrlPanel = new UrlPanelModel(this, Creator.RootGroup, "", "", startupMessage, "OpenURL", null, null, false, "");

            _AddChannel = new UIElementModels.CheckBox.AddChannelToList(this);
            _ChannelCaption = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("ChName"), "no name", "CH_Caption", null);

            // The starting visibility follows the checkbox's initial value.
            _ChannelCaption.SetVisible(_AddChannel.GetValueFromUI());

            _AddChannel._CaptionTextBox = _ChannelCaption;
        }

        public override string GetCaption()
        {
            return Loc.g.GetString("Please enter url or file location");
        }

		public override bool IsTextBoxPresent()
		{
			return true;
		}

		public override string GetOKButtonCaptionOrNull()
		{
			return Loc.g.GetString("Button_OK");
		}

		public override EResult DoSelfOK(bool isHardwareKey)
		{

			string url = _UrlPanel.GetValueFromUI();

			// The text-info history is reset only when adding to the list is requested and
			// OpenUrlManager.bAddChannelToList is not already set.
			if (_AddChannel.GetValueFromUI() && ! OpenUrlManager.bAddChannelToList)
			{
				ProgEngineWrapperManager.ResetChannelTextInfoHistory();
			}

			// The checkbox commits its state, and the waiting flag is cleared, before the popup
			// closes and the channel opens.
			_AddChannel.OnOK();
			OpenUrlManager.bWaitingAddChannelToList = false;


			if (_Params.PopupDoCloseOwner2 != null) _Params.PopupDoCloseOwner2();

			if( ! OpenUrlManager.OpenNewChannelFromUrlProgTV(url, _AddChannel.GetValueFromUI(), _ChannelCaption.GetValueFromUI()) )
			{
				UIC.PlatformDepended.API.UiSounds.PlayError();
			}
		   
		   // NoClose is returned because PopupDoCloseOwner2 has already been asked to close the
		   // popup.
		   return  EResult.NoClose;
		}
       
    }

}
