/*
 * Skip-forward navigation action, bound to the media-next key. Execute continues only when the
 * null-conditional recording query on the current graph yields null. In that case it switches to
 * the next channel when TimeshiftRight.IsNeedDirectStep asks for a direct step, or else asks the
 * current window's time-shift panel to jump to the end. In every other case it plays the error
 * sound.
 */
using System.Text;
using static CPC.Loc;
using CPC.Engines;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
	class TimeshiftEnd : BaseAction
	{
		public TimeshiftEnd()
		{
			_BindKey_OS = MyKeycode.MediaNext;
			// On Windows platforms the user binding is the media next-track key; on other
			// platforms it is the right arrow.
			_BindKey_User = CPC.Customization.GlobalCPC.IsAnyWindowsCpcPlatform ? MyKeycode.MediaTrackNext : MyKeycode.RIGHT;
			_RcKey = "Skip";
		}

		public override string GetCaption()
		{
			return g.GetString("Action_SkipForward");
		}

		public override EAction GetID()
		{
			return EAction.TimeShiftEnd;
		}

		public override EActionType GetActionType()
		{
			return EActionType.Navigation;
		}

		public override string GetECommandString()
		{
			return "PlaybackLast";
		}

		public override void Execute(ExecuteParam prm)
		{
			var gr = Main.GetCurrentGraph();
			var anyrec = gr?.IsAnyRecordingInGraph();
			if (anyrec == null)
			{
				if (TimeshiftRight.IsNeedDirectStep())
					ActionsManager._m.Execute(EAction.ChannelPlus);
				else if (UIC.AppWindows.AppWindowsManager.CurrentWindow.OSD != null && UIC.AppWindows.AppWindowsManager.CurrentWindow.OSD.TimeShiftTimeWindow.DoEnd())
				{
				}

				else UiSounds.PlayError();
			}
			else
			{
				UiSounds.PlayError();				
			}
		}
	}
}
