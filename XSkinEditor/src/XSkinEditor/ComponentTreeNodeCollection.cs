/*
 * Holds an ordered list of ComponentTreeNode children that belong either to a parent node or to a
 * tree, never both, as set by SetParentNode or SetParentTree. Add re-parents each item to
 * whichever owner was set last. Remove records non-pasted nodes in a deleted list that GetDeleted
 * exposes, and re-adding such a node drops it from that list. Index 0 is the front: BringToFront
 * moves a node there and SendToBack moves it to the end.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace XSkinEditor
{
    public class ComponentTreeNodeCollection : IEnumerable
    {
        private ComponentTreeNode _parentNode;
        private ComponentTree _parentTree;
        private List<ComponentTreeNode> _list = new List<ComponentTreeNode>();
        /// <summary>
        /// Removed nodes whose Pasted flag is false, held without duplicates until they are added
        /// back.
        /// </summary>
        private List<ComponentTreeNode> _removeList = new List<ComponentTreeNode>();

        internal ComponentTreeNodeCollection()
        { }

        public ComponentTreeNode this[int index]
        { get { return _list[index]; } }

        public int Count
        {
            get { return _list.Count; }
        }

        public IEnumerator GetEnumerator()
        { return _list.GetEnumerator(); }
        public void Add(ComponentTreeNode item)
        {
            _list.Add(item);
            // If neither owner was ever set, the item gets SetParentTree(null).
            if (_parentNode != null)
            { item.SetParentNode(_parentNode); }
            else
            { item.SetParentTree(_parentTree); }
            // Pasted nodes are never in the deleted list, so only non-pasted ones need to be taken
            // out of it.
            if (!item.Pasted)
            {
                if (_removeList.Contains(item))
                    _removeList.Remove(item);
            }
        }
        internal void BringToFront(ComponentTreeNode node)
        {
            // List.Remove does nothing for an absent node, so a node that was not in the list is
            // still inserted at the front.
            _list.Remove(node);
            _list.Insert(0, node);
        }
        /// <summary>
        /// Only the visible list is emptied; the deleted list keeps its entries, and cleared nodes
        /// are not added to it.
        /// </summary>
        public void Clear()
        { _list.Clear(); }
        public bool Contains(ComponentTreeNode item)
        { return _list.Contains(item); }
        public ComponentTreeNode[] GetDeleted()
        { return _removeList.ToArray(); }
        public void Remove(ComponentTreeNode item)
        {
            _list.Remove(item);
            if (!item.Pasted)
            {
                if (!_removeList.Contains(item))
                    _removeList.Add(item);
            }
        }
        internal void SendToBack(ComponentTreeNode node)
        {
            _list.Remove(node);
            _list.Add(node);
        }
        internal void SetParentNode(ComponentTreeNode parent)
        {
            _parentNode = parent;
            _parentTree = null;
        }
        internal void SetParentTree(ComponentTree parent)
        {
            _parentNode = null;
            _parentTree = parent;
        }
    }
}
