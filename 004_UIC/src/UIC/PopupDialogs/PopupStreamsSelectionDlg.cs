/*
 * Shows list dialogs for choosing the current graph's audio track, sub-channel or subtitle track.
 * Each builds matching name and item lists, preselects the current entry, and passes a callback
 * that applies the chosen index back to the engine. False is returned only when no dialog is
 * shown.
 */
using System.Collections.Generic;
using BaseEngine;
using CPC.Loc;
using CPC.Engines;

namespace UIC.PopupDialogs
{
	public class PopupStreamsSelectionDlg
	{
		public static bool ShowAudioListDialog()
		{
			List<string> aNames = new List<string>();

			int disp;
			List<StreamItem> aStreems = Main.CurrentGraph_GetAudioStreams(out disp);

			// No dialog is shown when there are no audio streams.
			if (aStreems.Count == 0)
				return false;

			foreach (StreamItem si in aStreems)
				aNames.Add(si.Text);


			PlatformDepended.IPlatformDialogs.SelectItemEventHandler ev = delegate(int n)
			{
				// The chosen index refers to aStreems, which has the same order as aNames.
				UIC.Actions.Items.SwitchAudioTrack.SetAudioTrack(aStreems[n]);
			};
			PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(aNames, disp, "", ev, false);

			return aStreems.Count > 0;
		}

		public static bool ShowSubStreamsListDialog()
		{
			ushort CurProgramID;
			Dictionary<object, string> aMenuItems = CPC.Engines.MultiLink.GetListForMenu(out CurProgramID);
			if (aMenuItems == null)
				return false;

			List<object> IDs = new List<object>();
			List<string> aNames = new List<string>();
			int disp = -1;
			foreach (var kvp in aMenuItems)
			{
				aNames.Add(kvp.Value);
				IDs.Add(kvp.Key);

				bool curID = false;
				// Only ushort keys are sub-program IDs; other keys are channels. With a
				// CurProgramID of 0 the first entry is preselected, otherwise the entry with the
				// matching ID is.
				if (kvp.Key is ushort)
				{
					curID = CurProgramID == 0 ? (IDs.Count == 1) : (CurProgramID == (ushort)kvp.Key);
				}

				if (curID)
					disp = IDs.Count - 1;
			}


			PlatformDepended.IPlatformDialogs.SelectItemEventHandler ev = delegate(int n)
			{
				if (IDs[n] is ushort)
				{
					Main.SwitchSubChannel(GraphID.Current(), (ushort)IDs[n], true);
				}
				else
				{
					BaseTypes.Channel c = IDs[n] as BaseTypes.Channel;
					if (c != null)
						Main.SetCurrentChannel(SetChannelParams.ParamsForChannelID(c.m_ID, true));
				}
			};
			PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(aNames, disp, "", ev, false);

			return true;
		}

		public static bool ShowsubtitlesListDialog()
		{
			List<string> aNames = new List<string>();
			int disp = 0;


			List<StreamItem> aStreems = Main.CurrentGraph_GetSubtitles(out disp);

			int count = aStreems.Count;

			for (int n=0; n < count; n++)
				aNames.Add(aStreems[n].Text);

			// A "Disabled" entry with a null stream goes in at index 0 so names and streams stay
			// aligned, and choosing it passes null.
			aNames.Insert(0, g.GetString("Disabled"));
			aStreems.Insert(0, null);

			// Disabled is preselected when subtitles are off. Otherwise the engine's index moves
			// up by one to account for the inserted entry.
			if (!Settings.EnginesSettings.bEnableSubtitles)
				disp = 0;
			else
				++disp;

			PlatformDepended.IPlatformDialogs.SelectItemEventHandler ev = delegate(int n)
			{
				UIC.Actions.Items.SwitchAudioTrack.SetSubtitlesTrack(aStreems[n]);
			};
			PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(aNames, disp, "", ev, false);
			
			return aStreems.Count > 0;
		}
	}
}
