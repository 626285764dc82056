/*
 * Drives the channel-list search panel. It picks a search mode from the pressed key, the input
 * type and the current tree, switches the panel and its owner window to that mode, and passes keys
 * to an RcNumberTextBoxHelper that edits the text. SetOwner must run before the other calls
 * because it creates that helper. Each real mode change raises SearchModeChanged, a long press on
 * 0 flips between channel-number and multi-tap letter input, and Back or Enter close the search.
 */
using CPC.Customization;
using static CPC.PlatformDepended;
using ChList;
using UIC.ChannelList.CpcOwner;
using UIC.Managers;
using UIC.UIElementModels.SearchPanel;
using UIC.Helpers;
using UIC.Actions;
using UIC.UIElementModels;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels.TopButtons;
using UIC.RightSide;
using UIC.AppWindows;
using static UIC.Managers.InputTypeManager;
using static UIC.ChannelList.Search.SearchState;
using UIC.PlatformDepended;
using NoPCL;

namespace UIC.ChannelList.Search
{
	public class SearchTextPanelController
	{
		#region variables

		/// <summary>
		/// Текущий тип поиска
		/// </summary>
		private ESearchMode __SearchMode = ESearchMode.Disabled;

		public SearchTextPanelModel2 Panel;
		public SearchingImplementationBase SearchingImplementation;
		private RcNumberTextBoxHelper _RcNumberTextBoxHelper;
		#endregion
		#region events
		public delegate void SearchModeChangedEventHandler(SearchState.ESearchMode mode, string text);
		public event SearchModeChangedEventHandler SearchModeChanged;
		/// <summary>
		/// Здесь установка активного режима поиска
		/// </summary>
		/// <param name="sm"></param>
		void SetSearchMode(SearchState.ESearchMode sm)
		{
			// The event fires only on an actual change and carries the panel text as it is before
			// any clearing that follows.
			if (__SearchMode != sm)
			{
				__SearchMode = sm;
				if (SearchModeChanged != null)
					SearchModeChanged(__SearchMode, Panel.SearchText.Text);
			}
		}
		public ESearchMode SearchMode { get { return __SearchMode; } }
		public bool IsSearchMode { get { return __SearchMode != ESearchMode.Disabled; } }

		#endregion
		#region init
		/// <summary>
		/// filterMode - Для подразделения канал.листа на поиск и фильтр.
		/// </summary>
		public SearchTextPanelController(IGroup group, TopButtonsParams buttonsParams, bool bStretchHorizontally, bool filterMode)
		{
			Panel = new SearchTextPanelModel2(group, buttonsParams, bStretchHorizontally, this, filterMode);
		}

		public void SetOwner(SearchingImplementationBase owner)
		{
			SearchingImplementation = owner;
			// __SearchMode starts as Disabled, so this call takes the same-mode branch and does
			// nothing, which is why it can run before the helper is created.
			SwitchSearchModeView(SearchState.ESearchMode.Disabled, MyKeycode.Unknown);
			_RcNumberTextBoxHelper = new RcNumberTextBoxHelper();
		}

		public void OnDisconnectOwner()
		{
			if (_TimerForDelayOpenFirstChannel != null) _TimerForDelayOpenFirstChannel.Dispose();
			_TimerForDelayOpenFirstChannel = null;
			SetSearchMode(ESearchMode.Disabled);
			_RcNumberTextBoxHelper.OnDestroy();
		}
		#endregion

		#region events
		TimerForDelayOpenFirstChannel _TimerForDelayOpenFirstChannel;
		public void SwitchSearchModeView(ESearchMode mode, MyKeycode key = MyKeycode.Unknown)
		{
			// Re-requesting the active mode with a digit or letter key replaces the text with that
			// key's character and refocuses; for Disabled nothing happens.
			if (__SearchMode == mode)
			{
				if (__SearchMode != ESearchMode.Disabled)
				{
					//не убирать в switch это слишком нагружает код.
					if (key >= MyKeycode.Num0 && key <= MyKeycode.Num9 || key >= MyKeycode.A && key <= MyKeycode.Z)
					{
						var keyletter = MyKeycodes.KeyCode2Char(key);

						Panel.SearchText.Text = keyletter;
						Panel.SearchText.ResetSelectionAndCursorToEnd();

					}
					Panel.SearchText.DoRequestFocus();
				}
			}
			else
			{

				if (InputTypeManager.IsNotNeedVirtualKeyboardForCurrentMode())
				{
					Panel.SearchText.SetNotShowVirtualKeyboard(true);
				}

				_RcNumberTextBoxHelper.EnableCharByNumberMode(__SearchMode == ESearchMode.RcCharsByNumbers);
				// Entering a mode registers this controller as the window's current search panel;
				// Disabled clears it.
				if (mode != ESearchMode.Disabled)
				{
					Panel.SetMode(true);
					Panel.SearchText.OwnerAppWindow.CurrentSearchPanel = this;
				}
				else
				{
					Panel.SetMode(false);
					Panel.SearchText.OwnerAppWindow.CurrentSearchPanel = null;
				}
				SetSearchMode(mode);
				if (__SearchMode == ESearchMode.Voice)
				{
					VoiceManager._m.RequestVoiceToText(Panel);
				}
				// Every mode change starts from empty text.
				if (Panel != null) Panel.SearchText.Text = "";
				if (__SearchMode != ESearchMode.Disabled)
				{

					// On Windows platforms the starting key is typed here, except in multi-tap
					// mode, where the helper produces the character.
					if (GlobalCPC.IsAnyWindowsCpcPlatform)
					{
						if (Panel != null && __SearchMode != ESearchMode.RcCharsByNumbers)
						{
							var s = MyKeycodes.KeyCode2Char(key);
							if (Panel.SearchText.Text != s)
							{
								Panel.SearchText.Text = s;
								if (Panel == null) return;
								Panel.SearchText.ResetSelectionAndCursorToEnd();
							}
						}
					}
				}
				else
				{
					Panel.SearchText.HideKeyboard();
				}
				bool by = __SearchMode == ESearchMode.RcCharsByNumbers;
				if (by)
				{
					ERightSideMode rs = Panel.SearchText.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
					// Multi-tap input stays off while the video panel shows the radio picture on
					// the right or on top, even in RcCharsByNumbers.
					if (rs == ERightSideMode.RadioOnRight || rs == ERightSideMode.RadioOnTop2)
						by = false;//если есть картинка с радио то не открываем ввод цифрами
				}
				_RcNumberTextBoxHelper.EnableSearchMode(by, Panel, key);

				if (__SearchMode != ESearchMode.Disabled)
				{
					Panel.SearchText.DoRequestFocus();
				}

				//Логика, что не доступно в данный момент, и надо отключить кнопки.
				if (Panel.SearchText.OwnerAppWindow.LeftMenuPanelCaptionModel != null)
				{
					Panel.SearchText.OwnerAppWindow.LeftMenuPanelCaptionModel.UpdateState3();
				}
			}
		}
	

		public void OnSearchButton(UICKeyEventArgs args)
		{
			bool isNum = args.Key >= MyKeycode.Num0 && args.Key <= MyKeycode.Num9;
			bool isvk = VirtKeyboard.IsEventFromVirtualKeyboard(args.NativeEventArgs);

			// A non-digit key while input is digits-only moves the global input type to the
			// hardware keyboard, so the mode chosen below is NormalChars.
			if (isNum == false && InputTypeManager.RcKeyboardMode == ETextInputType.OnlyNumbers)
			{
				InputTypeManager.RcKeyboardMode = ETextInputType.HardwareKeyboard;
			}

			var searchmode = InputTypeManager.RcKeyboardMode == ETextInputType.Voice
					? SearchState.ESearchMode.Voice
					: InputTypeManager.RcKeyboardMode == ETextInputType.TextByRcNumbers
						? SearchState.ESearchMode.RcCharsByNumbers
						: SearchState.ESearchMode.NormalChars;
			if (args.Key == MyKeycode.Search)
			{
				if (VirtKeyboard.IsPresent() == true && !InputTypeManager.bRcPresent && InputTypeManager.bTouchPresent)
					searchmode = SearchState.ESearchMode.NormalChars;

			}
			else
			{
				if (isNum)
				{
					// Example: Num5 with a current tree that has channel numbers gives
					// RcChannelNumbers. With no tree or no numbers, the mode from the input type
					// stays, such as RcCharsByNumbers for TextByRcNumbers. An event from the
					// virtual keyboard overrides both with NormalChars.
					var tree = ChList.ChannelList._m.GetCurrentTree();
					var areNumbers = tree != null && tree.Info_IsChannelNumbersPresent();
					if (areNumbers)
						searchmode = SearchState.ESearchMode.RcChannelNumbers;
				}
				if (isvk)
				{
					searchmode = SearchState.ESearchMode.NormalChars;
				}

			}
			// The virtual keyboard is suppressed when the key came from it, or when the current
			// input type does not need it.
			Panel.SearchText.SetNotShowVirtualKeyboard(isvk || InputTypeManager.IsNotNeedVirtualKeyboardForCurrentMode());
			SwitchSearchModeView(searchmode, args.Key);
			// The starting key is fed to the helper as a plain digit where SwitchSearchModeView has not
			// typed it already.
			if (args.Key == MyKeycode.Unknown || args.Key == MyKeycode.Search) { }
			else _RcNumberTextBoxHelper.KeyProcessor(args, __SearchMode == ESearchMode.RcCharsByNumbers ||
				(__SearchMode == ESearchMode.RcChannelNumbers && !GlobalCPC.IsAnyWindowsCpcPlatform));
		}
		/// <summary>
		/// Закрытие поля ввода
		/// </summary>
		public bool BackPressed()
		{
			// Returns true only when it closed an open search.
			if (__SearchMode != ESearchMode.Disabled)
			{
				SwitchSearchModeView(ESearchMode.Disabled);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Восстановить значение поля поиска из контроллера
		/// </summary>
		public void Restore(ESearchMode m, string s)
		{
			// Empty text keeps the current mode. After a switch the text is set here because the
			// mode change clears it.
			if (!string.IsNullOrEmpty(s))
				SwitchSearchModeView(m);
			Panel.SearchText.Text = s;
		}

		/// <summary>
		/// Обработчик кнопок
		/// </summary>

		public void OnKeyPress(UICKeyEventArgs UicArgs, ref bool handled)
		{
			// Every key counts as activity, even with search off.
			Panel.SearchText.OwnerAppWindow.IUIMainApi_AnyEventForNotSleep();
			if (__SearchMode == ESearchMode.Disabled) return;
			if (__SearchMode == ESearchMode.Voice
				&& MyKeycodes.IsOKKey(UicArgs.UpdatedKey))
			{
				if (UicArgs.bIsDown)
				{
					VoiceManager._m.RequestVoiceToText(Panel);
				}
			}

			else
			{
				// In the two remote-control modes, input from the virtual keyboard also switches
				// to NormalChars. The key is still processed below, in the new mode.
				if (__SearchMode != ESearchMode.NormalChars && __SearchMode != ESearchMode.Voice)
				{
					
					if (UicArgs.SourceType == UICKeyEventArgs.ESourceType.VirtualKeyboard)
					{
						SwitchSearchModeView(ESearchMode.NormalChars);
					}
					// Any letter key from A to Z switches to normal chars.
					if (UicArgs.Key >= MyKeycode.A && UicArgs.Key <= MyKeycode.Z)
					{
						SwitchSearchModeView(ESearchMode.NormalChars);
					}
				}
				if (UicArgs.Key == MyKeycode.Num0 && UicArgs.bIsLongPress)
				{
					if (UicArgs.bIsDown)
					{
						// Posted to the UI queue: a long press on 0 swaps between channel numbers
						// and multi-tap letters, setting the global input type to match, and does
						// nothing in other modes. The key is marked handled either way.
						Sync.UIRunAsync(() =>
						{
							switch (__SearchMode)
							{
								case ESearchMode.RcChannelNumbers:
									InputTypeManager.RcKeyboardMode = ETextInputType.TextByRcNumbers;
									SwitchSearchModeView(ESearchMode.RcCharsByNumbers);
									break;
								case ESearchMode.RcCharsByNumbers:
									InputTypeManager.RcKeyboardMode = ETextInputType.VirtualKeyboard;
									SwitchSearchModeView(ESearchMode.RcChannelNumbers);
									break;
							}
						}
						);
					}
					handled = true;
				}
				else
				{
					// Multi-tap applies only in RcCharsByNumbers; navigation keys reach the helper
					// in every active mode.
					handled = _RcNumberTextBoxHelper.KeyProcessor(UicArgs, __SearchMode == ESearchMode.RcCharsByNumbers);
				}
			}
		}
		public void OnTextBoxPanelFocus()
		{
			if (__SearchMode == ESearchMode.NormalChars && InputTypeManager.RcKeyboardMode == ETextInputType.VirtualKeyboard)
			{
				if (InputTypeManager.bTouchPresent || !(__SearchMode == ESearchMode.RcChannelNumbers))
				{
					Panel.SearchText.ShowKeyboard();
				}
			}
			if (__SearchMode == ESearchMode.RcCharsByNumbers)
			{
				// Returning focus in multi-tap mode re-sends the SearchMode command to the window.
				Panel.SearchText.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.SearchMode);
			}
		}

		/// <summary>
		/// Обработчик изменения текста
		/// </summary>
		/// <param name="wasSetChannel">true - в результате списка был выбран канал</param>
		internal void OnAfterTextChanged(bool wasSetChannel)
		{
			if (!wasSetChannel)
			{
				// Non-empty text (re)starts the delayed open-first-channel timer and empty text
				// stops it. Nothing happens when a channel was already set or no timer exists.
				if (_TimerForDelayOpenFirstChannel != null)
				{
					if (string.IsNullOrEmpty(Panel.SearchText.Text))
						_TimerForDelayOpenFirstChannel.Stop();
					else
						_TimerForDelayOpenFirstChannel.Start();
				}
			}
		}
		#endregion

	}
}
