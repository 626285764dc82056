/*
 * Asks for a URL or file location and opens it as a new channel, optionally adding it to the
 * channel list under a typed name. The checkbox holds the name box through _CaptionTextBox, and
 * the box starts visible only if the checkbox starts checked. OK updates the add-channel state in
 * OpenUrlManager, closes the owner popup and then opens the URL. The panel itself returns NoClose.
 */
using ChList;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.Storage;
using CPC.Loc;
using NoPCL;
using UIC.UIElementModels;

namespace UIC.DialogPanels.OtherDlgPanels
{
    class PopupOpenURLDlgPanel : BaseDlgPanel
    {
        UrlPanelModel _UrlPanetl;
        CheckBox.AddChannelToList _AddChannel;
        TextBoxModel _ChannelCaption;
        DlgPanelInitParams _Params;

        public PopupOpenURLDlgPanel(ContextParams p, DlgPanelInitParams pip) : base(p)
        {
            string tooltip = Loc.g.GetString("OpenUrl_ToolTip1");

            _Params = pip;
            _UrlPanetl = new UrlPanelModel(this, Creator.RootGroup, "", "", tooltip, "OpenURL", null);
            _AddChannel = new CheckBox.AddChannelToList(this);
            _ChannelCaption = new TextBoxModel(this, Creator.RootGroup, Loc.g.GetString("ChName"), "no name", "CH_Caption");
            // Visibility follows the checkbox's initial value; later changes go through the
            // _CaptionTextBox link set below.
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
            string t = _UrlPanetl.GetValueFromUI();
            // History is reset only when adding is checked now but the manager flag is not already
            // set.
            if (_AddChannel.GetValueFromUI() && !OpenUrlManager.bAddChannelToList)
                ProgEngineWrapperManager.ResetChannelTextInfoHistory();

            _AddChannel.OnOK();
            // Cleared before opening, after the checkbox has applied its state through OnOK.
            OpenUrlManager.bWaitingAddChannelToList = false;

            if (_Params.PopupDoCloseOnwer2 != null)
                _Params.PopupDoCloseOnwer2();

            // The checkbox value and name are read again here, after OnOK; a failed open only
            // plays an error sound, since the popup is already closed.
            if (!OpenUrlManager.OpenNewChannelFromUrlProgTV(t, _AddChannel.GetValueFromUI(), _ChannelCaption.GetValueFromUI()))
                UIC.PlatformDepended.API.UiSounds.PlayError();

            return EResult.NoClose;
        }
    }
}
