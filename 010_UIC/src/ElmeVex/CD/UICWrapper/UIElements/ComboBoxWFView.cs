using System.Windows.Forms;
using UIC.UIElementModels;

namespace ElmeVex.CD.UICWrapper.UIElements
{
    /// <summary>
    /// Choice option: the list is the model's GetItemsList, a pick goes to the model's OnChanged.
    /// </summary>
    class ComboBoxWFView : TextBoxWFView
    {
        public ComboBoxWFView(Control parentFrame, TextBoxBaseModel model)
            : base(parentFrame, model)
        {
        }

        protected override Control CreateTextView(Control place, ref int rightSpaceForButton)
        {
            ComboBox c = new ComboBox();
            c.DropDownStyle = ComboBoxStyle.DropDownList;
            FillList(c);
            c.DropDown += delegate { FillList(c); };
            c.SelectionChangeCommitted += delegate
            {
                UIC.UIElementModels.ComboBox.BaseModel m = _Model as UIC.UIElementModels.ComboBox.BaseModel;
                if (m != null)
                    m.OnChanged(c.SelectedItem as string);
            };
            return c;
        }
    }
}
