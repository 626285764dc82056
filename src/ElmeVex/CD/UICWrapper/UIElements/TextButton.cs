/*
 * Button with a scaled width of 100, a fixed height of 20 and auto-sizing on.
 */
using System.Windows.Forms;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    class TextButton : Button
    {
        public TextButton()
        {
            Width = HelperFunctions.Scale(100);
            Height = 20;
            AutoSize = true;
        }
    }
}
