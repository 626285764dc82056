/*
 * Find-next text search across the EPG of the channels in the current list. DoSearch gathers the
 * EPG channels of the listed AV nodes. EpgFindText then scans from just after the event at the
 * owner's current time on the current channel, wrapping round the channel list. The owner moves to
 * the hit, and a miss or a failed move plays an error sound.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using EPG;
using EPG.Data;
using ChList;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.DialogPanels;
using static UIC.PlatformDepended.API;
using static CPC.PlatformDepended;
using System.Windows.Forms;


namespace UIC.RightSide.UicEpg
{
	public class EpgListSearcher_Finder : EpgListBaseSearcher
	{
		public EpgListSearcher_Finder(IEpgListBaseSearcherOwner owner) :
			base(owner)
		{

		}

		public override void DoSearch(string text, bool fromBegin)
		{
			if (string.IsNullOrEmpty(text))
				return;

			_bSearchMode = true;

			DateTime lastTime = DateTime.MinValue;
			// With fromBegin the scan starts at the first event of the first channel, since the
			// channel is null and the time is MinValue.
			EpgChannel currentChannel = fromBegin ? null : this._Owner.IEpgListBaseSearcherOwner_CurrentEpgChannel;

			if (!fromBegin)
			{
				lastTime = _Owner.GetCurrentUtcTime();
			}

			Node current;
			List<Node> nodes = _Owner.IEpgListBaseSearcherOwner_OwnerAppWindow.ChannelListState.GetCurrentItems(out current);

			List<EpgChannel> epgChannels = new List<EpgChannel>();

			foreach (Node n in nodes)
			{
				if (n.Type == Node.EType.AV)
				{
					// AV nodes with no EPG channel in the main storage are skipped, so they are
					// never searched.
					EpgChannel epgCh = EpgInstance.MainStorage.FindGlobal(n.Channel.m_ID);

					if (epgCh != null)
					{
						epgChannels.Add(epgCh);
					}
				}
			}

			ChannelID resultID;
			DateTime resultTime;

			if (EpgFindText(
				text,
				true,//ignoreCase
				true,//loop
				currentChannel,
				lastTime,
				out resultID,
				out resultTime,
				EpgInstance.MainStorage.MainBaseDefaultLanguage,
				epgChannels,
				EpgInstance.MainStorage))
			{
				if (!_Owner.GotoUtcTime(current, nodes, resultID, resultTime))
				{
					UiSounds.PlayError();
				}
				else
				{
					if(!_bSearchMode)
						_Owner.DoRequestFocus();
				}
			}
			else
			{
				UiSounds.PlayError();
			}
		}

		/// <summary>
		/// Locks the storage, then each channel's event list in turn. A channel missing from the
		/// list starts the scan at channel 0, event 0. When the start channel's last event is the
		/// current one, indexEvent equals the count and the scan moves on to the next channel.
		/// </summary>
		public static bool EpgFindText(string text, bool ignoreCase, bool loop, EpgChannel channel, DateTime utcLastTime,
out ChannelID resultID, out DateTime resultTime, LanguageID lngID, List<EpgChannel> EpgChannelList, EpgDataStorage Storage)
		{

			resultID = new ChannelID();
			resultTime = DateTime.MinValue;

			lock (Storage)
			{
				int indexChannel = 0;
				int indexEvent = 0;

				if (channel != null)
				{
					indexChannel = EpgChannelList.IndexOf(channel);

					if (indexChannel >= 0)
					{
						indexEvent = channel.Events.unsafeFindEventForTime(utcLastTime);

						if (indexEvent >= 0)
						{
							indexEvent++; //нам нужно событие после
						}
						else
						{
							indexEvent = 0;
						}
					}
					else
					{
						indexChannel = 0;
					}
				}

				StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
				int cnt = EpgChannelList.Count;

				if (cnt > 0)
				{
					// Loop visits cnt + 1 channels, so the start channel comes again at the end:
					// with 3 channels starting at 1, the order is 1, 2, 0, 1. Without loop, only
					// the channels from the start to the end of the list are visited.
					int targetCnt = loop ? (cnt + 1) : cnt - indexChannel;

					for (int i = 0; i < targetCnt; i++)
					{
						int cycledChannelIndex = cnt > 0 ? (indexChannel + i) % cnt : 0;

						EpgChannel ec = EpgChannelList[cycledChannelIndex];

						EpgEventList evList = ec.Events;

						lock (evList.csEvents)
						{
							int eventsCount = evList.Events.Count;

							if ((i == targetCnt - 1) && loop && indexEvent > 0)
							{
								//последнюю iteraцию на Loop добавляем немного событий для того, чтобы проскочить в начало и проверить их
								eventsCount += indexEvent - 1;
							}

							if (ec.Events.Events.Count > 0)
							{
								for (int j = indexEvent; j < eventsCount; j++)
								{
									int cycledEventIndex = j % eventsCount;
									EpgEventText ett = evList.Events[cycledEventIndex].GetDefaultEpgText(lngID);

									// A hit is a substring of the caption or description (ordinal,
									// ignoring case when asked). The first hit returns its start
									// time and channel id.
									if (ett.Caption.IndexOf(text, comparison) >= 0
										|| ett.Description.IndexOf(text, comparison) >= 0
										)
									{
										resultTime = evList.Events[cycledEventIndex].UtcTimeAsDT;
										resultID = ec.OrigenalChannel.m_ID;
										return true;
									}
								}
							}
						}

						// Only the first visited channel starts mid-list; every later channel is
						// scanned from its first event.
						indexEvent = 0;
					}
				}
			}

			return false;
		}
	}
}
