/*
 * Pause action that binds keys by platform and also accepts MediaPlay and MediaPause. When
 * playback is running, it pauses time-shifted playback. When nothing is playing, it steps back one
 * entry in the channel history instead.
 */
using System.Text;
using CPC;
using CPC.Engines;
using UIC.AppWindows;
using BaseEngine;
using BaseTypes;
using Tools;
using IpcProtocol;
using CPC.Loc;

namespace UIC.Actions.Items
{
	public class		Pause : BaseAction
	{
		public			Pause()
		{
			// Phillips binds ButtonX to the OS slot and MediaPlayPause to the user slot. Android
			// sets only the user key. Other platforms bind MediaPlayPause for the OS and Space for
			// the user.
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.EPlatform.Phillips)
			{
				_BindKey_OS = MyKeycode.ButtonX;
				_BindKey_User = MyKeycode.MediaPlayPause;
			}
			else if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.EPlatform.Android)
			{
				_BindKey_User = MyKeycode.MediaPlayPause;
			}
			else
			{
				_BindKey_OS = MyKeycode.MediaPlayPause;
				_BindKey_User = MyKeycode.Space;
			}
			_RcKey = "Pause";
		}

		public override string	GetCaption()
		{
			return g.GetString("Action_Pause");
		}

		public override EAction	GetID()
		{
			return EAction.Pause;
		}

		public override EActionType GetActionType()
		{
			return EActionType.Navigation;
		}

		public override string GetECommandString()
		{
			return "Pause";
		}
		public override bool	IsGoodKeyCode(MyKeycode key)
		{
			return base.IsGoodKeyCode(key)
				|| key == MyKeycode.MediaPlay
				|| key == MyKeycode.MediaPause;
		}
		public override void	Execute(ExecuteParam prm)
		{
			if (!Main.IsAnyPlayback())
			{
				if (!CPC.Engines.Storage.ChannelsHistory._m.Back(1, false))
				{
					CpcApi2.Owner.ErrorBeep();
				}
			}
			else
			{
				// Without time shift the method returns here, so the controls-state refresh at the
				// end is skipped.
				if (!HybridTimeShift._m.Enabled)
					return;

				HybridTimeShift._m.Pause();
				if (AppWindowsManager.CurrentWindow.OSD != null)
				{
					AppWindowsManager.CurrentWindow.OSD.ShowTimeshift(false);
				}
			}

			UIC.PlatformDepended.ProgDVB.ProgDVB_UpdateControlsState();
		}
	}
}
