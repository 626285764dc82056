/*
 * Static helpers used by UI actions. Set3DFormat and IncreaseChannelCounter change the channel
 * that ChannelList._m finds by ID and quick-save it. SetCurrentStream routes a chosen stream to
 * the current graph. SetVolume2 sets the audio engine's raw volume and mute flag.
 */
using System;
using BaseTypes;
using CPC;
using BaseEngine;
using ChList;
using ChList.Storage;
using CPC.Engines;
using UIC.AppWindows;
using Tools;
using CPC.Customization;
using Providers;
using UIC.TVSources;
namespace UIC.Actions
{
	public class		ActionsHelperFunctions
	{
		public static void Set3DFormat(Graph gr, E3DFormat v)
		{
			gr.VideoWindow_Set3DFormat(v);

			Channel curCh = CurrentChannelStore.UI_GetCurrent_Channel();
			if (curCh != null)
			{
				// The channel is looked up again in ChannelList._m by ID, so the edit and save
				// apply to the list's entry rather than to the object returned by
				// CurrentChannelStore.
				Channel ch = ChannelList._m.FindChannel(curCh.m_ID);
				if (ch != null)
				{
					// The video window gets the value as given, but a Disabled choice is stored on
					// the channel as SideBySide.
					if (v == E3DFormat.Disabled)
					{
						v = E3DFormat.SideBySide;
					}
					ch.m_3DFormat = v;
					ch.SetUserChangedFlag(EUserChangedFlags.Extra, true);
					ChList.ChannelList._m.TryQuickChannelSave(ch, ch.m_ID, false);
				}
			}
		}

		public static void	IncreaseChannelCounter(Channel ch)
		{
			if (ch != null)
			{
				ch = ChannelList._m.FindChannel(ch.m_ID);
				if (ch != null)
				{
					// The counter stops at 65534: at that value 65534 + 1 is not below 65535, so
					// no increment, save or popular-list update happens.
					if (ch.m_ChCounter + 1 < ushort.MaxValue)
					{
						ch.m_ChCounter++;
						ChannelList._m.TryQuickChannelSave(ch, ch.m_ID, false);

						MostPoularTreeView.stAfterChannelClick(ch);
					}
				}
			}
		}



		public static void			SetCurrentStream(StreamItem item)
		{
			AudioTypes.SetCurrentStream(item);

			if (item.IsSubtitles)
			{
				Graph g = CPC.Engines.Main.GetGraph(GraphID.Current());
				g.Graph_SetSubtitlesTrack(item);
			}
			else
			{
				Graph g = CPC.Engines.Main.GetGraph(GraphID.Current());
				g.Graph_SetAudioTrack(item);
			}
		}
		public static void			SetVolume2(int v, bool mute)
		{
			int oldVolume = Math.Max(CPC.Engines.Audio._m.VolumeRaw - (int)CPC.Engines.Audio.CURRENT_VOLUME_STEP, 0);
			// v is a percentage of MAX_VOLUME; for example, v = 50 gives half of MAX_VOLUME,
			// truncated to int.
			CPC.Engines.Audio._m.VolumeRaw = (int)(CPC.Engines.Audio.MAX_VOLUME * v / 100.0f);
			CPC.Engines.Audio._m.bMute = mute;
		}
	}
}
