/*
 * Base for the Windows Forms visualizers: Update stores spectrum values sized from the drawing
 * area, and subclasses read them in Draw.
 */
using System;
using System.Drawing;

namespace ElmeVex.AudioVisualisations
{
    public abstract class BaseVisualizationDrawableWinForms
    {
        public abstract void Draw(Graphics graphics, Rectangle dirtyRect);

        public void Update(double width, double height)
        {
            if( double.IsNaN(width) || width <= 0 ) return;

            // Width 300 gives 30 bars, 800 is capped at 50, and 5 rounds up to the minimum 1.
            int bars = (int) Math.Max(1, Math.Min(width / 10f, 50f));
            int barWidth = (int) (height);

            _SpectrValues = BaseEngine.Graph.ApSpecterGetValues(bars, barWidth);
        }

        /// <summary>
        /// Stays null until the first Update with a positive width, so Draw may see null.
        /// </summary>
        protected int[] _SpectrValues = null;
    }
}
