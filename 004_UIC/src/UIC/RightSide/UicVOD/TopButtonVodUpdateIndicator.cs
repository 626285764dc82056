/*
 * A top-bar indicator that cannot be clicked and is visible while the shared VOD processor reports
 * background work. A timer polls IsProcessIndicator on UicVodManager._m. Only when the value
 * changes does it post a visibility update to the UI thread. OnDestroy releases the timer under
 * the same lock as the poll, so a poll cannot run halfway through destruction. The posted update
 * checks the timer field again before touching the view.
 */
using System.Text;

using CPC.Engines;

namespace UIC.RightSide.UicVOD
{
    public class TopButtonVodUpdateIndicator : UIElementModels.TopButtons.TopButtonBase
    {
        private NoPCL.Timer _Timer;
        /// <summary>
        /// Starts as true. A first poll that reports no work therefore counts as a change and hides
        /// the indicator. Until that first poll, OnUpdateVisible in VOD mode shows it.
        /// </summary>
        private bool _PrevProgress = true;
        public TopButtonVodUpdateIndicator(UIElementModels.IGroup group, UIElementModels.TopButtons.TopButtonsParams prms) : base(group, prms)
        {
            // The timer is released only in OnDestroy, which also nulls the field that OnTimer and
            // the posted delegate check.
            _Timer = NoPCL.API.Owner.Timer_Create(200, OnTimer, 200);
        }

        private void OnTimer()
        {
            bool progress;
            // This lock is shared with OnDestroy, so _Timer cannot be nulled during a poll.
            lock (this)
            {
                if (_Timer != null && UicVodManager._m != null)
                {
                    progress = UicVodManager._m.VodProcessor.IsProcessIndicator();
                    if(progress != _PrevProgress)
                    {
                        _PrevProgress = progress;
                        // The delegate captures this poll's progress value and runs later on the
                        // UI thread. It checks _Timer again because the button may be destroyed
                        // before it runs.
                        CPC.PlatformDepended.Sync.UIRunAsync(delegate ()
                        {
                            if (_Timer != null)
                                _TopButtonView.ITopButtonView_SetVisible(progress);
                        });
                    }
                }
            }
        }

        public override void OnDestroy()
        {
            lock (this)
            {
                if(_Timer != null)
                {
                    NoPCL.API.Owner.Timer_Destroy(_Timer);
                    _Timer = null;
                }
            }
        }

        public override string GetImageName()
        {
            return "menu_ind_update";
        }

        public override string GetToolTipText()
        {
            return CPC.Loc.g.GetString("Updating");
        }

        public override void OnClick()
        {            
        }

        public override void OnUpdateVisible(UIC.LeftSide.ELeftSideMode m, ERightSideMode vm)
        {
            // Uses the last polled value rather than querying the processor, so the result can lag
            // the processor by up to one poll.
            _bEnabled = m == UIC.LeftSide.ELeftSideMode.VOD && _PrevProgress;
            ApplyVisible();
        }
    }
}
