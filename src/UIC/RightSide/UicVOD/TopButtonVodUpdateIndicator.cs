/*
 * Shows a toolbar indicator while the VOD processor reports background work, by polling it from a
 * timer created in the constructor. The timer callback compares the current state with the last
 * one it saw, and only on a change posts a visibility update to the UI thread. OnDestroy destroys
 * the timer under the same lock, and OnUpdateVisible reuses the last state seen.
 */
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using static UIC.PlatformDepended.API;

namespace UIC.RightSide.UicVOD
{
    public class TopButtonVodUpdateIndicator : TopButtonBase
    {
        NoPCL.Timer _Timer = null;
        /// <summary>
        /// Starts as true, so the first poll that reports no work counts as a change and hides the
        /// indicator.
        /// </summary>
        bool _PrevProgress = true;

        public TopButtonVodUpdateIndicator(IGroup group, TopButtonsParams prms) : base(group, prms)
        {
            _Timer = NoPCL.API.Owner.Timer_Create(200, OnTimer, 200);
        }

        void OnTimer()
        {
            lock (this)
            {
                if (_Timer != null && UicVodManager._m!=null)
                {
                    bool progress = UicVodManager._m.VodProcessor.IsProcessIndicator();
                    if (progress != _PrevProgress)
                    {
                        _PrevProgress = progress;
                        CPC.PlatformDepended.Sync.UIRunAsync(() =>
                        {
                            // This is checked again on the UI thread because the posted action can
                            // run after OnDestroy has cleared the timer.
                            if (_Timer != null)
                            {
                                _TopButtonView.ITopButtonView_SetVisible(progress);
                            }
                        });
                    }
                }
            }
        }

        public override void OnDestroy()
        {
            lock (this)
            {
                if (_Timer != null)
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

        public override void OnUpdateVisible(LeftSide.ELeftSideMode m, ERightSideMode vm)
        {
            _bEnabled = m == LeftSide.ELeftSideMode.VOD && _PrevProgress;
            ApplyVisible();
        }
    }
}
