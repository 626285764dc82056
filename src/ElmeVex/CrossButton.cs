/*
 * Draws a gray X-shaped glyph on a double-buffered control and turns its background light gray
 * while the mouse is over it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElmeVex
{
    public class CrossButton : Control
    {
        private Color _NormalBackColor = Color.White;

        public CrossButton()
        {
            this.SetStyle(
ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor
| ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            this.BackColor = Color.White;
            this.ResizeRedraw = true;
            this.MouseEnter += new EventHandler(CrossButton_MouseEnter);
            this.MouseLeave += new EventHandler(CrossButton_MouseLeave);
        }

        public Color CrossColor { get; set; } = Color.Gray;
        public int LineThickness { get; set; } = 2;

        private void CrossButton_MouseLeave(object sender, EventArgs e)
        {
            this.BackColor = _NormalBackColor;
        }

        private void CrossButton_MouseEnter(object sender, EventArgs e)
        {
            // Saves the current color so MouseLeave can restore whatever BackColor was set before
            // hovering.
            _NormalBackColor = this.BackColor;
            this.BackColor = Color.LightGray;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen1 = new Pen(this.CrossColor, (float)this.LineThickness))
            {
                // The inset is a quarter of the height. For a 20x20 button inf is 5, which gives
                // the lines (5,5)-(10,10) and (5,10)-(10,5).
                int inf = Height / 4;
                e.Graphics.DrawLine(pen1, inf, inf, Width - inf * 2, Height - inf * 2);
                e.Graphics.DrawLine(pen1, inf, Height - inf * 2, Width - inf * 2, inf);
            }
        }
    }
}
