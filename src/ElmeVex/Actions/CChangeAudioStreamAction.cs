/*
 * Sound action bound to the A key that cycles through the current channel's audio streams, which
 * may include subtitle items. Execute gets the list and current index, advances one position with
 * wrap-around, applies the choice through SetCurrentStream, and names it on the OSD when one
 * exists.
 */
using System;
using System.Collections.Generic;
using BaseEngine;
using CPC;
using IxroTor;
using UIC;
using UIC.Actions;
using UIC.OSD;

namespace ElmeVex.Actions
{
	class CChangeAudioStreamAction : BaseAction
	{
		public CChangeAudioStreamAction ()
			: base ()
		{
			this._RcKey = "ChangeAudio";
			this._BindKey_User = MyKeycode.A;
		}

		public override UIC.Actions.EAction GetID () { return UIC.Actions.EAction.SwitchAudioTrack; }

		public override UIC.Actions.EActionType GetActionType ()
		{
		   return UIC.Actions.EActionType.Sound;
		}

		public override string GetECommandString ()
		{
			return "ChangeAudio";
		}

		public override string GetCaption ()
		{
			return ElmeVex.PLoc.P.GetString ("ActionChangeAudio");
		}

		public override void Execute (ExecuteParam prm)
		{
			BaseTypes.Channel curCh = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel ();
			int curInd;
			List<StreamItem> strs = Tools.AudioTypes.GetAllAudioStreamsOfChannel (curCh, null, out curInd, false, false);

			// With fewer than two streams there is nothing to switch to, so failure is reported.
			if (strs.Count < 2) {
				prm.BoolResult = false;
				return;
			}
			// Wraps around: with three streams and curInd 2, (2 + 1) % 3 selects index 0.
			StreamItem item = strs[(curInd + 1) % strs.Count];
			SetCurrentStream (item);
			if (ActionsWindow.OSD != null) {
				string st = CPC.Loc.g.GetString ("Options_Audio")+": "+item.Text;
				ActionsWindow.OSD.ShowMsgInfoText (st,UIC.OSD.OSDManager.ETextInfoType.Audio, false);
			}
		}

		public static void SetCurrentStream (StreamItem item)
		{
			Tools.AudioTypes.SetCurrentStream (item);
			// A subtitle item also switches the global subtitle setting on before its track is set
			// on the current graph.
			if (item.IsSubtitles) {
				CPC.Engines.Settings.EnginesSettings.bEnableSubtitles = true;
				CPC.Engines.Main.GetGraph (GraphID.Current ()).Graph_SetSubtitlesTrack (item);
			} else {
				CPC.Engines.Main.GetGraph (GraphID.Current ()).Graph_SetAudioTrack (item);
			}
		}
	}
}
