/*
 * Chooses which node of a folder's contents to treat as current. A single-node folder returns that
 * node. In EPG mode the choice is the first channel that has guide data. Otherwise it is the node
 * holding the playing channel, or failing that the first node flagged as the current UI playback.
 * The first node is the fallback.
 */
using BaseTypes;
using ChList;
using CPC;
using CPC.Engines;
using EPG;
using EPG.Data;

namespace UIC.ChannelList.AppWindowChannelListStates
{
	public class UiChListDetectorCurrentNodeInFolder
	{
		private static Node GetPlaybackNodeInFolder(NodesCollection nodes, Channel ch)
		{
			foreach (var node in nodes)
			{
				if (node.Type == Node.EType.ChannelPlayback)
				{
					if (node.Channel == ch)
						return node;
				}
				else if (node.Type == Node.EType.Folder)
				{
					// For a nested match the containing top-level folder is returned, not the
					// channel inside it.
					if (GetPlaybackNodeInFolder(node.Nodes, ch) != null)
						return node;
				}
			}
			return null;
		}

		private static Node LookLastPlaybackFile(NodesCollection folderNodes)
		{
			foreach (var node in folderNodes)
			{
				if (node.Type == Node.EType.ChannelPlayback && node.Channel.IsFlag(EChFlags.CurrUiPlayback))
				{
					return node;
				}
			}
			return null;
		}

		private static Node LookNodeForEpgFolder(NodesCollection folderNodes, Node node)
		{
			EpgDataStorage epg = EpgInstance.MainStorage;

			foreach (var node2 in folderNodes)
			{
				if (node2.Type == Node.EType.ChannelPlayback)
				{
					if (epg.FindGlobal(node2.Channel.m_ID) != null)
					{
						return node2;
					}
				}
			}
			return null;
		}

		public static Node FindCurrentNode(NodesCollection folderNodes, bool isEpgMode)
		{
			if (folderNodes == null || folderNodes.Count == 0)
				return null;

			if (folderNodes.Count == 1)
				return folderNodes[0];

			Channel channelPlaybacked = CurrentChannelStore.UI_GetCurrent_Channel();
			Node playbackedNode = (channelPlaybacked != null) ? GetPlaybackNodeInFolder(folderNodes, channelPlaybacked) : null;

			// Locks on the owning tree's csNodes while choosing; with no parent tree a boxed
			// constant is used.
			object globalLock = folderNodes[0].ParentChannelTree?.csNodes ?? 1;
			lock (globalLock)
			{
				Node node = null;

				if (isEpgMode) // detect preffer Playback or EPG only             
				{
					// Picks the first playback node whose channel ID has an entry in the main EPG
					// storage.
					node = LookNodeForEpgFolder(folderNodes, playbackedNode);
				}
				else
				{
					// Example: in folder [A, B, C] where only B is flagged CurrUiPlayback and no
					// playing channel is found, B is returned.
					node = (playbackedNode != null) ? playbackedNode : LookLastPlaybackFile(folderNodes);
				}

				return (node != null) ? node : folderNodes[0];
			}
		}
	}
}
