/*
 * Base for one toolbar indicator. The constructor asks the factory for a platform button.
 * Subclasses supply the icon id, the tooltip, the click action and the rule for when to show. The
 * manager first sets bAllowForVisible from the width it has left, then calls UpdateVisible2, which
 * combines that flag with the subclass rule.
 */
using BaseTypes;
using CPC.Engines;
using UIC.AppWindows;

namespace UIC.OSD.ChannelInfo.Indicators {
    public abstract class IndicatorBase : IBaseForButtonAndDiv {
        public class UpdateVisibleParams {
            public BaseEngine.MediaProperties MP;
            public BaseEngine.RecordPossibility RP;
            public BaseTypes.Channel Channel;
            public bool bSmallButtonLayout;
        }

        IIndicatorButtonFactory _Factory;
        protected IIndicatorButton _Button;

        public bool IsVisible2 = false;
        /// <summary>
        /// Holds the last visibility pushed to the button. It starts false, so an indicator that
        /// stays hidden never triggers a redraw.
        /// </summary>
        protected bool _bLastVisibleState = false;

        public AppWindow OwnerAppWindow {
            get {
                return _Factory.GetOwnerUicWindow();
            }
        }

        public bool bAllowForVisible = true;

        public IndicatorBase(object parent, IIndicatorButtonFactory factory) {
            _Factory = factory;
            Create(parent);
        }
        public virtual void Create(object parent) {
            _Button = _Factory.CreateIndicatorButton(parent, this);
        }
        public virtual void OnDestroy() {
        }
        public abstract string GetResourceID();
        public abstract string GetToolTip();
        protected abstract bool IsItRequiredToShow(UpdateVisibleParams p);
        public abstract void OnClick();

        /// <summary>
        /// The button image is refreshed only on a change. Example: width allows the button but
        /// IsItRequiredToShow returns false, so IsVisible2 becomes false; if it was already false,
        /// the button is left untouched.
        /// </summary>
        public virtual void UpdateVisible2(UpdateVisibleParams p) {
            IsVisible2 = bAllowForVisible && IsItRequiredToShow(p);

            if (IsVisible2 != _bLastVisibleState) {
                _bLastVisibleState = IsVisible2;
                _Button.UpdateLogoImageAndVisible();
            }
        }

        public double GetWidth() {
            return _Button.GetWidth();
        }

        public void OnResize(bool smallButton, bool needDiv) {
            _Button.OnResize(smallButton, needDiv);
        }
    }
}
