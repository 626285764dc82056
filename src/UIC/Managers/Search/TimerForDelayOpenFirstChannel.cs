/*
 * Opens the first search result once the user pauses typing. Start, called by
 * SearchTextPanelModelOwner when text changes, stamps the time and creates a polling timer if none
 * exists; OnAnyKey moves the stamp forward. When
 * Options.DeleyForAutomaticOpenFirstChannelInSearchListMS has passed since the last stamp, the
 * timer is destroyed. Then, on the UI thread, OpenStrictByMaskOrFirstItem is sent if search is
 * still active and the text is non-empty.
 */
namespace UIC.Managers.Search
{
    using NoPCL;

    internal class TimerForDelayOpenFirstChannel : System.IDisposable
    {
        Timer _MyTimer = null;
        private System.DateTime _LastPustTime;
        private SearchTextPanelModelOwner _Owner;

        public TimerForDelayOpenFirstChannel(SearchTextPanelModelOwner owner)
        {
            this._Owner = owner;
        }

        public void Stop()
        {
            if (_MyTimer != null)
            {
                NoPCL.API.Owner.Timer_Destroy(_MyTimer);
                _MyTimer = null;
            }
        }

        public void Dispose()
        {
            this.Stop();
        }

        public void Start()
        {
            // Disabled and RcCharsByNumbers never start the timer, so typing letters with remote
            // digits does not open a channel automatically.
            if (this._Owner.SearchMode == SearchTextPanelModelOwner.ESearchMode.RcChannelNumbers ||
                this._Owner.SearchMode == SearchTextPanelModelOwner.ESearchMode.NormalChars ||
                this._Owner.SearchMode == SearchTextPanelModelOwner.ESearchMode.Voice)
            {
                System.DateTime cur = System.DateTime.UtcNow;
                this._LastPustTime = cur;

                if (_MyTimer == null)
                {
                    _MyTimer = NoPCL.API.Owner.Timer_Create(100, this._MyTimer_Elapsed, 0);
                }
            }
        }

        public void OnAnyKey()
        {
            this._LastPustTime = System.DateTime.UtcNow;

        }

        void _MyTimer_Elapsed()
        {
            if ((System.DateTime.UtcNow - this._LastPustTime).TotalMilliseconds < Options.DeleyForAutomaticOpenFirstChannelInSearchListMS)
                return;

            // Destroyed before dispatch so each pause sends the command once; a later Start
            // creates a fresh timer.
            Stop();

            CPC.PlatformDepended.Sync.UIRunAsync(() =>
            {
                if (this._Owner.SearchMode != SearchTextPanelModelOwner.ESearchMode.Disabled)
                {
                    if (!string.IsNullOrEmpty(this._Owner.GetText()))
                    {
                        _Owner.OwnerAppWindow.IUIMainApi_SendSimpleCommand(UIC.AppWindows.EUICSimpleCommands.OpenStrictByMaskOrFirstItem);
                    }

                }
            });
        }
    }
}
