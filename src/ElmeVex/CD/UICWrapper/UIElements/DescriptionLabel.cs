/*
 * Label drawn in the secondary color; its text setter shows the label for non-empty text and hides
 * it for null or empty text.
 */
using System.Windows.Forms;
using UIC;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// use color form MyColors
    /// </summary>
    class DescriptionLabel : Label
    {
        public DescriptionLabel()
        {
            ForeColor = MyColors.SecondColor;
        }

        public void SetTextAndHideIfEmpty(string s)
        {
            Text = s;
            Visible = !string.IsNullOrEmpty(s);
        }
    }
}
