/*
 * Keeps the last search text and ignore-case flag in static fields, so each new dialog starts from
 * the previous search.
 */
using System;
using System.Windows.Forms;

namespace ElmeVex
{
    public partial class FindDialog : Form
    {
        public static string m_Text = "";
        public static bool m_IgnoreCase = false;

        public FindDialog()
        {
            InitializeComponent();
            FormTranslator.Translate(this);
        }

        private void FindDialogLoad(object sender, EventArgs e)
        {
            findTextBox.Text = m_Text;
            ignoreCaseBox.Checked = m_IgnoreCase;
        }

        private void OKButtonClick(object sender, EventArgs e)
        {
            // Only OK writes the edited values back; Cancel leaves the previous search untouched.
            m_Text = findTextBox.Text;
            m_IgnoreCase = ignoreCaseBox.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
