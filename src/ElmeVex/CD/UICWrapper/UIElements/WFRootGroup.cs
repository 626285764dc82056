/*
 * Adapts a Windows Forms control to the IGroup interface, so every group operation acts directly
 * on the wrapped control's Controls collection. The parent reference is the only state kept.
 */
using Microsoft.Win32;
using System.Windows.Forms;
using UIC.UIElementModels;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    class WFRootGroup : IGroup
    {
        Control _Parent;

        public WFRootGroup(Control parent)
        {
            _Parent = parent;
        }

        #region IGroup Members

        public object IGroup_GetParent()
        {
            return _Parent;
        }

        public int GetChildCount()
        {
            return _Parent.Controls.Count;
        }

        public void ClearChilds()
        {
            _Parent.Controls.Clear();
        }

        public void AddChild(object child)
        {
            // A child that is not a Control becomes null through the as cast before it is added.
            _Parent.Controls.Add(child as Control);
        }

        public int AddStarChild(object child, bool toLastUsedItem)
        {
            _Parent.Controls.Add(child as Control);
            // Returns the new child's position: with 3 existing children, the count becomes 4 and
            // 3 is returned.
            return _Parent.Controls.Count - 1;
        }

        public void SetVisible(int index, bool visible)
        {
        }

        public object IGroup_GetChild(int index)
        {
            // Valid indexes run from 0 to GetChildCount() - 1.
            return _Parent.Controls[index];
        }

        #endregion
    }
}
