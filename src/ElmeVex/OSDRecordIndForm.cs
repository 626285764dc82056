/*
 * Shows a 16x16 recording indicator from a resource image at (30,30); it never auto-hides and
 * reports not being in radio mode. The constructor keeps the designer's Fuchsia colour but with
 * alpha 0, and the form starts with Opacity 0.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElmeVex
{
    /// <summary>
    /// Форма, показывает окошко записи.
    /// </summary>
    public class OSDRecordIndForm : BaseOsdForm
    {
        private System.ComponentModel.IContainer components = null;

        public OSDRecordIndForm()
        {
            InitializeComponent();

            // делаем прозрачным фон
            this.BackColor = Color.FromArgb(0, this.BackColor);
        }

        public override bool IsAutoHideMode()
        {
            return false;
        }

        public override bool IsRadioMode()
        {
            return false;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDRecordIndForm));
            this.SuspendLayout();
            // 
            // OSDRecordIndForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Fuchsia;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(16, 16);
            this.Left = 30;
            this.Name = "OSDRecordIndForm";
            this.Opacity = 0;
            this.Text = "";
            this.Top = 30;
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
