/*
 * Shows the network connection status as a single OSD text line and refreshes it on every playback
 * status event. When the status becomes Offline, it closes the current window's OSD panel instead.
 * The constructor subscribes to the event and OnDestroy unsubscribes.
 */
using static CPC.PlatformDepended;

namespace ElmeVex.OSD2
{
    class OSD2Buffering : OSD2TextInfo
    {
        bool _disposed = false;

        public OSD2Buffering()
        {
            CPC.Engines.GraphStatus.OnPlaybackStatusChanged += OnStatusChanged;           

            UpdateText();
        }

        public override void OnDestroy()
        {
            CPC.Engines.GraphStatus.OnPlaybackStatusChanged -= OnStatusChanged;

            // The flag is set under the same lock the queued UI callback takes, so a callback
            // already queued when the panel is destroyed does nothing.
            lock(this) _disposed = true;            

            base.OnDestroy();
        }

        void OnStatusChanged(BaseEngine.ENetworkConnectionStatus status)
        {
            Sync.UIRunAsync(()=> 
            {
                lock(this)
                {
                    if (!_disposed)
                    {
                        if (status == BaseEngine.ENetworkConnectionStatus.Offline)
                        {
                            UIC.AppWindows.AppWindowsManager.CurrentWindow.OSD.IOSDPanelOwner_Close();
                        }
                        else
                        {
                            UpdateText();
                            UpdateInformation(null);
                        }
                    }
                }
            });
        }

        string _Text = "";
        protected override string GetLine() { return _Text; }

        void UpdateText()
        {
            CPC.Engines.GraphStatus s = CPC.Engines.GraphStatus.g_CurrentStatus;
            // With no current status, the line is empty.
            string text = s == null ? "" : s.GetNetworkConnectionStatusAsText(false);
            _Text = text;
        }
    }
}
