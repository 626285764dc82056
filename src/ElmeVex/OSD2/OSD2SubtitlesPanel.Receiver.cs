/*
 * Passes subtitle text and bitmaps from the base receiver to an OSD2SubtitlesWindow. The window is
 * created and registered with OSD2WindowsManager on first content, and dropped when text arrives
 * as null. The base timer is disposed and replaced by a one-second Windows Forms timer that calls
 * OnTimer only while a window exists.
 */
using System;
using BaseEngine;

namespace ElmeVex.OSD2
{
	internal class OSD2SubtitlesPanel : UIC.Managers.BaseSubtitlesReceiverManager
	{
		public OSD2SubtitlesPanel(BaseEngine.GraphID GraphID)
			: base(GraphID)
		{
			_Timer.Dispose();
			_ProgDVBTimer.Interval = 1000;
			_ProgDVBTimer.Tick += _ProgDVBTimer_Tick;
		}

		private System.Windows.Forms.Timer _ProgDVBTimer = new System.Windows.Forms.Timer();
		private void _ProgDVBTimer_Tick(object sender, EventArgs e)
		{
			OnTimer(null, null);
		}

		private OSD2SubtitlesWindow _OSD2SubtitlesWindow = null;

		private void CreateWindowIfNeed()
		{
			if (_OSD2SubtitlesWindow == null)
			{
				_OSD2SubtitlesWindow = new OSD2SubtitlesWindow();
				OSD2WindowsManager._m.SubtitlesWindow = _OSD2SubtitlesWindow;
				_ProgDVBTimer.Start();
			}
		}

		private void DestroyWindowIfNeed()
		{
			if (_OSD2SubtitlesWindow != null)
			{
				OSD2WindowsManager._m.SubtitlesWindow = null;
				_OSD2SubtitlesWindow = null;
				_ProgDVBTimer.Stop();
			}
		}

		protected override void SetLines3(int charsPerLine, string lines)
		{
			// Null text ends the subtitles: the window is unregistered and the timer stops.
			if (lines == null) DestroyWindowIfNeed();
			else
			{
				CreateWindowIfNeed();
				_OSD2SubtitlesWindow.SetLines3(charsPerLine, lines);
			}
		}

		protected override void UpdateBitmap(BitmapSubtitlesParams p)
		{
			CreateWindowIfNeed();
			_OSD2SubtitlesWindow.UpdateBitmap(p);
		}

		public override void OnDestroy()
		{
			_ProgDVBTimer.Stop();
			DestroyWindowIfNeed();
			base.OnDestroy();
		}
	}
}
