/*
 * TopButtonsParams carries the owner window and cached toolbar dimensions. TopButtonBase is the
 * model behind each top-bar button: it creates its view through the shared factory and keeps the
 * visibility inputs. TopButtonDispacher can group buttons so that only one is active, the first
 * attached one that wants to be visible. Changing _bEnabled or bUsedOtherButton notifies the
 * dispatcher, which re-elects and calls OnDispacherActiveChanged, and that calls ApplyVisible.
 * ApplyVisible and the layout width pass set the view's visibility from enabled, used-other and
 * space.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NoPCL;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.UIElementModels.List;
using UIC.Helpers;
using CPC.Engines;
using static CPC.Loc;
using UIC.Managers;
using UIC.ChannelList;
using static CPC.PlatformDepended;

namespace UIC.UIElementModels.TopButtons
{
    #region TopButtonsParams
    public class TopButtonsParams
	{
		public double _LocalToolBarButtonSize;
		public double _LocalToolBarButtonDiv;
		public AppWindow OwnerAppWindow;

        public TopButtonsParams(AppWindow wnd)
        {
			OwnerAppWindow = wnd;
			Set();
        }

        /// <summary>
        /// Re-reads the global toolbar dimensions. The constructor calls it, and it can be called
        /// again after scaling.
        /// </summary>
        public void Set()
		{
			_LocalToolBarButtonSize = Dimentions.ToolBarButtonSize;
			_LocalToolBarButtonDiv = Dimentions.ToolBarButtonDiv;
		}

	}
    #endregion

#region TopButtonsBase
    public abstract class TopButtonBase : ITopPanelItem
	{
		private bool _bUsedOtherButton;
        /// <summary>
        /// Reads as the raw flag and dispatcher activity combined, so a grouped button reports
        /// false unless it is active. The setter writes only the raw flag and notifies the
        /// dispatcher only on a real change.
        /// </summary>
        protected bool _bEnabled
		{
			get { return _bEnabledRaw && IsDispacherActive; }
			set
			{
				if (_bEnabledRaw == value) return;
				_bEnabledRaw = value;
				if (_Dispacher != null)
				{
					_Dispacher.OnItemStateChanged(this);
				}
			}
		}

		/// <summary>
		/// Null means ungrouped. IsDispacherActive is then true, and the setters skip notification.
		/// </summary>
		protected virtual TopButtonDispacher _Dispacher { get; set; }
		public bool bUsedOtherButton
		{
			get { return _bUsedOtherButton; }
			set
			{
				if (_bUsedOtherButton == value) return;
				_bUsedOtherButton = value;
				if (_Dispacher != null)
					_Dispacher.OnItemStateChanged(this);
			}
		}

		protected bool IsDispacherActive { get { return _Dispacher == null || _Dispacher.IsActive(this); } }
		/// <summary>
		/// Uses the raw flag, not _bEnabled, so the dispatcher's election does not depend on which
		/// button is already active.
		/// </summary>
		internal bool IsDispacherWantsVisible { get { return _bEnabledRaw && !_bUsedOtherButton; } }


		public TopButtonsParams _ButtonBaseParams = null;
		protected ITopButtonView _TopButtonView;

        protected bool _bEnabledRaw = true;
		private bool _IsGoodSpaceForImage = true;

		public abstract string GetImageName();
		public abstract string GetToolTipText();
		public abstract void OnClick();
		public abstract void OnUpdateVisible(LeftSide.ELeftSideMode p, RightSide.ERightSideMode vmp);
		public event VisibleChangedEventHandler VisibleChangedEvent;

		public TopButtonBase(IGroup group, TopButtonsParams prms)
        {
			_ButtonBaseParams = prms;
			// The static Factory must be assigned before any button is constructed.
			_TopButtonView = UIElementModelsViewCreator.Factory.CreateTopButtonView(group, this);
		}

		protected void AttachToDispacher()
		{
			// Creates a dispatcher of its own when none is set. Derived classes can supply a
			// different one through the virtual property.
			if (_Dispacher == null) _Dispacher = new TopButtonDispacher();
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
			// Only buttons with a dispatcher react. A hidden container disables the button. A
			// visible one recomputes from the window's current left and right modes.
			if (_Dispacher == null) return;
			if (!visible)
			{
				_bEnabled = false;
				ApplyVisible();
                return;
            }
			AppWindow wnd = _ButtonBaseParams == null ? null : _ButtonBaseParams.OwnerAppWindow;
			if(wnd != null) OnUpdateVisible(wnd.LeftSideManager.LeftSideMode, wnd.RightSideManager.RightSideMode);
        }

        public virtual void OnDestroy()
        {
			DetachFromDispacher();
        }

		protected virtual bool IsForceVisible()
		{
			return false;
		}

		public virtual bool IsNeedLongClick()
		{
			return false;
		}

		public virtual void OnLongClick(EClickSource eClickSource) { }

		public virtual void OnKeyPress(object sender, UICKeyEventArgs args, ref bool handled) { }


		/// <summary>
		/// Excludes the space and used-other checks, so a button can report visible while its view
		/// is hidden.
		/// </summary>
		public bool IsVisible { get { return _bEnabled; } }

		public bool ITopPanelItem_RequestFocusIfVisible()
		{
			if (!_bEnabled) return false;
			_TopButtonView.ITopButtonView_RequestFocus();
			return true;
		}

		protected bool bCalculatedVisible { get { return _IsGoodSpaceForImage && _bEnabled && !bUsedOtherButton; } }

		public virtual void ApplyVisible()
		{
			// The visibility is computed when the posted action runs on the UI thread, not at call
			// time.
			Sync.UIRunAsync(() =>
			{
				_TopButtonView.ITopButtonView_SetVisible(bCalculatedVisible);
			});
		}

		public TopButtonBase SetFocusable(bool focusable)
		{
			_TopButtonView.ITopButtonView_SetFocusable(focusable);
			return this;
		}

		public virtual bool ITopPanelItem_UpdateWidthPull(ref double parentWidth)
		{
			// A disabled button returns without touching its view or the remaining width.
			if (!_bEnabled) return false;
			var iw = _TopButtonView.ITopButtonView_GetWidth();
			// Strict comparison: a button exactly as wide as the remaining space is hidden. For
			// example, with 100 left, a 40-wide button shows and leaves 60; a following 70-wide
			// button then hides, and the width is not reduced.
			_IsGoodSpaceForImage = parentWidth > iw;
			var v = bCalculatedVisible;
			_TopButtonView.ITopButtonView_SetVisible(v);
			if (v) parentWidth = parentWidth - iw;
			return v;
		}

		public void ITopPanelItem_UpdateAfterScale() { _TopButtonView.ITopButtonView_SetSizeAndMargin(); }


		public void OnViewVisibleChange(bool visible)
		{
			if (VisibleChangedEvent != null)
				VisibleChangedEvent(this, visible);
		}

		public delegate void VisibleChangedEventHandler(object sender, bool v);
	}

	#endregion
	/// <summary>
	/// Elects one active button among those attached. Locking guards the list and the flags, and
	/// callbacks run outside the lock.
	/// </summary>
	public class TopButtonDispacher
	{
		private readonly List<TopButtonBase> _Items = new List<TopButtonBase>();
		private readonly object _Sync = new object();
		private TopButtonBase _Active = null;
		private bool _bUpdating = false;
		private bool _bNeedUpdate = false;

		public TopButtonBase Active
		{
			get
			{
				lock (_Sync)
				{
					return _Active;
				}
			}
		}

		public void Attach(TopButtonBase button)
		{
			bool bOldActiveExists;
			lock (_Sync)
			{
				// Duplicates are ignored. The first button attached becomes active without a
				// callback. A later attach triggers a full re-election.
				if (_Items.Contains(button)) return;
				_Items.Add(button);
				bOldActiveExists = _Active != null;
				if (_Active == null) _Active = button;
			}
			if(bOldActiveExists) UpdateActive();
		}
		public void Detach(TopButtonBase button)
		{
			if (button == null) return;
			lock (_Sync)
			{
				// Buttons that were never attached are ignored.
				if (!_Items.Remove(button)) return;
				if (_Active == button) _Active = null;
			}
			UpdateActive();
		}

		internal bool IsActive(TopButtonBase button)
		{
			// Reads _Active without taking the lock.
			return _Active == button;
		}

		internal void OnItemStateChanged(TopButtonBase button)
		{
			UpdateActive();
		}

		private TopButtonBase FindActiveLocked()
		{
			foreach (TopButtonBase b in _Items)
			{
				// The first button in attach order whose raw flag is on and that is not yielding
				// to another button.
				if (b.IsDispacherWantsVisible) return b;
			}
			return null;
		}

		private void UpdateActive()
		{
			lock (_Sync)
			{
				// Re-entrancy guard. A nested or concurrent call only sets _bNeedUpdate, and the
				// running loop repeats the election. An example is a callback whose ApplyVisible
				// path changes another button's state.
				if (_bUpdating)
				{
					_bNeedUpdate = true;
					return;
				}
				_bUpdating = true;
			}

			try
			{
				while (true)
				{
					TopButtonBase oldActive;
					TopButtonBase newActive;
					lock (_Sync)
					{
						_bNeedUpdate = false;
						oldActive = _Active;
						newActive = FindActiveLocked();
						_Active = newActive;
					}

					// Callbacks run outside the lock. The old button is told it is inactive before
					// the new one is told it is active.
					if (oldActive != newActive)
					{
						if (oldActive != null) oldActive.OnDispacherActiveChanged(false);
						if (newActive != null) newActive.OnDispacherActiveChanged(true);
					}
					lock (_Sync)
					{
						if (!_bNeedUpdate) return;
					}
				}
			}
			finally
			{
				lock (_Sync)
				{
					// Reset in finally, so an exception in a callback does not block later
					// updates.
					_bUpdating = false;
				}
			}
		}
	}

}
