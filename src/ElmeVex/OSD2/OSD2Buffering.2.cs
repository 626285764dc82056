/*
 * Shows one OSD text line with the current playback graph's network connection status, refreshed
 * on each playback status change; when playback stops, it closes the OSD panel. Updates run later
 * on the UI thread, so a flag set under the lock in OnDestroy stops a queued update from touching
 * a destroyed panel.
 */
using System;
using BaseEngine;
using CPC.Engines;
using UIC.AppWindows;

namespace ElmeVex.OSD2
{
	internal class OSD2Buffering : OSD2TextInfo
	{
		public OSD2Buffering()
		{
			GraphStatus.OnPlaybackStatusChanged += OnStatusChanged;

			UpdateText();
		}

		public override void OnDestroy()
		{
			GraphStatus.OnPlaybackStatusChanged -= OnStatusChanged;
			lock (this) { _disposed = true; }
			base.OnDestroy();
		}

		private bool _disposed = false;

		private void OnStatusChanged(ENetworkConnectionStatus status)
		{
			CPC.PlatformDepended.Sync.UIRunAsync(new Action(
				delegate()
			{
				lock (this)
				{
					if (!_disposed)
					{
						if (status == ENetworkConnectionStatus.STOPED) AppWindowsManager.CurrentWindow.OSD.IOSDPanelOwner_Close();
						else
						{
							UpdateText();
							UpdateInformation(null);
						}
					}
				}
			}));

		}

		private string _Text = "";
		protected override string GetLine()
		{
			return _Text;
		}

		private void UpdateText()
		{
			GraphStatus status = GraphStatus.g_CurrentStatus;
			// With no current graph status the line is empty.
			string s = status == null ? "" : status.GetNetworkConnectionStatusAsText(false);
			_Text = s;
		}

	}
}
