/*
 * Flat button that stretches a background image over itself, with padding converted from
 * density-independent units to pixels.
 */
using System.Windows.Forms;
using UIC;
using CPC.UI;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    class ImageButtonView : Button
    {
        public ImageButtonView(bool focusable)
        {
            FlatStyle = FlatStyle.Flat;

            Padding = new Padding(CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.ImageButtonPadding));
            BackgroundImageLayout = ImageLayout.Stretch;
        }

        public void SetImageFromResource(string s)
        {
            // Only the two listed names change the image; any other string, including null, leaves
            // the current background as it is.
            switch (s)
            {
                case "dlg_password": BackgroundImage = Properties.Resources.dlg_password; break;
                case "toolbar_menu": BackgroundImage = Properties.Resources.toolbar_menu; break;
            }
        }
    }
}
