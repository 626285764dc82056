/*
 * Moves the current item of a list in response to keys, while an IBaseListKeyImpOwner supplies
 * item count, current index, enabled states and page size, and applies the selection. OnKeyPress
 * maps a key to a signed step with GetStepsForUpdatedKeyCode and runs DoUp or DoDown only on
 * key-down; DoSteps does the same from the owner's current index. Disabled items are skipped, and
 * when no item can be reached the move falls back to the back button, to wrapping when
 * Options.bCyclicMoving is set, or to an impossible-move sound.
 */
using UIC.Actions;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.Helpers;
using static UIC.PlatformDepended.API;

namespace UIC.UIElementModels
{
	public class BaseListKeyImp
	{
		public const int PageUpDownSteps = 10;

		protected IBaseListKeyImpOwner _Owner;

		bool _IsBackButtonPresent;
		/// <summary>
		/// When set, left and right page through the list unless Options.bLeftKeyForBack reserves
		/// left for going back.
		/// </summary>
		bool _bLeftRightAsPages;

		public AppWindow OwnerAppWindow;
		//======================================================
		public BaseListKeyImp(AppWindow w, IBaseListKeyImpOwner o, bool isBackPresent, bool isLeftRightAsPage)
		{
			OwnerAppWindow = w;
			_Owner = o;
			_IsBackButtonPresent = isBackPresent;
			_bLeftRightAsPages = isLeftRightAsPage;
		}

		public bool IsLeftRightAsPages()
		{
			return _bLeftRightAsPages;
		}

		//======================================================
		public bool OnKeyPress(UICKeyEventArgs args, int current, int count)
		{
			int step = GetStepsForUpdatedKeyCode(args.UpdatedKey, _bLeftRightAsPages);

			// Step 0 means the key is not handled, so false lets other handlers see it; handled
			// keys return true even on key-up, without moving.
			if (step == 0)
				return false;

			if (args.bIsDown)
			{
				if (step < 0)
				{
					DoUp((-step), current, count);
				}
				else
				{
					DoDown(step, current, count);
				}
			}

			return true;
		}

		//======================================================
		public void DoSteps(int step)
		{
			if (step < 0)
			{
				DoUp((-step), _Owner.IBaseListKeyImpOwner_GetCurrentItemIndex(), _Owner.IBaseListKeyImpOwner_GetItemCount());
			}
			else
			{
				DoDown(step, _Owner.IBaseListKeyImpOwner_GetCurrentItemIndex(), _Owner.IBaseListKeyImpOwner_GetItemCount());
			}
		}

		//======================================================
		public void DoUp(int step, int current, int count)
		{
			int newCurrent = current;
			// Multi-step moves ask the owner to scroll the new item into view.
			bool b = step > 1;

			// Walks up to step positions upward and keeps the farthest enabled item reached;
			// disabled items still use up a step. Example: current 5, step 3, item 3 disabled,
			// items 4 and 2 enabled gives 2.
			for (int i = current - 1; step > 0 && !(i < 0); i--, step--)
			{
				if (_Owner.IBaseListKeyImpOwner_IsEnabled(i))
				{
					newCurrent = i;
				}
			}

			// If no enabled item lay within the step range, the nearest enabled item above is
			// used.
			for (int i = current - 1; newCurrent == current && !(i < 0); i--)
			{
				if (_Owner.IBaseListKeyImpOwner_IsEnabled(i))
				{
					newCurrent = i;
				}
			}

			// Fallback order: move, then the back button if it exists, is enabled and no popup
			// dialog is open, then wrap to the last item if cycling is on and there are at least
			// two items.
			if (newCurrent != current)
			{
				UiSounds.PlayUp();
				_Owner.IBaseListKeyImpOwner_SelectItem(newCurrent, b ? EEnsureVisibleMode.MakeVisible : EEnsureVisibleMode.None);
			}
			else if (_IsBackButtonPresent && _Owner.IBaseListKeyImpOwner_IsBackButtonEnabled() && !OwnerAppWindow.DispatchKeyEventBack.DispatchKeyEvent_IsAnyPopupDialog(false))
			{
				UiSounds.PlayUp();
				_Owner.IBaseListKeyImpOwner_ToBackButton();
			}
			else if (Options.bCyclicMoving && count > 1)
			{
				UiSounds.PlayUp();
				_Owner.IBaseListKeyImpOwner_SelectItem(count - 1, EEnsureVisibleMode.MakeVisible);
			}
			else UiSounds.ImpossibleMove();
		}

		//======================================================
		public void DoDown(int step, int current, int count)
		{
			int newCurrent = current;
			bool b = step > 1;

			// A disabled item adds one back to step, so only enabled items use up the step.
			// Example: current 0, step 2, item 1 disabled, items 2 and 3 enabled visits 1, 2, 3
			// and lands on 3.
			for (int i = current + 1; step > 0 && i < count; i++, step--)
			{
				if (_Owner.IBaseListKeyImpOwner_IsEnabled(i))
				{
					newCurrent = i;
				}
				else step++;
			}

			// If nothing was found within the range, the nearest enabled item below is used.
			for (int i = current + 1; newCurrent == current && i < count; i++)
			{
				if (_Owner.IBaseListKeyImpOwner_IsEnabled(i))
				{
					newCurrent = i;
				}
				else step++;
			}

			if (newCurrent != current)
			{
				UiSounds.PlayDown();
				_Owner.IBaseListKeyImpOwner_SelectItem(newCurrent, b ? EEnsureVisibleMode.MakeVisible : EEnsureVisibleMode.None);
			}
			else if (Options.bCyclicMoving && _IsBackButtonPresent && _Owner.IBaseListKeyImpOwner_IsBackButtonEnabled())
			{
				UiSounds.PlayDown();
				_Owner.IBaseListKeyImpOwner_ToBackButton();
			}
			else if (Options.bCyclicMoving && count > 1)
			{
				UiSounds.PlayDown();
				_Owner.IBaseListKeyImpOwner_SelectItem(0, b ? EEnsureVisibleMode.MakeVisible : EEnsureVisibleMode.None);
			}
			else UiSounds.ImpossibleMove();
		}

		//======================================================
		public int GetStepsForUpdatedKeyCode(MyKeycode updatedKey, bool isLeftAsPages)
		{
			// Up and down give ±1; page keys and media seek or skip keys give ± the owner's page
			// count; left and right do the same only in page mode; any other key gives 0.
			switch (updatedKey)
			{
				case MyKeycode.DpadDown:
					return 1;

				case MyKeycode.DpadRight:
					if (isLeftAsPages && !Options.bLeftKeyForBack)
						return _Owner.IBaseListKeyImpOwner_GetPageUpDownCount();
					break;

				case MyKeycode.DpadUp:
					return -1;

				case MyKeycode.DpadLeft:
					if (isLeftAsPages && !Options.bLeftKeyForBack)
						return -_Owner.IBaseListKeyImpOwner_GetPageUpDownCount();
					break;

				case MyKeycode.MicMute:
					break;

				case MyKeycode.PageUp:
				case MyKeycode.MediaRewind:
				case MyKeycode.MediaStepBackward:
				case MyKeycode.MediaSkipBackward:
				case MyKeycode.MediaPrevious:
					return -_Owner.IBaseListKeyImpOwner_GetPageUpDownCount();


				case MyKeycode.PageDown:
				case MyKeycode.MediaFastForward:
				case MyKeycode.MediaStepForward:
				case MyKeycode.MediaNext:
					return _Owner.IBaseListKeyImpOwner_GetPageUpDownCount();
			}

			return 0;
		}


		//=======================================================
		public interface IBaseListKeyImpOwner
		{
			void IBaseListKeyImpOwner_SelectItem(int index, EEnsureVisibleMode evm);
			bool IBaseListKeyImpOwner_IsEnabled(int index);
			bool IBaseListKeyImpOwner_IsBackButtonEnabled();
			void IBaseListKeyImpOwner_ToBackButton();
			int IBaseListKeyImpOwner_GetItemCount();
			int IBaseListKeyImpOwner_GetCurrentItemIndex();
			/// <summary>
			/// Number of items a page key moves through, returned with a sign by
			/// GetStepsForUpdatedKeyCode.
			/// </summary>
			int IBaseListKeyImpOwner_GetPageUpDownCount();
		}

	}
}
