using System.Windows.Forms;

namespace ElmeVex
{
    /// <summary>
    /// Puts a form's texts into the interface language; a text with no translation stays as it is.
    /// </summary>
    static class FormTranslator
    {
        public static void Translate(Control c)
        {
            if (!string.IsNullOrEmpty(c.Text))
                c.Text = CPC.Loc.GetStringOrOriginal(c.Text);
            foreach (Control child in c.Controls)
                Translate(child);
        }
    }
}
