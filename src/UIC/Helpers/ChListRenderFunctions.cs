/*
 * Chooses the text a channel-list row shows under a channel: current EPG state first, then ITV
 * status text, then the channel's own text description. IsChannelDescriptionOrEpg only reports
 * whether such text exists and whether a progress indicator is needed.
 */
using BaseTypes;
using EPG;
using CPC.Helpers;
using NoPCL;
using CPC.Engines;
using UIC.AppWindows;
using UIC.LeftMenuPages;
using Providers;
using UIC.Colors.Comboboxes;
using BaseTypes.Models;
using CPC.Loc;
using CPC.Customization;
using ProvidersEngine;
using UIC.TVSources;
using BaseEngine;
using UIC.UIElemetModels;
using UIC.UIElemetModels.CheckBox;
using CPC;
using UIC.AppWindows.Items;
using IpcProtocol;
using Tools;
using FuncLib;
namespace UIC.Helpers
{
	public class ChListRenderFunctions
	{
		public static string		GetChannelDescriptionOrEpg(Channel channel, out int epgState, bool includeGuideDescription
			, out bool waitReqeust)
		{
			// waitReqeust becomes true only for a shared-guide channel whose dynamic EPG download
			// Request returns true.
			waitReqeust = false;
			if (channel.IsFlag(EChFlags.SharedGuideId))
			{
				waitReqeust = ExchangeHub.EpgInfoDymancDownloader._m.Request(channel);
			}

			string description;
			if (!EpgInstance.MainStorage.GetCurrentStateOfChannel(channel.m_ID, out description, out epgState, false, includeGuideDescription))
			{
				if (channel.m_TunerType == ETunerTypes.ITV)
				{
					description = Tools.ItvFunctions.GetStatusText(channel);
				}
				else
				{
					// This fallback is reached only when EPG storage returned false, and only for
					// non-ITV channels with a non-empty description.
					ChannelDescription chDescription = channel.m_TextDescription;
					if (chDescription != null && !string.IsNullOrEmpty(chDescription.m_Description))
					{
						return chDescription.m_Description;
					}
				}
			}
			return description;
		}

		public static bool			IsChannelDescriptionOrEpg(Channel channel, bool includeGuideDescription, ref bool progressNeed)
		{
			if (channel.IsFlag(EChFlags.SharedGuideId))
			{
				// Shared-guide channels count as having text at once, before the EPG lookup, so
				// progressNeed keeps the value the caller passed.
				return true;
			}

			string description;
			int epgState = 0;
			EpgInstance.MainStorage.GetCurrentStateOfChannel(channel.m_ID, out description, out epgState, false, includeGuideDescription);
			// progressNeed is only ever set to true here and never cleared, so callers must
			// initialise it.
			if (epgState >= 0)
			{
				progressNeed = true;
			}
			if (!string.IsNullOrEmpty(description))
			{
				return true;
			}
			// Here the ITV status text is checked for every tuner type, while the description text
			// below counts only for non-ITV channels.
			string itvStatus = ItvFunctions.GetStatusText(channel);
			if (!string.IsNullOrEmpty(itvStatus))
			{
				return true;
			}
			if (channel.m_TunerType != ETunerTypes.ITV && channel.m_TextDescription != null && !string.IsNullOrEmpty(channel.m_TextDescription.m_Description))
			{
				return true;
			}
			return false;
		}
	}
}
