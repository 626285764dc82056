/*
 * Builds the text for channel-list rows: the description or EPG line, whether any such text
 * exists, and the caption prefix. It also picks the node to select when a folder opens. Audio
 * files take their text from file metadata, and other channels look up EPG storage, falling back
 * to status or description text. Node selection prefers the folder entry holding the current
 * channel, then the last played file, or in EPG mode the first channel with EPG data, and
 * otherwise the first node.
 */
using System;
using System.Linq;
using System.Text;
using ChList.Tree;
using CPC;
using BaseTypes;
using ChannelSearch;
using UIC.Tools;
using EPG;
using UIC.Controls.LongList;
using EPG.Data;
using Tools;
using ChList.Data;
using ChList.Helpers;
using UIC.PlatformDepended.API;
using UIC.UIElementModels.LongList;
using UIC.UIElementModels;
using UIC.PopupDialogs;
using UIC.AppWindows;
using CPC.Customization;
using ExchangeHub;

namespace UIC.UIChList {
	public class ChListRenderFunctions
	{
		/// <summary>
		/// For audio files epgState is -1. waitReqeust is true only when a dynamic EPG request was
		/// issued.
		/// </summary>
		public static String GetChannelDescriptionOrEpg(Channel channel, out int epgState, bool includeGuideDescription, out bool waitReqeust)
		{
			waitReqeust = false;
			string res;
			if (channel.m_TunerType == ETunerType.eAudioFile)
			{
				epgState = -1;
				if (GlobalCPC.ScreenShortMode == GlobalCPC.EScreenShotMode.iPad)
					return "Performer...\nRock, Alternative Rock, Grunge";

                Channel.FileMetaDataBlock meta = channel.FileMetaData;
				if (meta!=null) {
					StringBuilder sb = new StringBuilder();
					// The counter keeps the text to at most two lines. Album "A" with performers
					// "B" gives "A\nB" and genres are dropped. Album alone gives "A\nGenres".
					int counter=0;
					if (!string.IsNullOrEmpty(meta.m_Album)) {
						sb.Append(meta.m_Album);
						++counter;
					}
					if (!string.IsNullOrEmpty(meta.m_Performers) && meta.m_Performers != meta.m_Album) {
						if (sb.Length>0) {
							sb.AppendLine();
						}
						sb.Append(meta.m_Performers);
						++counter;
					}
					if (counter<2 && !string.IsNullOrEmpty(meta.m_Genres)) {
						if (sb.Length>0) {
							sb.AppendLine();
						}
						sb.Append(meta.m_Genres);
						++counter;
					}
                    // A skip counter of 3 is appended after a tab as "[-3]".
                    if (channel.m_SkipCounter > 0)
                    {
                        sb.AppendFormat("\t[-{0}]", channel.m_SkipCounter);
                    }
					return sb.ToString();
				} else
					return channel.m_Description;
			}

			// The dynamic EPG request is fired before the storage lookup, whatever that lookup
			// returns.
			if (channel.IsFlag(EChFlags.DynamicEpgRequestNeed))
				waitReqeust = EpgInfoDymancDownloader._m.Request(channel);

            // When the lookup fails, eDVBD channels use status text. Others return their own
            // description if present and otherwise whatever the lookup left in res.
            if (!EpgInstance.MainStorage.GetCurrentStateOfChannel(channel.m_ID, out res, out epgState, false, includeGuideDescription))
			{
				// epg not found
				if (channel.m_TunerType == ETunerType.eDVBD)
				{
					res = ChListRenderFunctions.GetStatusText(channel);
				}
				else
				{
					ChannelDescription td = channel.m_TextDescription;
					if (td != null && !string.IsNullOrEmpty(td.m_Description))
						return td.m_Description;
				}
			}
			return res;
		}

		public static string GetStatusText(Channel ch)
		{
			if (ch == null)
				return "";
			ChannelDescription td = ch.m_TextDescription;
			if (td != null && !string.IsNullOrEmpty(td.m_Description))
				return td.m_Description;

			// On non-mobile platforms a TV channel with no description gets empty text, never its
			// website or folder.
			if (GlobalCPC.CpcPlatform != GlobalCPC.ECpcPlatform.Mobile && ch.ChannelType == EChannelType.TV)
				return "";

			if (td != null && !string.IsNullOrEmpty(td.m_WebSite))
				return td.m_WebSite;
			if (ch.m_TunerType == ETunerType.eAudioFile && !string.IsNullOrEmpty(ch.m_FolderName))
				return ch.m_FolderName;
			return "";
		}

        public static bool IsChannelDescriptionOrEpg(Channel channel, bool includeGuideDescription, ref bool progressNeed)
        {
			// Returns early on the dynamic flag without touching progressNeed. progressNeed is
			// only ever set to true here, so over several nodes the caller's flag accumulates.
			if (channel.IsFlag(EChFlags.DynamicEpgRequestNeed))
				return true;

            if (channel.m_TunerType == ETunerType.eAudioFile)
            {
                return channel.FileMetaData != null;
            }
            string txt;
            int epgState=0;
            EpgInstance.MainStorage.GetCurrentStateOfChannel(channel.m_ID, out txt, out epgState, false, includeGuideDescription);
			if (epgState>=0)
				progressNeed = true;
            if (!string.IsNullOrEmpty(txt)) 
                return true;

            return !string.IsNullOrEmpty(GetStatusText(channel));
        }

		public static string PrepareChannelCaption(Channel channel, EChannelNumberMode ns)
		{
			// The mode is a bit set checked in order: 2 is satellite position, 1 is channel
			// number, 4 is bitrate. Position 2850 is above 1800, so it is west: 3600 minus 2850 is
			// 750, and (750+5)/10 gives "75W:". Position 130 gives "13E:".
			if (((int)ns & 2) != 0 && channel.m_TunerType == ETunerType.eDVBS)
			{
				int position = channel.m_ID.Position;
				bool isWest = position > 1800;
				position = isWest ? 3600 - position : position;
				return string.Format("{0}{1}:", (position + 5) / 10, isWest ? "W" : "E") + channel.m_Caption;
			}
			// The number is shown only when positive, as "12. Caption".
			if (((int)ns & 1) != 0 && channel.m_ChannelNumber > 0)
				return channel.m_ChannelNumber + ". " + channel.m_Caption;

			if (((int)ns & 4) != 0 && channel.m_ID.m_DevID.IsNetDevice)
			{
				// Network channels without a positive bitrate fall through to the remaining
				// checks.
				int bitrate = StreamMediaFormatUnpack.GetBitrate(channel.m_FormatPack);
				if (bitrate > 0)
					return bitrate + ": " + channel.m_Caption;
			}
			
			if (channel.FileMetaData != null && channel.FileMetaData.m_ChapterInfo != null)
			{
				ushort index = channel.FileMetaData.m_ChapterInfo.m_ChapterIndex;
				// The chapter index counts from zero, so index 0 is shown as "#1. ".
				return String.Format("#{0}. ", index + 1) + channel.m_Caption;
			}
			return channel.m_Caption;		
		}
	}

	class UiChListDetectderCurrentNodeInFolder
	{
		/// <summary>
		/// Searches recursively by reference and returns the top-level node, which is the
		/// containing folder when the channel sits deeper, so the selection lands on an item at
		/// this level.
		/// </summary>
		private static ChList.Node GetPlaybackNodeInFolder(ChList.NodesCollection nodes, Channel ch)
		{
			foreach (ChList.Node n in nodes)
			{
				if (n.Type == ChList.Node.EType.Channel)
				{
					if (n.Channel != ch)
						continue;
					return n;
				}

				if (n.Type == ChList.Node.EType.Folder)
				{
					if (GetPlaybackNodeInFolder(n.Nodes, ch) != null)
						return n;
				}
			}
			return null;
		}

		private static ChList.Node LookLastPlaybackFile(ChList.NodesCollection folderNodes)
		{
			foreach (ChList.Node n in folderNodes)
			{
				if (n.Type == ChList.Node.EType.Channel)
				{
					// Only channels at this level are checked. Folders are not entered.
					if (n.Channel.IsFlag(EChFlags.CurrentPlayback))
						return n;
				}
			}
			return null;
		}

		private static ChList.Node LookNodeForEpgFolder(ChList.NodesCollection folderNodes, ChList.Node node)
		{
            EpgDataStorage epgStorage = EpgInstance.MainStorage;
            foreach (ChList.Node n in folderNodes)
			{
				if (n.Type == ChList.Node.EType.Channel)
				{
                    // Returns the first channel at this level whose ID has an entry in the global
                    // EPG storage.
                    if (epgStorage.FindGlobal(n.Channel.m_ID) != null)
						return n;
				}
			}
			return null;
		}

		public static ChList.Node FindCurrentNode(ChList.NodesCollection folderNodes, bool isEpgMode)
		{
			// A null or empty collection gives null. A single node is returned without any lookup.
			if(folderNodes==null || folderNodes.Count == 0)
				return null;
			if (folderNodes.Count == 1)
				return folderNodes[0];

			Channel currentChannel = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
			ChList.Node curNode = currentChannel != null ? GetPlaybackNodeInFolder(folderNodes, currentChannel) : null;
			
			ChList.ChannelTree tree = folderNodes[0].ParentChannelTree;

			// Holds the tree's node lock during selection. Without a tree, a fresh object is
			// locked, which no other caller can hold.
			lock (tree!=null ? tree.csNodes : new object()) {
				ChList.Node sel = null;
				if (isEpgMode)
				{
					sel = LookNodeForEpgFolder(folderNodes, curNode);
				}
				else
				{
					sel = (curNode != null) ? curNode : LookLastPlaybackFile(folderNodes); // take last playback file node
				}

				return (sel != null) ? sel : folderNodes[0];
			}
		}
	}

}
