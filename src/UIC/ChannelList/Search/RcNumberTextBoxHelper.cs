/*
 * Turns remote-control digit keys into search text, including phone-style multi-tap letters. A
 * digit pressed again within Options.DelayForEnterOneCharByNumberMS cycles the last character
 * through that key's letters. A different key, a slow press or a single-character table entry
 * appends the digit instead. A timer with the same interval ends the current character, and
 * EnableSearchMode must run first because it supplies the text model that key handling writes to.
 */
using static CPC.PlatformDepended;
using System;
using System.Collections.Generic;
using System.Timers;
using UIC.Actions;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.Managers;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels.SearchPanel;
using static UIC.ChannelList.Search.SearchState;

namespace UIC.ChannelList.Search
{
	public class RcNumberTextBoxHelper
	{
		#region variables
		/// <summary>
		/// Static, so every instance shares one table; it is rebuilt on construction and on each
		/// enable to follow the current input type.
		/// </summary>
		public static Dictionary<MyKeycode, string> g_DigitKeyLetters;

		SearchTextModel SearchText;

		Timer _MyTimer;

		bool _Enabled;
		/// <summary>
		/// Together these decide whether the next press of a digit continues the current character
		/// or starts a new one.
		/// </summary>
		MyKeycode _lastKey = MyKeycode.Num0; DateTime _lastTime = DateTime.MinValue;

		#endregion
		#region events

		public RcNumberTextBoxHelper()
		{
			_Enabled = false;
			UpdateDigitKeyLetters();
			_MyTimer = new Timer();
			_MyTimer.Interval = Options.DelayForEnterOneCharByNumberMS;
			_MyTimer.Elapsed += _MyTimer_Elapsed;
		}
		public void EnableCharByNumberMode(bool en)
		{
		}

		private void UpdateDigitKeyLetters()
		{
			g_DigitKeyLetters = new Dictionary<MyKeycode, string>();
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
		public void EnableSearchMode(bool en, SearchTextPanelModel2 tv, MyKeycode keycode)
		{
			CPC.UILog.Log(string.Format("EnableSearchMode en{0} key{1}", en, keycode));
			SearchText = tv.SearchText;
			_Enabled = en;
			if (en)
			{
				UpdateDigitKeyLetters();
				SearchText.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.SearchMode);
				_MyTimer.Start();
			}
			else
			{
				Disconnect();
			}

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

		#endregion
		#region private

		void _MyTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// The timer fires off the UI thread, so the text model is touched only inside the UI
			// dispatch, and only while search is still enabled.
			_MyTimer.Stop();
			Sync.UIRunAsync(() =>
			{
				if (_Enabled)
				{
					_lastKey = MyKeycode.Unknown;
					SearchText.ResetSelectionAndCursorToEnd();
				}
			});
		}

		void Disconnect()
		{
			_Enabled = false;
			if (_MyTimer != null) _MyTimer.Stop();
			if (SearchText != null && SearchText.OwnerAppWindow != null)
			{
				SearchText.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.DisableSearchMode);
			}
		}
		void UpdateSelection(string text)
		{
			if (this.SearchText != null)
			{
				if (text.Length > 0)
				{
					SearchText.SelectLastChar();
				}
			}
		}
		#endregion
		#region key input
		public bool KeyProcessor(UICKeyEventArgs args, bool CharsByNumbers)
		{
			bool ret = false;
			if (args.bIsDown)
			{
				if (_MyTimer != null) _MyTimer.Stop();
			}
			CPC.UILog.Log(string.Format("KeyProcessor ByNum{0} key{1} down={2}", CharsByNumbers, args.Key, args.bIsDown.ToString()));
			if (args.Key >= MyKeycode.Num0 && args.Key <= MyKeycode.Num9 && CharsByNumbers == true)
			{
				if (args.bIsDown)
				{
					DateTime d = DateTime.UtcNow;
					// A press appends a new character when search is off, the key differs from the
					// last one, more than the delay has passed, or the key maps to a single
					// character as in the digits-only table.
					if (_Enabled == false
						|| args.Key != _lastKey
						|| (d - _lastTime).TotalMilliseconds > Options.DelayForEnterOneCharByNumberMS
						|| g_DigitKeyLetters[args.Key].Length == 1)
					{
						_lastTime = d;
						_lastKey = args.Key;
						// The digit appended is the key code minus Num0, which assumes Num0..Num9 are
						// consecutive codes starting at 7; each new key or slow press starts a new
						// character.
						var s = SearchText.Text + ((int)args.Key - (int)MyKeycode.Num0).ToString();
						UpdateText2(s);
					}
					else
					{
						_lastTime = d;
						var s = SearchText.Text;
						if (s.Length > 0)
						{
							var lastchar = s[s.Length - 1];
							var letters = g_DigitKeyLetters[args.Key];
							// Example: text "2" and Num2 pressed again in time; '2' sits at index
							// 0 in "2abc", so it becomes 'a', then 'b', then 'c', and (3+1)%4 = 0
							// wraps back to '2'. A last character not among the key's letters
							// leaves the text as is.
							var i = letters.IndexOf(lastchar);
							if (i >= 0)
							{
								i = (i + 1) % letters.Length;
								s = s.Substring(0, s.Length - 1) + letters[i];
								UpdateText2(s);
							}
						}
					}
				}
				// Digits count as handled only when multi-tap input is requested; otherwise they
				// fall through to the switch, which does not match them.
				ret = true;
			}



			// Navigation keys are matched on UpdatedKey and return true on both down and up,
			// acting only on down.
			switch (args.UpdatedKey)
			{
				case MyKeycode.Enter:
				case MyKeycode.PreviewOK:
					if (args.bIsDown)
					{
		
						// Opens the exact match or the first item, then turns search off through
						// the panel's controller.
						SearchText.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.OpenStrictByMaskOrFirstItem);//the first channel!
					SearchText.SearchTextPanelModel.SearchController.SwitchSearchModeView(SearchState.ESearchMode.Disabled, MyKeycode.Unknown);
					}

				return true;
				case MyKeycode.DpadLeft: // Backspace
				case MyKeycode.Del:
				case MyKeycode.ForwardDel:
					if (args.bIsDown)
					{
						var s = SearchText.Text;
						if (s.Length > 0)
						{
							// Drops one character from the end; empty text is left alone.
							SearchText.Text = s.Substring(0, s.Length - 1);
							SearchText.ResetSelectionAndCursorToEnd();
						}
					}
					return true;
				case MyKeycode.DpadRight:
					if (args.bIsDown)
					{
						// Clearing the last key makes the next digit start a new character.
						_lastKey = MyKeycode.Unknown;
						SearchText.ResetSelectionAndCursorToEnd();
					}
					return true;
				case MyKeycode.DpadDown:
					if (args.bIsDown)
					{
						SearchText.OwnerAppWindow.IUIMainApi_SendSimpleCommand(EUICSimpleCommands.FocusToFirstItem);//the first focus!
					}
					return true;
				case MyKeycode.Back:
					if (args.bIsDown)
					{
						SearchText.OwnerAppWindow.IUIMainApi_Back(EBackType.NotExit, ELeftSideDialogButton.Unknow, false);
					}
					return true;
			}

			return ret;
		}
		void UpdateText2(string s)
		{
			SearchText.Text = s;
			if (InputTypeManager.RcKeyboardMode != InputTypeManager.ETextInputType.TextByRcNumbers)
			{
				if (SearchText != null) SearchText.ResetSelectionAndCursorToEnd();
			}
			else
			{
				// In multi-tap mode the last character stays selected as a pending letter and the
				// timer restarts, so the timer ends that character after the delay unless the same
				// key is pressed again.
				UpdateSelection(s);
				if (_MyTimer != null) _MyTimer.Start();
			}
		}
		#endregion


	}
}
