/*
 * Keeps a rolling list of integer samples and paints them as 2-pixel bars. The bars are
 * right-aligned and scaled to the largest sample, and samples below BadPointValue use the bad
 * colours. The label text is drawn only when no image is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	/// <summary>A small load chart: the latest points as bars, those below BadPointValue in the bad colours.</summary>
	public class LoadingControl : SkinLabel
	{
		List<int> _points = new List<int>();

		public LoadingControl()
		{
			DoubleBuffered = true;
		}

		[DefaultValue(0D)]
		public double BadPointValue { get; set; }
		public Color BadPointColor { get; set; }
		public Color BadPointBorderColor { get; set; }
		public Color GoodPointColor { get; set; }
		public Color GoodPointBorderColor { get; set; }

		public void AddPoint(int value)
		{
			_points.Add(value);
			// Keeps one sample per two pixels of width, and at least one, dropping the oldest. For
			// example, a width of 100 keeps 50.
			int max = Math.Max(1, Width / 2);
			if (_points.Count > max)
				_points.RemoveRange(0, _points.Count - max);
			Invalidate();
		}

		public void ClearPoints()
		{
			_points.Clear();
			Invalidate();
		}

		public int GetMaxPoint()
		{
			// Starting at 1 keeps the scale in OnPaint from dividing by zero when the list is
			// empty or all samples are zero.
			int max = 1;
			foreach (int p in _points)
				max = Math.Max(max, p);
			return max;
		}

		public double GetAveragePoint()
		{
			if (_points.Count == 0)
				return 0;
			double sum = 0;
			foreach (int p in _points)
				sum += p;
			return sum / _points.Count;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int max = GetMaxPoint(), h = ClientSize.Height;
			// The newest bar ends at the right edge; if the control has shrunk since samples were
			// added, the oldest bars fall left of the visible area.
			int x = ClientSize.Width - _points.Count * 2;
			foreach (int p in _points) {
				bool bad = p < BadPointValue;
				Color fill = bad ? BadPointColor : GoodPointColor;
				Color border = bad ? BadPointBorderColor : GoodPointBorderColor;
				// Multiplying as long avoids int overflow. For example, h 40, p 30 and max 60 give
				// a bar 20 pixels tall.
				int ph = (int)((long)h * p / max);
				// An unset fill colour falls back to red for bad samples and green for good ones.
				if (fill.IsEmpty)
					fill = bad ? Color.Red : Color.Green;
				using (Brush b = new SolidBrush(fill))
					e.Graphics.FillRectangle(b, x, h - ph, 2, ph);
				if (!border.IsEmpty)
					using (Pen pen = new Pen(border))
						e.Graphics.DrawLine(pen, x, h - ph, x + 1, h - ph);
				x += 2;
			}
			if (Image == null)
				DrawText(e.Graphics);
		}
	}
}
