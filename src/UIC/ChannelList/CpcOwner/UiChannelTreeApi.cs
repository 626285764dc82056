/*
 * Keeps the channel tree the UI shows, and a filtered copy of it while a search mask is in force.
 * UpdateMask swaps in a new tree filled from the original and swaps back on an empty mask.
 * ApplyNewChannelTree stores the outgoing tree's view state on that tree and restores the incoming
 * one's. Nested BeginUpdate/EndUpdate calls defer the rebuild until the outermost pair closes, and
 * selected nodes are read from the edit-mode and playback windows rather than held here.
 */
using System.Collections.Generic;
using static CPC.PlatformDepended;
using ChList;
using CPC.Customization;
using Tools;
using UIC.AppWindows;
using UIC.ChannelList.AppWindowChannelListStates;

namespace UIC.ChannelList.CpcOwner
{
	public class UiChannelTreeApi : IUIChannelTree
	{

		string m_Mask;
		ChannelTree m_SourceTree { get { return m__SourceTree; } set { m__SourceTree = value; } } ChannelTree m__SourceTree = null;
		int m_BeginUpdateCounter = 0;
		/// <summary>
		/// Non-null exactly while a mask is active; m_SourceTree then holds the filtered copy.
		/// </summary>
		ChannelTree m_OriginalSourceTree = null;
		object m_StateBeforeMask = null;

		public UiChannelTreeApi()
		{
		}
		public void ApplyNewChannelTree(ChannelTree tree)
		{
			if (m_SourceTree == tree) return;
			// With a mask active, the state captured before masking goes to the original tree, not
			// to the filtered copy, and the mask is dropped.
			if (m_OriginalSourceTree != null)
			{
				m_OriginalSourceTree.m_SavedState = m_StateBeforeMask;
				m_OriginalSourceTree = null;
				m_StateBeforeMask = null;
				m_Mask = "";
			}
			else if (m_SourceTree != null)
			{
				m_SourceTree.m_SavedState = SaveState();
			}
			m_SourceTree = tree;
			m_SourceTree.OnSelectOfList();
			TotalRecreate();

			// The first root node is picked only for a non-empty tree and not on Zentevik903.
			if (m_SourceTree.RootNode.Nodes.Count > 0)
			{
				if (CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.Zentevik903
					&& AppWindowsManager.MainWindow != null)
				{
					AppWindowsManager.MainWindow.ChannelListState.Set2(tree.RootNode.Nodes[0], false, false);
				}
			}

			if (m_SourceTree != null)
			{
				if (m_SourceTree.m_SavedState != null)
				{
					RestoreState(m_SourceTree.m_SavedState);
					// Cleared after use so that a saved state is applied at most once.
					m_SourceTree.m_SavedState = null;
				}
			}
		}
		public void SelectCurrentChannel() { }
		public void BeginUpdate()
		{
			m_BeginUpdateCounter++;
		}
		public void EndUpdate()
		{
			if (m_BeginUpdateCounter > 0)
			{
				m_BeginUpdateCounter--;
				// Example: Begin, Begin, End leaves the counter at 1 with no rebuild; the next End
				// reaches 0 and rebuilds once. An End with the counter already at 0 is ignored.
				if (m_BeginUpdateCounter == 0) TotalRecreate();
			}
		}
		public object SaveState() { return null; }
		public void RestoreState(object state) { }
		public void TotalRecreate()
		{

		}
		public void RefreshDataInNodes(Node node)
		{
			AppWindowsManager.PlaybackWindow.LeftSideManager.UpdateNodeIfChannelList(node);
		}
		public void Expand(Node node) { }
		public ChannelTree GetSourceTree() { return m_SourceTree; }
		public void SelectNode(Node node)
		{
		}
		public Node GetSelectedNode()
		{
			return null;
		}
		public void SelectNodes(List<Node> selected_list)
		{
		}
		public List<Node> GetSelectedNodes(Node currentNode)
		{
			// Priority is nodes marked in edit mode, then those kept when edit mode closed, then
			// currentNode, then the playback window's current node. The list may come back empty.
			var em = AppWindowsManager.MainWindow.EditModeManager;
			List<Node> nodes = new List<Node>();
			if (em.Enabled)
			{
				em.GetNodes(nodes);
			}
			else
			{
				if (em.SelectedNodesBeforeClosed != null)
				{
					nodes.AddRange(em.SelectedNodesBeforeClosed);
				}
				else
				if (currentNode != null) nodes.Add(currentNode);
				else
				{
					var playbackNode = AppWindowsManager.PlaybackWindow.ChannelListState.CurrentNode;
					if (playbackNode != null) nodes.Add(playbackNode);
				}
			}
			return nodes;
		}
		public void UpdateStyle()
		{
		}

		public void OnChangeCaption(string caption, ChannelTree tree)
		{
		}

		public void UpdateMask(string s, bool onlyNum, ref Node strictNode)
		{
			if (string.IsNullOrEmpty(s))
			{
				if (m_OriginalSourceTree != null)
				{
					m_Mask = "";
					m_SourceTree = m_OriginalSourceTree;
					m_OriginalSourceTree = null;
					TotalRecreate();
					if (m_StateBeforeMask != null)
					{
						RestoreState(m_StateBeforeMask);
						m_StateBeforeMask = null;
					}
				}
			}
			else
			{
				if (m_OriginalSourceTree == null)
				{
					m_StateBeforeMask = SaveState();
					m_OriginalSourceTree = m_SourceTree;
					//Переместим состояние из старого которе расширенно, в новый.
					m_SourceTree = new ChannelTree();
					m_SourceTree.Parameters = m_OriginalSourceTree.Parameters;
				}
				// Repeating the same mask skips the recopy. With onlyNum, "12" is passed as the
				// number 12 with no text mask; otherwise the text is the mask and the number is 0.
				if (m_Mask != s)
				{
					m_Mask = s;
					m_SourceTree.CopyFrom(m_OriginalSourceTree, onlyNum ? m_Mask.SafeToInt() : 0,
					onlyNum ? null : m_Mask, ref strictNode);
					TotalRecreate();
					SelectCurrentChannel();
				}
			}

		}

	}
}
