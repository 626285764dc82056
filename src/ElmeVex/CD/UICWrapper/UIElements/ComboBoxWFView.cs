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
            // Mono raises SelectionChangeCommitted only for a click in the list: a pick with the keys
            // (arrows, a letter) is a selection changed between a key's down and up here; before is
            // the selection at the key's down, the combo itself while no key went down here
            object before = c;
            System.EventHandler pick = delegate
            {
                before = c.SelectedItem;
                UIC.UIElementModels.ComboBox.BaseModel m = _Model as UIC.UIElementModels.ComboBox.BaseModel;
                if (m != null)
                    m.OnChanged(c.SelectedItem as string);
            };
            c.SelectionChangeCommitted += pick;
            c.PreviewKeyDown += delegate { before = c.SelectedItem; };
            c.KeyUp += delegate { if (before != c && !Equals(c.SelectedItem, before)) pick(c, System.EventArgs.Empty); before = c; };
            return c;
        }
    }
}
