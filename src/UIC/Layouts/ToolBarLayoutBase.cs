/*
 * Abstract base for a caption toolbar row that holds an optional back button, optional window
 * buttons, a caption and a search panel, all sharing one IGroup and one TopButtonsParams. A
 * subclass sets up its controllers and then calls AfterCreate, which hooks the mode, search,
 * header and font events. AfterCreate also applies the current left and right modes. Those events
 * funnel into UpdateState2, which refreshes each button's visibility and then calls
 * UpdateWidthOrMode to share the owner's width among the items. OnDestroy undoes the subscriptions
 * and destroys the buttons.
 */
using System;
using System.Collections.Generic;
using CPC.Customization;
using UIC.AppWindows;
using UIC.ChannelList.Search;
using UIC.Layouts;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.TopButtons;
using UIC.UIElementModels.TopPanel;

namespace UIC.Layouts
{
	public abstract class ToolBarLayoutBase
	{
		/// <summary>
		/// Supplies the available width and padding, receives visibility, and is told when the
		/// layout is destroyed. A width of zero or less makes UpdateWidthOrMode skip layout.
		/// </summary>
		public interface IButtonsAndSearchLayoutOwner
		{
			double GetWidth(out double horizontalPadding);
			void SetVisible(bool visible);
			void FromToolBarLayoutBaseOnDestroy();
		}

		protected IButtonsAndSearchLayoutOwner _Owner;
		protected TopButtonsParams _ButtonBaseParams;
		protected List<ITopPanelItem> _AllButtons = new List<ITopPanelItem>();
		/// <summary>
		/// These get the same container-visibility, mode and destroy calls as _AllButtons, but are
		/// not rescaled, focused or width-checked here.
		/// </summary>
		protected List<ITopPanelItem> _OsdToolbarButtons = new List<ITopPanelItem>();
		private TopButtonBackButton _BackButton;
		protected ToolBarLayoutCaptionModelController _CaptionController;
		protected SearchTextPanelController _SearchTextPanelController;
		protected WindowButtonsHelper _WindowButtonsHelper;
		private ChannelsSearchingImplementation _ChannelsSearchingImplementation = null;
		protected IGroup _ButtonsGroup;
		private bool _bVisible = true;

		public TopButtonsParams ButtonBaseParams { get { return _ButtonBaseParams; } }
		protected bool bVisible { get { return _bVisible; } }
		public SearchTextPanelController SearchTextPanelController { get { return _SearchTextPanelController; } }
		/// <summary>
		/// Width the row actually uses, recomputed by UpdateWidthOrMode. It is 0 while hidden or
		/// when the owner reports no width.
		/// </summary>
		public float LastRealWidth = 0;
		public event EventHandler LastRealWidthChanged;

		/// <summary>
		/// When requested, the back button is the first entry of _AllButtons, so it comes first for
		/// focus. Its visibility changes re-run the mode update so that widths follow.
		/// </summary>
		public ToolBarLayoutBase(IButtonsAndSearchLayoutOwner o, AppWindow wnd, bool needBackButton, IGroup buttonsGroup)
		{
			_Owner = o;
			_ButtonsGroup = buttonsGroup;
			_ButtonBaseParams = new TopButtonsParams(wnd);

			if (needBackButton)
				_AllButtons.Add(_BackButton = new TopButtonBackButton(buttonsGroup, _ButtonBaseParams, false));

			if (_BackButton != null)
				_BackButton.VisibleChangedEvent += _BackButton_VisibleChangedEvent;
		}

		void _BackButton_VisibleChangedEvent(object sender, bool v)
		{
			OnSwitchedMode(_ButtonBaseParams.OwnerAppWindow.LeftSideManager.LeftSideMode,
					_ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode);
		}

		/// <summary>
		/// Must run after the subclass has set _SearchTextPanelController, because the search event
		/// is hooked only if the controller exists here. Window buttons are appended to _AllButtons
		/// after any buttons the subclass has added. OnDestroy removes each subscription under the
		/// same conditions.
		/// </summary>
		protected void AfterCreate(bool needWindowsButtons)
		{
			if (needWindowsButtons)
			{
				_WindowButtonsHelper = new WindowButtonsHelper();
				_WindowButtonsHelper.Create(_AllButtons, _ButtonsGroup, _ButtonBaseParams,
					WindowButtonsHelper.EOwner.LeftMenuCaption, true);
			}

			if (_SearchTextPanelController != null)
			{
				_SearchTextPanelController.SearchModeChanged += OnSearchModeChange;
			}

			_ButtonBaseParams.OwnerAppWindow.ModeSwitched += OnSwitchedMode;

			if (_WindowButtonsHelper != null)
				_ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.AddVisibleEvent(OnAppHeaderVisibleChanged);

			OnSwitchedMode(_ButtonBaseParams.OwnerAppWindow.LeftSideManager.LeftSideMode,
				_ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode);

			Dimentions.OnUpdateFontSize += UpdateAfterScale;
		}

		/// <summary>
		/// UpdateState3 refreshes button visibility for search mode first, so that the following
		/// width pass and caption visibility see the final button set.
		/// </summary>
		protected virtual void OnSearchModeChange(SearchState.ESearchMode mode, String text)
		{
			UpdateState3();
			UpdateWidthOrMode();
			UpdateCaptionVisible();
		}

		public virtual void SetCaption(String s, ToolBarLayoutCaptionModelController.ECaptionSource src)
		{
			if (_CaptionController != null)
			{
				_CaptionController.SetCaption(s, src);
				UpdateWidthOrMode();
			}
		}
		
		/// <summary>
		/// Hook for subclasses, called by SetVisible after the new visibility has been stored.
		/// </summary>
		protected virtual void MoveTopButtonsIfNeed()
		{
		}

		/// <summary>
		/// The owner is told first, then the flag is stored. While hidden, UpdateState2 returns at
		/// once and UpdateWidthOrMode resets LastRealWidth to 0.
		/// </summary>
		public virtual void SetVisible(bool visible)
		{
			_Owner.SetVisible(visible);
			_bVisible = visible;

			MoveTopButtonsIfNeed();

			foreach (ITopPanelItem b in _AllButtons)
			{
				TopButtonBase TopButton = b as TopButtonBase;
				if (TopButton != null)
					TopButton.OnContainerVisibleChanged(visible);
			}

			foreach (ITopPanelItem b in _OsdToolbarButtons)
			{
				TopButtonBase TopButton = b as TopButtonBase;
				if (TopButton != null)
					TopButton.OnContainerVisibleChanged(visible);
			}
		}

		/// <summary>
		/// Subclass hooks. Important buttons are added right after the back button and before the
		/// caption and search parts, while the others go last, so earlier items take width first.
		/// </summary>
		protected virtual void GetButtonsForWidthCheck(List<ITopPanelItem> items) { }
		protected virtual void GetImportantButtonsForWidthCheck(List<ITopPanelItem> items) { }

		/// <summary>
		/// Starts from the owner's width, reserves room for the window buttons and possibly a
		/// half-button margin, then lets each item take width in order. Each item that reports it
		/// took width also costs one _LocalToolBarButtonDiv gap. What remains goes to the search
		/// text in search mode, otherwise to the caption. Example: an 800 width with 300 left over
		/// gives LastRealWidth 500 plus padding.
		/// </summary>
		public void UpdateWidthOrMode()
		{
			float OldLastRealWidth = LastRealWidth;
			LastRealWidth = 0;

			if (_bVisible)
			{
				double horizontalPadding;
				double AreaWidth = _Owner.GetWidth(out horizontalPadding);

				if (AreaWidth > 0)
				{
					double fullWidth = AreaWidth;

					if (_WindowButtonsHelper != null)
						AreaWidth -= _WindowButtonsHelper.CurrentHorizontalDivModelWidth;

					// With no visible back button, half a toolbar button size is kept as a left
					// margin instead.
					AreaWidth -= _BackButton != null && _BackButton.IsVisible ? 0 : _ButtonBaseParams._LocalToolBarButtonSize / 2f;

					List<ITopPanelItem> items = new List<ITopPanelItem>();

					if (_BackButton != null) items.Add(_BackButton);
					GetImportantButtonsForWidthCheck(items);

					if (_SearchTextPanelController != null)
					{
						// The caption competes for width only when it sits in the same group as
						// the buttons.
						if (_CaptionController != null && !_CaptionController.bNotSameGroup)
							items.Add(_CaptionController.CaptionModel);

						// The search text is counted only in search mode, while the voice,
						// clear/close and search buttons are always passed and decide for
						// themselves.
						if (_SearchTextPanelController.IsSearchMode)
							items.Add(_SearchTextPanelController.Panel.SearchText);

						items.Add(_SearchTextPanelController.Panel.VoiceButton);
						items.Add(_SearchTextPanelController.Panel.ClearOrCloseButton);
						items.Add(_SearchTextPanelController.Panel.SearchButton);
					}

					if (_WindowButtonsHelper != null)
						_WindowButtonsHelper.AddTopPanelItems(items);

					GetButtonsForWidthCheck(items);

					foreach (ITopPanelItem Item in items)
					{
						// Null entries are skipped, such as panel parts or items a hook left
						// unset.
						if (Item != null)
						{
							if (Item.ITopPanelItem_UpdateWidthPull(ref AreaWidth))
								AreaWidth -= _ButtonBaseParams._LocalToolBarButtonDiv;
						}
					}

					bool bSearchMode = _SearchTextPanelController != null && _SearchTextPanelController.IsSearchMode;

					if (bSearchMode)
					{
						_SearchTextPanelController.Panel.SearchText.ApplyWidth(ref AreaWidth);
					}
					else
					{
						if (_CaptionController != null && !_CaptionController.bNotSameGroup)
							_CaptionController.ApplyWidth(AreaWidth);
					}

					LastRealWidth = (float)(Math.Max(0, fullWidth - AreaWidth) + horizontalPadding);
				}
			}

			// Listeners hear only real changes, including the drop to 0 when the row becomes
			// hidden.
			if ((LastRealWidthChanged != null) && (OldLastRealWidth != LastRealWidth))
				LastRealWidthChanged(this, new EventArgs());
		}

		/// <summary>
		/// Re-applies the current window modes, but only when a search panel exists.
		/// </summary>
		public virtual void UpdateState3()
		{
			if (_SearchTextPanelController != null)
			{
				UpdateState2(_ButtonBaseParams.OwnerAppWindow.LeftSideManager.LeftSideMode,
					_ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode);
			}
		}

		private void OnAppHeaderVisibleChanged()
		{
			OnSwitchedMode(_ButtonBaseParams.OwnerAppWindow.LeftSideManager.LeftSideMode,
				_ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode);
		}

		/// <summary>
		/// Common entry for ModeSwitched, back-button visibility and header visibility changes.
		/// Subclasses may override it to add their own steps.
		/// </summary>
		protected virtual void OnSwitchedMode(ELeftSideMode lm, ERightSideMode vm)
		{
			UpdateState2(lm, vm);
		}

		/// <summary>
		/// Skipped entirely while hidden. The right area counts as visible unless its mode is
		/// NoneNone or the window is in all-screen mode, and that choice switches the window
		/// buttons' set. Every button then updates its visibility for both modes before widths are
		/// recomputed.
		/// </summary>
		public void UpdateState2(ELeftSideMode p, ERightSideMode vmp)
		{
			if (!_bVisible)
				return;

			bool bRightAreaVisible = vmp != ERightSideMode.NoneNone && !_ButtonBaseParams.OwnerAppWindow.DisplayState.bAllScreenMode;

			if (_WindowButtonsHelper != null)
				_WindowButtonsHelper.SetUseOtherButtons(bRightAreaVisible);

			foreach (ITopPanelItem b in _AllButtons)
			{
				TopButtonBase TopButton = b as TopButtonBase;
				if (TopButton != null)
					TopButton.OnUpdateVisible(p, vmp);
			}

			foreach (ITopPanelItem b in _OsdToolbarButtons)
			{
				TopButtonBase TopButton = b as TopButtonBase;
				if (TopButton != null)
					TopButton.OnUpdateVisible(p, vmp);
			}

			UpdateWidthOrMode();
		}

		public virtual void UpdateCaptionVisible()
		{
		}

		/// <summary>
		/// Returns the last text passed to SetCaption, which is still kept after the caption model
		/// is destroyed, or "" when there is no caption controller.
		/// </summary>
		public String GetCaption()
		{
			return _CaptionController != null ? _CaptionController.GetCaption() : "";
		}

		/// <summary>
		/// Only touch-started resizes recompute widths here; OnResizeEnd does nothing.
		/// </summary>
		public void OnResizeBegin(bool fromTouch)
		{
			if (fromTouch)
				UpdateWidthOrMode();
		}

		public void OnResizeEnd()
		{
		}

		/// <summary>
		/// Marks the row hidden first, so that mode or search events still arriving make
		/// UpdateState2 a no-op. _AllButtons are destroyed but left in the list, while the OSD list
		/// is also cleared.
		/// </summary>
		public virtual void OnDestroy()
		{
			_bVisible = false;

			Dimentions.OnUpdateFontSize -= UpdateAfterScale;

			if (_SearchTextPanelController != null)
			{
				_SearchTextPanelController.SearchModeChanged -= OnSearchModeChange;
				_ButtonBaseParams.OwnerAppWindow.AppWindowSearchManager.OnBeforeDestroySearchTextPanelModel(_ChannelsSearchingImplementation);
			}

			_ButtonBaseParams.OwnerAppWindow.ModeSwitched -= OnSwitchedMode;

			if (_WindowButtonsHelper != null)
				_ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.RemoveVisibleEvent(OnAppHeaderVisibleChanged);

			if (_BackButton != null)
				_BackButton.VisibleChangedEvent -= _BackButton_VisibleChangedEvent;

			_Owner.FromToolBarLayoutBaseOnDestroy();

			if (_CaptionController != null)
				_CaptionController.OnDestroy();

			foreach (ITopPanelItem Button in _AllButtons)
			{
				Button.OnDestroy();
			}

			if (_OsdToolbarButtons.Count > 0)
			{
				foreach (ITopPanelItem Button in _OsdToolbarButtons)
					Button.OnDestroy();

				_OsdToolbarButtons.Clear();
			}
		}

		/// <summary>
		/// On a font-size change the shared sizes are recalculated before each button in
		/// _AllButtons rescales; widths are not recomputed here.
		/// </summary>
		private void UpdateAfterScale()
		{
			_ButtonBaseParams.Set();

			foreach (ITopPanelItem b in _AllButtons)
			{
				b.ITopPanelItem_UpdateAfterScale();
			}
		}

		/// <summary>
		/// Focus goes to the first button in _AllButtons order that accepts it, which is the back
		/// button when present.
		/// </summary>
		public void RequestFocus()
		{
			foreach (ITopPanelItem b in _AllButtons)
			{
				if (b.ITopPanelItem_RequestFocusIfVisible())
					break;
			}
		}
	}

	/// <summary>
	/// Wraps the caption model, which is created only when a group is given. Each model access is
	/// done under lock(this), so a concurrent OnDestroy that nulls the model cannot be hit
	/// mid-call. _LastCaption is kept outside the lock and survives destroy.
	/// </summary>
	public class ToolBarLayoutCaptionModelController
	{
		private LeftMenuCaptionModel _CaptionModel;
		private String _LastCaption = "";
		/// <summary>
		/// When true, ToolBarLayoutBase leaves the caption out of the width check and never passes
		/// it leftover width.
		/// </summary>
		internal bool bNotSameGroup;

		public LeftMenuCaptionModel CaptionModel { get { return _CaptionModel; } }

		public enum ECaptionSource { ChannelList, SelectManager };

		public ToolBarLayoutCaptionModelController(IGroup buttonsGroup, AppWindow wnd)
		{
			if (buttonsGroup != null)
				_CaptionModel = new LeftMenuCaptionModel(wnd, buttonsGroup);
		}

		public void OnDestroy()
		{
			lock (this) { _CaptionModel = null; }
		}

		public void SetCaption(String s, ECaptionSource src)
		{
			_LastCaption = s;

			lock (this)
			{
				if (_CaptionModel != null)
					_CaptionModel.SetCaption(s);
			}
		}

		public String GetCaption()
		{
			return _LastCaption;
		}

		public void ApplyWidth(double width)
		{
			lock (this)
			{
				if (_CaptionModel != null)
					_CaptionModel.ApplyWidth(width);
			}
		}

		public void SetVisible(bool v)
		{
			lock (this)
			{
				if (_CaptionModel != null)
					_CaptionModel.SetVisible(v);
			}
		}
	}

	/// <summary>
	/// Layout with no owner width, no back button and a null group. Its owner reports width 0, so
	/// UpdateWidthOrMode never lays anything out, and its constructor does not call AfterCreate.
	/// </summary>
	public class EmptyToolBarLayout : ToolBarLayoutBase
	{
		private class EmptyOwner : IButtonsAndSearchLayoutOwner
		{
			public double GetWidth(out double horizontalPadding) { horizontalPadding = 0; return 0; }
			public void FromToolBarLayoutBaseOnDestroy() { }
			public void SetVisible(bool visible) { }
		}

		public EmptyToolBarLayout(AppWindow wnd) : base(new EmptyOwner(), wnd, false, null) { }
	}
}
