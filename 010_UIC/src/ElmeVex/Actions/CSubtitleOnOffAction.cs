using IxroTor;
using UIC;
using UIC.Actions;
using UIC.OSD;

namespace ElmeVex.Actions
{
	class CSubtitleOnOffAction : BaseAction
	{
		public CSubtitleOnOffAction ()
			: base ()
		{
			_RcKey = "Subtitles";
			_BindKey_User = MyKeycode.S;
		}

		public override UIC.Actions.EAction GetID () { return UIC.Actions.EAction.SubtitlesOnOff; }
		public override UIC.Actions.EActionType GetActionType ()
		{
		   return UIC.Actions.EActionType.Service;
		}

		public override string GetECommandString ()
		{
			return "SubtitleOnOff";
		}

		public override string GetCaption ()
		{
			return ElmeVex.PLoc.P.GetString ("ActionSubtitleOnOff");
		}

		/// <summary>
		/// Flips the global subtitle setting, shows the new state on the on-screen display when one
		/// exists, then notifies the UI.
		/// </summary>
		public override void Execute (ExecuteParam prm)
		{
			CPC.Engines.Settings.EnginesSettings.bEnableSubtitles=!CPC.Engines.Settings.EnginesSettings.bEnableSubtitles;
			
			string st=CPC.Loc.g.GetString ("Subtitles")+": "+(CPC.Engines.Settings.EnginesSettings.bEnableSubtitles?CPC.Loc.g.GetString("Enabled"):CPC.Loc.g.GetString("Disabled"));
			// The OSD may not exist yet, so the notice is skipped rather than failing.
			if (ActionsWindow.OSD != null) 
				ActionsWindow.OSD.ShowMsgInfoTextIfPossible (st,OSDManager.ETextInfoType.Subtitles, false, true);
			UIApi._m.ActionList_OnSubtitleChangeStatus ();
		}
	}
}
