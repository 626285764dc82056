/*
 * Shows a credentials prompt for a channel whose URL carries a login and password. InitElements
 * splits the channel URL into a bare address and the two credential parts, and uses those parts to
 * pre-fill the editors. DoSelfOK packs the edited values back into a URL and makes a copy of the
 * channel with that URL the current channel. It also writes the URL to the stored channel if Save
 * is checked. The keyboard's done action on the password runs the same OK path.
 */
using System.Threading.Tasks;
using PlatformDependExecuter = CPC.PlatformDepended.Sync;
using LeftSideBasePage = UIC.LeftSide.LeftSideBasePage;
using CPC.Loc;

using CheckBox = UIC.UIElementModels.CheckBox;
using UIC.UIElementModels;

namespace UIC.PopupDialogs
{
	internal class PopupAccessAuthenticationDlg : PopupLeftSideBasePage
	{
		NoPCL.SimpleEventHandler _EventAfterPassword;
		NoPCL.SimpleEventHandler _OKCancelForControlPassword;
		BaseTypes.Channel _Channel;
		string _RealmLabel;
		string m_Url;

        TextBoxModel _Login;
		PasswordModel _Password;
		CheckBox.BaseModel2 _Save;

		bool _bProcessed;

		public PopupAccessAuthenticationDlg(DialogParams p) : base(p.OwnerAppWindow)
		{
			_EventAfterPassword = p.OKEvent;
			_OKCancelForControlPassword = p.OKCancelForControlPassword;
			_Channel = p.Channel;
			_RealmLabel = p.CustomText;
		}

		public override string GetCaption()
		{
			return g.GetString("Access authentication");
		}
		
		public override bool IsCustomFocusElement()
		{
			return true;
		}

		public override bool IsTextBoxPresent()
		{
			return true;
		}

		public override void InitElements(MyBundle state, UIElementModelsViewCreator cr, IPopupLeftSideBasePageOwner owner)
		{
			base.InitElements(state, cr, owner);

			string ssub = ""; string saccount = "";
			// m_Url receives the address without credentials. It is shown as a label and is packed
			// again with the edited login and password.
			Tools.MyUrl.UnpackUri(_Channel.m_Url, out m_Url, out ssub, out saccount);

			if (!string.IsNullOrEmpty(_RealmLabel))
			{
				new LabelModel(this, cr.RootGroup, _RealmLabel, true, false, false);
			}

			_Login = new TextBoxModel(this, cr.RootGroup, g.GetString("Login"), ssub, "login", null);
			_Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, saccount, "");

			UIElementModelsViewCreator.Factory.CreateDivLiveView(cr.RootGroup);

			_Save = new UIC.UIElementModels.CheckBox.BaseModel2(this, g.GetString("Save"), true, null, null);

			new LabelModel(this, cr.RootGroup, m_Url, false, false, false);

			cr.bLastControlInBottom = true;


			_Password.SetDoneAndNextEventFromKeybaord(DoneAndNextEvent);
		}

		public override void AfterCreateLeftPanel()
		{
			base.AfterCreateLeftPanel();
		}

		public override void AfterFinishAnimation()
		{
			// Focus moves to the password editor 200 ms after the animation ends. The delay's
			// continuation is not tied to the UI thread, so the request is posted through
			// UIRunAsync.
			Task.Delay(200).ContinueWith((_)=> PlatformDependExecuter.UIRunAsync(()=> _Password.RequestFocusOnEditor()));
		}

		
		void DoneAndNextEvent()
		{
			DoSelfOK(false);
		}

		public override LeftSideBasePage.EResult DoSelfOK(bool isHardwareKey)
		{
			try
			{
				string url = Tools.MyUrl.PackUri(m_Url, _Login.GetValueFromUI(), _Password.GetValueFromUI());

				// The copy gets the new URL, so _Channel itself is not modified here.
				BaseTypes.Channel channel = _Channel.CloneMe();
				channel.m_Url = url;

				// If the engine rejects the channel, an error sound plays and NoClose keeps the
				// dialog open for another try. An exception in any step is caught, and Normal is
				// still returned.
				if (CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(channel)).IsInvalid)
				{
					PlatformDepended.API.UiSounds.PlayError();
					return LeftSideBasePage.EResult.NoClose;
				}

				if (_Save.GetValueFromUI())
				{
					// The stored entry is looked up by ID. If no entry matches, nothing is saved.
					BaseTypes.Channel channel_base = ChList.ChannelList._m.FindChannel(_Channel.m_ID);
					if (channel_base != null)
					{
						channel_base.m_Url = url;
						ChList.ChannelList._m.TrySaveSingleChannelFromBase(channel_base);
					}
				}
			} catch
			{
			}

			return LeftSideBasePage.EResult.Normal;
		}

		
		public override void BeforeDestroy ()
		{
			// The cancel callback from DialogParams runs before base cleanup, only when one was
			// supplied.
			if ((_OKCancelForControlPassword != null) && !_bProcessed)
			{
				_OKCancelForControlPassword();
			}

			base.BeforeDestroy ();
		}

	}
}
