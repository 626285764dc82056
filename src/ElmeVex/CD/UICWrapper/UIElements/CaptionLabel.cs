/*
 * Label drawn in the main color; its text setter hides the label whenever the text is null or
 * empty.
 */
using System.Windows.Forms;
using UIC;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    class CaptionLabel : Label
    {
        public CaptionLabel()
        {
            ForeColor = MyColors.MainColor;
        }

        public void SetTextAndHideIfEmpty(string s)
        {
            Text = s;
            Visible = !string.IsNullOrEmpty(s);
        }
    }
}
