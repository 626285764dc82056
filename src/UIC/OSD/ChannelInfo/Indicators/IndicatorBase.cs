/*
 * Base for one indicator in the channel-info row. It pairs the indicator's logic with a button
 * that the factory creates during construction, and it forwards width and resize calls to that
 * button. The manager sets bAllowForVisible according to the free width and then calls
 * UpdateVisible2. UpdateVisible2 combines that flag with the subclass's IsItRequiredToShow and
 * asks the button to redraw only when the combined result changes.
 */
using static CPC.PlatformDepended;
using UIC.AppWindows;
using CPC;
using UIC.RightSide;

namespace UIC.OSD.ChannelInfo.Indicators
{
    public abstract class IndicatorBase : IBaseForButtonAndDiv
    {
        private IIndicatorButtonFactory _Factory;

        protected IIndicatorButton _Button;
        public UIC.AppWindows.AppWindow OwnerAppWindow
        {
            get { return _Factory.GetOwnerUicWindow(); } 
        }

        public bool bAllowForVisible = true;
        public bool IsVisible2 = false;

        public IndicatorBase(object parent, IIndicatorButtonFactory factory)
        {
            _Factory = factory;
            // Create is virtual and runs inside the base constructor, so an override runs before
            // the derived constructor body; _Factory is assigned first because Create reads it.
            Create(parent);
        }

        public abstract string GetResourceID();

        public abstract string GetToolTip();

        

        public virtual void Create(object parent)
        {
            _Button = _Factory.CreateIndicatorButton(parent, this);
        }

        public virtual void OnDestroy()
        {
        }

        public class UpdateVisibleParams
        {
            public BaseEngine.MediaProperties MP = null;
            public BaseEngine.RecordPossibility RP = null;
            public BaseTypes.Channel Channel = null;
            public bool bSmallButtonLayout = false;
        }

        /// <summary>
        /// Starts false, so a first pass that also yields false never touches the button.
        /// </summary>
        protected bool _bLastVisibleState = false;

        public virtual void UpdateVisible2(UpdateVisibleParams p)
        {
            // Either false wins: an indicator that fits but is not needed, or is needed but does
            // not fit, stays hidden.
            IsVisible2 = bAllowForVisible && IsItRequiredToShow(p);
            if (IsVisible2 != _bLastVisibleState)
            {
                _bLastVisibleState = IsVisible2;
                _Button.UpdateLogoImageAndVisible();
            }
        }
        protected abstract bool IsItRequiredToShow(UpdateVisibleParams p);
        public abstract void OnClick();

        public double GetWidth()
        {
            return _Button.GetWidth();
        }

        public void OnResize(bool smallButton, bool needDiv)
        {
            _Button.OnResize(smallButton, needDiv);
        }

    } // class IndicatorBase
}
