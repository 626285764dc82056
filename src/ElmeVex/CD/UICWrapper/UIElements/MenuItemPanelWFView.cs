/*
 * Shows one menu item of a dialog panel as a borderless, left-aligned button at the top of the
 * parent frame; clicking it raises the item's action with the index given at construction. The
 * field _Visible keeps the last SetVisible value, so IsVisible answers from it.
 */
using System.Windows.Forms;
using UIC.MenuModels;
using UIC.UIElementModels;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Menu item of a dialog panel: a flat button running the item's action.
    /// </summary>
    class MenuItemPanelWFView : IMenuItemPanelView
    {
        Button _Button = new Button();
        bool _Visible = true;

        public MenuItemPanelWFView(Control parentFrame, UicMenuItem item, int index)
        {
            _Button.FlatStyle = FlatStyle.Flat;
            _Button.FlatAppearance.BorderSize = 0;
            _Button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            _Button.Text = item.Text;
            _Button.Enabled = item.bEnabled;
            _Button.Height = CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.ToolBarButtonSize);
            // The index is captured when the view is built, so the action reports the position the
            // item had then.
            _Button.Click += delegate { item.RaiseAction(index); };
            HelperFunctions.SetTopOfControl(parentFrame, _Button);
        }

        public bool IsVisible()
        {
            return _Visible;
        }

        public void SetVisible(bool en)
        {
            _Visible = en;
            _Button.Visible = en;
        }

        public void OnSkinChanged()
        {
        }
    }
}
