using System.Drawing;
using System.Windows.Forms;

namespace ElmeVex
{
    /// <summary>
    /// Transcoder settings. The engine in this build has no transcoder and no stored transcoder
    /// settings, so the dialog only says so.
    /// </summary>
    internal class TranscoderSettingsForm : Form
    {
        public TranscoderSettingsForm(bool mode)
        {
            Text = PLoc.P.GetString("Transcoder");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 90);
            var ok = new Button { Text = PLoc.P.GetString("OK"), DialogResult = DialogResult.OK, Location = new Point(212, 56) };
            Controls.Add(new Label { Text = PLoc.P.GetString("The transcoder is not available."), Location = new Point(12, 16), Size = new Size(276, 32) });
            Controls.Add(ok);
            AcceptButton = CancelButton = ok;
        }
    }
}
