/*
 * Shared model behind the header buttons. It holds the owner window parameters and the view that
 * the factory creates. It merges four inputs into one visibility pushed to the view: a raw enabled
 * flag, dispatcher arbitration, a used-by-other-button flag and the available width. Subclasses
 * set _bEnabled in OnUpdateVisible and then call ApplyVisible. The setter notifies the dispatcher,
 * which may change the active attached button and call back OnDispacherActiveChanged. A button
 * that never attaches has a null dispatcher and counts as always active.
 * ITopPanelItem_UpdateWidthPull takes a remaining width by reference, and each visible button
 * reduces it.
 */
using BaseTypes;
using UIC.UIElementModels;
using UIC.UIElementModels.List;
using CPC.PlatformDepended;
using UIC.DialogPanels;
using UIC.AppWindows;
using UIC.Filters;
using CoolPlayerCore;
using UIC.Helpers;




namespace UIC.UIElementModels.TopButtons
{
    public abstract class TopButtonBase : ITopPanelItem
    {
        public abstract string GetImageName();
        public abstract string GetToolTipText();
        public abstract void OnClick();

        protected bool _bEnabled
        {
            // Reads combine the stored flag with arbitration, so a button can be enabled yet
            // hidden because another attached button is active.
            get => _bEnabledRaw && IsDispacherActive;
            set
            {
                // Unchanged writes return early, so the dispatcher is notified only on real
                // changes.
                if (_bEnabledRaw == value)
                    return;
                _bEnabledRaw = value;
                if (_Dispacher != null)
                {
                    _Dispacher.OnItemStateChanged(this);
                }
            }
        }
        protected bool _bEnabledRaw = true;

        /// <summary>
        /// Virtual so a subclass can share one dispatcher across instances, as TopButtonLock does
        /// with a static field.
        /// </summary>
        protected virtual TopButtonDispacher _Dispacher { get; set; }

        public bool bUsedOtherButton
        {
            get { return _bUsedOtherButton; }
            set 
            {
                if (_bUsedOtherButton == value)
                    return;

                _bUsedOtherButton = value;

                if (_Dispacher != null)
                {
                    _Dispacher.OnItemStateChanged(this);
                }
            }
        }
        private bool _bUsedOtherButton = false;
        protected bool IsDispacherActive
        {
            get
            {
                // With no dispatcher, arbitration never suppresses the button.
                return _Dispacher == null || _Dispacher.IsActive(this);
            }
        }
        internal bool IsDispacherWantsVisible
        {
            // The dispatcher reads this to pick its active button. It uses the raw flag, not
            // _bEnabled, so the choice does not depend on which button is currently active.
            get { return _bEnabledRaw && !_bUsedOtherButton; }
        }

        public abstract void OnUpdateVisible(UIC.LeftSide.ELeftSideMode p, UIC.RightSide.ERightSideMode vmp);
        public TopButtonsParams _ButtonBaseParams = null;
        protected ITopButtonView _TopButtonView = null;
        private bool _IsGoodSpaceForImage = true;




        public TopButtonBase(IGroup group, TopButtonsParams prms)
        {
            _ButtonBaseParams = prms;
            _TopButtonView = UIElementModelsViewCreator.Factory.CreateTopButtonView(group, this);
        }

        protected void AttachToDispacher()
        {
            // Created lazily; with a static property behind it, the first attaching instance
            // creates the dispatcher and later ones reuse it.
            if (_Dispacher == null)
            {
                _Dispacher = new TopButtonDispacher();
            }

            _Dispacher.Attach(this);
        }

        protected void DetachFromDispacher()
        {
            if (_Dispacher != null)
            {
                _Dispacher.Detach(this);
            }
        }

        public virtual void OnDispacherActiveChanged(bool active)
        {
            ApplyVisible();
        }

        public virtual void OnContainerVisibleChanged(bool visible)
        {
            // Buttons without a dispatcher ignore container visibility changes.
            if (_Dispacher == null) return;

            if (!visible)
            {
                // Hiding disables the button, and the setter then lets the dispatcher pass
                // activity to another button; showing recomputes from the window's current side
                // modes.
                _bEnabled = false;
                ApplyVisible();
            }
            else
            {
                AppWindow a = _ButtonBaseParams == null ? null : _ButtonBaseParams.OwnerAppWindow;
                if (a != null)
                {
                    OnUpdateVisible(a.LeftSideManager.LeftSideMode, a.RightSideManager.RightSideMode);
                }
            }
        }

        public virtual void OnDestroy()
        {
            DetachFromDispacher();
        }

        protected virtual bool IsForceVisible()
        {
            return false;
        }



        // is action long allowed 
        public virtual bool IsNeedLongClick()
        {
            return false;
        }

        // long click
        public virtual void OnLongClick(EClickSource eClickSource)
        {

        }

        // key press
        public virtual void OnKeyPress(object sender, UICKeyEventArgs args, ref bool handled)
        {

        }


        //  visible
        public bool IsVisible
        {
            get { return _bEnabled; }
        }

        public bool ITopPanelItem_RequestFocusIfVisible()
        {
            if (!_bEnabled) return false;

            _TopButtonView.ITopButtonView_RequestFocus();
            return true;
        }

        public TopButtonBase SetFocusable(bool focusable)
        {
            _TopButtonView.ITopButtonView_SetFocusable(focusable);
            return this;
        }

        protected bool bCalculatedVisible
        {
            get
            {
                // The button is visible only when three things hold: it fits the width, it is
                // enabled including arbitration, and no other button has taken it over.
                return _IsGoodSpaceForImage && _bEnabled && !bUsedOtherButton;
            }
        }

        public virtual void ApplyVisible()
        {
            // Marshalled to the UI thread, and bCalculatedVisible is read when the queued action
            // runs, not at call time.
            Sync.UIRunAsync(() => { _TopButtonView.ITopButtonView_SetVisible(bCalculatedVisible); });
        }
        public virtual bool ITopPanelItem_UpdateWidthPull(ref double parentWidth)
        {
            // A disabled button claims no width and leaves parentWidth unchanged.
            if (!_bEnabled)
            {
                return false;
            }

            double w = _TopButtonView.ITopButtonView_GetWidth();

            // The button needs strictly more room than its own width. For example, 40 left with
            // width 40 hides it, while 100 left with width 40 shows it and leaves 60.
            _IsGoodSpaceForImage = parentWidth > w;

            bool b = bCalculatedVisible;
            // Set directly on the caller's thread rather than queued through ApplyVisible.
            _TopButtonView.ITopButtonView_SetVisible(b);

            if (b)
                parentWidth -= w;

            return b;
        }


        public void ITopPanelItem_UpdateAfterScale()
        {
            _TopButtonView.ITopButtonView_SetSizeAndMargin();
        }



        public delegate void VisibleChangedEventHandler(object sender, bool v);
        public event VisibleChangedEventHandler VisibleChangedEvent;

        /// <summary>
        /// Forwards view visibility changes to VisibleChangedEvent subscribers; with none attached,
        /// nothing happens.
        /// </summary>
        public void OnViewVisibleChange(bool visible)
        {
            if (VisibleChangedEvent != null)
                VisibleChangedEvent(this, visible);
        }


    }

}
