/*
 * Video action on the S key that flips the global subtitles setting. It shows the new state on the
 * current window's OSD when that OSD exists, passes the state to the OSD manager, and notifies the
 * action list. Execute always returns true.
 */
using IxroTor;
using UIC;
using System.Windows.Forms;
using PritaRio.Actions;
using UIC.OSD;

namespace ElmeVex.Actions
{
	class CSubtitleOnOffAction : CAction
	{
		public CSubtitleOnOffAction ()
			: base ()
		{
			m_RcKey = "Subtitles";
			m_Key = Keys.S;
			m_ActionType = EActionType.Video;
		}

		public override string GetSaveName ()
		{
			return "SubtitleOnOff";
		}

		public override string GetCaption ()
		{
			return ElmeVex.PLoc.P.GetString ("ActionSubtitleOnOff");
		}

		public override object Execute (string cmd)
		{
			// The toggle comes first, so the message and both notifications below read the new
			// value.
			CPC.Engines.Settings.EnginesSettings.bEnableSubtitles=!CPC.Engines.Settings.EnginesSettings.bEnableSubtitles;
			
			string st=CPC.Loc.g.GetString ("Subtitles")+": "+(CPC.Engines.Settings.EnginesSettings.bEnableSubtitles?CPC.Loc.g.GetString("Enabled"):CPC.Loc.g.GetString("Disabled"));
			var osd = UIC.AppWindows.AppWindowsManager.CurrentWindow.OSD;
			if (osd != null) 
				osd.ShowMsgInfoTextIfPossible (st,OSDManager.ETextInfoType.Subtitles, false, true);
			UIApi.m_pOsdManager.Actions_EnableSubtitles (CPC.Engines.Settings.EnginesSettings.bEnableSubtitles);
			UIApi._m.ActionList_OnSubtitleChangeStatus ();
			return true;
		}
	}
}
