/*
 * Lets the user set subtitle fonts, text and back colors and four numeric boxes for each of HD and
 * SD modes, with a live preview label. Showing the form loads values through SetParameters and
 * starts the preview in HD mode. Each edit goes through UpdatePreview, which calls ApplyParameters
 * and repaints the preview, and entering a group box switches the mode the preview shows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElmeVex
{
    public partial class SubtitlesSettingsForm : Form
    {
        public SubtitlesSettingsForm()
        {
            InitializeComponent();
        }

        private void SubtitlesSettings_Shown(object sender, EventArgs e)
        {
            SetParameters();
            PreviewModeSet(true);

        }

        private void ColorButton_Click(object sender, EventArgs e)
        {
            // Both color buttons share this handler, and each button's own BackColor holds its
            // chosen color.
            var b = (Button)sender;

            colorDialog1.Color = b.BackColor;
            if (colorDialog1.ShowDialog(this) == DialogResult.OK)
            {
                b.BackColor = colorDialog1.Color;
            }
        }

        private void fontButton_Click(object sender, EventArgs e)
        {
            var b = (Button)sender;

            // The text color is kept in ColorButton for both modes, so the font dialog starts from
            // it and writes its result back there.
            fontDialog1.Color = ColorButton.BackColor;
            fontDialog1.Font = b == HDbutton1 ? m_OSD.HdFont : m_OSD.SdFont;

            if (fontDialog1.ShowDialog(this) == DialogResult.OK)
            {
                ColorButton.BackColor = fontDialog1.Color;
                if (b == HDbutton1)
                {
                    m_OSD.HdFont = fontDialog1.Font;
                }
                else
                {
                    m_OSD.SdFont = fontDialog1.Font;
                }
                UpdatePreview();
            }
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            // While set_parameters_mode is true, text changes are neither clamped nor applied.
            if (set_parameters_mode)
            {
                return;
            }
            var b = (TextBox)sender;

            // Unparsable text gives -1 and so becomes 0, and values are held to 0..2000: "2500"
            // becomes 2000 and "007" becomes 7.
            var value = Common.ParseIntDef(b.Text, -1);
            if (value < 0)
            {
                value = 0;
            }
            if (value > 2000)
            {
                value = 2000;
            }

            if (value.ToString() != b.Text)
            {
                // Setting the text raises TextChanged again, and that second pass finds the text
                // already matches and stops.
                b.Text = value.ToString();
            }
            UpdatePreview();
        }

        private void UpdatePreview()
        {
            ApplyParameters();
            PreviewLabel.Invalidate();
        }

        private void PreviewModeSet(bool HDMode)
        {
            m_HDMode = HDMode;
            PreviewLabel.Text = m_HDMode ? "HD Mode" : "SD Mode";
            UpdatePreview();                
        }

        private void SDgroupBox2_Enter(object sender, EventArgs e)
        {
            PreviewModeSet(false);
        }

        private void HDgroupBox3_Enter(object sender, EventArgs e)
        {
            PreviewModeSet(true);
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Applies the current values before the form closes with OK.
            ApplyParameters();
        }
    }
}
