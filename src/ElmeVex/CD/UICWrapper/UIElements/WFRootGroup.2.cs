/*
 * Adapts a Windows Forms control to the IGroup interface, so UIC layout code can treat it as a
 * group. Children are read, added and cleared directly through the wrapped control's Controls
 * collection, and no separate child list is kept.
 */
using UIC.UIElementModels;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    internal class WFRootGroup : IGroup
    {
        /// <summary>
        /// The wrapped control; every member below reads or changes its Controls collection.
        /// </summary>
        private System.Windows.Forms.Control _Parent = null;

        public WFRootGroup(System.Windows.Forms.Control parent)
        {
            _Parent = parent;
        }

        #region IGroup Members
        public object IGroup_GetParent()
        {
            return _Parent;
        }
        public int GetChildCount() { return _Parent.Controls.Count; }
        public void ClearChilds()
        {
            _Parent.Controls.Clear();
        }
        public void AddChild(object child)
        {
            _Parent.Controls.Add(child as System.Windows.Forms.Control);
        }
        /// <summary>
        /// The child is appended at the end, so the returned index is the last position. For
        /// example, with 3 existing children the new one gets index 3. The toLastUsedItem flag does
        /// not change this.
        /// </summary>
        public int AddStarChild(object child, bool toLastUsedItem)
        {
            _Parent.Controls.Add(child as System.Windows.Forms.Control);
            return _Parent.Controls.Count-1;
        }
        public void SetVisible(int index, bool visible)
        {
        }
        public object IGroup_GetChild(int index)
        {
            return _Parent.Controls[index];
        }
        #endregion
    }
}
