using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ExchangeHub;

namespace ElmeVex
{
	/// <summary>
	/// A tooltip-like window with the reports of the last update; closes on a click or after some
	/// seconds.
	/// </summary>
	public class UpdateReportToolTipForm : Form
	{
		static UpdateReportToolTipForm _Current;
		readonly Timer _Timer = new Timer();

		UpdateReportToolTipForm()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			TopMost = true;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Padding = new Padding(6);
			_Timer.Interval = 10000;
			_Timer.Tick += delegate { Close(); };
		}

		protected override bool ShowWithoutActivation { get { return true; } }

		/// <summary>
		/// Shows the reports with the bottom-left corner at (x, y).
		/// </summary>
		public static void ShowPopup(Form owner, int x, int y, List<TaskReport> list, Font font, Color back, Color fore)
		{
			if (_Current != null)
				_Current.Close();

			var sb = new StringBuilder();
			foreach (TaskReport r in list)
				sb.AppendLine(r.GetText());

			var f = new UpdateReportToolTipForm();
			f.BackColor = back;
			var l = new Label();
			l.AutoSize = true;
			l.MaximumSize = new Size(Math.Max(200, owner.Width / 2), 0);
			l.Font = font;
			l.ForeColor = fore;
			l.Text = sb.ToString().TrimEnd();
			l.Click += delegate { f.Close(); };
			f.Controls.Add(l);
			f.Click += delegate { f.Close(); };
			f.FormClosed += delegate { f._Timer.Dispose(); if (_Current == f) _Current = null; };

			_Current = f;
			f.Show(owner);
			f.Location = new Point(x, y - f.Height);
			f._Timer.Start();
		}
	}
}
