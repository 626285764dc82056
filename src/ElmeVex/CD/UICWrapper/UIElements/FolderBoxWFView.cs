/*
 * Shows a folder path text box with a browse button to its right. The shared text box layout
 * helper builds the panel, caption and description and calls CreateTextView for the editor. The
 * model sets and reads the path through SetValue and GetValue, and a path picked in the browse
 * dialog is written into the text box.
 */
using System;
using System.Windows.Forms;
using UIC.UIElementModels.Folder;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Folder option: path field with a browse button.
    /// </summary>
    class FolderBoxWFView : IFolderView
    {
        TextBoxLayoutWFHelper _Helper;
        Button _Browse = new Button();

        public FolderBoxWFView(Control parentFrame, BaseModel model)
        {
            _Helper = new TextBoxLayoutWFHelper(CreateTextView, null, this, parentFrame, true);
        }

        Control CreateTextView(Control place, ref int rightSpaceForButton)
        {
            TextBox t = new TextBox();
            _Browse.Text = "...";
            // The button is square and as tall as the text box.
            _Browse.Width = _Browse.Height = t.Height;
            _Browse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _Browse.Click += Browse_Click;
            place.Controls.Add(_Browse);
            // The button follows the text box, 2 pixels to its right, on every resize or move.
            // rightSpaceForButton tells the helper how much room to keep free: a 20-pixel-high box
            // reserves 22.
            EventHandler follow = delegate { _Browse.SetBounds(t.Right + 2, t.Top, t.Height, t.Height); };
            t.SizeChanged += follow;
            t.LocationChanged += follow;
            rightSpaceForButton = t.Height + 2;
            return t;
        }

        void Browse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog d = new FolderBrowserDialog())
            {
                // The dialog opens at the current path and is owned by the form that holds the
                // panel. On Cancel the text is left as it was.
                d.SelectedPath = GetValue();
                if (d.ShowDialog(_Helper._MainLayout.FindForm()) == DialogResult.OK)
                    SetValue(d.SelectedPath);
            }
        }

        public void SetCaption(string s)
        {
            _Helper._Caption.Text = s;
            // Positions are recomputed after a caption or description change.
            _Helper.UpdateTextAndCaptionPositions();
        }

        public void SetTooltip(string s)
        {
            _Helper._Description.SetTextAndHideIfEmpty(s);
            _Helper.UpdateTextAndCaptionPositions();
        }

        public void SetValue(string s)
        {
            _Helper._Text.Text = s;
        }

        public string GetValue()
        {
            return _Helper._Text.Text;
        }

        public void SetEnabled(bool en)
        {
            _Helper._MainLayout.Enabled = en;
        }

        public void SetVisible(bool en)
        {
            _Helper._MainLayout.Visible = en;
        }

        public void OnSkinChanged()
        {
        }
    }
}
