using System.Collections.Generic;

namespace ElmeVex.ChList
{
    /// <summary>
    /// Интерфейс, который должен реализовать родитель дерева. Обычно это Panel, на котором расположен ChannelTreView.
    /// </summary>
    public interface IChannelTreeParent
    {
        /// <summary>
        /// Calls that change many nodes go between BeginUpdate and EndUpdate, so each BeginUpdate
        /// needs a matching EndUpdate.
        /// </summary>
        void BeginUpdate();
        void EndUpdate();
        void TotalRecreate();
        void RefreshDataInNodes(Node node);
        void SelectNode(Node node);
        Node GetSelectedNode();
        void SelectNodes(List<Node> selected_list);
        List<Node> GetSelectedNodes();
        void Expand(Node node);

        ChannelTree GetSourceTree();

        /// <summary>
        /// Tells whether the tree is currently shown in the interface.
        /// </summary>
        bool IsInInterface();

        void UpdateStyle();

    }
}
