using System;
using UIC.AppWindows;
using UIC.RightSide;
using UIC.UIElementModels.TopButtons;
using CPC.Managers;
using UIC.Actions;
using UIC.Helpers;
using static UIC.PlatformDepended.API;
using UIC.Managers;
using ChList;

namespace UIC.UIElementModels.SearchPanel
{
#if DUPLICATE // built from src/UIC/ChannelList/Search/ (UIC.ChannelList.Search)
	/// <summary>
	/// Turns remote digit keys into search text, either plain digits or multi-tap letters, and
	/// resets the selection after a pause.
	/// </summary>
	public class RcNumberTextBoxHelper
	{
		/// <summary>
		/// Static, so every instance shares and rebuilds the same table whenever the input mode is
		/// read.
		/// </summary>
		public static System.Collections.Generic.Dictionary<MyKeycode, string> g_DigitKeyLetters;

		/// <summary>
		/// Текущий поисковый контрол, ввод с ДУ будет в нем
		/// </summary>
		private SearchTextModel SearchText;

		private System.Timers.Timer _MyTimer;

		private MyKeycode
			_lastKey //Последняя пришедшая клавиша. При следующей такой же обрабатывается как неуспешный
			= MyKeycode.Num0;

		private System.DateTime _lastTime = System.DateTime.MinValue;

		/// <summary>
		/// Данные процессор включен - буква по цифрам в поис
		/// </summary>
		private bool _Enabled;

		public RcNumberTextBoxHelper()
		{
			_Enabled = false;

			UpdateDigitKeyLetters();

			_MyTimer = new System.Timers.Timer();
			// The same interval decides both when a repeated key stops cycling and when the
			// selected char is released.
			_MyTimer.Interval = Options.DelayForEnterOneCharByNumberMS;
			_MyTimer.Elapsed += _MyTimer_Elapsed;
		}

		public void EnableCharByNumberMode(bool en)
		{
		}

		void UpdateDigitKeyLetters()
		{
			g_DigitKeyLetters = new System.Collections.Generic.Dictionary<MyKeycode, string>();

			// Each string starts with its digit, so a first press types the digit and repeated
			// presses cycle through the letters.
			if (InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.TextByRcNumbers)
			{
				g_DigitKeyLetters[MyKeycode.Num0] = "0 ";
				g_DigitKeyLetters[MyKeycode.Num1] = "1.,?!'";
				g_DigitKeyLetters[MyKeycode.Num2] = "2abc";
				g_DigitKeyLetters[MyKeycode.Num3] = "3def";
				g_DigitKeyLetters[MyKeycode.Num4] = "4ghi";
				g_DigitKeyLetters[MyKeycode.Num5] = "5jkl";
				g_DigitKeyLetters[MyKeycode.Num6] = "6mno";
				g_DigitKeyLetters[MyKeycode.Num7] = "7pqrs";
				g_DigitKeyLetters[MyKeycode.Num8] = "8tuv";
				g_DigitKeyLetters[MyKeycode.Num9] = "9wxyz";
			}
			else
			{
				// Вводим 0-9

				g_DigitKeyLetters[MyKeycode.Num0] = "0";
				g_DigitKeyLetters[MyKeycode.Num1] = "1";
				g_DigitKeyLetters[MyKeycode.Num2] = "2";
				g_DigitKeyLetters[MyKeycode.Num3] = "3";
				g_DigitKeyLetters[MyKeycode.Num4] = "4";
				g_DigitKeyLetters[MyKeycode.Num5] = "5";
				g_DigitKeyLetters[MyKeycode.Num6] = "6";
				g_DigitKeyLetters[MyKeycode.Num7] = "7";
				g_DigitKeyLetters[MyKeycode.Num8] = "8";
				g_DigitKeyLetters[MyKeycode.Num9] = "9";
			}
		}

		/// <summary>
		/// Включение/выключение перехвата обработки ввода с ДУ
		/// </summary>
		/// <param name="en">Вкл</param>
		/// <param name="tv">Какой контрол будет получать новые символы</param>
		/// <param name="keycode">клавиша, которую приняли</param>
		public void EnableSearchMode(bool en, SearchTextPanelModel2 tv, MyKeycode keycode)
		{
			CPC.UILog.Log(string.Format("EnableSearchMode en{0} key{1}", en, keycode));
			// Holds the panel's text model even when disabling, so Disconnect can still send
			// DisableSearchMode to its window.
			SearchText = tv.SearchText;
			_Enabled = en;
			if (en)
			{
				this.UpdateDigitKeyLetters();
				this.SearchText.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.SearchMode);
				//отключаем проецирование ввода с ДУ в слой менюшки (список каналов)
				_MyTimer.Start();
				return;
			}
			Disconnect();
		}

		public void OnDestroy()
		{
			Disconnect();

			if (_MyTimer != null)
			{
				_MyTimer.Dispose();
				_MyTimer = null;
			}
		}

		/// <summary>
		/// Runs on a timer thread; work is moved to the UI thread and skipped if search was
		/// disabled meanwhile.
		/// </summary>
		void _MyTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			_MyTimer.Stop();
			CPC.PlatformDepended.Sync.UIRunAsync(() =>
			{
				if (_Enabled)
				{
					// Clearing the last key makes the next press of the same digit start a new
					// character instead of cycling.
					_lastKey = MyKeycode.Unknown;
					SearchText.ResetSelectionAndCursorToEnd();
				}
			});
		}

		/// <summary>
		/// Отключаем все
		/// </summary>
		private void Disconnect()
		{
			_Enabled = false;
			if (_MyTimer != null)
				_MyTimer.Stop();

			if ((SearchText != null) && (SearchText.OwnerAppWindow != null))
				SearchText.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.DisableSearchMode);
		}

		/// <summary>
		/// Выделить последний символ в строке поиска
		/// </summary>
		/// <param name="text"></param>
		void UpdateSelection(string text)
		{
			if (SearchText != null && text.Length > 0)
			{
				SearchText.SelectLastChar();
			}
		}

		/// <summary>
		/// Главная процедура, обрабатывает ввод с ДУ
		/// </summary>
		/// <param name="args">пришедшая кнопка</param>
		/// <param name="CharsByNumbers">В данный момент включен ввод букв по нажатию цифр</param>
		/// <returns>Нужно ли блокировать нотификацию в другие окна</returns>
		public bool KeyProcessor(Helpers.UICKeyEventArgs args, bool CharsByNumbers)
		{
			bool result = false;
			// Any key down cancels the pending selection reset; UpdateText2 restarts it after a
			// multi-tap entry.
			if (args.bIsDown && _MyTimer != null)
				_MyTimer.Stop();

			//Если нужно вводить буквы с ДУ, то
			CPC.UILog.Log(string.Format("KeyProcessor ByNum{0} key{1} down={2}", CharsByNumbers, args.Key, args.bIsDown.ToString()));

			if (args.Key >= MyKeycode.Num0 && args.Key <= MyKeycode.Num9 && CharsByNumbers)
			{
				if (args.bIsDown)
				{
					DateTime now = DateTime.UtcNow;
					// Cycling needs the same key within the interval and a key with letters; a
					// digit-only entry always appends.
					if (_Enabled && args.Key == _lastKey &&
						((now - _lastTime).TotalMilliseconds <= Options.DelayForEnterOneCharByNumberMS) &&
						(g_DigitKeyLetters[args.Key].Length != 1))
					{
						_lastTime = now;
						string s = SearchText.Text;
						if (s.Length > 0)
						{
							// Cycling only when the last char belongs to this key's set; e.g.
							// "2abc" with last char 'c' gives index 3, (3+1)%4 = 0, so 'c' becomes
							// '2'.
							char testchar = s[s.Length - 1];
							string newchars = g_DigitKeyLetters[args.Key];
							int index = newchars.IndexOf(testchar);
							if (index >= 0)
							{
								index = (index + 1) % newchars.Length;
								s = s.Substring(0, s.Length - 1) + newchars[index];
								UpdateText2(s);
							}
						}
					}
					else
					{
						_lastTime = now;
						_lastKey = args.Key;

						// Appends the digit itself (key minus Num0), which is also the first char
						// of its multi-tap set.
						string s = SearchText.Text + (args.Key - MyKeycode.Num0);

						UpdateText2(s);
					}
				}

				result = true;
			}

			// Navigation keys are handled in every mode and always report handled, even on key up.
			switch (args.UpdatedKey)
			{
				case MyKeycode.Enter:
				case MyKeycode.PreviewOK:
					if (args.bIsDown)
					{
						// Enter opens the exact match or the first item, then leaves search mode.
						SearchText.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.OpenStrictByMaskOrFirstItem);
						SearchText.SearchTextPanelModel.SearchController.SwitchSearchModeView(SearchTextPanelController.ESearchMode.Disabled);
					}
					return true;

				// Left acts as backspace here; with empty text it does nothing but still consumes
				// the key.
				case MyKeycode.DpadLeft:
				case MyKeycode.Del:
				case MyKeycode.ForwardDel:
					if (args.bIsDown)
					{
						string s = SearchText.Text;
						if (s.Length > 0)
						{
							SearchText.Text = s = s.Substring(0, s.Length - 1);

							SearchText.ResetSelectionAndCursorToEnd();
						}
					}
					return true;

				case MyKeycode.DpadRight:
					if (args.bIsDown)
					{
						_lastKey = MyKeycode.Unknown;

						SearchText.ResetSelectionAndCursorToEnd();
					}
					return true;

				case MyKeycode.DpadDown:
					if (args.bIsDown)
					{
						SearchText.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.FocusToFirstItem);
					}
					return true;

				case MyKeycode.Back:
					if (args.bIsDown)
					{
						SearchText.OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, ELeftSideDialogButton.Unknow, false);
					}
					return true;
			}

			return result;
		}

		private void UpdateText2(string s)
		{
			SearchText.Text = s;
			if (InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.TextByRcNumbers)
			{
				UpdateSelection(s);

				if (_MyTimer != null)
				{
					// Restarting the timer keeps the new char selected until the pause expires,
					// then the cursor moves to the end.
					_MyTimer.Start(); //еще форсируем задачу по сбросу выделенного текста
				}
			}
			else if (SearchText != null)
			{
				SearchText.ResetSelectionAndCursorToEnd();
			}
		}
	}
#endif

#if DUPLICATE // built from src/UIC/ChannelList/Search/ (UIC.ChannelList.Search)
	/// <summary>
	/// Owns the search mode of one search panel and routes remote, keyboard and voice input to it.
	/// </summary>
	public class SearchTextPanelController
	{
		private ESearchMode __SearchMode;

		public SearchTextPanelModel2 Panel;
		public ISearchTextPanelOwner Owner;

		private RcNumberTextBoxHelper _RcNumberTextBoxHelper;

		public ESearchMode SearchMode
		{
			get
			{
				return __SearchMode;
			}
		}

		public delegate void SearchModeChangedEventHandler(bool isSearch);
		public event SearchModeChangedEventHandler SearchModeChanged;
		/// <summary>
		/// Raises SearchModeChanged only on a real change, with true for any mode other than
		/// Disabled.
		/// </summary>
		private void SetSearchMode(ESearchMode sm)
		{
			if (__SearchMode != sm)
			{
				__SearchMode = sm;
				if (SearchModeChanged != null)
				{
					this.SearchModeChanged.Invoke(__SearchMode != SearchTextPanelController.ESearchMode.Disabled);
				}
			}
		}

		public bool IsSearchMode
		{
			get { return __SearchMode != SearchTextPanelController.ESearchMode.Disabled; }
		}

		public SearchTextPanelController(IGroup group, TopButtons.TopButtonsParams buttonsParams, bool bStretchHorizontally, bool filterMode)
		{
			this.Panel = new SearchTextPanelModel2(group, buttonsParams, bStretchHorizontally, this, filterMode);
		}

		public void SetOwner(ISearchTextPanelOwner owner)
		{
			Owner = owner;

			// Starts disabled; the helper is created afterwards, so only the same-mode path may
			// run here.
			this.SwitchSearchModeView(ESearchMode.Disabled);

			_RcNumberTextBoxHelper = new RcNumberTextBoxHelper();
		}

		public void OnDisconnectOwner()
		{
			if (_TimerForDelayOpenFirstChannel != null)
				_TimerForDelayOpenFirstChannel.Dispose();
			_TimerForDelayOpenFirstChannel = null;
			this.SetSearchMode(ESearchMode.Disabled);
			_RcNumberTextBoxHelper.OnDestroy();
		}

		/// <summary>
		/// Сменить режим поис
		/// </summary>
		public void SwitchSearchModeView(ESearchMode mode, MyKeycode key = MyKeycode.Unknown)
		{
			// Same mode again only retypes a letter or digit key as new text and refocuses;
			// nothing else is reset.
			if (__SearchMode == mode)
			{
				if (__SearchMode != SearchTextPanelController.ESearchMode.Disabled)
				{
					if (key >= MyKeycode.Num0 && key <= MyKeycode.Num9 ||
								key >= MyKeycode.A && key <= MyKeycode.Z)
					{
						string text = MyKeycodes.KeyCode2Char(key);
						Panel.SearchText.Text = text;
						Panel.SearchText.ResetSelectionAndCursorToEnd();
					}

					Panel.SearchText.DoRequestFocus(); //фокус в поинсковое окно
				}
				return;
			}

			if (InputTypeManager.IsNotNeedVirtualKeyboardForCurrentMode())
			{
				Panel.SearchText.SetNotShowVirtualKeyboard(true);
			}

			_RcNumberTextBoxHelper.EnableCharByNumberMode(
				(__SearchMode == ESearchMode.RcCharsByNumbers));

			Panel.SetMode(mode != ESearchMode.Disabled);

			if (mode != SearchTextPanelController.ESearchMode.Disabled)
			{
				Panel.SearchText.OwnerAppWindow.CurrentSearchPanel = this;
			}
			else
			{
				Panel.SearchText.OwnerAppWindow.CurrentSearchPanel = null;
			}

			this.SetSearchMode(mode);

			if (this.__SearchMode == ESearchMode.Voice)
			{
				VoiceManager._m.RequestVoiceToText(Panel);
			}

			if (Panel != null)
			{
				// Switching mode always clears the text, so any key char must be set after this
				// line.
				Panel.SearchText.Text = "";
			}

			if (__SearchMode != ESearchMode.Disabled)
			{
				// On Windows platforms the key that opened search becomes the first char, except
				// in multi-tap mode where KeyProcessor inserts it.
				if (CPC.Customization.GlobalCPC.IsAnyWindowsCpcPlatform && Panel != null && __SearchMode != SearchTextPanelController.ESearchMode.RcCharsByNumbers)
				{
					string text = MyKeycodes.KeyCode2Char(key);
					if (Panel.SearchText.Text != text)
					{
						Panel.SearchText.Text = text;
						if (Panel != null)
						{
							Panel.SearchText.ResetSelectionAndCursorToEnd();
						}
					}
				}
			}
			else
			{
				Panel.SearchText.HideKeyboard();
			}

			bool b;

			b = (__SearchMode == ESearchMode.RcCharsByNumbers);
			if (b)
			{
				var tm = Panel.SearchText.OwnerAppWindow.IUIMainApi_VideoPanel_GetMode();
				// Multi-tap input stays off while radio is on the right or top, even in
				// RcCharsByNumbers mode.
				if (tm == RightSide.ERightSideMode.RadioOnRight || tm == RightSide.ERightSideMode.RadioOnTop2)
					b = false;
			}
			_RcNumberTextBoxHelper.EnableSearchMode(b, Panel, key);

			if (__SearchMode != ESearchMode.Disabled)
			{
				Panel.SearchText.DoRequestFocus();
			}

			if (Panel.SearchText.OwnerAppWindow.LeftMenuPanelCaptionModel != null)
			{
				Panel.SearchText.OwnerAppWindow.LeftMenuPanelCaptionModel.UpdateState3();
			}

		}

		public enum ESearchMode
		{
			Disabled,
			RcChannelNumbers,
			RcCharsByNumbers,
			NormalChars,
			Voice
		}

		/// <summary>
		/// нажали кнопку поиска
		/// </summary>
		public void OnSearchButton(UIC.Helpers.UICKeyEventArgs args)
		{
			// Decides the search mode from the saved input type, then overrides it for the search
			// key, channel digits or a virtual keyboard event.
			bool digit = (args.Key >= MyKeycode.Num0 && args.Key <= MyKeycode.Num9);

			//если обычные кнопки и мы умеем вводить только цифры, а у игрока есть полноценная клва
			bool isupc;
			isupc = VirtKeyboard.IsEventFromVirtualKeyboard(args.NativeEventArgs);

			// A letter key while only numbers are allowed means a hardware keyboard exists, so the
			// stored input type is changed for later too.
			if (!digit && InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.OnlyNumbers)
			{
				InputTypeManager.RcKeyboardMode = InputTypeManager.ETextInputType.HardwareKeyboard;
			}

			ESearchMode s2 = InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.Voice
				 ? ESearchMode.Voice
				 : InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.TextByRcNumbers
					 ? ESearchMode.RcCharsByNumbers
					 : ESearchMode.NormalChars;

			if (args.Key == MyKeycode.Search)
			{
				//кнопка Поиск включает выбранный выше поиск
				//Есть щас виндовая клава, но не юзаем дпад клавиатуру :(
				if (VirtKeyboard.IsPresent() && !InputTypeManager.bRcPresent && InputTypeManager.bTouchPresent) //Андройд
				{
					s2 = ESearchMode.NormalChars;
				}
			}
			else
			{
				//Если из гвоздей цифры и не WPF
				if (digit)
				{
					ChannelTree e = ChList.ChannelList._m.GetCurrentTree();
					if (e != null && e.Info_IsChannelNumbersPresent())
					{
						// A digit searches channel numbers only when the current tree has numbers.
						s2 = ESearchMode.RcChannelNumbers;
					}
				}

				if (isupc)
				{
					s2 = ESearchMode.NormalChars;
				}
			}

			Panel.SearchText.SetNotShowVirtualKeyboard(isupc || InputTypeManager.IsNotNeedVirtualKeyboardForCurrentMode());

			SwitchSearchModeView(s2, args.Key);

			// Feeds the opening key as a plain digit; the search key itself is not typed.
			if (args.Key != MyKeycode.Unknown && MyKeycode.Search != args.Key)
				_RcNumberTextBoxHelper.KeyProcessor(args, __SearchMode == ESearchMode.RcCharsByNumbers ||
					(__SearchMode == ESearchMode.RcChannelNumbers && !CPC.Customization.GlobalCPC.IsAnyWindowsCpcPlatform));
		}

		public bool BackPressed()
		{
			if (__SearchMode != ESearchMode.Disabled)
			{
				SwitchSearchModeView(ESearchMode.Disabled);
				return true;
			}
			return false;
		}

		public void Restore(string s, ESearchMode m)
		{
			if (!string.IsNullOrEmpty(s))
			{
				SwitchSearchModeView(m);
			}
			// Text is set after the switch because switching clears it; an empty string restores
			// text only, keeping the mode.
			Panel.SearchText.Text = s;
		}

		public void OnKeyPress(UIC.Helpers.UICKeyEventArgs UicArgs, ref bool handled)
		{
			// Any key counts as activity, even when search is off.
			Panel.SearchText.OwnerAppWindow.IUIMainApi_AnyEventForNotSleep();

			if (__SearchMode == ESearchMode.Disabled)
			{
				return;
			}

			if (__SearchMode == ESearchMode.Voice && MyKeycodes.IsOKKey(UicArgs.UpdatedKey))
			{
				if (UicArgs.bIsDown)
				{
					//ожидается результат голосового ввода
					VoiceManager._m.RequestVoiceToText(Panel);
				}
				return;
			}

			//Визуальная клава, нажата кнопка клавиатуры переход на обычные символы
			//нажали hardware клавишу, если второй режим, то переключить на буквенный
			if (__SearchMode != ESearchMode.NormalChars && __SearchMode != ESearchMode.Voice)
			{
				if (UicArgs.SourceType == Helpers.UICKeyEventArgs.ESourceType.VirtualKeyboard)
				{
					SwitchSearchModeView(ESearchMode.NormalChars);
				}

				//Если буквы
				if (UicArgs.Key >= MyKeycode.A && UicArgs.Key <= MyKeycode.Z)
				{
					SwitchSearchModeView(ESearchMode.NormalChars);
				}
			}

			//Переключение режимов : 0- или длинное нажатие
			if (UicArgs.Key == MyKeycode.Num0 && UicArgs.bIsLongPress)
			{
				if (UicArgs.bIsDown)
				{
					// Deferred to the UI thread so the mode changes after this key event is
					// finished.
					CPC.PlatformDepended.Sync.UIRunAsync(() =>
					{

						switch (__SearchMode)
						{
							case ESearchMode.RcChannelNumbers:
								InputTypeManager.RcKeyboardMode = InputTypeManager.ETextInputType.TextByRcNumbers;
								SwitchSearchModeView(ESearchMode.RcCharsByNumbers);
								break;

							case ESearchMode.RcCharsByNumbers:
								InputTypeManager.RcKeyboardMode = InputTypeManager.ETextInputType.VirtualKeyboard;
								SwitchSearchModeView(ESearchMode.RcChannelNumbers);
								break;
						}
					});
				}

				handled = true;
			}
			else
			{
				// обрабатываем клавиши , если встали на поисковое поле ввода.
				handled = _RcNumberTextBoxHelper.KeyProcessor(UicArgs, __SearchMode == ESearchMode.RcCharsByNumbers);
			}
		}

		public void OnTextBoxPanelFocus()
		{
			if (__SearchMode == SearchTextPanelController.ESearchMode.NormalChars)
			{
				if (InputTypeManager.RcKeyboardMode == InputTypeManager.ETextInputType.VirtualKeyboard)
				{
					// Фокус встали на поисковую строку
					// Нужно открыть виртуальную клавиатуру
					if (InputTypeManager.bTouchPresent || __SearchMode != SearchTextPanelController.ESearchMode.RcChannelNumbers)
					{
						this.Panel.SearchText.ShowKeyboard();
					}
				}
			}

			if (this.__SearchMode == ESearchMode.RcCharsByNumbers)
				Panel.SearchText.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.SearchMode);
		}

		#region Timer for open first channel in TV List on timeout

		TimerForDelayOpenFirstChannel _TimerForDelayOpenFirstChannel;

		/// <summary>
		/// Empty text stops the pending first-channel timer; a text change caused by setting a
		/// channel leaves it alone.
		/// </summary>
		internal void OnAfterTextChanged(bool wasSetChannel)
		{
			if (!wasSetChannel && _TimerForDelayOpenFirstChannel != null)
			{
				if (string.IsNullOrEmpty(this.Panel.SearchText.Text))
				{
					_TimerForDelayOpenFirstChannel.Stop();
					return;
				}

				_TimerForDelayOpenFirstChannel.Start();
			}
		}
		#endregion
	}
#endif

#if DUPLICATE // built from src/UIC/ChannelList/Search/ (UIC.ChannelList.Search)
	/// <summary>
	/// Timer meant to open the first channel after a typing pause; Start does nothing, so Stop and
	/// Dispose only free an existing timer.
	/// </summary>
	class TimerForDelayOpenFirstChannel : System.IDisposable
	{
		public const bool bDisableOpenFirstChannelByTimer = true;

		NoPCL.Timer _MyTimer;
		DateTime _LastPressTime;
		SearchTextPanelController _SearchTextPanelController;
		public TimerForDelayOpenFirstChannel(SearchTextPanelController c)
		{
			_SearchTextPanelController = c;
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
			Stop();
		}
		public void Start()
		{
			return;
		}
		public void OnAnyKey()
		{
			_LastPressTime = DateTime.UtcNow;
		}
		void _MyTimer_Elapsed()
		{
			// Waits until the last key press is older than the configured delay.
			if ((DateTime.UtcNow - _LastPressTime).TotalMilliseconds < Options.DelayForAutomaticOpenFirstChannelInSearchListMS)
				return;
			Stop();
		}
	}
#endif
}
