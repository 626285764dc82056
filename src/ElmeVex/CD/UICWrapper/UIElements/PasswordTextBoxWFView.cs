/*
 * A text option whose editor is a TextBox that masks input with the system password character; it
 * never offers the drop-down list, and everything else comes from TextBoxWFView.
 */
using System.Windows.Forms;
using UIC.UIElementModels;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    class PasswordTextBoxWFView : TextBoxWFView
    {
        public PasswordTextBoxWFView(Control parentFrame, TextBoxBaseModel model)
            : base(parentFrame, model)
        {
        }

        protected override Control CreateTextView(Control place, ref int rightSpaceForButton)
        {
            return new TextBox { UseSystemPasswordChar = true };
        }
    }
}
