/*
 * Shows list pickers for audio tracks, sub-streams and subtitles of the current playback graph.
 * Each picker converts the engine's items into display strings, marks the current entry, and
 * applies the chosen index through a callback. The return value tells the caller whether a dialog
 * was shown.
 */
using System.Collections.Generic;
using BaseEngine;
using BaseTypes;
using CPC.Engines;
using UIC.Actions.Items;
using UIC.LifeCycle;
using static UIC.PlatformDepended.API;

namespace UIC.PopupDialogs
{
	public class PopupStreamsSelectionDlg
	{
		public static bool ShowAudioListDialog()
		{
			List<string> listString = new List<string>();
			int currentAudioTrackIndex;
			List<StreamItem> items = Main.CurrentGraph_GetAudioStreams(out currentAudioTrackIndex);

			// With no audio tracks, no dialog is shown.
			if (items.Count == 0)
				return false;

			foreach (StreamItem item in items)
			{
				listString.Add(item.Text);
			}

			// The callback indexes the same items list, so list position n maps to track n.
			PlatformDialogs.ShowCustomListDlg(listString, currentAudioTrackIndex, "", 
				delegate(int n) { SwitchAudioTrack.SetAudioTrack(items[n]); }, 
				false);

			return items.Count > 0;
		}

		public static bool ShowSubStreamsListDialog()
		{
			ushort currentSubID;
			Dictionary<object, string> itemsList = MultiLink.GetListForMenu(out currentSubID);

			// A null list means there is nothing to offer and no dialog is shown.
			if (itemsList == null)
				return false;

			List<object> IDs = new List<object>();
			List<string> listString = new List<string>();

			int currentSubIndex = -1;

			foreach (var item in itemsList)
			{
				listString.Add(item.Value);
				IDs.Add(item.Key);

				bool isCurrent = false;

				// Keys are either ushort sub-stream IDs or Channel objects. When currentSubID is
				// 0, the very first entry is current only if its key is a ushort. If no entry
				// matches, the index stays -1.
				if (item.Key is ushort)
				{
					isCurrent = (currentSubID == 0) ? IDs.Count == 1 : currentSubID == ((ushort) item.Key);
				}

				if (isCurrent)
					currentSubIndex = IDs.Count - 1;
				
			}

			PlatformDialogs.ShowCustomListDlg(listString, currentSubIndex, "",
				delegate(int n)
					{
						// A ushort switches the sub-channel in the current graph. A Channel
						// switches to that channel on any tuner.
						if (IDs[n] is ushort)
						{
							Main.SwitchSubChannel(GraphID.Current(), (ushort) IDs[n], true);
						}
						else
						{
							Channel item = IDs[n] as Channel;
							if (item != null)
							{
								bool bEveryTuner = true;
								Main.SetCurrentChannel(SetChannelParams.ParamsForChannelID(item.m_ID, bEveryTuner));
							}
						}
					},
				false);

			return true;
		}

		public static bool ShowsubtitlesListDialog()
		{
			List<string> listString = new List<string>();
			int currentSubtitleTrackIndex = 0;
			List<StreamItem> items = Main.CurrentGraph_GetSubtitles(out currentSubtitleTrackIndex);

			for (int i=0; i < items.Count; i++)
			{
				listString.Add(items[i].Text);
			}

			// A "Disabled" entry with a null item is prepended, which shifts every track by one.
			listString.Insert(0, CPC.Loc.g.GetString("Disabled"));
			items.Insert(0, null);

            // With subtitles off, "Disabled" is selected. Otherwise the engine's index is moved
            // past the added entry, so track 0 becomes 1.
            if (!CPC.Engines.Settings.EnginesSettings.bEnableSubtitles)
                currentSubtitleTrackIndex = 0;
            else
                currentSubtitleTrackIndex++;

			PlatformDialogs.ShowCustomListDlg(listString, currentSubtitleTrackIndex, "",
				i => SwitchAudioTrack.SetSubtitlesTrack(items[i]),
				false);

			// The inserted null entry makes the count at least one, so this returns true.
			return items.Count > 0;
		}
	}
}
