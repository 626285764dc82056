/*
 * Shows a login form for a channel whose URL needs credentials. The constructor splits the channel
 * URL into an address plus a login and a password, and fills editable fields with them. On OK the
 * edited values are packed back into a copy of the channel, and that copy is offered as the
 * current channel. If the engine accepts it, the OK callback runs. When Save is ticked, the stored
 * channel with the same ID also gets the new URL and is saved. BeforeDestroy uses _bProcessed to
 * tell an accepted OK from any other close.
 */
using System;
using System.Linq;
using System.Text;

using BaseTypes;

using NoPCL;

using UIC;
using UIC.AppWindows;
using UIC.PlatformDepended;
using UIC.PopupDialogs;

using UIC.UIElementModels;

using ChList;
using ChList.Storage;

using Tools;

namespace UIC.DialogPanels.OtherDlgPanels
{
    class AccessAuthenticationDlgPanel : BaseDlgPanel
    {
        SimpleEventHandler _EventAfterPassword;
		SimpleEventHandler _OKCancelForControlPassword;
		Channel _Channel;
        string _RealmLabel;

		string m_Url;

		TextBoxModel _Login;
		PasswordModel _Password;
		UIElementModels.CheckBox.BaseModel2 _Save;

		bool _bProcessed = false;

		public AccessAuthenticationDlgPanel(BaseDlgPanel.ContextParams cr, DlgPanelInitParams pip): base(cr)
		{
			_EventAfterPassword = pip.PopupOKEvent;
			_OKCancelForControlPassword = pip.OKCancelForControlPassword;
			_Channel = pip.ObjectParam as Channel;
            _RealmLabel = pip.ErrorText2;

			string login = "";
			string pass = "";
			// UnpackUri fills m_Url, login and pass from the channel URL, so stored credentials
			// appear in the fields ready for editing.
			MyUrl.UnpackUri(_Channel.m_Url, out m_Url, out login, out pass);

            // The realm label is added only when the caller passed a non-empty text in ErrorText2.
            if (!string.IsNullOrEmpty(_RealmLabel)) new LabelModel(this, cr.Creator.RootGroup, _RealmLabel, true, false, false);


			_Login = new TextBoxModel(this, cr.Creator.RootGroup,
				Loc.g.GetString("Login"), login, "login",null);
			_Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, pass, "");

			UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.Creator.RootGroup);
			_Save = new UIElementModels.CheckBox.BaseModel2(this, Loc.g.GetString("Save"), true, null, null);
			new LabelModel(this, cr.Creator.RootGroup, m_Url, false, false, false);
			

			cr.Creator.bLastControlInBottom = true;

			// Finishing input in the password editor from the keyboard submits the form exactly as
			// the OK button does.
			_Password.SetDoneAndNextEventFromKeyboard(new SimpleEventHandler(DoneAndNextEvent));

		}

		public override string GetCaption()
		{
            return UIC.Loc.g.GetString("Access authentication");
		}

		public override bool IsCustomFocusElement()
		{
            return true;
		}

		public override bool IsTextBoxPresent()
		{
			return true;
		}

		public override void AfterCreateLeftPanel()
		{
			base.AfterCreateLeftPanel();

		}

		public override void AfterFinishAnimation()
		{
			// The ContinueWith callback after the 200 ms delay runs on a pool thread, so the focus
			// request is sent back to the UI thread with UIRunAsync.
			System.Threading.Tasks.Task.Delay(200).ContinueWith(delegate (System.Threading.Tasks.Task tt)
			{
				CPC.PlatformDepended.Sync.UIRunAsync(() =>
				{
					_Password.RequestFocusOnEditor();
				});
			});
		}

		void DoneAndNextEvent()
		{
			DoSelfOK(false);
		}

		public override EResult DoSelfOK(bool isHardwareKey)
		{
            try
            {
                string channelUrl = MyUrl.PackUri(m_Url, _Login.GetValueFromUI(), _Password.GetValueFromUI());

                // A copy is modified so that _Channel keeps its original URL and ID if the engine
                // rejects the new credentials.
                Channel ch = _Channel.CloneMe();
                ch.m_Url = channelUrl;
               
                // On rejection an error sound plays and NoClose keeps the form open for another
                // try. _bProcessed stays false in that case.
                if (CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(ch, false)).IsInvalid)
                {
                    UIC.PlatformDepended.API.UiSounds.PlayError();
                    return EResult.NoClose;
                }

                _bProcessed = true;
                if (_EventAfterPassword != null) _EventAfterPassword();
              
                if (_Save.GetValueFromUI())
                {
                    // The stored entry is looked up by the original channel's ID. If no entry has
                    // that ID, nothing is saved.
                    Channel chl = ChList.ChannelList._m.FindChannel(_Channel.m_ID);
                    if (null != chl)
                    {
                        chl.m_Url = channelUrl;
                        ChList.ChannelList._m.TrySaveSingleChannelFromBase(chl, ChannelsStorage.EQickSaveFields.None, true);
                    }
                }
            }
            catch { }
            // Normal is also returned when a step inside the try threw.
            return EResult.Normal;
		}

		public override void BeforeDestroy()
		{
			// _bProcessed is set after a successful OK, so the control-password callback runs only
			// when the dialog closes without one.
			if (!_bProcessed)
				if (_OKCancelForControlPassword != null) _OKCancelForControlPassword();

			base.BeforeDestroy();
		}

		public override string GetOKButtonCaptionOrNull()
		{
			return Loc.g.GetString("Button_OK");
		}

	}

}
