/*
 * Declares what a channel tree needs from the view that shows it: batched updates, rebuilding or
 * refreshing nodes, selection, style and caption changes.
 */
using System.Collections.Generic;

namespace ChList
{
	/// <summary>The view that shows a channel tree.</summary>
	public interface IUIChannelTree
	{
		void BeginUpdate();
		void EndUpdate();
		void TotalRecreate();
		void RefreshDataInNodes(Node node);
		void SelectNode(Node node);
		Node GetSelectedNode();
		List<Node> GetSelectedNodes(Node currentNode = null);
		void UpdateStyle();
		void OnChangeCaption(string caption, ChannelTree tree);
		ChannelTree GetSourceTree();
	}
}
